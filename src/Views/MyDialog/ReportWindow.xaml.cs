/*
 * Generates Word report documents for the project files named in a text file, using the report
 * type chosen in the dialog. On load, the combo box shows the current App.CurrentEReportType, and
 * OK writes the selection back. GetProjectMessage then supplies the file paths, and each file is
 * opened, read into wave and project parameter objects and passed to CMyWord while a wait
 * indicator is shown. Cancel ends the whole process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CALVOZO
{
    /// <summary>
    /// ReportWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ReportWindow : Window
    {
        public ReportWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Report types other than the two listed leave the combo box selection unchanged.
            switch (App.CurrentEReportType)
            {
                case EReportType.SingleReprot:
                    ReportType.SelectedIndex = 0;
                    break;
                case EReportType.ProjectReport:
                    ReportType.SelectedIndex = 1;
                    break;
            }
        }

        private void OK_click(object sender, RoutedEventArgs e)
        {
            string strStandard = StandradSelect.SelectedValue.ToString();
            int iSelectedIndex = this.cmb_Template.SelectedIndex;
            // Any other index keeps the previous App.CurrentEReportType.
            if (ReportType.SelectedIndex == 0)
            {
                App.CurrentEReportType = EReportType.SingleReprot;
            }
            else if (ReportType.SelectedIndex == 1)
            {
                App.CurrentEReportType = EReportType.ProjectReport;
            }
            else if (ReportType.SelectedIndex == 2)
            {
                App.CurrentEReportType = EReportType.UnitStaticReport;
            }

            List<string> vectProjectPath = GetProjectMessage();

            // With no usable project paths, the window closes before the wait indicator starts, so
            // no report is written.
            if(vectProjectPath.Count == 0)
            {
                System.Console.WriteLine("FAIL");
                Close();
                return;
            }


            CustomWait.Start();
            for(int i = 0; i < vectProjectPath.Count ; i++)
            {
                // New objects are created for each file, so nothing read from one project carries
                // into the next report.
                CHXWavePara objCHXWavePara = new CHXWavePara();
                CAppFileController objAppFileController = new CAppFileController();
                ProjectMessagePara objProjectMessagePara = new ProjectMessagePara();
                CMyWord myWord = new CMyWord();
                string strFileName = vectProjectPath[i];
                objAppFileController.OpenFile(strFileName, true);
                //obj值赋值
                objCHXWavePara.SetValue(objAppFileController,false);
                // The first part is the current one; these setters reach no main window (there is none).
                objCHXWavePara.CurrentComponentPart = objCHXWavePara.LstComponentPart[0];
                objCHXWavePara.CurrentFileMode = objCHXWavePara.LstCHXAppFileMode[0];
                objProjectMessagePara.SetValue(objAppFileController);
                // The name has second precision, so two files with the same project name done in
                // the same second give the same path. Characters not allowed in file names become
                // "_", so the report stays in the output folder.
                myWord.StrDocFilePath = App.ReportModeFilePath + "\\" + string.Join("_", objProjectMessagePara.ProjectName.Split(System.IO.Path.GetInvalidFileNameChars())) + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".doc";
                if(App.CurrentEReportType == EReportType.SingleReprot)
                {
                    myWord.GengrateSingleReport(App.CSystemSetData, objProjectMessagePara, objCHXWavePara);
                }
                else if(App.CurrentEReportType == EReportType.ProjectReport)
                {
                    // The project report also receives the template index read from cmb_Template
                    // before the loop.
                    myWord.GengrateMuliReport(iSelectedIndex,App.CSystemSetData, objProjectMessagePara, objCHXWavePara);
                }
            }
            CustomWait.Stop();
            System.Console.WriteLine("END");
            Close();
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        private List<string> GetProjectMessage()
        {
            // Reads every line of the list file, keeps the lines that App.CAppFile.IsFileAnalyse
            // accepts and returns them in file order. A missing file, or no accepted line, gives
            // an empty list; duplicate lines are kept.
            List<string> vectAllProject = new List<string>();
            List<string> vectProjectPath = new List<string>();
            if (System.IO.File.Exists(App.ReportProjectFileTxtPath))
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(App.ReportProjectFileTxtPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    // Encoding.Default is the fallback; the true argument lets a byte order mark
                    // at the start of the file pick the encoding instead.
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(fs, Encoding.Default, true))
                    {
                        sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                        String strLine = sr.ReadLine();
                        while (strLine != null)
                        {
                            vectAllProject.Add(strLine);
                            strLine = sr.ReadLine();
                        }
                    }
                }
            }
            if(vectAllProject.Count!=0)
            {
                for(int i = 0 ; i < vectAllProject.Count ; i++)
                {
                    string strPath = vectAllProject[i];
                    if(App.CAppFile.IsFileAnalyse(strPath))
                    {
                        vectProjectPath.Add(strPath);
                    }
                }
                // Each accepted path is assigned in turn, so App.CAppFile.StrFilePath ends up
                // holding the last one.
                for(int i = 0 ; i < vectProjectPath.Count ; i++)
                {
                    App.CAppFile.StrFilePath = vectProjectPath[i];
                }
            }
            return vectProjectPath;
        }

        private void Cancel_click(object sender, RoutedEventArgs e)
        {
            // Cancel goes straight to Window_Closed, which calls Environment.Exit(0) and ends the
            // whole process rather than only closing this window.
            Window_Closed(null, null);
        }

        //关闭窗口
        private void Window_Closed(object sender, EventArgs e)
        {
            System.Console.WriteLine("CLOSE");
            Environment.Exit(0);
        }
    }
}
