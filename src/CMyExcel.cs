/*
 * Builds an export of wave test results, either as an Aspose.Cells workbook or as plain text
 * files, and then opens the result. A dialog method runs first and stores the target path in
 * _strExcelPath. ShowExportExcelDialog reserves a unique temporary .xltm file, while
 * ShowExportTxtDialog takes a path from a save dialog. DoExportExcel creates the workbook, styles
 * and renames the current sheet, saves it to that path, and opens it only if the save succeeded.
 * DoExportTxt writes one text file for a single component, or one file per component beside the
 * chosen path. book and sheet are shared by the workbook methods, so AddSheet and SelectWorkSheet
 * need a workbook from CreateExcel first.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows;
using System.Collections.Generic;
using Aspose.Cells;
using System.IO;

namespace CALVOZO
{
    public class CMyExcel
    {
        /// <summary>
        /// book stays null until CreateExcel runs. sheet is the worksheet that later formatting and
        /// renaming act on, and both AddSheet and SelectWorkSheet move it.
        /// </summary>
        private Workbook book = null;
        private Worksheet sheet = null;
        /// <summary>
        /// Created on first use and reused afterwards, so repeated exports share one style object.
        /// </summary>
        private Aspose.Cells.Style _normalCellStyle = null;

        /// <summary>
        /// Output path shared by both export paths. It keeps its previous value when the text
        /// dialog is cancelled.
        /// </summary>
        private string _strExcelPath = string.Empty;

        public CMyExcel()
        { }

        ~CMyExcel()
        { }

        /// <summary>
        /// 单元格默认样式
        /// </summary> 
        private void CreateNormalStyle()
        {
            // The existing style object is reused, and its properties are set again on every call,
            // so each call leaves the same values.
            if (_normalCellStyle == null)
                _normalCellStyle = new Aspose.Cells.Style();
            _normalCellStyle.HorizontalAlignment = TextAlignmentType.Center;
            _normalCellStyle.Font.Name = "宋体";
            _normalCellStyle.Font.Size = 12;
        }

        /// <summary>
        /// 初始化Excel
        /// </summary>
        private void CreateExcel(string strFilePath, int sheetnum = 1)
        {
            // A new Workbook starts with one worksheet, which becomes the current sheet here.
            book = new Workbook();
            sheet = book.Worksheets[0];

            // Adds sheetnum − 1 more sheets named NewSheet1, NewSheet2 and so on. Because AddSheet
            // moves sheet, sheetnum 3 leaves NewSheet2 as the current sheet. With the default of 1
            // the first sheet stays current.
            if (sheetnum > 1)
            {
                for (int i = 1; i < sheetnum; i++)
                {
                    AddSheet("NewSheet" + i.ToString());
                }
            }

            _strExcelPath = strFilePath;
        }

        /// <summary>
        /// 添加工作表
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public bool AddSheet(string sheetName)
        {
            // The added sheet becomes the current one, so the edits that follow go to it.
            sheet = book.Worksheets.Add(sheetName);
            if (sheet == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 选择工作表
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool SelectWorkSheet(int index)
        {
            // An index at or past Count returns false and leaves the current sheet unchanged.
            if (book.Worksheets != null && book.Worksheets.Count > index)
            {
                sheet = book.Worksheets[index];
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 保存Excel
        /// </summary>
        private bool SaveExcel()
        {
            try
            {
                if (book != null)
                {
                    // Saves in the macro-enabled template format, matching the .xltm name built by
                    // ShowExportExcelDialog. When book is null nothing is written and the method
                    // still returns true.
                    book.Save(_strExcelPath, SaveFormat.Xltm);

                }
            }
            catch (Exception ex)
            {
                // Save failures are only logged, and DoExportExcel then does not open the file.
                LogHelper.WriteLog("保存excel时报错", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开前检测本机是否安装excel
        /// </summary>
        private void OpenCurExcel(string excelPath)
        {
            // The file is launched only when the Office check passes. Otherwise the export ends
            // with the file saved but not shown.
            if (LocalMachineOfficeInfo.IsInstallOffice())
                new Process
                {
                    //打开生成的文件
                    StartInfo = { FileName = excelPath, WindowStyle = ProcessWindowStyle.Maximized }
                }.Start();
        }

        /// <summary>
        /// 选择文件保存位置(excel)
        /// </summary>
        public bool ShowExportExcelDialog(string title, string filename)
        {
            //创建一个临时文件并打开
            string temppath = System.IO.Path.GetTempFileName();
            // GetTempFileName creates an empty file, which is deleted at once. Only the temporary
            // directory is used to build the name.
            File.Delete(temppath);
            string tempdir = System.IO.Path.GetTempPath();
            // Example: with filename "Report" the path is the temp directory, then "Report", a new
            // GUID and ".xltm". The loop draws new GUIDs while such a file exists.
            _strExcelPath = tempdir + filename + System.Guid.NewGuid().ToString() + ".xltm";
            while (File.Exists(_strExcelPath))
            {
                _strExcelPath = tempdir + filename + System.Guid.NewGuid().ToString() + ".xltm";
            }

            // Creates the empty file and closes its handle at once, reserving the name. The later
            // Save writes over it.
            File.Create(_strExcelPath).Close();
            return true;
        }

        /// <summary>
        /// 选择文件保存位置(text)
        /// </summary>
        public bool ShowExportTxtDialog(string title, string filename)
        {
            bool bResult = false;
            // The path is stored only if the user confirms. OverwritePrompt asks before an
            // existing file is replaced, and AddExtension appends .txt when it is missing.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = title;
            sfd.FileName = filename;
            sfd.ValidateNames = true;
            sfd.Filter = "txt|*.txt";
            sfd.DefaultExt = "txt";
            sfd.AddExtension = true;
            sfd.CheckFileExists = false;
            sfd.CheckPathExists = false;
            sfd.CreatePrompt = false;
            sfd.OverwritePrompt = true;
            sfd.ValidateNames = true;
            if (sfd.ShowDialog() == true)//显示导出文件对话框，如果选择确定
            {
                //获得保存路径
                filename = sfd.FileName;
                // The text export reads its target from the same _strExcelPath field that the
                // workbook export uses.
                _strExcelPath = filename;
                bResult = true;
            }
            else
                bResult = false;

            return bResult;
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        public void DoExportExcel(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara)
        {
            //创建工作簿
            CreateExcel(_strExcelPath);

            // The sheet is filled and formatted before saving, because Save writes whatever the
            // book holds at that moment.
            EditResourceExcel(cHXWaveParaMsg, cProjectMessagePara);
            if (SaveExcel())  //保存
                OpenCurExcel(_strExcelPath);
        }

        /// <summary>
        /// 编辑原始数据数据格式（excel）
        /// </summary>
        private void EditResourceExcel(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara)
        {
            // The style must exist before ApplyStyle below can use it.
            CreateNormalStyle();
            sheet.Name = "原始数据数据格式";
            // The StyleFlag picks which attributes of the style are copied onto every cell of the
            // sheet.
            sheet.Cells.ApplyStyle(this._normalCellStyle, new StyleFlag
            {
                VerticalAlignment = true,
                HorizontalAlignment = true,
                FontName = true,
                FontColor = true,
                FontSize = true
            });

            int iRowCount = cHXWaveParaMsg.LstComponentPart.Count;

            // Column widths and row heights are fitted after the style is applied, so they follow
            // the 12-point font.
            sheet.AutoFitColumns();
            sheet.AutoFitRows();
        }

        #region 导出Text
        public void DoExportTxt(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara)
        {
            // Any count other than one, including zero, takes the per-component branch. With zero
            // components no file is written, but the success message still shows.
            if (cHXWaveParaMsg.LstComponentPart.Count != 1)//添加了多个构件
            {
                // Each file name keeps _strExcelPath up to and including its last dot, then adds
                // the component name and ".Txt". For example, "D:\out\a.txt" with component "B1"
                // gives "D:\out\a.B1.Txt". If the path has no dot, LastIndexOf gives -1, Remove(0)
                // empties the string, and the name is only "B1.Txt".
                for (int ii = 0; ii < cHXWaveParaMsg.LstComponentPart.Count; ii++)
                {
                    //获得前缀路径 
                    string outputTxt = _strExcelPath.Remove(_strExcelPath.LastIndexOf('.') + 1) + cHXWaveParaMsg.LstComponentPart[ii].ComponentPartName + ".Txt";
                    EditResourceTxt(cHXWaveParaMsg, ii, cProjectMessagePara, outputTxt);
                }

                // Keeps the directory part with its trailing backslash for the status message. No
                // file is opened in this branch.
                string writepath = _strExcelPath.Remove(_strExcelPath.LastIndexOf('\\') + 1);
                (Application.Current.MainWindow as MainWindow).UpdateStatusInfo(Application.Current.FindResource("ExportTxtSuccess").ToString() + writepath, 0);
            }
            else
            {
                // A single component is written at index 0 to the chosen path itself, and that
                // file is then opened.
                EditResourceTxt(cHXWaveParaMsg, 0, cProjectMessagePara, _strExcelPath);

                //状态栏显示导出成功信息+路径
                (Application.Current.MainWindow as MainWindow).UpdateStatusInfo(Application.Current.FindResource("ExportTxtSuccess") + _strExcelPath, 0);

                OpenCurFile(_strExcelPath);
            }
        }

        /// <summary>
        /// 保存Txt
        /// </summary>
        private void SaveTxt()
        {
  
        }

        /// <summary>
        /// 编辑原始数据数据格式
        /// </summary>
        private void EditResourceTxt(CHXWavePara cHXWaveParaMsg, int _index, ProjectMessagePara cProjectMessagePara, string strFilename)
        {
            // Creates an empty file when none exists, because the FileMode.Open below needs an
            // existing file.
            if (!System.IO.File.Exists(strFilename))
            {
                FileStream fsfile = new FileStream(strFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                StreamWriter swfile = new StreamWriter(fsfile);
                swfile.Close();
                fsfile.Close();
            }
            // The file is opened for writing at its start, and its length is then cut to zero, so
            // shorter new content leaves no tail of an older file.
            FileStream fs = new FileStream(strFilename, System.IO.FileMode.Open, System.IO.FileAccess.Write);
            fs.Seek(0, SeekOrigin.Begin);
            fs.SetLength(0);//清空txt里面的所有内容

            // A StreamWriter built on a stream with no encoding given writes UTF-8.
            StreamWriter sw = new StreamWriter(fs);

            sw.WriteLine(" ");
            sw.WriteLine("/*********************结果数据集**********************/");
            sw.WriteLine("构件总数:" + cHXWaveParaMsg.LstComponentPart.Count.ToString());
            sw.WriteLine("构件编号:" + _index.ToString());
            // LstComponentPart and LstCHXAppFileMode are read at the same _index, so both must
            // hold at least _index + 1 entries.
            sw.WriteLine("构件名称:" + cHXWaveParaMsg.LstComponentPart[_index].ComponentPartName.ToString());
            sw.WriteLine("测试项目:" + cHXWaveParaMsg.LstCHXAppFileMode[_index].TestItemName.ToString());

            // A total point count set in the custom table headers replaces the component's own
            // TestPointAmount.
            if (App.CCustomTableHeaders.BIsTotalPointNumChange == true)
            {
                sw.WriteLine("总测点数:" + App.CCustomTableHeaders.TotalPointNum.ToString());
            }
            else
            {
                sw.WriteLine("总测点数:" + cHXWaveParaMsg.LstComponentPart[_index].TestPointAmount.ToString());
            }

            sw.WriteLine("最大副序号:");
            sw.WriteLine("强度等级:" + cHXWaveParaMsg.LstCHXAppFileMode[_index].DesignStrength.ToString());
            sw.WriteLine("浇筑日期:" + cProjectMessagePara.FillingDate);
            sw.WriteLine("测试日期:" + cProjectMessagePara.TestDate);
            sw.WriteLine("仪器型号:" + cProjectMessagePara.GetInstrumentModel());
            sw.WriteLine("仪器编号:");
            sw.WriteLine("仪器检定证号:");
            sw.WriteLine("测试人员:" + cProjectMessagePara.TestMember);

            sw.WriteLine("测试人员上岗证号:");
            sw.WriteLine("临界值:内定");
            // Critical values, averages and deviations are written with three decimals ("f3"), and
            // the two lambda values with two.
            sw.WriteLine("声时临界值1:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.WaveSpeedCriticalValue1.ToString("f3"));
            sw.WriteLine("声时临界值2:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.WaveSpeedCriticalValue2.ToString("f3"));
            sw.WriteLine("波幅临界值1:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.AmplitudeCriticalValue1.ToString("f3"));
            sw.WriteLine("波幅临界值2:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.AmplitudeCriticalValue2.ToString("f3"));
            sw.WriteLine("频率临界值1:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.BasicFrequencyCriticalValue1.ToString("f3"));
            sw.WriteLine("频率临界值2:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.BasicFrequencyCriticalValue2.ToString("f3"));

            sw.WriteLine("拉母达1:" + cHXWaveParaMsg.FLambda1.ToString("f2"));
            sw.WriteLine("拉母达2:" + cHXWaveParaMsg.FLambda2.ToString("f2"));

            sw.WriteLine("声速平均值:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.WaveSpeedAvg.ToString("f3"));
            sw.WriteLine("声速标准差:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.WaveSpeedDev.ToString("f3"));
            sw.WriteLine("波幅平均值:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.AmplitudeCriticalAvg.ToString("f3"));
            sw.WriteLine("波幅标准差:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.AmplitudeCriticalDev.ToString("f3"));
            sw.WriteLine("频率平均值:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.BasicFrequencyCriticalAvg.ToString("f3"));
            sw.WriteLine("频率标准差:" + cHXWaveParaMsg.LstComponentPart[_index].CTestArea.BasicFrequencyCriticalDev.ToString("f3"));

            sw.WriteLine(" ");
            sw.WriteLine("测点序号 测距(mm)   声时(us)   波速(km / s) 幅度(dB)   频率(kHz)");

            // Each row starts with the point number and seven spaces. Only a point marked IsUseful
            // gets its distance, time (F2), speed (F3), amplitude (F2) and frequency (F2), each
            // after another seven spaces. A point not marked IsUseful gets a row holding only its
            // number.
            foreach (TestPoint cTestPoint in cHXWaveParaMsg.LstComponentPart[_index].CTestArea.lstTestpointData)
            {
                string strLine = "";
                //测点序号
                strLine = cTestPoint.TestPointNo;

                //测距
                strLine = strLine + "       ";

                if (cTestPoint.IsUseful == true)
                {
                    strLine = strLine + cTestPoint.DistanceMeasurement.ToString();

                    //声时
                    strLine = strLine + "       ";
                    // Convert.ToSingle turns each value into a float before it is formatted.
                    strLine = strLine + System.Convert.ToSingle(cTestPoint.FirstVoiceTime).ToString("F2");
                    //波速
                    strLine = strLine + "       ";
                    strLine = strLine + System.Convert.ToSingle(cTestPoint.FirstVoiceSpeed).ToString("F3");
                    //幅度
                    strLine = strLine + "       ";
                    strLine = strLine + System.Convert.ToSingle(cTestPoint.FirstVoiceAmplitude).ToString("F2");
                    //频率
                    strLine = strLine + "       ";
                    strLine = strLine + System.Convert.ToSingle(cTestPoint.BasicFrequency).ToString("F2");
                }

                sw.WriteLine(strLine);
            }

            sw.WriteLine(" ");


            // Closing the writer first flushes its buffered text into the stream before the stream
            // is closed.
            sw.Close();
            fs.Close();
        }

        /// <summary>
        /// 打开生成的文件
        /// </summary>
        private void OpenCurFile(string filePath)
        {
            // Starts the file path itself as the process, maximized, with no Office check, unlike
            // OpenCurExcel.
            new Process
            {
                //打开生成的文件
                StartInfo = { FileName = filePath, WindowStyle = ProcessWindowStyle.Maximized }
            }.Start();
        }
        #endregion
    }

}
