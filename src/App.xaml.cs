/*
 * Sets up the WPF application. It caps how many copies may run at once, and reads the command line
 * to choose between report mode, opening a .chx file or a normal start. It builds the shared
 * objects that other windows reach through static members. InitializeGlobal fills these objects,
 * including CSystemSetData, which OnStartup reads to pick the interface language. Switching
 * language works by moving a merged resource dictionary to the end of the application resources.
 * Unhandled UI-thread exceptions are logged and marked handled, so the program keeps running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

//*******************************插值使用Aspose命名空间********************//
using Aspose.Words;
using Aspose.Words.Saving;
using Aspose.Cells;
using Aspose.Words.Drawing;
//************************************************************************//

namespace CALVOZO
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Win32 ShowWindow, used only to bring forward another running instance when too many
        /// copies are open; the second argument is the show command.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        /// <summary>
        /// Default registry path; SetRegistryKey overwrites it with the vendor name plus the
        /// executing assembly's name.
        /// </summary>
        private string _strAppRegistryKey = "Software\\ExampleVendor\\CALVOZO";

        //程序注册表路径
        public string AppRegistryKey
        {
            get
            {
                return _strAppRegistryKey;
            }
        }

        //程序语言
        private static string language;

        //语言
        public static string Language
        {
            get
            {
                return language;
            }
            set
            {
                // Setting the same language again does nothing, so repeated assignments cost no
                // resource work.
                if (language != value)
                {
                    language = value;
                    List<ResourceDictionary> sources = new List<ResourceDictionary>();

                    // Only dictionaries loaded from a Source are candidates; inline dictionaries
                    // without a Source are never moved.
                    foreach (ResourceDictionary resourceDictionary in System.Windows.Application.Current.Resources.MergedDictionaries)
                    {
                        //确保根目录下的资源文件不被清除
                        if (resourceDictionary != null && resourceDictionary.Source != null)
                        {
                            sources.Add(resourceDictionary);
                        }
                    }
                    // Language already returns the new value here. For example, setting "en-US"
                    // looks for a dictionary whose Source string is exactly
                    // Views/Language/StringResource.en-US.xaml. The match compares the original
                    // string, so the path must be written the same way where the dictionary is
                    // declared.
                    string requestedLanguage = string.Format("Views/Language/StringResource.{0}.xaml", Language);
                    var toBeRemoved = sources.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedLanguage));
                    // When no dictionary matches the requested language, the zh-CN dictionary is
                    // used instead. If that is missing too, nothing is moved, although the field
                    // already holds the new name.
                    if (toBeRemoved == null)
                    {
                        requestedLanguage = "Views/Language/StringResource.zh-CN.xaml";
                        toBeRemoved = sources.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedLanguage));
                    }
                    if (toBeRemoved != null)
                    {
                        // Removing and re-adding puts the dictionary last in MergedDictionaries.
                        // WPF searches merged dictionaries from last to first, so its strings now
                        // win over those of the other language files.
                        System.Windows.Application.Current.Resources.MergedDictionaries.Remove(toBeRemoved);
                        System.Windows.Application.Current.Resources.MergedDictionaries.Add(toBeRemoved);
                    }
                }
            }
        }

        //链接文件
        public static CAppFileController CAppFile
        {
            get;
            set;
        }
        //链接打印页眉页脚等操作
        public static ProjectMessagePara CProjectMessagePara
        {
            get;
            set;
        }
        //链接打印页眉页脚等操作
        public static CustomTableHeaders CCustomTableHeaders
        {
            get;
            set;
        }
        //CHX波形数据访问缓存全局类
        public static CHXWavePara CHXWaveParaMsg
        {
            get;
            set;
        }
        /// <summary>
        /// 系统设置数据
        /// </summary>
        public static SystemSetData CSystemSetData
        {
            get;
            set;
        }

        //命令集
        public static List<CommandHistoryItem> CommandHistoryItemList = new List<CommandHistoryItem>();
        //重做的命令集
        public static List<CommandHistoryItem> CommandRedoHistoryItemList = new List<CommandHistoryItem>();

        /// <summary>
        /// word打印状态
        /// </summary>
        public static EReportType CurrentEReportType = EReportType.NoReprot;

        /// <summary>
        /// 是否文件启动
        /// </summary>
        public static bool IsArgsOpenFile = false;

        /// <summary>
        /// 程序启动时带的打开文件路径
        /// </summary>
        public static string ArgsOpenFile = string.Empty;

        /// <summary>
        /// 是否打印模式
        /// </summary>
        public static bool IsReportMode = false;

        /// <summary>
        /// 报告模式传入txt路径
        /// </summary>
        public static string ReportProjectFileTxtPath = string.Empty;

        /// <summary>
        /// 报告模式传入的chx路径
        /// </summary>
        public static string ReportModeFilePath = string.Empty;

        /// <summary>
        /// 单次打印判断
        /// </summary>
        public static bool IsSingleReportMode = false;

        /// <summary>
        /// Row limits and GDI+ drawing quality settings shared by drawing code; as public static
        /// fields, any code can change them at run time.
        /// </summary>
        public static int TRAINWAVESMAXLINES = 30;
        public static int DATAMAXLINES = 30;
        public static System.Drawing.Drawing2D.SmoothingMode MSMOOTHINGMODE = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        public static System.Drawing.Drawing2D.InterpolationMode MINTERPOLATIONMODE = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
        public static System.Drawing.Drawing2D.CompositingQuality MCOMPOSITINGQUALITY = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        /// <summary>
        /// With a 12-bit converter, samples run from VOLTAGE_LOWBOUND to VOLTAGE_LOWBOUND +
        /// VOLTAGE_RANGE, that is -2048 to 2047.
        /// </summary>
        public static int VOLTAGE_RANGE = 4095;
        public static int VOLTAGE_LOWBOUND = -2048;
        public static int VOLTAGE_LOGICAL_MIDDLE = 2048;
        // 采集通道位数(12位 AD), 1 << (CAD_CHANNAL - 1) 即 VOLTAGE_LOGICAL_MIDDLE
        public const int CAD_CHANNAL = 12;
        public static float A_ADJUST = 0.8702f;
        public static double A0_CONST = 2.5e-05;
        public static float Vdifferencevalue = 0.8f;
        public static float Adifferencevalue = 6f;
        public static float Fdifferencevalue = 5f;

        public App()
        {
            // The handler is attached in the constructor, so it is in place before any startup
            // code runs.
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // base.OnStartup raises the Startup event first, so its handlers run before the
            // instance check and argument parsing below.
            base.OnStartup(e);
            string filepath = string.Empty;
            // count starts at 1 for this process and rises by one for each other process with the
            // same name. With five others already running, count reaches 6. The sixth copy then
            // shows the message, asks the application to shut down and brings forward the instance
            // that tripped the limit.
            int count = 1; // 程序窗口的数量是否大于这个值就不起作用了

            System.Diagnostics.Process currentprcess = System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Process[] processArr = System.Diagnostics.Process.GetProcessesByName(currentprcess.ProcessName);

            foreach (var item in processArr)
            {
                if (item.Id != currentprcess.Id)  //说明是其它已经打开的此窗口程序
                {
                    count++;
                    if (count > 5)
                    {
                        MessageBox.Show("程序同时启动已超过5个!");
                        System.Windows.Application.Current.Shutdown();

                        // 显示已出现的那个程序，让它最大化
                        ShowWindow(item.MainWindowHandle, 5);//SW_SHOWMAXIMIZED = 5 

                        // Returning skips argument parsing, language setup and log cleanup for the
                        // copy that is shutting down.
                        return;
                    }
                }
            }

            //传入参数则不调用此窗体运行
            if (e.Args.Length > 0)
            {
                // Only the first report flag found counts, because each branch breaks out.
                // Arguments without a flag leave IsReportMode false and lead to the file-open
                // branch.
                for (int i = 0; i < e.Args.Length; i++)
                {
                    if (e.Args[i] == "-report")
                    {
                        IsReportMode = true;
                        IsArgsOpenFile = false;
                        CurrentEReportType = EReportType.SingleReprot;
                        break;
                    }
                    else if (e.Args[i] == "-projectreport")
                    {
                        IsReportMode = true;
                        IsArgsOpenFile = false;
                        CurrentEReportType = EReportType.ProjectReport;
                        break;
                    }
                    else if (e.Args[i] == "-unitreport")
                    {
                        IsReportMode = true;
                        IsArgsOpenFile = false;
                        CurrentEReportType = EReportType.UnitStaticReport;
                        break;
                    }
                }

                // The raw command line is split on double quotes so that quoted paths come out
                // whole, spaces included.
                string strcommand = Environment.CommandLine;//获取程序启动的命令行整行
                //根据命令行参数判定是报告打印模式还是以路径打开文件
                if (IsReportMode == true)
                {
                    //命令行里带有txt则获取该txt
                    string strTxtPath = string.Empty;
                    //命令行最后一项就是导出路径
                    string strOutputPath = string.Empty;
                    //获取的命令是"-projectreport" "D:\分析软件\IXREMEX-CQX-workshop\IXREMEX-CQX-workshop\bin\Debug\22222.txt" "D:\分析软件\IXREMEX-CQX-workshop\IXREMEX-CQX-workshop\bin\Debug\20160926_004_WordTest.chx"
                    string[] strcommandarr = strcommand.Split('"');

                    // Splitting on quotes leaves each quoted argument as its own piece. strTxtPath
                    // becomes the last piece containing "txt". strOutputPath becomes the last non-empty
                    // piece from there on, which is the final argument (the output folder).
                    for (int i = 0; i < strcommandarr.Length; i++)
                    {
                        // Example: "app.exe" -projectreport "p.txt" "D:\out" splits into "",
                        // "app.exe", " -projectreport ", "p.txt", " ", "D:\out", "". strTxtPath
                        // becomes p.txt, and strOutputPath ends as D:\out because the trailing ""
                        // is skipped. If no piece contains txt, both paths stay empty.
                        if (strcommandarr[i].Contains("txt"))
                        {
                            strTxtPath = strcommandarr[i];
                        }
                        if (strTxtPath != string.Empty && strcommandarr[i] != "")
                        {
                            strOutputPath = strcommandarr[i];
                        }
                    }

                    ReportProjectFileTxtPath = strTxtPath;
                    ReportModeFilePath = strOutputPath;

                    //执行打印单页页面
                    StartupUri = new Uri("Views/MyDialog/ReportWindow.xaml", UriKind.Relative);
                }
                else
                {
                    //根据命令行格式"-report D:\分析软件\20160816_004_test.chx
                    string[] arrPath = strcommand.Split('"');
                    for (int i = 0; i < arrPath.Length; i++)
                    {
                        // The first quoted piece mentioning .CHX in any letter case becomes the
                        // file to open. If none does, filepath stays empty and IsArgsOpenFile
                        // stays false.
                        if (arrPath[i].IndexOf(".CHX", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            filepath = arrPath[i].TrimStart();
                            IsArgsOpenFile = true;
                            break;
                        }
                    }

                    // This handles an unquoted program path sharing the piece with the file. For
                    // "C:\a.exe D:\b.chx", .exe is at index 4, so 9 characters (the path, .exe and
                    // the following space) are removed, leaving D:\b.chx. The search is
                    // case-sensitive, so .EXE is not stripped.
                    int exeIndex = filepath.IndexOf(".exe");
                    if (exeIndex != -1)
                    {
                        filepath = filepath.Remove(0, exeIndex + 5);
                    }

                    ArgsOpenFile = filepath;
                    LogHelper.WriteLog(string.Format("正在打开路径为{0}的文件", filepath));
                }
            }

            //获取系统默认设置参数;设置语言
            if (!string.IsNullOrEmpty(App.CSystemSetData.SLanguage))
                Language = App.CSystemSetData.SLanguage;
            else
            { //第一次数据设置为空
                // When no saved language exists, the current one is kept, with zh-CN on a first
                // run. CSystemSetData must already be assigned by InitializeGlobal when this step
                // runs, since SLanguage is read from it.
                Language = string.IsNullOrEmpty(Language) ? "zh-CN" : Language;
            }
            // Log folder beside the application; DeleteLogs just returns if it does not exist.
            string fileDirect = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\Log";
            //日志保留天数
            const int Days = 30;

            //清除系统日志
            if (Days > 0)
            {
                // Removes log files older than 30 days from the subfolders of the Log folder;
                // errors there are swallowed inside DeleteLogs.
                LogHelper.DeleteLogs(fileDirect, Days);
            }

            LogHelper.WriteLog(string.Format("系统初始化成功"));
        }

        /// <summary>
        /// 程序集名称
        /// </summary>
        public static string CurrentAssemblyName
        {
            get
            {
                // Assembly simple name without version or extension; SetRegistryKey uses it as the
                // last path segment.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            }
        }

        /// <summary>
        /// 程序启动开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            //设置程序注册表路径
            SetRegistryKey("ExampleVendor");
            InitializeGlobal();
        }

        /// <summary>
        /// 设置程序注册表路径
        /// </summary>
        /// <param name="RegistryKey"></param>
        private void SetRegistryKey(string RegistryKey)
        {
            // For the vendor "ExampleVendor" and an assembly named X, the path becomes
            // Software\ExampleVendor\X; the key itself is created through CRegeditOpt.
            _strAppRegistryKey = "Software\\" + RegistryKey + "\\" + CurrentAssemblyName;
            CRegeditOpt.CreateAppRegistryKey(RegistryKey);
        }

        /// <summary>
        /// 初始化全局对象
        /// </summary>
        private void InitializeGlobal()
        {
            // Each global is replaced with a fresh instance. Calling this again would drop any
            // state held by the earlier objects. System settings come from ReadPrintConfig rather
            // than a new object.
            App.CAppFile = new CAppFileController();

            App.CProjectMessagePara = new ProjectMessagePara();
            App.CCustomTableHeaders = new CustomTableHeaders();
            App.CHXWaveParaMsg = new CHXWavePara();

            App.CSystemSetData = SystemSetData.ReadPrintConfig();
        }

        /// <summary>
        /// 未捕获异常处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            //关闭等待界面
            CustomWait.Stop();
            // Only the exception message is shown to the user; the full exception goes to the
            // error logger.
            System.Windows.MessageBox.Show("Error encountered! Please contact support." + Environment.NewLine + e.Exception.Message, null, MessageBoxButton.OK, MessageBoxImage.Hand);
            LogHelper.WriteLog("程序崩溃了", e.Exception);
            // Marking the exception handled stops WPF from ending the process, so the program
            // continues after the dialog.
            e.Handled = true;
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
        }
    }
}
