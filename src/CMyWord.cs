/*
 * Builds inspection reports as Aspose.Words documents from the caller's settings, project data and
 * per-component measurement lists, then saves them, previews them or renders them to images. Each
 * public entry point copies its arguments into fields, reapplies page setup to the builder's
 * section, clears the document and regenerates every section. For each component it adds data
 * pages (project, statistics and test-point tables), a sketch-map page and waveform pages. Each of
 * these is a section cloned from the builder's section and given its own header and footer. The
 * multi-part report first adds a cover, an information-table page and a summary page. Output paths
 * must first be prepared by DoExportReport or DoExportMuliPic.
 */
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Rendering;
using Aspose.Words.Saving;
using Aspose.Words.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using Path = System.IO.Path;

namespace CALVOZO
{
    /// <summary>
    /// One instance owns one document and one builder for its whole lifetime. Every generation call
    /// clears the sections and rebuilds them, so repeated calls replace the content instead of
    /// appending to it.
    /// </summary>
    public class CMyWord
    {
        private const double A4_HEIGHT = 297;
        private const double A4_WIDTH = 210;
        /// <summary>
        /// Placeholder settings read by the constructor's SetPageSetup. The public generate and
        /// export methods overwrite this field and the next two with the caller's objects before
        /// anything reads them again.
        /// </summary>
        private SystemSetData m_SystemSetData = new SystemSetData();
        private CHXWavePara m_CHXWavePara = new CHXWavePara();
        private ProjectMessagePara m_cProjectMessagePara = new ProjectMessagePara();
        /// <summary>
        /// Drawing helpers shared by every section. Each page calls SetValue with a new size and
        /// new data before exporting, so each export reflects only the latest SetValue.
        /// </summary>
        private TestPointSketchMap testPointSketchMap = new TestPointSketchMap();
        private TrainWavesCurve trainWavesCurve = new TrainWavesCurve();
        /// <summary>
        /// Paths that RemoveAllTmpFile deletes after each Save, together with szPilePicPath. Unset
        /// slots stay null, and File.Exists returns false for null, so they are skipped.
        /// </summary>
        private string[] tmpfilePathArr = new string[10];
        string szPilePicPath = "";
        /// <summary>
        /// Output target. For Save it is a file whose extension picks the format; for ExportMuliPic
        /// it is a folder. An empty value makes both return at once without writing anything.
        /// </summary>
        private string m_strDocFilePath = string.Empty;
        public string StrDocFilePath
        {
            get { return m_strDocFilePath; }
            set { m_strDocFilePath = value; }
        }

        /// <summary>
        /// Columns per page for the test-point table and for the waveform pages. Both are
        /// recomputed as setting + 1 at the start of each report build (0 gives one column, 1 gives
        /// two). They are read by the page-count maths and by DrawTestPointData and DrawTrainWaves,
        /// so they must be set before those run.
        /// </summary>
        private int iDataColumnsNum = 1;
        private int iTrainWavesColumnsNum = 1;

        /// <summary>
        /// Cell descriptions for the 9-row by 4-column information table on the multi-part report's
        /// second page. CalProjectTableValue fills the list with exactly one entry per row and
        /// column (36 in all), and the table loop looks each cell up by CurRow and CurCol.
        /// </summary>
        private List<ParaTable> ProjectDataParaTableList;
        /// <summary>
        /// Created once in Initilized. All sections, tables, paragraphs and runs built below are
        /// created with this document as owner before they are attached to it.
        /// </summary>
        private Aspose.Words.Document doc;
        private Aspose.Words.DocumentBuilder builder;

        /// <summary>
        /// Holds either the document's existing "Table Normal" style or a newly added fallback
        /// style. CreateTableStyle resets and reassigns it.
        /// </summary>
        private Style _tableStyle;

        /// <summary>
        /// Table width in points for SetTableNoBorderFormat. Only GengrateProjectMuliReport assigns
        /// it (from UsedPageWidth), so that method must run before any borderless table is
        /// formatted.
        /// </summary>
        private double m_tableWidth;

        /// <summary>
        /// Creates the document, the builder, the default page setup and the table style at once,
        /// so the generate methods can assume doc and builder exist.
        /// </summary>
        public CMyWord()
        {
            Initilized();
        }
        ~CMyWord()
        {
            doc = null;
            builder = null;
        }

        /// <summary>
        /// Order matters here. The builder needs the document, SetPageSetup writes through the
        /// builder to its current section, and CreateTableStyle returns early if either one is
        /// still null.
        /// </summary>
        private void Initilized()
        {
            doc = new Aspose.Words.Document();
            builder = new DocumentBuilder(doc);
            SetPageSetup(builder);
            CreateTableStyle();
        }

        /// <summary>
        /// Margins arrive in millimetres and are converted to points by dividing by 25.4 (mm per
        /// inch) and multiplying by 72 (points per inch). For example, 20 mm becomes 20 / 25.4 * 72
        /// ≈ 56.69 pt. Called from the constructor with default settings, and again by every public
        /// method after the caller's settings are stored, so the margins follow the latest
        /// settings.
        /// </summary>
        private void SetPageSetup(DocumentBuilder builder)
        {
            builder.PageSetup.Orientation = Aspose.Words.Orientation.Portrait;
            builder.PageSetup.PaperSize = Aspose.Words.PaperSize.A4;

            builder.PageSetup.TopMargin = m_SystemSetData.PageUpmargin / 25.4 * 72;
            builder.PageSetup.LeftMargin = m_SystemSetData.PageLeftMargin / 25.4 * 72;
            builder.PageSetup.BottomMargin = m_SystemSetData.PageDownMargin / 25.4 * 72;
            builder.PageSetup.RightMargin = m_SystemSetData.PageRightMargin / 25.4 * 72;
            // Header and footer distances are fixed values in points and do not depend on the
            // configured margins.
            builder.PageSetup.FooterDistance = 25.4;
            builder.PageSetup.HeaderDistance = 25.4;

            // Applies only to paragraphs written through the builder. Paragraph nodes created
            // directly elsewhere in this class get their spacing from SetParaFormat.
            builder.ParagraphFormat.LineSpacingRule = Aspose.Words.LineSpacingRule.AtLeast;
            builder.ParagraphFormat.LineSpacing = 17.007874015748033;
            SetPageInfo();
        }

        private void SetPageInfo()
        {
        }

        /// <summary>
        /// 创建表格样式
        /// </summary>
        private void CreateTableStyle()
        {
            // Without a document there is no style collection to search or extend, so nothing is
            // set.
            if (doc == null || builder == null) return;

            _tableStyle = null;

            // Searches the document styles with a case-sensitive comparison and keeps the first
            // match. If one is found, the loop stops and no new style is added.
            string tableStyleName = "Table Normal";
            StyleCollection styles = doc.Styles;
            if (styles != null && styles.Count > 0)
            {
                foreach (Style item in styles)
                {
                    if (string.Compare(item.Name, tableStyleName) == 0)
                    {
                        _tableStyle = item;
                        break;
                    }
                }
            }

            // Fallback when no matching style exists: a new table style is added with left
            // alignment, at-least line spacing and 12 pt 宋体 text.
            if (_tableStyle == null)
            {
                tableStyleName = "myTableStyle";
                _tableStyle = styles.Add(StyleType.Table, tableStyleName);
                _tableStyle.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                _tableStyle.ParagraphFormat.LineSpacingRule = LineSpacingRule.AtLeast;
                _tableStyle.Font.Size = 12;
                _tableStyle.Font.Name = "宋体";
            }
        }

        /// <summary>
        /// Asks the user for an output folder and stores it for ExportMuliPic. Cancelling returns
        /// false and leaves the previous path as it was.
        /// </summary>
        public bool DoExportMuliPic(string title)
        {
            bool flag = false;
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_strDocFilePath = folderBrowserDialog.SelectedPath;
                flag = true;
            }
            else
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Prepares a unique temporary report path in the user's temp folder and always returns
        /// true. Because the extension is .dot, Save later writes the document in the Dot format.
        /// </summary>
        public bool DoExportReport(string title)
        {
            string fileName = title;
            // The return value is discarded. GetTempFileName creates an empty file in the temp
            // folder as a side effect, which is deleted at once.
            System.IO.File.Delete(System.IO.Path.GetTempFileName());
            string folder = System.IO.Path.GetTempPath();
            // Path = temp folder + title + new GUID + ".dot". The loop draws another GUID if the
            // file already exists, so an existing file is never reused.
            m_strDocFilePath = folder + fileName + System.Guid.NewGuid().ToString() + ".dot";
            while (System.IO.File.Exists(m_strDocFilePath))
            {
                m_strDocFilePath = folder + fileName + System.Guid.NewGuid().ToString() + ".dot";
            }
            // Creates the empty file and closes its handle straight away, so the name is taken.
            // Save later overwrites it.
            System.IO.File.Create(m_strDocFilePath).Close();

            return true;
        }

        /// <summary>
        /// Exports images into the folder chosen by DoExportMuliPic. It first writes optional
        /// waveform and spectrum PNGs per test point, then renders every page of the generated
        /// report as a PNG, and finally opens the folder.
        /// </summary>
        public void ExportMuliPic(SystemSetData cSystemSetData, ProjectMessagePara cProjectMessagePara, CHXWavePara cHXWaveParaMsg)
        {
            if (string.IsNullOrEmpty(m_strDocFilePath)) return;
            this.m_CHXWavePara = cHXWaveParaMsg;
            this.m_SystemSetData = cSystemSetData;
            this.m_cProjectMessagePara = cProjectMessagePara;
            // Page setup is reapplied after the caller's settings are stored, because
            // GengrateProjectReport clones its sections from the builder's section.
            SetPageSetup(builder);

            // The single-wave curve on the main window supplies the pixel size used for every
            // exported curve, so the images take that control's current size.
            MainWindow mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;

            System.Windows.Media.Imaging.WriteableBitmap writeableBitmap = null;

            if (cSystemSetData.IsCheckWaveMap)
            {
                // allpart selects every component part instead of only the current one. A nonzero
                // ICurrentTestPoint selects every test point instead of only the current one.
                bool allpart = cSystemSetData.IsCheckAllComponentPart;
                int testPointChoice = cSystemSetData.ICurrentTestPoint;

                var height = mainWindow.curveStaff.singleWaveCurve.ActualHeight;
                var width = mainWindow.curveStaff.singleWaveCurve.ActualWidth;
                // One curve object of each kind is reused for all points. SetValue replaces its
                // data before each DrawExportBitmap.
                SingleWaveCurve singleWaveCurve = new SingleWaveCurve();
                SpectrumWaveCurve spectrumCurve = new SpectrumWaveCurve();
                // Titles are read from application resources and become part of each image file
                // name.
                string singleWavetitle = App.Current.FindResource("DV_SingleWave").ToString();
                string spectrumtitle = App.Current.FindResource("DV_Spectrum").ToString();

                // Parts and file modes are matched by index, so LstCHXAppFileMode needs an entry
                // for every index of LstComponentPart.
                for (int p = 0; p < cHXWaveParaMsg.LstComponentPart.Count; p++)
                {
                    //是否构件和部位全部，可疑测点
                    if (allpart || p == cHXWaveParaMsg.Int32CurrentSelectPart)
                    {
                        ComponentPart componentPart = cHXWaveParaMsg.LstComponentPart[p];
                        for (int tp = 0; tp < componentPart.CTestArea.lstTestpointData.Count; tp++)
                        {
                            TestPoint testpoint = componentPart.CTestArea.lstTestpointData[tp];
                            if (testPointChoice != 0 || tp == cHXWaveParaMsg.Int32CurrentSelectTestPoint)
                            {
                                // Each test point is wrapped separately and any exception is
                                // discarded. A failure on one point skips only that point's
                                // remaining images, and the loop moves on to the next point.
                                try
                                {
                                    if (cSystemSetData.IsCheckWave)
                                    {
                                        // Name pattern: folder, backslash, part name, "_", test
                                        // point number, "_", title, ".png". FileMode.Create
                                        // replaces an existing file of that name.
                                        string fileName = m_strDocFilePath + "\\" + componentPart.ComponentPartName + "_" + testpoint.TestPointNo + "_" + singleWavetitle + ".png";
                                        singleWaveCurve.SetValue(width, height, cHXWaveParaMsg.LstCHXAppFileMode[p], componentPart, testpoint);
                                        writeableBitmap = null;

                                        // The bitmap is reset to null first, so the drawing method
                                        // fills a fresh bitmap through the ref parameter.
                                        singleWaveCurve.DrawExportBitmap(ref writeableBitmap);

                                        // Encodes the bitmap as a single PNG frame into memory,
                                        // then copies those bytes to the file. The int cast of the
                                        // stream length limits one image to int range.
                                        System.Windows.Media.Imaging.PngBitmapEncoder pngBitmapEncoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                                        pngBitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(writeableBitmap));
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                        pngBitmapEncoder.Save(ms);
                                        System.IO.FileStream fs = new System.IO.FileStream(fileName,
                                                System.IO.FileMode.Create, System.IO.FileAccess.Write);
                                        fs.Write(ms.ToArray(), 0, (int)ms.Length);
                                        fs.Flush();
                                        fs.Close();
                                    }
                                    if (cSystemSetData.IsCheckSpectrumDraw)
                                    {
                                        string fileName = m_strDocFilePath + "\\" + componentPart.ComponentPartName + "_" + testpoint.TestPointNo + "_" + spectrumtitle + ".png";
                                        // The spectrum export follows the same steps as the
                                        // waveform export, but SetValue takes no component part
                                        // here.
                                        spectrumCurve.SetValue(width, height, cHXWaveParaMsg.LstCHXAppFileMode[p], testpoint);

                                        writeableBitmap = null;
                                        spectrumCurve.DrawExportBitmap(ref writeableBitmap);
                                        System.Windows.Media.Imaging.PngBitmapEncoder pngBitmapEncoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                                        pngBitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(writeableBitmap));
                                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                                        pngBitmapEncoder.Save(ms);
                                        System.IO.FileStream fs = new System.IO.FileStream(fileName,
                                                System.IO.FileMode.Create, System.IO.FileAccess.Write);
                                        fs.Write(ms.ToArray(), 0, (int)ms.Length);
                                        fs.Flush();
                                        fs.Close();
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            //预览窗口有几个页面，判断有几个图片
            GengrateProjectReport();

            // Rendering options for the report pages come from AsposeHelper with PNG as the
            // format. PageIndex is set per page below.
            Aspose.Words.Saving.ImageSaveOptions imageSaveOptions = AsposeHelper.GetImageSaveOption(Aspose.Words.SaveFormat.Png);
            string fileNameA = m_strDocFilePath + "//" + cHXWaveParaMsg.CurrentFileMode.FileName + ".png";
            // strEx is the text after the last dot of fileNameA, which here is "png". It is reused
            // when building the per-page names.
            string strEx = fileNameA.Remove(0, fileNameA.LastIndexOf('.') + 1);
            // A single page keeps the plain name, while more pages each get a numbered suffix.
            if (doc.PageCount == 1)
            {
                imageSaveOptions.PageIndex = 0;
                doc.Save(fileNameA, imageSaveOptions);
                doc.Cleanup();
                System.GC.Collect();
            }
            else
            {
                string pageFileName = "";
                for (int p = 0; p < doc.PageCount; p++)
                {
                    // Example: "Report.png" with page index 1 becomes "Report_第2页.png". The suffix
                    // counts from 1, while PageIndex counts from 0.
                    pageFileName = fileNameA.Remove(fileNameA.LastIndexOf('.')) + $"_第{(p + 1).ToString()}页." + strEx;
                    imageSaveOptions.PageIndex = p;
                    doc.Save(pageFileName, imageSaveOptions);
                }
                // Cleanup and a forced collection follow the rendering in both branches.
                doc.Cleanup();
                System.GC.Collect();
            }
            OpenCurPic(m_strDocFilePath);
        }

        /// <summary>
        /// 打开当前导出的图片文件夹
        /// </summary>
        private void OpenCurPic(string folderPath)
        {
            // Starts a process with the folder as its file name, maximized. Any failure is
            // ignored, so the export still finishes normally.
            try
            {
                System.Diagnostics.Process pro = new System.Diagnostics.Process();
                pro.StartInfo.FileName = folderPath;
                pro.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
                pro.Start();
            }
            catch { }
        }

        /// <summary>
        /// Full report flow for one save: store the inputs, reapply page setup, rebuild the
        /// content, add page numbers, then save and open the file. InsertPageNumber must come after
        /// the build, because it walks the sections the build created.
        /// </summary>
        public void GengrateSingleReport(SystemSetData cSystemSetData, ProjectMessagePara cProjectMessagePara, CHXWavePara cHXWaveParaMsg)
        {
            this.m_CHXWavePara = cHXWaveParaMsg;
            this.m_SystemSetData = cSystemSetData;
            this.m_cProjectMessagePara = cProjectMessagePara;
            SetPageSetup(builder);
            GengrateProjectReport();
            InsertPageNumber(cSystemSetData);
            Save(true);
        }

        /// <summary>
        /// Same flow as GengrateSingleReport, but it builds the multi-part report with its three
        /// leading pages before the per-component sections.
        /// </summary>
        public void GengrateMuliReport(int i32Template, SystemSetData cSystemSetData, ProjectMessagePara cProjectMessagePara, CHXWavePara cHXWaveParaMsg)
        {
            this.m_CHXWavePara = cHXWaveParaMsg;
            this.m_SystemSetData = cSystemSetData;
            this.m_cProjectMessagePara = cProjectMessagePara;
            SetPageSetup(builder);
            GengrateProjectMuliReport();
            InsertPageNumber(cSystemSetData);
            Save(true);
        }

        /// <summary>
        /// 预览报告
        /// </summary>
        /// <param name="m_ms"></param>
        /// <param name="cSystemSetData"></param>
        public void GengratePreviewSingleReport(System.IO.MemoryStream m_ms, SystemSetData cSystemSetData, ProjectMessagePara cProjectMessagePara, CHXWavePara cHXWaveParaMsg)
        {
            // Builds the same content as GengrateSingleReport but skips page numbers, temp-file
            // removal and opening. It writes XPS into the caller's stream for an on-screen
            // preview.
            this.m_CHXWavePara = cHXWaveParaMsg;
            this.m_SystemSetData = cSystemSetData;
            this.m_cProjectMessagePara = cProjectMessagePara;
            SetPageSetup(builder);
            GengrateProjectReport();
            Aspose.Words.Saving.XpsSaveOptions saveOptions = new Aspose.Words.Saving.XpsSaveOptions(Aspose.Words.SaveFormat.Xps);
            saveOptions.MemoryOptimization = true;//优化内存占用
            doc.Save(m_ms, saveOptions);
        }

        /// <summary>
        /// 生成单工程报告
        /// </summary>
        private void GengrateProjectReport()
        {
            // Rebuilds the per-component report. It derives the usable page size from the margins,
            // then, depending on the check flags, adds data pages, a defect-diagram page and
            // waveform pages for each component as separate sections.
            System.GC.Collect();//清理程序中的垃圾

            // Same millimetre-to-point conversion as in SetPageSetup.
            double doubleUpMargin = m_SystemSetData.PageUpmargin / 25.4 * 72;
            double doubleLeftMargin = m_SystemSetData.PageLeftMargin / 25.4 * 72;
            double doubleDownMargin = m_SystemSetData.PageDownMargin / 25.4 * 72;
            double doubleRightMargin = m_SystemSetData.PageRightMargin / 25.4 * 72;
            double doublePageWidth = 595.2755905511812D;//A4纸的宽，单位为point
            double doublePageHeight = 841.8897637795276D;//A4纸长，单为point
            double widthValue = 0;
            double heighValue = 0;//页面高减去页眉页脚后的高
            double acrossTableSpace = 0;//横向表格可用宽度

            // Usable width = A4 width minus the left and right margins. Example: 25 mm margins are
            // 70.87 pt each, so 595.28 − 141.73 = 453.54 pt.
            widthValue = doublePageWidth - doubleLeftMargin - doubleRightMargin;
            // Usable height also subtracts a fixed 25 pt and a further fixed point amount beyond
            // the margins. Example: 25 mm top and bottom margins give 841.89 − 141.73 − 25 − 3.35
            // ≈ 671.81 pt.
            heighValue = doublePageHeight - doubleUpMargin - doubleDownMargin - 25 - 3.34645669291339D;
            // cellWidth and pageMinheight start at fixed caps in points. The checks below lower
            // them to the usable space, so the content never exceeds either the page or the caps.
            double cellWidth = 496.06299212598424D;
            double pageMinheight = 704.3307086614174D;

            // Example: with 453.54 pt of usable width the cap is lowered, and cellWidth and
            // acrossTableSpace both become 453.54. When there is enough width, both equal the cap.
            if (widthValue < cellWidth)
            {
                cellWidth = widthValue;
                acrossTableSpace = widthValue;
            }
            else { acrossTableSpace = cellWidth; }


            // Example: 671.81 pt of usable height is below the cap, so pageMinheight becomes
            // 671.81. It is passed to the draw methods as their height budget.
            if (heighValue < pageMinheight)
            {
                pageMinheight = heighValue;//构件参数，测距……部分宽度，
            }//判断高度够不够放两行数据
            int componentPartTotal = m_CHXWavePara.LstComponentPart.Count;
            bool isCheckData = m_SystemSetData.IsCheckData;
            bool isCheckTrainWaves = m_SystemSetData.IsCheckTrainWaves;
            bool isCheckDefectDiagram = m_SystemSetData.IsCheckDefectDiagram;
            bool isCheckFrequency = m_SystemSetData.IsCheckFrequency;
            bool isCheckDefectMarking = m_SystemSetData.IsCheckDefectMarking;
            List<string> lstImagePath = new List<string>();
            int iPageCount = 1;
            //这段是测点数据部分设置的关键，该处调整列数，可灵活设置多列布局等样式
            iDataColumnsNum = m_SystemSetData.IsCheckDataPageNum + 1;
            iTrainWavesColumnsNum = m_SystemSetData.IsCheckTrainWavesPageNum + 1;

            // All sections are removed before rebuilding, so repeated calls on one instance do not
            // accumulate pages.
            doc.Sections.Clear();
            // Per component, sections are appended in a fixed order: data pages, then one
            // defect-diagram page, then waveform pages. LstCHXAppFileMode is indexed in step with
            // LstComponentPart.
            for (int index = 0; index < componentPartTotal; index++)
            {
                if (isCheckData)
                {
                    int iTestPointTotal = m_CHXWavePara.LstComponentPart[index].CTestArea.lstTestpointData.Count;
                    // Pages = ceiling(test points / (columns × App.DATAMAXLINES)). Example with
                    // one column: App.DATAMAXLINES + 1 points give 1 from the division plus 1 for
                    // the remainder, so 2 pages. Zero test points give no data pages.
                    iPageCount = iTestPointTotal / (iDataColumnsNum * App.DATAMAXLINES);
                    if (iTestPointTotal % (iDataColumnsNum * App.DATAMAXLINES) != 0)
                    {
                        iPageCount++;
                    }
                    for (int j = 0; j < iPageCount; j++)
                    {
                        // Each page is its own section, cloned from the builder's current section
                        // so that it takes that section's page setup. The clone is added to the
                        // document before it is filled.
                        Section BuilderSection = builder.CurrentSection.Clone();
                        doc.Sections.Add(BuilderSection);
                        // j tells DrawData which slice of the test points belongs on this page.
                        DrawData(m_CHXWavePara.LstCHXAppFileMode[index],
                                     m_CHXWavePara.LstComponentPart[index],
                                     pageMinheight, //构件参数，测距……部分宽度，
                                     cellWidth, //部位的宽度
                                     acrossTableSpace, //全部的宽度
                                     BuilderSection, //section
                                     isCheckFrequency,
                                     isCheckDefectMarking, j
                                     );
                        // Header and footer are added after the body. InsertPageNumber later
                        // expects the footer to be the section's last child.
                        InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);
                    }
                }
                if (isCheckDefectDiagram)
                {
                    // Exactly one defect-diagram section per component, whatever the number of
                    // test points.
                    Section BuilderSection = builder.CurrentSection.Clone();
                    doc.Sections.Add(BuilderSection);
                    DrawDefectDiagram(m_CHXWavePara.LstCHXAppFileMode[index],
                                 m_CHXWavePara.LstComponentPart[index],
                                 pageMinheight, //构件参数，测距……部分宽度，
                                 cellWidth, //部位的宽度
                                 acrossTableSpace, //全部的宽度
                                 BuilderSection); //section
                    InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);
                }
                if (isCheckTrainWaves)
                {
                    int iTestPointTotal = m_CHXWavePara.LstComponentPart[index].CTestArea.lstTestpointData.Count;
                    // Same ceiling division as the data pages, but with waveform columns and
                    // App.TRAINWAVESMAXLINES rows. iPageCount is reassigned here before use.
                    iPageCount = iTestPointTotal / (iTrainWavesColumnsNum * App.TRAINWAVESMAXLINES);
                    if (iTestPointTotal % (iTrainWavesColumnsNum * App.TRAINWAVESMAXLINES) != 0)
                    {
                        iPageCount++;
                    }
                    for (int j = 0; j < iPageCount; j++)
                    {
                        Section BuilderSection = builder.CurrentSection.Clone();
                        doc.Sections.Add(BuilderSection);
                        DrawTrainWaves(m_CHXWavePara.LstCHXAppFileMode[index],
                                     m_CHXWavePara.LstComponentPart[index],
                                     pageMinheight, //波行图宽度，
                                     cellWidth,//波行图高度
                                     acrossTableSpace, //全部的宽度
                                     BuilderSection, //section
                                     j); //循环多余的表格
                        InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// 生成多工程报告
        /// </summary>
        private void GengrateProjectMuliReport()
        {
            // Builds the multi-part report: three fixed sections (cover, information table,
            // summary), followed by the same per-component sections as GengrateProjectReport.
            System.GC.Collect();//清理程序中的垃圾
            System.GC.WaitForPendingFinalizers();//堵塞当前线程

            // Stored for SetTableNoBorderFormat, which formats the sign-off table on the second
            // page.
            m_tableWidth = m_SystemSetData.UsedPageWidth;

            double doubleUpMargin = m_SystemSetData.PageUpmargin / 25.4 * 72;
            double doubleLeftMargin = m_SystemSetData.PageLeftMargin / 25.4 * 72;
            double doubleDownMargin = m_SystemSetData.PageDownMargin / 25.4 * 72;
            double doubleRightMargin = m_SystemSetData.PageRightMargin / 25.4 * 72;
            double doublePageWidth = 595.2755905511812;//A4纸的宽，单位为point
            double doublePageHeight = 841.8897637795276;//A4纸长，单为point
            double widthValue = 0;
            double heighValue = 0;//页面高减去页眉页脚后的高
            double acrossTableSpace = 0;//横向表格可用宽度

            // The width and height budgets are derived exactly as in GengrateProjectReport; the
            // worked numbers there apply here too.
            widthValue = doublePageWidth - doubleLeftMargin - doubleRightMargin;
            heighValue = doublePageHeight - doubleUpMargin - doubleDownMargin - 25 - 3.34645669291339;
            double cellWidth = 496.06299212598424;
            double pageMinheight = 704.3307086614174;

            if (widthValue < cellWidth)
            {
                cellWidth = widthValue;
                acrossTableSpace = widthValue;
            }
            else { acrossTableSpace = cellWidth; }

            if (heighValue < pageMinheight)
            {
                pageMinheight = heighValue;
            }//判断高度够不够放两行数据
            int componentPartTotal = m_CHXWavePara.LstComponentPart.Count;
            bool isCheckData = m_SystemSetData.IsCheckData;
            bool isCheckTrainWaves = m_SystemSetData.IsCheckTrainWaves;
            bool isCheckDefectDiagram = m_SystemSetData.IsCheckDefectDiagram;
            bool isCheckFrequency = m_SystemSetData.IsCheckFrequency;
            bool isCheckDefectMarking = m_SystemSetData.IsCheckDefectMarking;
            List<string> lstImagePath = new List<string>();
            int iPageCount = 1;
            //这段是测点数据部分设置的关键，该处调整列数，可灵活设置多列布局等样式
            iDataColumnsNum = m_SystemSetData.IsCheckDataPageNum + 1;
            iTrainWavesColumnsNum = m_SystemSetData.IsCheckTrainWavesPageNum + 1;

            // Sections are cleared before the fixed pages are added, so the fixed pages always
            // come first.
            doc.Sections.Clear();

            // index 0 builds the cover, 1 the information table and 2 the summary. Each gets its
            // own cloned section and, at the end of the loop body, its own header and footer.
            for (int index = 0; index < 3; index++)
            {
                Section BuilderSection = builder.CurrentSection.Clone();
                doc.Sections.Add(BuilderSection);

                if (index == 0)
                {
                    // Paragraphs holding a single space act as vertical spacers. Their font size
                    // sets how much height each one takes.
                    Paragraph builderParagraph = new Paragraph(doc);
                    AddRunToParagraph(builderParagraph, " ", "宋体", 18, false, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    builderParagraph = new Paragraph(doc);
                    double doubleFontSize = 18D;
                    string builderTitle = "超声法不密实区及空洞检测";
                    double maxTextWidth = m_SystemSetData.UsedPageWidth;
                    // The title is centred 18 pt text, with a spacing value of 18 × 1.5 = 27 under
                    // the multiple rule.
                    SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, doubleFontSize * 1.5, true, true, true);
                    AddRunToParagraph(builderParagraph, builderTitle, "宋体", doubleFontSize, false, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    for (int i = 0; i < 3; i++)
                    {
                        // 构造段落。
                        builderParagraph = new Paragraph(doc);
                        AddRunToParagraph(builderParagraph, " ", "宋体", doubleFontSize * 1.5, false, false);
                        BuilderSection.Body.Paragraphs.Add(builderParagraph);
                    }//表格与上边距距离

                    // The main title uses bold 42 pt text, yet its paragraph keeps a spacing value
                    // of 27.
                    doubleFontSize = 42;
                    string builderTitleMessage = "检  验  报  告";

                    builderParagraph = new Paragraph(doc);
                    SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 27, true, true, true);
                    AddRunToParagraph(builderParagraph, builderTitleMessage, "宋体", doubleFontSize, true, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    // Six 12 pt spacer paragraphs separate the main title from the cover table.
                    for (int i = 0; i < 6; i++)
                    {
                        // 构造段落。
                        builderParagraph = new Paragraph(doc);
                        AddRunToParagraph(builderParagraph, "  ", "宋体", 12, false, false);
                        BuilderSection.Body.Paragraphs.Add(builderParagraph);
                    }
                    //表格与检验报告间距
                    doubleFontSize = 14D;
                    // Cover table: four rows of label and value. The first row is exactly 35 pt
                    // high and the others 30 pt. Labels take 80 pt and values 200 pt, 280 pt in
                    // total, which is also the table's preferred width.
                    Table table = new Table(doc);
                    double dRowHeight = 35;
                    double dRowHeightA = 30;
                    double dCellWidthA = 80;
                    double dCellWidthB = 200;
                    // Values come from the project-level GetContentByColumnName. These labels must
                    // match its case strings; otherwise the value cell is empty.
                    List<string> columnName = new List<string> { "工程名称", "工程地点", "检测日期", "委托单位" };
                    for (int i = 0; i < 4; i++)
                    {
                        Row builderRow = new Row(doc);
                        if (i == 0)
                            SetRowFormat(builderRow, HeightRule.Exactly, dRowHeight, true, false);
                        else
                            SetRowFormat(builderRow, HeightRule.Exactly, dRowHeightA, true, false);
                        for (int j = 0; j < 2; j++)
                        {
                            Cell builderCell = new Cell(doc);
                            Paragraph builderParagraph1 = new Paragraph(doc);


                            if (j == 0)//大标题
                            {
                                // Label cells have no borders and are right-aligned, so the colon
                                // sits next to the value.
                                builderCell.CellFormat.Borders.LineStyle = Aspose.Words.LineStyle.None;
                                SetParaFormat(builderParagraph1, ParagraphAlignment.Right, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                SetCellFormat(builderCell, dCellWidthA, TextOrientation.Horizontal, CellVerticalAlignment.Bottom, CellMerge.None, CellMerge.None);
                                string strText = columnName[i] + ":";
                                AddRunToParagraph(builderParagraph1, strText, "宋体", doubleFontSize, false, false);
                            }
                            else
                            {
                                // Value cells keep only a single bottom border, which draws a line
                                // under each value.
                                builderCell.CellFormat.Borders.Top.LineStyle = Aspose.Words.LineStyle.None;
                                builderCell.CellFormat.Borders.Bottom.LineStyle = Aspose.Words.LineStyle.Single;
                                builderCell.CellFormat.Borders.Left.LineStyle = Aspose.Words.LineStyle.None;
                                builderCell.CellFormat.Borders.Right.LineStyle = Aspose.Words.LineStyle.None;
                                SetParaFormat(builderParagraph1, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                                SetCellFormat(builderCell, dCellWidthB, TextOrientation.Horizontal, CellVerticalAlignment.Bottom, CellMerge.None, CellMerge.None);

                                string strText = GetContentByColumnName(m_cProjectMessagePara, m_CHXWavePara, columnName[i]);
                                AddRunToParagraph(builderParagraph1, strText, "宋体", doubleFontSize, false, false);
                            }
                            builderCell.ChildNodes.Add(builderParagraph1);
                            builderRow.Cells.Add(builderCell);
                            // Set from inside the cell loop but applies to the whole row, so rows
                            // may break across pages.
                            builderRow.RowFormat.AllowBreakAcrossPages = true;
                        }
                        table.Rows.Add(builderRow);
                    }

                    // Centred, with row banding. The preferred width equals the sum of the two
                    // column widths.
                    table.AllowAutoFit = true;
                    table.Alignment = TableAlignment.Center;
                    table.PreferredWidth = PreferredWidth.FromPoints((dCellWidthA + dCellWidthB));
                    table.StyleOptions = TableStyleOptions.RowBands;
                    BuilderSection.Body.Paragraphs.Add(table);
                    //封面咨询机构，检测机构
                    for (int i = 0; i < 8; i++)
                    {
                        //添加段落
                        builderParagraph = new Paragraph(doc);
                        // Eight spacer paragraphs push the date down toward the bottom of the
                        // cover.
                        SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 18, true, true, true);
                        AddRunToParagraph(builderParagraph, " ", "宋体", 12, false, false);
                        // 把段落添加到构件body中。
                        BuilderSection.Body.Paragraphs.Add(builderParagraph);


                    }
                    doubleFontSize = 12;
                    //新增日期填写当天日期
                    System.DateTime t = System.DateTime.Now;
                    // The cover date is the current local date with Chinese year, month and day
                    // markers, not the test date from the project data.
                    string strText1 = t.ToString("yyyy年MM月dd日");
                    Paragraph builderParagraph3 = new Paragraph(doc);
                    SetParaFormat(builderParagraph3, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, doubleFontSize * 1.5, true, true, true);
                    AddRunToParagraph(builderParagraph3, strText1, "宋体", doubleFontSize, false, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph3);

                    builderParagraph = new Paragraph(doc);
                    SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 18, true, true, true);
                    AddRunToParagraph(builderParagraph, " ", "宋体", 12, false, false);
                    // 把段落添加到构件body中。
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);
                }
                else if (index == 1)
                {
                    // Only this section gets a 10 pt header distance, which leaves more room for
                    // the tall table.
                    BuilderSection.PageSetup.HeaderDistance = 10;
                    // The table height is 80% of the configured usable page height. Widths here
                    // use the usable page width rather than the margin-derived acrossTableSpace.
                    double tableHeight = m_SystemSetData.UsedPageHeight * 0.8;//表格主体
                    double tableWidth = m_SystemSetData.UsedPageWidth;//表格主体
                    int iRow = 9;
                    int iColumn = 4;
                    // Title cells get one eighth of the width.
                    double titleCellWidth = tableWidth / 8D;
                    // Rows 0–7 share four ninths of the height equally, and row 8 (the conclusion)
                    // gets five ninths. Example: UsedPageHeight 700 → tableHeight 560, so rows 0–7
                    // are 560 × 4 / 9 / 8 ≈ 31.11 each and row 8 ≈ 311.11, adding back to 560.
                    double rowHeight1 = tableHeight * 4D / 9D / 8D;
                    double rowHeight2 = tableHeight * 5D / 9D;
                    double doubleFontSize = 10.5;

                    string displaylongest = "工程名称";

                    // Starting from 10.5 pt, the font drops in 0.5 pt steps until "工程名称" fits on
                    // one line in titleCellWidth. The result is used for every cell of the table.
                    GetFontSize(ref doubleFontSize, displaylongest, titleCellWidth, 1);//合并一个单元格
                    double doubleFontSize1 = 10.5;
                    ProjectDataParaTableList = new List<ParaTable>();

                    // Fills ProjectDataParaTableList with widths, merges and texts for all 36
                    // cells, using the same width and height formulas as above.
                    CalProjectTableValue(m_cProjectMessagePara, m_CHXWavePara, m_SystemSetData, iRow, iColumn, tableWidth, tableHeight);

                    Table table = new Table(doc);
                    for (int iRow1 = 0; iRow1 < iRow; iRow1++)
                    {
                        Aspose.Words.Tables.Row builderRow = new Row(doc);
                        // Every row except the last is a label/value row at rowHeight1. The last
                        // row uses rowHeight2 and a vertical title.
                        if (iRow1 != iRow - 1)
                        {
                            SetRowFormat(builderRow, HeightRule.Exactly, rowHeight1, true, false);
                            for (int iColumn1 = 0; iColumn1 < iColumn; iColumn1++)
                            {
                                Cell builderCell = new Cell(doc);
                                Paragraph builderParagraph = new Paragraph(doc);
                                SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.AtLeast, doubleFontSize, true, true, true);
                                // Each cell's layout is looked up by row and column.
                                // FirstOrDefault returns null for a position missing from the
                                // list, so CalProjectTableValue must cover the full 9 × 4 grid.
                                var displayitem = ProjectDataParaTableList.Where(c => c.CurRow == iRow1 && c.CurCol == iColumn1).FirstOrDefault();
                                // Width and merge flags come from the lookup. Merge continuation
                                // cells carry width 0 and HorizontalMerge Previous.
                                SetCellFormat(builderCell, displayitem.RowWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, displayitem.HorizontalMerge, displayitem.VerticalMerge, true, false, 2, 2);

                                // Titles are centred and bold; values are justified and regular.
                                if (displayitem.IsTitle)
                                {
                                    builderParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;// 设置段落格式
                                }
                                else
                                {
                                    builderParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Justify;// 设置段落格式
                                }
                                AddRunToParagraph(builderParagraph, displayitem.Display, "宋体", doubleFontSize, displayitem.IsTitle, false);
                                builderCell.ChildNodes.Add(builderParagraph);
                                builderRow.Cells.Add(builderCell);
                                builderCell = null;
                            }
                        }
                        else
                        {
                            // Conclusion row: the title cell is rotated for vertical East Asian
                            // text, and the value cell is top-aligned so the long conclusion
                            // starts at the top.
                            SetRowFormat(builderRow, HeightRule.Exactly, rowHeight2, true, false);
                            for (int iColumn1 = 0; iColumn1 < iColumn; iColumn1++)
                            {
                                Cell builderCell = new Cell(doc);
                                Paragraph builderParagraph = new Paragraph(doc);
                                // Line spacing here is 1.5 × the fitted font size, under an
                                // at-least rule.
                                SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.AtLeast, doubleFontSize * 1.5, true, true, true);
                                var displayitem = ProjectDataParaTableList.Where(c => c.CurRow == iRow1 && c.CurCol == iColumn1).FirstOrDefault();
                                if (displayitem.IsTitle)
                                {
                                    SetCellFormat(builderCell, displayitem.RowWidth, TextOrientation.VerticalRotatedFarEast, CellVerticalAlignment.Center, displayitem.HorizontalMerge, displayitem.VerticalMerge, true, false, 2, 2);
                                    builderParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;// 设置段落格式
                                }
                                else
                                {
                                    SetCellFormat(builderCell, displayitem.RowWidth, TextOrientation.Horizontal, CellVerticalAlignment.Top, displayitem.HorizontalMerge, displayitem.VerticalMerge, true, false, 2, 2);
                                    builderParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Justify;// 设置段落格式
                                }
                                AddRunToParagraph(builderParagraph, displayitem.Display, "宋体", doubleFontSize, displayitem.IsTitle, false);
                                builderCell.ChildNodes.Add(builderParagraph);
                                builderRow.Cells.Add(builderCell);
                                builderCell = null;
                            }
                        }
                        table.Rows.Add(builderRow);
                        builderRow = null;

                    }
                    // The preferred width is acrossTableSpace, while the cell widths are the
                    // values CalProjectTableValue computed from UsedPageWidth.
                    table.PreferredWidth = PreferredWidth.FromPoints(acrossTableSpace);
                    table.Alignment = TableAlignment.Center;
                    BuilderSection.Body.ChildNodes.Add(table);
                    table = null;

                    // Sign-off row under the table: four equal cells of tableWidth / 4 holding the
                    // four sign-off labels, formatted without borders.
                    Table table1 = new Table(doc);
                    Row builderRow1 = new Row(doc);


                    for (int j = 0; j < 4; j++)
                    {
                        Cell builderCell = new Cell(doc);
                        Paragraph builderParagraph = new Paragraph(doc);

                        SetCellFormat(builderCell, tableWidth / 4D, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 2, 2);
                        SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.AtLeast, doubleFontSize1, true, true, true);

                        if (j == 0)
                        {
                            AddRunToParagraph(builderParagraph, "批准：", "宋体", doubleFontSize1, false, false);
                        }
                        if (j == 1)
                        {
                            AddRunToParagraph(builderParagraph, "审定：", "宋体", doubleFontSize1, false, false);
                        }
                        if (j == 2)
                        {
                            AddRunToParagraph(builderParagraph, "审核：", "宋体", doubleFontSize1, false, false);
                        }
                        if (j == 3)
                        {
                            AddRunToParagraph(builderParagraph, "主检：", "宋体", doubleFontSize1, false, false);
                        }
                        builderCell.ChildNodes.Add(builderParagraph);
                        builderRow1.Cells.Add(builderCell);
                    }

                    table1.Rows.Add(builderRow1);
                    // Clears the borders and fixes the column widths, using m_tableWidth set at
                    // the start of this method.
                    SetTableNoBorderFormat(table1);
                    BuilderSection.Body.Paragraphs.Add(table1);
                    System.GC.Collect();
                }
                else if (index == 2)
                {

                    // Summary page: an overview heading and text, a results heading, a table with
                    // one row per component, then the appendix heading.
                    Paragraph builderParagraph = new Paragraph(doc);
                    AddRunToParagraph(builderParagraph, " ", "宋体", 18, false, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    builderParagraph = new Paragraph(doc);
                    double doubleFontSize = 10.5D;//少两号
                    string builderTitle = "1、工程概述";
                    SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, doubleFontSize * 1.5, true, true, true);
                    AddRunToParagraph(builderParagraph, builderTitle, "宋体", doubleFontSize, true, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    builderParagraph = new Paragraph(doc);
                    string tableTitle = "工程概述";
                    // GetContentByColumnName composes the overview text from the location, design
                    // strength, client and testing unit. Two leading spaces indent it.
                    builderTitle = "  " + GetContentByColumnName(m_cProjectMessagePara, m_CHXWavePara, tableTitle);
                    SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, doubleFontSize * 1.5, true, true, true);
                    AddRunToParagraph(builderParagraph, builderTitle, "宋体", doubleFontSize, false, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    // 构造段落。
                    builderParagraph = new Paragraph(doc);
                    AddRunToParagraph(builderParagraph, " ", "宋体", 18, false, false);

                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    builderParagraph = new Paragraph(doc);
                    builderTitle = " 2、检测结果";
                    SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, doubleFontSize * 1.5, true, true, true);
                    AddRunToParagraph(builderParagraph, builderTitle, "宋体", doubleFontSize, true, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    builderParagraph = new Paragraph(doc);
                    AddRunToParagraph(builderParagraph, " ", "宋体", 18, false, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);

                    // Cell widths come from UsedPageWidth, split 4 : 4 : 4 : 5 out of 17. Example:
                    // 480 pt gives three columns of 112.94 pt and a last column of 141.18 pt.
                    double tableWidth = m_SystemSetData.UsedPageWidth;//表格主体
                    double doubleFontSize2 = 18;
                    Table table = new Table(doc);
                    double tableFontSize1 = 12D;

                    // Runs LstComponentPart.Count + 1 times: row 0 is the header and row r shows
                    // component r − 1. An empty list still gives a header-only table.
                    for (int iRow = 0; iRow <= m_CHXWavePara.LstComponentPart.Count; iRow++)
                    {
                        Row builderRow = new Row(doc);

                        if (iRow == 0)//嵌入表头
                        {
                            // Rows are exactly 18 pt high. doubleFontSize2 is used as the row
                            // height here, not as a font size.
                            SetRowFormat(builderRow, HeightRule.Exactly, doubleFontSize2, true, false);
                            List<string> lstColumnName = new List<string>() { "构件名称", "总测点数", "可疑测点数", "备注" };
                            // columnWidth switches to the wider 5/17 share only for the last
                            // column.
                            double columnWidth = tableWidth * 4D / 17D;
                            for (int iColumn = 0; iColumn < 4; iColumn++)
                            {
                                if (iColumn == 3)
                                {
                                    columnWidth = tableWidth * 5D / 17D;
                                }
                                Cell builderCell = new Cell(doc);
                                Paragraph builderParagraph1 = new Paragraph(doc);
                                SetParaFormat(builderParagraph1, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.AtLeast, tableFontSize1, true, true, true);
                                SetCellFormat(builderCell, columnWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 2, 2);
                                builderParagraph1.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                                AddRunToParagraph(builderParagraph1, lstColumnName[iColumn], "宋体", tableFontSize1, false, false);
                                builderCell.ChildNodes.Add(builderParagraph1);
                                builderRow.Cells.Add(builderCell);
                                builderCell = null;
                            }

                        }
                        else
                        {
                            ComponentPart componentPart1 = m_CHXWavePara.LstComponentPart[iRow - 1];
                            //parentRow添加行
                            SetRowFormat(builderRow, HeightRule.Exactly, doubleFontSize2, true, false);
                            double columnWidth = tableWidth * 4D / 17D;
                            for (int j = 0; j < 4; j++)
                            {
                                if (j == 3)
                                {
                                    columnWidth = tableWidth * 5D / 17D;
                                }
                                Cell builderCell = new Cell(doc);
                                Paragraph builderParagraph1 = new Paragraph(doc);
                                SetParaFormat(builderParagraph1, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.AtLeast, tableFontSize1, true, true, true);
                                SetCellFormat(builderCell, columnWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 2, 2);
                                builderParagraph1.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                                // Column 0 is the component name, 1 the total number of test
                                // points, 2 the number of abnormal points and 3 an empty remark.
                                string tableContext = GetContentByColumnNo(componentPart1, j);
                                AddRunToParagraph(builderParagraph1, tableContext, "宋体", tableFontSize1, false, false);
                                builderCell.ChildNodes.Add(builderParagraph1);
                                builderRow.Cells.Add(builderCell);
                                builderCell = null;
                            }
                        }

                        table.Rows.Add(builderRow);
                        builderRow = null;
                    }
                    table.PreferredWidth = PreferredWidth.FromPoints(acrossTableSpace);
                    table.Alignment = TableAlignment.Center;
                    BuilderSection.Body.ChildNodes.Add(table);
                    table = null;

                    // Three spacer paragraphs at 1.5 × 10.5 = 15.75 pt separate the table from the
                    // appendix heading.
                    for (int i = 0; i < 3; i++)
                    {
                        builderParagraph = new Paragraph(doc);
                        AddRunToParagraph(builderParagraph, " ", "宋体", 1.5 * doubleFontSize, false, false);
                        // 把段落添加到构件body中。
                        BuilderSection.Body.Paragraphs.Add(builderParagraph);
                    }

                    builderParagraph = new Paragraph(doc);
                    builderTitle = " 3、附图表";
                    SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, doubleFontSize * 1.5, true, true, true);
                    AddRunToParagraph(builderParagraph, builderTitle, "宋体", doubleFontSize, true, false);
                    BuilderSection.Body.Paragraphs.Add(builderParagraph);
                }
                // Runs for each of the three fixed sections once its content is complete.
                InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);//添加页眉页脚
            }
            //将构件波形、部位图、可疑测点检测值绘制
            for (int index = 0; index < componentPartTotal; index++)
            {
                // From here on the per-component sections repeat GengrateProjectReport's logic
                // (data pages, defect diagram, waveform pages), appended after the three fixed
                // sections.
                if (isCheckData)
                {
                    int iTestPointTotal = m_CHXWavePara.LstComponentPart[index].CTestArea.lstTestpointData.Count;
                    iPageCount = iTestPointTotal / (iDataColumnsNum * App.DATAMAXLINES);
                    if (iTestPointTotal % (iDataColumnsNum * App.DATAMAXLINES) != 0)
                    {
                        iPageCount++;
                    }
                    for (int j = 0; j < iPageCount; j++)
                    {
                        Section BuilderSection = builder.CurrentSection.Clone();
                        doc.Sections.Add(BuilderSection);
                        DrawData(m_CHXWavePara.LstCHXAppFileMode[index],
                                     m_CHXWavePara.LstComponentPart[index],
                                     pageMinheight, //构件参数，测距……部分宽度，
                                     cellWidth, //部位的宽度
                                     acrossTableSpace, //全部的宽度
                                     BuilderSection, //section
                                     isCheckFrequency,
                                     isCheckDefectMarking, j);
                        InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);
                    }
                }
                if (isCheckDefectDiagram)
                {
                    Section BuilderSection = builder.CurrentSection.Clone();
                    doc.Sections.Add(BuilderSection);
                    DrawDefectDiagram(m_CHXWavePara.LstCHXAppFileMode[index],
                                 m_CHXWavePara.LstComponentPart[index],
                                 pageMinheight, //构件参数，测距……部分宽度，
                                 cellWidth, //部位的宽度
                                 acrossTableSpace, //全部的宽度
                                 BuilderSection); //section
                    InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);
                }
                if (isCheckTrainWaves)
                {
                    // A separate counter is used here, so iPageCount from the data block does not
                    // leak into the waveform page count.
                    int iWavePageCount = 1;
                    int iTestPointTotal = m_CHXWavePara.LstComponentPart[index].CTestArea.lstTestpointData.Count;
                    iWavePageCount = iTestPointTotal / (iTrainWavesColumnsNum * App.TRAINWAVESMAXLINES);
                    if (iTestPointTotal % (iTrainWavesColumnsNum * App.TRAINWAVESMAXLINES) != 0)
                    {
                        iWavePageCount++;
                    }
                    for (int j = 0; j < iWavePageCount; j++)
                    {
                        Section BuilderSection = builder.CurrentSection.Clone();
                        doc.Sections.Add(BuilderSection);
                        DrawTrainWaves(m_CHXWavePara.LstCHXAppFileMode[index],
                                     m_CHXWavePara.LstComponentPart[index],
                                     pageMinheight, //波行图宽度，
                                     cellWidth,//波行图高度
                                     acrossTableSpace, //全部的宽度
                                     BuilderSection, //section
                                     j); //循环多余的表格
                        InsertHeaderAndFooter(ref BuilderSection, m_SystemSetData);
                    }
                }
            }
        }

        /// <summary>
        /// 获取段落对应数据
        /// </summary>
        /// <param name="componentPart"></param>
        /// <param name="iColumn"></param>
        /// <returns></returns>
        private string GetContentByColumnNo(ComponentPart componentPart, int iColumn)
        {
            // Maps a summary-table column index to text for one component. Column 1 asks the test
            // area for its total, while column 2 counts the points flagged IsDataAbnormal in
            // lstTestpointData. Any index other than 0, 1 or 2 gives an empty string.
            string strDisplay = "";
            switch (iColumn)
            {
                case 0:
                    strDisplay = componentPart.ComponentPartName;
                    break;
                case 1:
                    strDisplay = componentPart.CTestArea.GetAllTestPointAmount().ToString();
                    break;
                case 2:
                    int iCout = 0;
                    for (int j = 0; j < componentPart.CTestArea.lstTestpointData.Count; j++)
                    {
                        if (componentPart.CTestArea.lstTestpointData[j].IsDataAbnormal)
                        {
                            iCout++;
                        }
                    }
                    strDisplay = iCout.ToString();
                    break;
                case 3:
                    strDisplay = "";
                    break;
            }
            return strDisplay;
        }

        /// <summary>
        /// 项目信息的的表格
        /// </summary>
        /// <param name="cProjectMessagePara"></param>
        /// <param name="cHXWavePara"></param>
        /// <param name="cSystemSetData"></param>
        /// <param name="iRowCount"></param>
        /// <param name="iColumnCount"></param>
        /// <param name="tableWidth"></param>
        /// <param name="tableHeight"></param>
        private void CalProjectTableValue(ProjectMessagePara cProjectMessagePara, CHXWavePara cHXWavePara, SystemSetData cSystemSetData, int iRowCount, int iColumnCount, double tableWidth, double tableHeight)
        {
            // Widths: titles get 1/8. A value either spans 7/8 through a merge, or the row is
            // split into value 3/5, title 1/8 and value 3/20, which also adds up to 7/8 after the
            // first title. Example with 480 pt: 60 | 420, or 60 | 288 | 60 | 72.
            double cellWidth = tableWidth / 8D;
            double rowWidth1 = tableWidth * 3D / 20D;
            double rowWidth2 = tableWidth * 3D / 5D;
            double rowWidth3 = tableWidth * 7D / 8D;
            double rowheight1 = tableHeight * 4D / 9D / 8D;
            double rowheight2 = tableHeight * 5D / 9D;

            string display = "工程名称";
            string content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            // Row 0: the title in column 0, the project name in column 1 marked as the start of a
            // horizontal merge, and columns 2 and 3 as merge continuations.
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 0,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true
            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 0,
                CurCol = 1,
                RowWidth = rowWidth3,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.First
            });
            // Continuation cells have no text and width 0. HorizontalMerge Previous joins them to
            // the cell on their left, so the value spans the full 7/8.
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 0,
                CurCol = 2,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous
            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 0,
                CurCol = 3,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous
            });
            display = "工程地点";
            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 1,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            // Row 1 holds two label/value pairs instead of one merged value, with value widths of
            // 3/5 and 3/20 of the table.
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 1,
                CurCol = 1,
                RowWidth = rowWidth2,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None
            });
            // "工程编号" has no case in the project-level GetContentByColumnName, so this value cell
            // is empty.
            display = "工程编号";
            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 1,
                CurCol = 2,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 1,
                CurCol = 3,
                RowWidth = rowWidth1,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None
            });

            display = "委托单位";

            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 2,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 2,
                CurCol = 1,
                RowWidth = rowWidth3,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.First
            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 2,
                CurCol = 2,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous
            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 2,
                CurCol = 3,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous
            });

            // "检验日期" shares its case with "检测日期", so the value is the project TestDate cut to 10
            // characters.
            display = "检验日期";

            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 3,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 3,
                CurCol = 1,
                RowWidth = rowWidth2,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None
            });

            // "抽样数量" resolves to the number of component parts.
            display = "抽样数量";

            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 3,
                CurCol = 2,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 3,
                CurCol = 3,
                RowWidth = rowWidth1,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None
            });

            display = "灌注日期";

            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 4,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 4,
                CurCol = 1,
                RowWidth = rowWidth2,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None
            });

            // "检验类别" resolves to fixed text, whatever the data.
            display = "检验类别";

            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 4,
                CurCol = 2,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 4,
                CurCol = 3,
                RowWidth = rowWidth1,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None
            });

            display = "检验项目";
            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 5,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 5,
                CurCol = 1,
                RowWidth = rowWidth3,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.First

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 5,
                CurCol = 2,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 5,
                CurCol = 3,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });

            // "检测仪器" shares the instrument model case with "仪器型号".
            display = "检测仪器";
            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 6,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 6,
                CurCol = 1,
                RowWidth = rowWidth3,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.First

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 6,
                CurCol = 2,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 6,
                CurCol = 3,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });

            display = "检测标准";
            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = display,
                CurRow = 7,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 7,
                CurCol = 1,
                RowWidth = rowWidth3,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.First
            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 7,
                CurCol = 2,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 7,
                CurCol = 3,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });

            // The stored title is a spaced-out form of "检验结论", while the lookup uses the plain
            // key. The value is the generated conclusion sentence with the total and affected part
            // counts.
            display = "检验结论";
            content = GetContentByColumnName(cProjectMessagePara, cHXWavePara, display);
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "检    验    结    论",
                CurRow = 8,
                CurCol = 0,
                RowWidth = cellWidth,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.None,
                IsTitle = true

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = content,
                CurRow = 8,
                CurCol = 1,
                RowWidth = rowWidth3,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.First
            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 8,
                CurCol = 2,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });
            ProjectDataParaTableList.Add(new ParaTable()
            {
                Display = "",
                CurRow = 8,
                CurCol = 3,
                RowWidth = 0,
                VerticalMerge = CellMerge.None,
                HorizontalMerge = CellMerge.Previous

            });
        }

        //居中处理
        public static string ConvertStringToLength(string src, int length)
        {
            // Pads src with spaces on both sides to centre it within length characters. The left
            // padding is half the gap, rounded down, and the rest goes to the right. Example: "ab"
            // with length 5 → one space, "ab", two spaces. Longer strings come back unchanged.
            int srcLength = src.Length;
            if (srcLength > length)
                return src;
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append(' ', (length - srcLength) / 2);
            str.Append(src);

            str.Append(' ', length - str.Length);
            return str.ToString();
        }

        /// <summary>
        /// 获取列与对应列名
        /// </summary>
        /// <param name="lstColumnElementName"></param>
        private void InitProjectElementName(List<string> lstColumnElementName)
        {
            // Chooses the labels for the project table on each data page. Print mode 0 gives a
            // fixed list of 11 labels. Mode 1 adds each label only when its custom header flag is
            // set, and can add the instrument number, which mode 0 never shows. Any other mode
            // leaves the list empty, so DrawProjectMessage draws no rows.
            if (m_CHXWavePara.I32PrintMode == 0)
            {
                lstColumnElementName.Add("工程名称");
                lstColumnElementName.Add("构件名称");
                lstColumnElementName.Add("检测项目");
                lstColumnElementName.Add("测点总数");
                lstColumnElementName.Add("设计强度");
                lstColumnElementName.Add("检测日期");
                lstColumnElementName.Add("灌注日期");
                lstColumnElementName.Add("仪器型号");
                lstColumnElementName.Add("检测规范");
                lstColumnElementName.Add("测试人员");
                lstColumnElementName.Add("检测单位");

            }
            else if (m_CHXWavePara.I32PrintMode == 1)
            {
                if (App.CCustomTableHeaders.BIsProjectNameChange)
                    lstColumnElementName.Add("工程名称");
                if (App.CCustomTableHeaders.BIsComponentNameChange)
                    lstColumnElementName.Add("构件名称");
                if (App.CCustomTableHeaders.BIsTestItemChange)
                    lstColumnElementName.Add("检测项目");
                if (App.CCustomTableHeaders.BIsTotalPointNumChange)
                    lstColumnElementName.Add("测点总数");
                if (App.CCustomTableHeaders.BIsDesignStrengthChange)
                    lstColumnElementName.Add("设计强度");
                if (App.CCustomTableHeaders.BIsTestDateChange)
                    lstColumnElementName.Add("检测日期");
                if (App.CCustomTableHeaders.BIsFillingDateChange)
                    lstColumnElementName.Add("灌注日期");
                if (App.CCustomTableHeaders.BIsInstrumentModelChange)
                    lstColumnElementName.Add("仪器型号");
                if (App.CCustomTableHeaders.BIsInstrumentNumChange)
                    lstColumnElementName.Add("仪器编号");
                if (App.CCustomTableHeaders.BIsTestSpecificationChange)
                    lstColumnElementName.Add("检测规范");
                if (App.CCustomTableHeaders.BIsTesterChange)
                    lstColumnElementName.Add("测试人员");
                if (App.CCustomTableHeaders.BIsTestUnitChange)
                    lstColumnElementName.Add("检测单位");
            }
        }

        /// <summary>
        /// Returns a statistic for one measurement row: 1 = wave speed, 2 = amplitude, 3 = main
        /// frequency. Any other row, or an unknown column, gives an empty string. Max and min use
        /// only points with IsUseful set, and are empty when no point is useful. Average, deviation
        /// and critical values come from the test area.
        /// </summary>
        private string GetDataContentByColumnName(ProjectMessagePara cProjectMessagePara, ComponentPart componentPart, int iRow, string ColumnElementName)
        {
            // All three lists are filled in the same loop from the same points, so checking only
            // the speed list's count below also covers the amplitude and frequency lists.
            string display = "";
            List<float> listFirstVoiceAmplitude = new List<float>();
            List<float> listFirstVoiceSpeed = new List<float>();
            List<float> listBasicFrequency = new List<float>();
            foreach (var testPointData in componentPart.CTestArea.lstTestpointData)
            {
                if (testPointData.IsUseful)//删除无效数据
                {
                    listFirstVoiceAmplitude.Add(testPointData.FirstVoiceAmplitude.Value);
                    listFirstVoiceSpeed.Add(testPointData.FirstVoiceSpeed.Value);
                    listBasicFrequency.Add(testPointData.BasicFrequency.Value);
                }
            }

            switch (ColumnElementName)
            {
                case "最大值":
                    if (listFirstVoiceSpeed.Count == 0)
                        break;
                    // Maximum and minimum show speed with three decimals and amplitude and
                    // frequency with two. Average, deviation and critical values below use three
                    // decimals for every row.
                    if (iRow == 1)
                        display = listFirstVoiceSpeed.Max().ToString("f3");
                    if (iRow == 2)
                        display = listFirstVoiceAmplitude.Max().ToString("f2");
                    if (iRow == 3)
                        display = listBasicFrequency.Max().ToString("f2");
                    break;

                case "最小值":
                    if (listFirstVoiceSpeed.Count == 0)
                        break;
                    if (iRow == 1)
                        display = listFirstVoiceSpeed.Min().ToString("f3");
                    if (iRow == 2)
                        display = listFirstVoiceAmplitude.Min().ToString("f2");
                    if (iRow == 3)
                        display = listBasicFrequency.Min().ToString("f2");
                    break;
                case "平均值":
                    if (iRow == 1)
                        display = componentPart.CTestArea.WaveSpeedAvg.ToString("F3");
                    if (iRow == 2)
                        display = componentPart.CTestArea.AmplitudeCriticalAvg.ToString("F3");
                    if (iRow == 3)
                        display = componentPart.CTestArea.BasicFrequencyCriticalAvg.ToString("F3");
                    break;
                case "标准差":
                    if (iRow == 1)
                        display = componentPart.CTestArea.WaveSpeedDev.ToString("F3");
                    if (iRow == 2)
                        display = componentPart.CTestArea.AmplitudeCriticalDev.ToString("F3");
                    if (iRow == 3)
                        display = componentPart.CTestArea.BasicFrequencyCriticalDev.ToString("F3");
                    break;
                // Coefficient = deviation / average for the selected quantity. Example: a speed
                // deviation of 0.2 and an average of 4.0 give "0.050".
                case "离差系数":
                    if (iRow == 1)
                        display = (componentPart.CTestArea.WaveSpeedDev / componentPart.CTestArea.WaveSpeedAvg).ToString("F3");
                    if (iRow == 2)
                        display = (componentPart.CTestArea.AmplitudeCriticalDev / componentPart.CTestArea.AmplitudeCriticalAvg).ToString("F3");
                    if (iRow == 3)
                        display = (componentPart.CTestArea.BasicFrequencyCriticalDev / componentPart.CTestArea.BasicFrequencyCriticalAvg).ToString("F3");
                    break;
                case "临界值1":
                    if (iRow == 1)
                        display = componentPart.CTestArea.WaveSpeedCriticalValue1.ToString("F3");
                    if (iRow == 2)
                        display = componentPart.CTestArea.AmplitudeCriticalValue1.ToString("F3");
                    if (iRow == 3)
                        display = componentPart.CTestArea.BasicFrequencyCriticalValue1.ToString("F3");
                    break;
                case "临界值2":
                    if (iRow == 1)
                        display = componentPart.CTestArea.WaveSpeedCriticalValue2.ToString("F3");
                    if (iRow == 2)
                        display = componentPart.CTestArea.AmplitudeCriticalValue2.ToString("F3");
                    if (iRow == 3)
                        display = componentPart.CTestArea.BasicFrequencyCriticalValue2.ToString("F3");
                    break;
            }
            return display;
        }

        private string GetTestPointByColumnName(TestPoint testPoint, string ColumnElementName)
        {
            // Formats one cell of the test-point table. The keys must match the column names built
            // in DrawTestPointData. A missing value gives an empty cell, and an unknown key gives
            // an empty string.
            string display = "";
            switch (ColumnElementName)
            {
                case "测点序号":
                    display = testPoint.TestPointNo;
                    break;
                case "测距(mm)":
                    // The distance is shown only when the point has a first-arrival time, so a
                    // point without a time also gets an empty distance cell.
                    if (!testPoint.FirstVoiceTime.HasValue)
                    {
                        display = "";
                        break;
                    }
                    else
                        display = testPoint.DistanceMeasurement.ToString();
                    break;
                // The nullable time is converted to float and shown with two decimals; speed below
                // uses three.
                case "声时(us)":
                    if (!testPoint.FirstVoiceTime.HasValue)
                    {
                        display = "";
                        break;
                    }
                    else
                        display = Convert.ToSingle(testPoint.FirstVoiceTime).ToString("f2");
                    break;
                case "声速(km/s)":
                    if (!testPoint.FirstVoiceSpeed.HasValue)
                    {
                        display = "";
                        break;
                    }
                    else
                        display = Convert.ToSingle(testPoint.FirstVoiceSpeed).ToString("f3");
                    break;
                case "幅度(dB)":
                    if (!testPoint.FirstVoiceAmplitude.HasValue)
                    {
                        display = "";
                        break;
                    }
                    else
                        display = Convert.ToSingle(testPoint.FirstVoiceAmplitude).ToString("f2");
                    break;
                case "主频(kHz)":
                    if (!testPoint.BasicFrequency.HasValue)
                    {
                        display = "";
                        break;
                    }
                    else
                        display = Convert.ToSingle(testPoint.BasicFrequency).ToString("f2");
                    break;
            }
            return display;
        }

        private string GetContentByColumnName(ProjectMessagePara cProjectMessagePara, CAppFileMode _CAppFileMode, ComponentPart componentPart, string ColumnElementName)
        {
            // Per-component lookup used on the data pages. Values come from the given component,
            // its file mode and the project data. Dates come from the file mode here rather than
            // from the project data used by the overload below.
            string display = "";
            switch (ColumnElementName)
            {
                case "工程名称":
                    // Unlike the other keys, the project name comes back with its label, giving
                    // "工程名称:" plus the name, which DrawProjectTitle prints as the page title.
                    display = cProjectMessagePara.ProjectName;
                    display = ColumnElementName + ":" + display;
                    break;
                case "委托单位":
                    display = cProjectMessagePara.EntrustingParty;
                    break;
                case "构件名称":
                    display = componentPart.ComponentPartName;
                    break;
                case "检测项目":
                    display = _CAppFileMode.TestItemName;
                    break;
                case "测点总数":
                    display = componentPart.TestPointAmount.ToString();
                    break;
                case "设计强度":
                    display = _CAppFileMode.DesignStrength;
                    break;
                case "检验日期":
                case "检测日期":
                    // Date texts longer than 10 characters keep only their first 10; for example,
                    // a date followed by a time keeps just the date part.
                    display = _CAppFileMode.FileRetentionTime;
                    int length1 = display.Length;
                    if (length1 > 10)
                    {
                        display = display.Substring(0, 10);
                    }
                    break;
                case "灌注日期":
                    display = _CAppFileMode.FillingDate;
                    int length = display.Length;
                    if (length > 10)
                    {
                        display = display.Substring(0, 10);
                    }
                    break;
                case "仪器型号":
                case "检测仪器":
                    display = cProjectMessagePara.GetInstrumentModel();
                    break;
                case "仪器编号":
                    // The instrument number is shown only in custom print mode with its header
                    // flag set; otherwise it is empty.
                    if (m_CHXWavePara.I32PrintMode == 1 && App.CCustomTableHeaders.BIsInstrumentNumChange)
                    {
                        display = App.CCustomTableHeaders.InstrumentNum;
                    }
                    else
                    {
                        display = "";
                    }
                    break;
                case "检测规范":
                    display = UsageSpecificationHelper.GetGetUsageConventionsName(_CAppFileMode.UsageConventions);
                    break;
                case "测试人员":
                    display = cProjectMessagePara.TestMember;
                    break;
                case "检测单位":
                    display = cProjectMessagePara.TestingUnit;
                    break;
                case "检验类别":
                    display = "委托检验";
                    break;
                case "检测标准":
                    display = "《超声法检测混凝土缺陷技术规程》（CECS 21：2000）";
                    break;
                case "抽样数量":
                    // The sample count is the number of component parts in the shared wave data,
                    // not a value of this component.
                    display = m_CHXWavePara.LstComponentPart.Count.ToString();
                    break;
                case "工程地点":
                    display = " ";
                    break;
                case "检验结论":
                    // The conclusion sets the number of parts reported by
                    // GetPartNumWithCompactAreas against the total number of parts.
                    string sNum = m_CHXWavePara.GetPartNumWithCompactAreas().ToString();
                    display = $"  本次共对{m_CHXWavePara.LstComponentPart.Count.ToString()}个构件" +
                                        $"进行了混凝土内部不密实区及空洞检测，其中{sNum}个构件" +
                                        $"混凝凝土内部可能存在不密实区及空洞，详见附页。";
                    break;
                case "工程概述":
                    // The overview calls this method again for four keys and puts the results into
                    // a fixed sentence that contains placeholder text.
                    string strGroundPoint = GetContentByColumnName(cProjectMessagePara, _CAppFileMode, componentPart, "工程地点");
                    string designstrength = GetContentByColumnName(cProjectMessagePara, _CAppFileMode, componentPart, "设计强度");
                    string entrustingParty = GetContentByColumnName(cProjectMessagePara, _CAppFileMode, componentPart, "委托单位");
                    string testingUnit = GetContentByColumnName(cProjectMessagePara, _CAppFileMode, componentPart, "检测单位");
                    display = $"该工程由XXX承建，位于{strGroundPoint}，设计单位为XXX。" +
                        $"其结构类型为XXX，混凝土设计强度等级为{designstrength}。" +
                        $"{entrustingParty}委托{testingUnit} 对构件的混凝土内部缺陷进行检测。";
                    break;
            }
            return display;
        }

        private string GetContentByColumnName(ProjectMessagePara cProjectMessagePara, CHXWavePara cHXWavePara, string ColumnElementName)
        {
            // Project-level lookup used by the cover, the information table and the summary.
            // Values come from the project data and from the wave data's current component part
            // and file mode. Unknown keys return an empty string.
            string display = "";
            switch (ColumnElementName)
            {
                case "工程名称":
                    display = cProjectMessagePara.ProjectName;
                    break;
                case "委托单位":
                    display = cProjectMessagePara.EntrustingParty;
                    break;
                case "构件名称":
                    // Reads CurrentComponentPart, so on report-level pages it reflects whichever
                    // part is currently selected.
                    display = cHXWavePara.CurrentComponentPart.ComponentPartName;
                    break;
                case "检测项目":
                case "检验项目":
                    display = cHXWavePara.CurrentFileMode.TestItemName;
                    break;
                case "测点总数":
                    display = cHXWavePara.CurrentComponentPart.TestPointAmount.ToString();
                    break;
                case "设计强度":
                    display = cHXWavePara.CurrentFileMode.DesignStrength;
                    break;
                case "检验日期":
                case "检测日期":
                    // Null or empty dates are left as they are; longer ones are cut to their first
                    // 10 characters.
                    display = cProjectMessagePara.TestDate;
                    if (!string.IsNullOrEmpty(display))
                    {
                        int length1 = display.Length;
                        if (length1 > 10)
                        {
                            display = display.Substring(0, 10);
                        }
                    }
                    break;
                case "灌注日期":
                    display = cProjectMessagePara.FillingDate;
                    if (!string.IsNullOrEmpty(display))
                    {
                        int length = display.Length;
                        if (length > 10)
                        {
                            display = display.Substring(0, 10);
                        }
                    }
                    break;
                case "仪器型号":
                case "检测仪器":
                    display = cProjectMessagePara.GetInstrumentModel();
                    break;
                case "仪器编号":
                    if (m_CHXWavePara.I32PrintMode == 1 && App.CCustomTableHeaders.BIsInstrumentNumChange)
                    {
                        display = App.CCustomTableHeaders.InstrumentNum;
                    }
                    else
                    {
                        display = "";
                    }
                    break;
                case "检测规范":
                    display = UsageSpecificationHelper.GetGetUsageConventionsName(cHXWavePara.CurrentFileMode.UsageConventions);
                    break;
                case "测试人员":
                    display = cProjectMessagePara.TestMember;
                    break;
                case "检测单位":
                    display = cProjectMessagePara.TestingUnit;
                    break;
                case "检验类别":
                    display = "委托检验";
                    break;
                case "检测标准":
                    display = "《超声法检测混凝土缺陷技术规程》（CECS 21：2000）";
                    break;
                case "抽样数量":
                    display = cHXWavePara.LstComponentPart.Count.ToString();
                    break;
                // The location has no data source and resolves to a single space.
                case "工程地点":
                    display = " ";
                    break;
                case "检验结论":
                    string sNum = cHXWavePara.GetPartNumWithCompactAreas().ToString();
                    display = $"  本次共对{cHXWavePara.LstComponentPart.Count.ToString()}个构件" +
                                        $"进行了混凝土内部不密实区及空洞检测，其中{sNum}个构件" +
                                        $"混凝凝土内部可能存在不密实区及空洞，详见附页。";
                    break;
                case "工程概述":
                    string strGroundPoint = GetContentByColumnName(cProjectMessagePara, cHXWavePara, "工程地点");
                    string designstrength = GetContentByColumnName(cProjectMessagePara, cHXWavePara, "设计强度");
                    string entrustingParty = GetContentByColumnName(cProjectMessagePara, cHXWavePara, "委托单位");
                    string testingUnit = GetContentByColumnName(cProjectMessagePara, cHXWavePara, "检测单位");
                    display = $"该工程由XXX承建，位于{strGroundPoint}，设计单位为XXX。" +
                        $"其结构类型为XXX，混凝土设计强度等级为{designstrength}。" +
                        $"{entrustingParty}委托{testingUnit} 对构件的混凝土内部缺陷进行检测。";
                    break;
            }
            return display;
        }

        /// <summary>
        /// 换行点数值为0，且点列数很多时，通过这一模块进行实现，通过调整字号实现；主要，字号过小，不合理
        /// </summary>
        /// <param name="fontsize"></param>
        /// <param name="Title"></param>
        /// <param name="maxTextWidth"></param>
        /// <param name="maxline"></param>
        private void GetFontSize(ref double fontsize, string Title, double maxTextWidth, int maxline)
        {
            // Lowers fontsize in 0.5 pt steps while MeasureLineCount reports more than maxline
            // lines, stopping once the text fits or the size is 1 or below. Example: if 12 pt
            // needs two lines but 11 pt fits, the loop ends at 11. The result comes back through
            // the ref parameter.
            while (true)
            {
                if ((ShareElement.MeasureLineCount(Title, fontsize, "宋体", maxTextWidth) > maxline) && fontsize > 1)
                {
                    fontsize = fontsize - 0.5;
                    continue;
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 设置单元格的格式
        /// </summary>
        /// <param name="cell">待设置的单元格</param>
        /// <param name="width">单元格的宽度</param>
        /// <param name="textOrientation">单元格的文字方向</param>
        /// <param name="cellVerticalAlignment">单元格的垂直对齐方式</param>
        /// <param name="cellMerge">单元格的合并</param>
        /// <param name="isWrapText">单元格的换行</param>
        /// <param name="isFitText">单元格的自动适应大小</param>
        /// <param name="LeftPadding">单元格的左边距</param>
        /// <param name="RightPadding">单元格的右边距</param>
        private void SetCellFormat(Aspose.Words.Tables.Cell cell, double width, TextOrientation textOrientation, CellVerticalAlignment cellVerticalAlignment, CellMerge HcellMerge, CellMerge VcellMerge, bool isWrapText = true, bool isFitText = false, double LeftPadding = 5.4, double RightPadding = 5.4)
        {
            // Sets both the fixed width and the preferred width to the same number of points.
            // Callers pass width 0 for merge continuation cells.
            cell.CellFormat.Width = width;//单元格(cell)的宽度
            cell.CellFormat.PreferredWidth = PreferredWidth.FromPoints(width);

            cell.CellFormat.LeftPadding = LeftPadding;//单元格左边距
            cell.CellFormat.RightPadding = RightPadding;//单元格右边距
            // Top padding of 1 pt and bottom padding of 0 are fixed for all cells; only left and
            // right padding vary.
            cell.CellFormat.TopPadding = 1;//单元格上边距
            cell.CellFormat.BottomPadding = 0;//单元格下边距

            cell.CellFormat.Orientation = textOrientation;
            cell.CellFormat.VerticalAlignment = cellVerticalAlignment;//垂直对齐方式
            cell.CellFormat.WrapText = isWrapText;//此单元格换行
            cell.CellFormat.FitText = isFitText;//此单元框中文本的自动适应大小

            cell.CellFormat.HorizontalMerge = HcellMerge;
            cell.CellFormat.VerticalMerge = VcellMerge;
        }

        /// <summary>
        /// 设置段落对齐模式
        /// </summary>
        /// <param name="paragraph"></param>
        /// <param name="paragraphAlignment"></param>
        private void SetParaFormat(Aspose.Words.Paragraph paragraph, ParagraphAlignment paragraphAlignment,
                                    StyleIdentifier styleIdentifier, string styleName, LineSpacingRule lineSpacingRule,
                                    double lineSp, bool isAddSpaceFarEastAlpha, bool isAddSpaceFarEastDigit, bool isWordWrap)
        {
            // Applies alignment, style, line spacing and East Asian spacing options to one
            // paragraph. In every call in this class, the style identifier and the style name
            // refer to the same style.
            paragraph.ParagraphFormat.Alignment = paragraphAlignment;// 设置段落格式
            paragraph.ParagraphFormat.StyleIdentifier = styleIdentifier;// 字符样式
            paragraph.ParagraphFormat.StyleName = styleName;//样式名称
            paragraph.ParagraphFormat.LineSpacingRule = lineSpacingRule;// 行间距
            paragraph.ParagraphFormat.LineSpacing = lineSp;

            paragraph.ParagraphFormat.AddSpaceBetweenFarEastAndAlpha = isAddSpaceFarEastAlpha;
            paragraph.ParagraphFormat.AddSpaceBetweenFarEastAndDigit = isAddSpaceFarEastDigit;
        }

        /// <summary>
        /// 页脚插入页码
        /// </summary>
        private void InsertPageNumber(SystemSetData cSystemSetData)
        {
            // Adds a page-number text box to the footer of every section. The number is static
            // text computed from the section index, not a field, so it counts sections: a section
            // that spans two pages shows the same number on both.
            if (!cSystemSetData.IsPrintPageNumber) return;//是否开启页脚页码
            for (int index = 0; index < builder.Document.Sections.Count; index++)
            {
                // MoveToSection must come first, because SetPageNumberStyle and the PageSetup
                // lines act on the builder's current section.
                builder.MoveToSection(index);
                SetPageNumberStyle(cSystemSetData);

                // Example: with StartPageNumber 1, section 0 gets number 1 and section 3 gets
                // number 4.
                builder.CurrentSection.PageSetup.PageStartingNumber = cSystemSetData.StartPageNumber + index;//起始页

                // When no footer text is printed, InsertHeaderAndFooter added no footer, so an
                // empty primary footer is added here to hold the number. It goes after the last
                // child, so the lookup below finds it.
                if (cSystemSetData.IsPrintPageFooter == false)
                {
                    HeaderFooter builderHeaderFooter = new HeaderFooter(doc, HeaderFooterType.FooterPrimary);
                    Paragraph builderParagraph = new Paragraph(doc);
                    string strFont = cSystemSetData.PageFooterFont;
                    float fontsize = GetHeaderFontSize(cSystemSetData.PageFooterFontSize);
                    AddRunToParagraph(builderParagraph, "", strFont, fontsize, false, false);

                    builderHeaderFooter.Paragraphs.Add(builderParagraph);

                    builder.CurrentSection.InsertAfter(builderHeaderFooter, builder.CurrentSection.LastChild);
                }
                // The footer is expected to be the section's last child. If that child is not a
                // HeaderFooter, the method returns, and later sections get no number either.
                HeaderFooter headerfooter = builder.CurrentSection.LastChild as HeaderFooter; //footer;
                if (headerfooter == null) return;
                // The number sits in a 144 × 144 pt text box with no fill or outline. The box is
                // added to the footer's first paragraph after any footer text.
                Shape pageNumberShape = new Shape(doc, ShapeType.TextBox);
                Paragraph shapeParagraph = new Paragraph(doc);
                pageNumberShape.ChildNodes.Add(shapeParagraph);
                ((Paragraph)headerfooter.FirstChild).Runs.Add(pageNumberShape);

                pageNumberShape.DistanceBottom = 0;
                pageNumberShape.DistanceLeft = 9;
                pageNumberShape.DistanceRight = 9;
                pageNumberShape.DistanceTop = 0;
                pageNumberShape.Height = 144;
                pageNumberShape.Width = 144;
                pageNumberShape.WrapSide = WrapSide.Both;
                pageNumberShape.Filled = false;
                pageNumberShape.Stroked = false;
                pageNumberShape.StrokeWeight = 0.75D;
                pageNumberShape.VerticalAlignment = VerticalAlignment.None;
                pageNumberShape.Font.Size = 9D;
                pageNumberShape.Font.Name = "Times New Roman";
                shapeParagraph.ParagraphFormat.StyleIdentifier = StyleIdentifier.Footer;//页脚

                // PageLocation 0, 1 and 2 align the box and its text to the centre, left and
                // right; other values leave the defaults.
                if (cSystemSetData.PageLocation == 0)
                {
                    shapeParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                    pageNumberShape.HorizontalAlignment = HorizontalAlignment.Center;
                }
                if (cSystemSetData.PageLocation == 1)
                {
                    shapeParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                    pageNumberShape.HorizontalAlignment = HorizontalAlignment.Left;
                }
                if (cSystemSetData.PageLocation == 2)
                {
                    shapeParagraph.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                    pageNumberShape.HorizontalAlignment = HorizontalAlignment.Right;
                }
                // Styles 0–2 take their text from GetPageNumberStr. Styles 3 and 4 build the "第 n
                // 页" forms from three runs, and style 4 adds the configured total page count.
                // Other styles add no text.
                switch (cSystemSetData.PageStyle)
                {
                    case 0:
                        Run run = new Run(doc);
                        run.Font.Size = 9D;
                        run.Font.Name = "Times New Roman";
                        run.Text = GetPageNumberStr(index);
                        shapeParagraph.ChildNodes.Add(run);
                        break;
                    case 1:
                        Run run11 = new Run(doc);
                        run11.Font.Size = 9D;
                        run11.Font.Name = "Times New Roman";
                        run11.Text = GetPageNumberStr(index);
                        shapeParagraph.ChildNodes.Add(run11);
                        break;
                    case 2:
                        Run run1 = new Run(doc);
                        run1.Font.Size = 9D;
                        run1.Font.Name = "Times New Roman";
                        run1.Text = GetPageNumberStr(index);
                        shapeParagraph.ChildNodes.Add(run1);
                        break;
                    case 3:
                        Run run21 = new Run(doc);
                        run21.Font.Size = 9D;
                        run21.Font.Name = "Times New Roman";
                        run21.Text = "第";

                        Run run22 = new Run(doc);
                        run22.Font.Size = 9D;
                        run22.Font.Name = "Times New Roman";
                        run22.Text = (cSystemSetData.StartPageNumber + index).ToString();

                        Run run23 = new Run(doc);
                        run23.Font.Size = 9D;
                        run23.Font.Name = "Times New Roman";
                        run23.Text = "页";
                        shapeParagraph.ChildNodes.Add(run21);
                        shapeParagraph.ChildNodes.Add(run22);
                        shapeParagraph.ChildNodes.Add(run23);
                        break;
                    case 4:
                        Run run31 = new Run(doc);
                        run31.Font.Size = 9D;
                        run31.Font.Name = "Times New Roman";
                        run31.Text = "第";

                        Run run32 = new Run(doc);
                        run32.Font.Size = 9D;
                        run32.Font.Name = "Times New Roman";
                        run32.Text = (cSystemSetData.StartPageNumber + index).ToString();

                        Run run33 = new Run(doc);
                        run33.Font.Size = 9D;
                        run33.Font.Name = "Times New Roman";
                        run33.Text = "页 共" + cSystemSetData.TotalPageNumber + "页";
                        shapeParagraph.ChildNodes.Add(run31);
                        shapeParagraph.ChildNodes.Add(run32);
                        shapeParagraph.ChildNodes.Add(run33);
                        break;
                }
            }
        }

        /// <summary>
        /// 获取页码
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string GetPageNumberStr(int index)
        {
            // Formats a page number for a section index according to PageStyle in the stored
            // settings. Example with StartPageNumber 1 and index 1: style 0 → "2", 1 → "- 2 -", 2
            // → "II", 3 → "第2页", 4 → "第2页共N页", with N the configured total.
            string strPageNumber = "";
            if (m_SystemSetData.PageStyle == 0)
                strPageNumber = (m_SystemSetData.StartPageNumber + index).ToString();
            if (m_SystemSetData.PageStyle == 1)
                strPageNumber = "- " + (m_SystemSetData.StartPageNumber + index).ToString() + " -";
            if (m_SystemSetData.PageStyle == 2)
                strPageNumber = IntToRoman(m_SystemSetData.StartPageNumber + index);
            if (m_SystemSetData.PageStyle == 3)
            {
                builder.PageSetup.PageNumberStyle = NumberStyle.Chinese;
                strPageNumber = "第" + (m_SystemSetData.StartPageNumber + index).ToString() + "页";
            }
            if (m_SystemSetData.PageStyle == 4)
                strPageNumber = "第" + (m_SystemSetData.StartPageNumber + index).ToString() + "页共" + m_SystemSetData.TotalPageNumber.ToString() + "页";
            return strPageNumber;
        }

        /// <summary>
        /// 设置表格行的格式
        /// </summary>
        /// <param name="row">待设置格式行的行对象</param>
        /// <param name="heightRule">指定行高的度量</param>
        /// <param name="height">行高</param>
        /// <param name="isAllowBrakAcrossPages">指定是否允许行在页边距之间换行</param>
        /// <param name="isHeadingFormat">指定的行是否是作为标题行重复出现在表格的各个页面上</param>
        private void SetRowFormat(Aspose.Words.Tables.Row row, HeightRule heightRule, double height,
                                  bool isAllowBrakAcrossPages = true, bool isHeadingFormat = false)
        {
            // Sets the height rule and the height together. With HeightRule.Exactly the row keeps
            // that height whatever its content, and the height budgets in this class depend on
            // that.
            row.RowFormat.HeightRule = heightRule;
            row.RowFormat.Height = height;
            row.RowFormat.AllowBreakAcrossPages = isAllowBrakAcrossPages;
            row.RowFormat.HeadingFormat = isHeadingFormat;
        }

        /// <summary>
        /// 整数转化为罗马数字
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string IntToRoman(int num)
        {

            // The rows hold units, tens, hundreds and thousands. Each row gives the Roman form of
            // one digit, with the thousands row reaching only 3.
            string[][] roman = {
                                 new string[]{"","I","II","III","IV","V","VI","VII","VIII","IX"},
                                 new string[]{"","X","XX","XXX","XL","L","LX","LXX","LXXX","XC"},
                                 new string[]{"","C","CC","CCC","CD","D","DC","DCC","DCCC","CM"},
                                 new string[]{"","M","MM","MMM",""}

                               };
            int digit = 0; int index = 0; string result = "";
            // Takes decimal digits from the right and prepends the Roman form of each. Example 14:
            // digit 4 → "IV", then digit 1 in the tens row → "X", giving "XIV". num 0 gives an
            // empty string.
            while (num != 0)
            {
                digit = num % 10;
                num = num / 10;
                result = roman[index][digit] + result;
                index++;
            }
            return result;
        }

        /// <summary>
        /// 确定页脚上的页码显示字体格式
        /// </summary>
        /// <param name="cSystemSetData"></param>
        private void SetPageNumberStyle(SystemSetData cSystemSetData)
        {
            // Sets the number format of the builder's current section. Styles 3 and 4 use Arabic
            // digits because their wording is added as text.
            if (cSystemSetData.PageStyle == 0)
                builder.PageSetup.PageNumberStyle = NumberStyle.Arabic;
            if (cSystemSetData.PageStyle == 1)
                builder.PageSetup.PageNumberStyle = NumberStyle.NumberInDash;
            if (cSystemSetData.PageStyle == 2)
                builder.PageSetup.PageNumberStyle = NumberStyle.UppercaseRoman;
            if (cSystemSetData.PageStyle == 3)//第几页
                builder.PageSetup.PageNumberStyle = NumberStyle.Arabic;
            if (cSystemSetData.PageStyle == 4)
                builder.PageSetup.PageNumberStyle = NumberStyle.Arabic;
        }

        /// <summary>
        /// 页眉页脚
        /// </summary>
        private void InsertHeaderAndFooter(ref Section section, SystemSetData cSystemSetData)
        {
            //是否有页眉页脚
            if (!m_SystemSetData.IsPrintPageFooter && !m_SystemSetData.IsPrintPageHeader) return;
            // Both a header and a footer are created, but each is attached only when its flag is
            // set. The header goes before the section's first child and the footer after its last
            // child, which is where InsertPageNumber looks for it.
            HeaderFooter footer = new HeaderFooter(doc, HeaderFooterType.FooterPrimary);
            HeaderFooter header = new HeaderFooter(doc, HeaderFooterType.HeaderPrimary);
            if (m_SystemSetData.IsPrintPageHeader)
            {
                Paragraph paragraph = new Paragraph(doc);
                // Any other location value leaves the paragraph's default alignment.
                if (m_SystemSetData.PageHeaderTitleLocation == ETitleLocation.Left)
                {
                    paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                }
                else if (m_SystemSetData.PageHeaderTitleLocation == ETitleLocation.Center)
                {
                    paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                }
                else if (m_SystemSetData.PageHeaderTitleLocation == ETitleLocation.Right)
                {
                    paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                }
                string strFont = cSystemSetData.PageHeaderFont;
                string strName = cSystemSetData.PageHeaderTitle;
                // The settings hold a size index, which GetHeaderFontSize converts to points.
                float fontsize = GetHeaderFontSize(cSystemSetData.PageHeaderFontSize);
                AddRunToParagraph(paragraph, strName, strFont, fontsize, false, false);

                header.Paragraphs.Add(paragraph);
                section.InsertBefore(header, section.FirstChild);
            }

            if (m_SystemSetData.IsPrintPageFooter)
            {
                Paragraph paragraph = new Paragraph(doc);
                if (m_SystemSetData.PageFooterTitleLocation == ETitleLocation.Left)
                {
                    paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Left;
                }
                else if (m_SystemSetData.PageFooterTitleLocation == ETitleLocation.Center)
                {
                    paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Center;
                }
                else if (m_SystemSetData.PageFooterTitleLocation == ETitleLocation.Right)
                {
                    paragraph.ParagraphFormat.Alignment = ParagraphAlignment.Right;
                }
                string strFont = cSystemSetData.PageFooterFont;
                string strName = cSystemSetData.PageFooterTitle;
                float fontsize = GetHeaderFontSize(cSystemSetData.PageFooterFontSize);
                AddRunToParagraph(paragraph, strName, strFont, fontsize, false, false);

                footer.Paragraphs.Add(paragraph);
                section.InsertAfter(footer, section.LastChild);
            }
        }

        /// <summary>
        /// 获取页眉页脚字号
        /// </summary>
        /// <param name="fontsize"></param>
        /// <returns></returns>
        private float GetHeaderFontSize(int fontsize)
        {
            // Maps a size index 0–15 to points on the Chinese named font-size scale, from 42 pt
            // down to 5 pt. Any other index gives 12 pt.
            float size = 12;
            switch (fontsize)
            {
                case 0:
                    size = 42;
                    break;
                case 1:
                    size = 36;
                    break;
                case 2:
                    size = 26;
                    break;
                case 3:
                    size = 24;
                    break;
                case 4:
                    size = 22;
                    break;
                case 5:
                    size = 18;
                    break;
                case 6:
                    size = 16;
                    break;
                case 7:
                    size = 15;
                    break;
                case 8:
                    size = 14;
                    break;
                case 9:
                    size = 12;
                    break;
                case 10:
                    size = 10.5f;
                    break;
                case 11:
                    size = 9;
                    break;
                case 12:
                    size = 7.5f;
                    break;
                case 13:
                    size = 6.5f;
                    break;
                case 14:
                    size = 5.5f;
                    break;
                case 15:
                    size = 5;
                    break;
            }
            return size;
        }

        /// <summary>
        /// 添加文本片段到段落中
        /// </summary>
        private void AddRunToParagraph(Aspose.Words.Paragraph paragraph, string str, string fontName, double fontsize, bool isBold, bool isItalic, bool isUnderLine = false)
        {
            // Creates a run owned by doc, sets its font, size, bold, italic and optional single
            // underline, and appends it after the paragraph's existing runs.
            Aspose.Words.Run run1 = new Run(doc);
            run1.Font.Name = fontName;// 字体
            run1.Font.Size = fontsize;// 设置相应字号。
            run1.Font.Bold = isBold;// 是否加粗
            run1.Font.Italic = isItalic;// 斜
            if (isUnderLine)
            {
                run1.Font.Underline = Underline.Single;// 单下划线。
            }
            run1.Text = str;// 设置文本内容。

            paragraph.Runs.Add(run1);// 将文本片段添加到段落中 。
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="bOpen"></param>
        private void Save(bool bOpen = false)
        {
            // Without a target path nothing is saved, no temp files are removed and nothing is
            // opened.
            if (string.IsNullOrEmpty(m_strDocFilePath)) return;

            try
            {
                string strFileExe = System.IO.Path.GetExtension(m_strDocFilePath);
                // The format follows the extension. The match is case-sensitive, so ".DOCX" or any
                // unknown extension falls to the default and is written as a binary .doc to the
                // given path.
                switch (strFileExe)
                {
                    case ".doc":
                        Aspose.Words.Saving.DocSaveOptions docSaveOptions = new Aspose.Words.Saving.DocSaveOptions(SaveFormat.Doc);
                        doc.Save(m_strDocFilePath, docSaveOptions);
                        break;
                    case ".docx":
                        doc.Save(m_strDocFilePath, SaveFormat.Docx);
                        break;
                    case ".dot":
                        doc.Save(m_strDocFilePath, SaveFormat.Dot);
                        break;
                    case ".dotm":
                        doc.Save(m_strDocFilePath, SaveFormat.Dotm);
                        break;

                    case ".xps":
                        Aspose.Words.Saving.XpsSaveOptions xpsSaveOptions = new Aspose.Words.Saving.XpsSaveOptions(SaveFormat.Xps);
                        doc.Save(m_strDocFilePath, xpsSaveOptions);
                        break;

                    case ".pdf":
                        Aspose.Words.Saving.PdfSaveOptions pdfSaveOptions = new Aspose.Words.Saving.PdfSaveOptions();
                        doc.Save(m_strDocFilePath, pdfSaveOptions);
                        break;
                    default:
                        Aspose.Words.Saving.DocSaveOptions doc1SaveOptions = new Aspose.Words.Saving.DocSaveOptions(SaveFormat.Doc);
                        doc.Save(m_strDocFilePath, doc1SaveOptions);
                        break;

                }
            }
            catch (System.Exception)
            {
                // On any save error, the wait indicator is stopped and a message asks the user to
                // close the file or change its name. Execution continues afterwards.
                CustomWait.Stop();
                System.Windows.MessageBox.Show("导出报告失败，请关闭目标文件或修改报告文件名称", null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            // Temp files are removed after every save attempt, whether it succeeded or not.
            RemoveAllTmpFile();

            // The file is opened whenever bOpen is true, including after a failed save.
            if (bOpen)
            {
                OpenCurWord(m_strDocFilePath);
            }
        }

        /// <summary>
        /// 删除所有临时文件
        /// </summary>
        private void RemoveAllTmpFile()
        {
            // Goes through all ten slots and deletes each path that exists, then the separate
            // picture path.
            for (int i = 0; i < 10; i++)
            {
                if (System.IO.File.Exists(tmpfilePathArr[i])) System.IO.File.Delete(tmpfilePathArr[i]);
            }
            if (System.IO.File.Exists(szPilePicPath)) System.IO.File.Delete(szPilePicPath);
        }

        /// <summary>
        /// 设置表为无边框格式
        /// </summary>
        /// <param name="table"></param>
        private void SetTableNoBorderFormat(Aspose.Words.Tables.Table table)
        {
            // Removes padding, fixes column widths, sets the preferred width from m_tableWidth and
            // clears all borders. m_tableWidth is assigned only by GengrateProjectMuliReport.
            table.LeftPadding = 0.0;
            table.TopPadding = 0.0;
            table.RightPadding = 0.0;
            table.BottomPadding = 0.0;
            table.Alignment = TableAlignment.Center;
            table.AllowAutoFit = false;
            // AllowAutoFit is turned off before FixedColumnWidths, so the cell widths set earlier
            // are kept.
            table.AutoFit(AutoFitBehavior.FixedColumnWidths);//表格固定列宽
            table.PreferredWidth = PreferredWidth.FromPoints(this.m_tableWidth);
            table.StyleOptions = TableStyleOptions.RowBands | TableStyleOptions.ColumnBands;

            table.ClearBorders(); //去除线框
        }

        /// <summary>
        /// 确定打开文件，用word打开文件
        /// </summary>
        /// <param name="wordPath"></param>
        private void OpenCurWord(string wordPath)
        {
            // Starts a process with the report path as its file name, maximized. Any exception
            // here reaches the caller of Save.
            System.Diagnostics.Process pro = new System.Diagnostics.Process();
            pro.StartInfo.FileName = wordPath;
            pro.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
            pro.Start();
        }

        /// <summary>
        /// 判断是否有效
        /// </summary>
        /// <param name="fontsize"></param>
        /// <param name="Title"></param>
        /// <param name="maxTextWidth"></param>
        /// <param name="maxline"></param>
        /// <returns></returns>
        private bool IsTextEnough(double fontsize, string Title, double maxTextWidth, int maxline)
        {
            // Returns false only when the text needs more than maxline lines at fontsize and
            // fontsize is above 1. At 1 pt or below it always returns true, matching the stopping
            // rule of GetFontSize.
            bool flag = false;
            if ((ShareElement.MeasureLineCount(Title, fontsize, "宋体", maxTextWidth) > maxline) && fontsize > 1)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }
            return flag;
        }


        /// <summary>
        /// 绘制缺陷图
        /// </summary>
        /// <param name="componentPart"></param>
        /// <param name="RowHeight"></param>
        /// <param name="CellWidth"></param>
        /// <param name="dAcrossTableSpace"></param>
        /// <param name="section"></param>
        private void DrawDefectDiagram(CAppFileMode _CAppFileMode, ComponentPart _componentPart,
                                                       double RowHeight,
                                                       double CellWidth,
                                                       double dAcrossTableSpace,
                                                       Section section)
        {
            // Page layout: a 25 pt title row, a 25 pt component row, then one exact-height image
            // row that fills the rest of the height budget.
            DrawProjectTitle(_CAppFileMode, _componentPart, section, dAcrossTableSpace, CellWidth, 25);
            DrawPart(_componentPart, section, dAcrossTableSpace, 25);
            // Example: RowHeight 671.81 leaves 671.81 − 25 − 25 = 621.81 pt for the sketch.
            double dClearHeight = RowHeight - 25 - 25;
            Table table = new Table(doc);

            Row builderRow = new Row(doc);
            SetRowFormat(builderRow, HeightRule.Exactly, dClearHeight, true, false);
            //构件展示图
            Cell builderCell = new Cell(doc);
            Paragraph builderParagraph = new Paragraph(doc);
            // Zero padding lets the image use the full cell width.
            SetCellFormat(builderCell, CellWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, false, 0, 0);
            SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);

            Shape shape = new Shape(doc, ShapeType.Image);
            double width = CellWidth;
            double height = dClearHeight;
            int offsetX = 0;
            int offsetY = 0;
            int rotation = 90;
            int zoom = 5;
            // The sketch map is configured with the cell size, no offset, a 90° rotation and zoom
            // 5 before drawing.
            testPointSketchMap.SetValue(width, height, offsetX, offsetY, rotation, zoom, _componentPart);
            // Vector images are written under the application folder. SetImage reads the file into
            // the document, so it is deleted right after.
            string imagePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "TempImage";
            if (!System.IO.Directory.Exists(imagePath))
            {
                System.IO.Directory.CreateDirectory(imagePath);
            }
            // A new GUID for each file keeps the names unique even when pages are drawn in quick
            // succession.
            string tempFileName = imagePath + "\\" + "temp_" + Guid.NewGuid().ToString() + ".emf";

            testPointSketchMap.DrawExportVectorgraph(tempFileName);
            shape.ImageData.SetImage(tempFileName);
            System.IO.File.Delete(tempFileName);

            // The image shape is sized to the cell and placed inline in the cell's paragraph.
            shape.Height = height;
            shape.Width = width;
            shape.HorizontalAlignment = HorizontalAlignment.Center;
            shape.VerticalAlignment = VerticalAlignment.Center;
            shape.IsLayoutInCell = false;
            shape.WrapSide = WrapSide.Largest;
            shape.WrapType = WrapType.Inline;

            builderParagraph.Runs.Add(shape);
            builderCell.ChildNodes.Add(builderParagraph);
            builderRow.Cells.Add(builderCell);

            table.Rows.Add(builderRow);

            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;
            section.Body.Paragraphs.Add(table);
        }

        /// <summary>
        /// 绘制声速时域波形
        /// </summary>
        /// <param name="componentPart"></param>
        /// <param name="RowHeight"></param>
        /// <param name="CellWidth"></param>
        /// <param name="dAcrossTableSpace"></param>
        /// <param name="section"></param>
        /// <param name="iDataIndex"></param>
        private void DrawTrainWaves(CAppFileMode _CAppFileMode, ComponentPart _componentPart,
                                                     double RowHeight,
                                                     double CellWidth,
                                                     double dAcrossTableSpace,
                                                     Section section,
                                                     int iDataIndex)
        {
            // Draws one waveform page: the title and component rows, then a single image of up to
            // columns × App.TRAINWAVESMAXLINES test points, chosen by iDataIndex.
            DrawProjectTitle(_CAppFileMode, _componentPart, section, dAcrossTableSpace, CellWidth, 25);
            DrawPart(_componentPart, section, dAcrossTableSpace, 25);
            int iTestPointTotal = _componentPart.CTestArea.lstTestpointData.Count;
            List<TestPoint> lstTestPoint = new List<TestPoint>();

            // With M = App.TRAINWAVESMAXLINES and C columns, page iDataIndex takes indices from
            // iDataIndex × M × C through that value + M × C − 1, column by column, clipped to the
            // list length. Example with C = 2: page 1 takes 2M through 4M − 1.
            for (int i = 0; i < iTrainWavesColumnsNum; i++)
            {
                int iDataNum = iDataIndex * (App.TRAINWAVESMAXLINES * iTrainWavesColumnsNum) + i * App.TRAINWAVESMAXLINES;
                for (int j = iDataNum, m = iDataNum + App.TRAINWAVESMAXLINES; j < m; j++)
                {
                    if (iTestPointTotal > j)
                    {
                        lstTestPoint.Add(_componentPart.CTestArea.lstTestpointData[j]);
                    }
                }
            }

            // Same height budget as the defect diagram: the row budget minus the two 25 pt rows
            // above.
            double dClearHeight = RowHeight - 25 - 25;
            Table table = new Table(doc);

            Row builderRow = new Row(doc);
            SetRowFormat(builderRow, HeightRule.Exactly, dClearHeight, true, false);
            //构件展示图
            Cell builderCell = new Cell(doc);
            Paragraph builderParagraph = new Paragraph(doc);
            SetCellFormat(builderCell, CellWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.None, true, false, 0, 0);
            SetParaFormat(builderParagraph, ParagraphAlignment.Left, StyleIdentifier.Normal, "Normal", LineSpacingRule.Multiple, 12, true, true, true);

            Shape shape = new Shape(doc, ShapeType.Image);
            double width = CellWidth;
            double height = dClearHeight;
            int OpacityTextHeight = 30;
            int OpacityTextFontSize = 10;
            int DistanceFontToCoordinateLine = 20;
            int Zoom = 5;
            // The curve gets the cell size, label height, font size, label distance and zoom
            // together with the selected points. It then draws to a temporary EMF that is loaded
            // into the shape and deleted.
            trainWavesCurve.SetValue(width, height, OpacityTextHeight, OpacityTextFontSize, DistanceFontToCoordinateLine, Zoom,
                                      _CAppFileMode, _componentPart, lstTestPoint);
            string imagePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "TempImage";
            if (!System.IO.Directory.Exists(imagePath))
            {
                System.IO.Directory.CreateDirectory(imagePath);
            }
            string tempFileName = imagePath + "\\" + "temp_" + Guid.NewGuid().ToString() + ".emf";



            trainWavesCurve.DrawExportVectorgraph(tempFileName);
            shape.ImageData.SetImage(tempFileName);
            System.IO.File.Delete(tempFileName);

            shape.Height = height;
            shape.Width = width;
            shape.HorizontalAlignment = HorizontalAlignment.Center;
            shape.VerticalAlignment = VerticalAlignment.Center;
            shape.IsLayoutInCell = false;
            shape.WrapSide = WrapSide.Largest;
            shape.WrapType = WrapType.Inline;

            builderParagraph.Runs.Add(shape);
            builderCell.ChildNodes.Add(builderParagraph);
            builderRow.Cells.Add(builderCell);

            table.Rows.Add(builderRow);

            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;
            section.Body.Paragraphs.Add(table);
        }

        /// <summary>
        /// 绘制数据
        /// </summary>
        /// <param name="componentPart"></param>
        /// <param name="RowHeight"></param>
        /// <param name="CellWidth"></param>
        /// <param name="dAcrossTableSpace"></param>
        /// <param name="section"></param>
        /// <param name="isCheckFrequency"></param>
        /// <param name="isCheckDefectMarking"></param>
        private void DrawData(CAppFileMode _CAppFileMode, ComponentPart _componentPart,
                                                     double RowHeight,
                                                     double CellWidth,
                                                     double dAcrossTableSpace,
                                                     Section section,
                                                     bool isCheckFrequency,
                                                     bool isCheckDefectMarking,
                                                     int iDataIndex
                                                     )
        {
            // Builds one data page: title, project information, statistics and the test-point
            // slice for iDataIndex, in that order, all sharing the same width split.
            double doubleFontSize = 12;//此时保证大部分字体显示不大
            double dRowHeight = 17;
            int componentPartFictitious = 3;
            float maxImaginaryWidth = 0.3f;//假测距在null时，假测距的高度，与长度
            float minFictitiousWidth = 0.7f;//假测距的高度区域
            // Splits CellWidth into thirds and divides each third 0.3 : 0.7 into a label width and
            // a value width. Example: 496.06 pt → a third of 165.35 → label 49.61 pt and value
            // 115.75 pt.
            double maxFictitiousWidth    //假测距的长
                = CellWidth / componentPartFictitious * maxImaginaryWidth;
            double actualDistWidth = CellWidth / componentPartFictitious * minFictitiousWidth;
            string maxFictitiousWidthSign = "长度测试";
            // Starts at 12 pt and shrinks until "长度测试" fits on one line in the label width. The
            // result is the font for the project information table.
            GetFontSize(ref doubleFontSize, maxFictitiousWidthSign, maxFictitiousWidth, 1);
            // Statistics columns: the label width plus seven equal value columns fill CellWidth.
            // Example: (496.06 − 49.61) / 7 ≈ 63.78 pt.
            double remainDist = (CellWidth - maxFictitiousWidth) / 7;//剩余7列的宽度

            // The order of these calls is the order of the tables on the page, because each call
            // appends to the section body.
            DrawProjectTitle(_CAppFileMode, _componentPart, section, dAcrossTableSpace, CellWidth, 25);
            DrawProjectMessage(_CAppFileMode, _componentPart, section, dAcrossTableSpace, dRowHeight, actualDistWidth, maxFictitiousWidth, doubleFontSize);
            DrawNumericalInformation(_componentPart, section, dAcrossTableSpace, dRowHeight, actualDistWidth, maxFictitiousWidth, remainDist, isCheckFrequency);
            DrawTestPointData(_componentPart, section, dAcrossTableSpace, dRowHeight, maxFictitiousWidth, isCheckFrequency, isCheckDefectMarking, iDataIndex);
        }

        /// <summary>
        /// 绘制测点数据
        /// </summary>
        /// <param name="_componentPart"></param>
        /// <param name="section"></param>
        /// <param name="dAcrossTableSpace"></param>
        /// <param name="TableHeight"></param>
        /// <param name="StrShortTextWidth"></param>
        /// <param name="isCheckFrequency"></param>
        /// <param name="isCheckDefectMarking"></param>
        /// <param name="iDataIndex"></param>
        private void DrawTestPointData(ComponentPart _componentPart,
                                                    Section section,
                                                     double dAcrossTableSpace,
                                                     double TableHeight,
                                                     double StrShortTextWidth,
                                                     bool isCheckFrequency,
                                                     bool isCheckDefectMarking,
                                                     int iDataIndex
            )
        {
            // Builds the test-point table for one page. Points for page iDataIndex are collected
            // block by block, and each block becomes a group of columns. Row 0 holds headers, rows
            // 1 to App.DATAMAXLINES hold points, and the rows after a block's last point are
            // merged into one blank area.
            int iTestPointTotal = _componentPart.CTestArea.lstTestpointData.Count;
            var table = new Table(doc);

            List<TestPoint> lstTestPoint = new List<TestPoint>();

            // Example with 2 columns and N = App.DATAMAXLINES: page 0 takes indices 0 through 2N −
            // 1 and page 1 takes 2N through 4N − 1, clipped to the number of points.
            for (int j = 0; j < iDataColumnsNum; j++)
            {
                int iDataNum = iDataIndex * (App.DATAMAXLINES * iDataColumnsNum) + j * App.DATAMAXLINES;
                for (int x = iDataNum, y = iDataNum + App.DATAMAXLINES; x < y; x++)
                {
                    if (iTestPointTotal > x)
                    {
                        lstTestPoint.Add(_componentPart.CTestArea.lstTestpointData[x]);
                    }
                }
            }
            //在有几列的情况下，确定相应行的展示格式，餐数信息
            //第1行表格展示列名

            List<string> columnName = new List<string>();
            columnName.Add("测点序号");
            columnName.Add("测距(mm)");
            columnName.Add("声时(us)");
            columnName.Add("声速(km/s)");
            columnName.Add("幅度(dB)");
            int iColumnCount = 5;
            if (isCheckFrequency)
            {
                columnName.Add("主频(kHz)");
                iColumnCount = 6;
            }

            // Width of each value column, so that one block fills its share of the table. Example:
            // 496.06 pt, one column, a 49.61 pt label and 5 columns → (496.06 − 49.61) / 4 ≈
            // 111.61 pt.
            double NormalDist = ((dAcrossTableSpace / iDataColumnsNum) - StrShortTextWidth) / (iColumnCount - 1);

            // Runs App.DATAMAXLINES + 1 times, one header row plus one row per possible point,
            // however many points this page holds.
            for (int i = 0; i <= App.DATAMAXLINES; i++)
            {
                TestPoint testPoint = new TestPoint();
                Row builderRow = new Row(doc);
                // With two columns the header row is 1.5 times taller.
                if (i == 0 && iDataColumnsNum == 2)
                {
                    SetRowFormat(builderRow, HeightRule.Exactly, 1.5 * TableHeight, true, false);
                }
                else
                {
                    SetRowFormat(builderRow, HeightRule.Exactly, TableHeight, true, false);
                }
                // j walks every cell of the row across all blocks. Values of j below
                // columnName.Count belong to the first block.
                for (int j = 0; j < iColumnCount * iDataColumnsNum; j++)
                {
                    Cell builderCell = new Cell(doc);
                    Paragraph builderParagraph = new Paragraph(doc);
                    SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                    if (j < columnName.Count)//添加展示列表名
                    {
                        if (i == 0)
                        {
                            #region 展示第一行列明称
                            if (j == 0)
                            {
                                SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                                AddRunToParagraph(builderParagraph, columnName[0], "宋体", 9, false, false);
                            }
                            else
                            {
                                SetCellFormat(builderCell, NormalDist, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                                AddRunToParagraph(builderParagraph, columnName[j], "宋体", 9, false, false);
                            } 
                            #endregion
                        }
                        else//添加数值
                        {
                            string displayTitle = "";
                            // First row after the block's last point: the first cell starts both a
                            // horizontal and a vertical merge and takes the whole block width, and
                            // the other cells continue the horizontal merge with width 0. Example:
                            // 5 points → rows 1–5 show data and row 6 starts the blank area.
                            if (i == lstTestPoint.Count + 1)
                            {
                                #region 添加空行
                                if (j == 0)
                                {
                                    double blockWidth = StrShortTextWidth + (iColumnCount - 1) * NormalDist;
                                    SetCellFormat(builderCell, blockWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.First);
                                }
                                else
                                {
                                    SetCellFormat(builderCell, 0, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.First);
                                }
                                #endregion
                            }
                            else if (i > lstTestPoint.Count + 1)
                            {
                                if (j == 0)
                                {
                                    double blockWidth = StrShortTextWidth + (iColumnCount - 1) * NormalDist;
                                    SetCellFormat(builderCell, blockWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous);
                                }
                                else
                                {
                                    SetCellFormat(builderCell, 0, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous);
                                } 
                            }
                            else
                            {
                                // Row i shows slice index i − 1.
                                testPoint = lstTestPoint[i - 1];
                                if (j == 0)
                                {
                                    SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                                }
                                else
                                {
                                    SetCellFormat(builderCell, NormalDist, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                                    // Only the speed (3) and amplitude (4) columns can be shaded;
                                    // IsDefect returns false for every other column.
                                    if (isCheckDefectMarking && IsDefect(testPoint, j))
                                    {
                                        builderCell.CellFormat.Shading.BackgroundPatternColor = System.Drawing.Color.LightGray;
                                    }
                                }
                                displayTitle = GetTestPointByColumnName(testPoint, columnName[j]);
                            }
                            AddRunToParagraph(builderParagraph, displayTitle, "宋体", 9, false, false);
                        }

                    }
                    else//添加数值
                    {
                        // Cells after the first block map back to column names by subtracting
                        // columnName.Count, and they read points offset by App.DATAMAXLINES.
                        if (i == 0)
                        {
                            #region 显示头上开头列
                            if (j - columnName.Count == 0)
                            {
                                SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None);
                                AddRunToParagraph(builderParagraph, columnName[0], "宋体", 9, false, false);
                            }
                            else
                            {
                                SetCellFormat(builderCell, NormalDist, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None);
                                AddRunToParagraph(builderParagraph, columnName[j - columnName.Count], "宋体", 9, false, false);
                            }
                            #endregion
                        }
                        else
                        {
                            string displayTitle = "";
                            // Start of the blank area in the second block. If the slice has at
                            // most N points, Max gives N and the condition holds at i = 1, so the
                            // whole block is blank. With more points it holds at i = count − N +
                            // 1. Example: N = 20 and 25 points → rows 1–5 show indices 20–24, and
                            // row 6 starts the blank area.
                            if (i + App.DATAMAXLINES == Math.Max(lstTestPoint.Count, App.DATAMAXLINES) + 1)
                            {
                                if (j - columnName.Count == 0)
                                {
                                    double blockWidth = StrShortTextWidth + (iColumnCount - 1) * NormalDist;
                                    SetCellFormat(builderCell, blockWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.First);
                                }
                                else
                                {
                                    SetCellFormat(builderCell, 0, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.First);
                                }
                            }
                            else if (i + App.DATAMAXLINES > lstTestPoint.Count + 1)
                            {
                                if (j - columnName.Count == 0)
                                {
                                    double blockWidth = StrShortTextWidth + (iColumnCount - 1) * NormalDist;
                                    SetCellFormat(builderCell, blockWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.First, CellMerge.Previous);
                                }
                                else
                                {
                                    SetCellFormat(builderCell, 0, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.Previous, CellMerge.Previous);
                                }
                            }
                            else
                            {
                                // Row i of the second block shows slice index i − 1 +
                                // App.DATAMAXLINES.
                                testPoint = lstTestPoint[i - 1 + App.DATAMAXLINES];
                                if (j - columnName.Count == 0)
                                {
                                    SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                                }
                                else
                                {
                                    SetCellFormat(builderCell, NormalDist, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                                    if (isCheckDefectMarking && IsDefect(testPoint, j - columnName.Count))
                                    {
                                        builderCell.CellFormat.Shading.BackgroundPatternColor = System.Drawing.Color.LightGray;
                                    }
                                }
                                displayTitle = GetTestPointByColumnName(testPoint, columnName[j - columnName.Count]);
                            }
                            AddRunToParagraph(builderParagraph, displayTitle, "宋体", 9, false, false);
                        }
                    }
                    builderCell.ChildNodes.Add(builderParagraph);
                    builderRow.Cells.Add(builderCell);

                }

                table.Rows.Add(builderRow);
            }
            // The table is centred, with the full width as its preferred width.
            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;

            section.Body.Paragraphs.Add(table);

        }

        /// <summary>
        /// 旧的绘制测点数据部分
        /// </summary>
        /// <param name="_componentPart"></param>
        /// <param name="section"></param>
        /// <param name="dAcrossTableSpace"></param>
        /// <param name="TableHeight"></param>
        /// <param name="StrShortTextWidth"></param>
        /// <param name="isCheckFrequency"></param>
        /// <param name="isCheckDefectMarking"></param>
        /// <param name="iDataIndex"></param>
        private void DrawTestPointData_bak(ComponentPart _componentPart,
                                                   Section section,
                                                   double dAcrossTableSpace,
                                                    double TableHeight,
                                                   double StrShortTextWidth,
                                                   bool isCheckFrequency,
                                                   bool isCheckDefectMarking,
                                                   int iDataIndex
            )
        {
            int iTestPointTotal = _componentPart.CTestArea.lstTestpointData.Count;
            var table = new Table(doc);

            Row builderRow = new Row(doc);
            SetRowFormat(builderRow, HeightRule.Auto, 0, true, false);
            for (int j = 0; j < iDataColumnsNum; j++)
            {
                List<TestPoint> lstTestPoint = new List<TestPoint>();
                int iDataNum = iDataIndex * (App.DATAMAXLINES * iDataColumnsNum) + j * App.DATAMAXLINES;
                for (int x = iDataNum, y = iDataNum + App.DATAMAXLINES; x < y; x++)
                {
                    if (iTestPointTotal > x)
                    {
                        lstTestPoint.Add(_componentPart.CTestArea.lstTestpointData[x]);
                    }
                }
                Cell builderCell = new Cell(doc);
                SetCellFormat(builderCell, dAcrossTableSpace / iDataColumnsNum, TextOrientation.Horizontal,
                              CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 0, 0);

                AddTestPointMessToCell(lstTestPoint, iDataColumnsNum, builderCell, dAcrossTableSpace / iDataColumnsNum,
                                     StrShortTextWidth, TableHeight, isCheckFrequency, isCheckDefectMarking);
                builderRow.Cells.Add(builderCell);
            }
            table.Rows.Add(builderRow);

            table.AllowAutoFit = true;
            // 设置表格内容居中对齐。
            table.Alignment = TableAlignment.Center;
            // 设置表格总体宽度。
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;

            table.ClearBorders();

            section.Body.Paragraphs.Add(table);
        }

        /// <summary>
        /// 添加测点及细节信息到表格中
        /// </summary>
        /// <param name="lstPoint"></param>
        /// <param name="iDataColumnsNum"></param>
        /// <param name="cellMain"></param>
        /// <param name="dCellWidth"></param>
        private void AddTestPointMessToCell(
                                       List<TestPoint> lstPoint,
                                       int iDataColumnsNum,
                                       Cell cellMain,
                                       double dCellWidth,
                                       double StrShortTextWidth,
                                       double TableHeight,
                                       bool isCheckFrequency,
                                       bool isCheckDefectMarking
                                       )
        {
            var table = new Table(doc);
            List<string> columnName1 = new List<string>();
            int iColumnCount = 5;
            columnName1.Add("测点序号");
            columnName1.Add("测距(mm)");
            columnName1.Add("声时(us)");
            columnName1.Add("声速(km/s)");
            columnName1.Add("幅度(dB)");
            if (isCheckFrequency)
            {
                columnName1.Add("主频(kHz)");
                iColumnCount = 6;
            }
            double NormalDist = (dCellWidth - StrShortTextWidth) / (iColumnCount - 1);

            for (int i = 0; i <= lstPoint.Count; i++)
            {
                Row builderRow = new Row(doc);
                if (i == 0 && iDataColumnsNum == 2)
                {
                    SetRowFormat(builderRow, HeightRule.Exactly, 1.5 * TableHeight, true, false);
                }
                else
                {
                    SetRowFormat(builderRow, HeightRule.Exactly, TableHeight, true, false);
                }
                for (int j = 0; j < iColumnCount; j++)
                {
                    Cell builderCell = new Cell(doc);
                    Paragraph builderParagraph = new Paragraph(doc);
                    SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
                    if (i == 0)
                    {
                        #region 展示第一行列明称
                        if (j == 0)
                        {
                            SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, columnName1[0], "宋体", 9, false, false);
                        }
                        else
                        {
                            SetCellFormat(builderCell, NormalDist, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, columnName1[j], "宋体", 9, false, false);
                        } 
                        #endregion
                    }
                    else
                    {
                        TestPoint testPoint = lstPoint[i - 1];
                        if (j == 0)
                        {
                            SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                        }
                        else
                        {
                            SetCellFormat(builderCell, NormalDist, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            if (isCheckDefectMarking && IsDefect(testPoint, j))
                            {
                                builderCell.CellFormat.Shading.BackgroundPatternColor = System.Drawing.Color.LightGray;
                            }
                        }
                        string displayTitle = GetTestPointByColumnName(testPoint, columnName1[j]);
                        AddRunToParagraph(builderParagraph, displayTitle, "宋体", 9, false, false);
                    }
                    builderCell.ChildNodes.Add(builderParagraph);
                    builderRow.Cells.Add(builderCell);


                }

                table.Rows.Add(builderRow);
            }
            table.AllowAutoFit = true;

            table.PreferredWidth = PreferredWidth.FromPoints(dCellWidth);
            table.Alignment = TableAlignment.Center;
            table.StyleOptions = TableStyleOptions.RowBands | TableStyleOptions.ColumnBands;

            cellMain.ChildNodes.Add(table);

            cellMain.CellFormat.VerticalAlignment = CellVerticalAlignment.Top;
        }

        /// <summary>
        /// Adds a one-row, borderless table holding the bold 16 pt project title in one cell of
        /// TableWidth, centred within dAcrossTableSpace.
        /// </summary>
        private void DrawProjectTitle(CAppFileMode _CAppFileMode, ComponentPart _componentPart,
                                                     Section section,
                                                     double dAcrossTableSpace,//表格的全部宽度
                                                     double TableWidth, //表格一个的宽度
                                                     double TableHeight = 25
                                                     )
        {
            //添加表格
            var table = new Table(doc);
            //顶行-工程名称,宽度占全部的，方向是横向的，内容是居中水平显示
            string ProjectName = string.Empty;
            double fontSize = 16;
            Row builderRow = new Row(doc);
            SetRowFormat(builderRow, HeightRule.Exactly, TableHeight, true, false);

            Cell builderCell = new Cell(doc);
            Paragraph builderParagraph = new Paragraph(doc);
            SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
            string columnName = "工程名称";
            // Uses the per-component overload, which returns the project name together with its
            // "工程名称:" label.
            string displayTitle = GetContentByColumnName(m_cProjectMessagePara, _CAppFileMode, _componentPart, columnName);
            SetCellFormat(builderCell, TableWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
            AddRunToParagraph(builderParagraph, displayTitle, "宋体", fontSize, true, false);

            builderCell.ChildNodes.Add(builderParagraph);
            builderRow.Cells.Add(builderCell);
            table.Rows.Add(builderRow);

            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;
                          
            table.ClearBorders();
            section.Body.Paragraphs.Add(table);
        }

        /// <summary>
        /// 绘制工程信息
        /// </summary>
        /// <param name="section"></param>
        /// <param name="dAcrossTableSpace">全部宽度</param>
        /// <param name="TableHeight"></param>
        /// <param name="StrLongTextWidth">长度计长</param>
        /// <param name="StrShortTextWidth">短计长</param>
        /// <param name="StrTextFontSize">字体大小</param>
        private void DrawProjectMessage(CAppFileMode _CAppFileMode, ComponentPart _componentPart,
                                                     Section section,
                                                     double dAcrossTableSpace,
                                                     double TableHeight,
                                                        double StrLongTextWidth,
                                                        double StrShortTextWidth,
                                                        double StrTextFontSize
                                                        )
        {
            //添加表格
            var table = new Table(doc);
            // Lays out the print-mode labels as three label/value pairs per row (six cells).
            // Labels use the short width and values the long width, so three pairs fill CellWidth.
            List<string> columnName = new List<string>();

            InitProjectElementName(columnName);
            int iRowCount = 0;
            if (columnName.Count > 0)
            {
                // Row count is the ceiling of labels / 3. Example: 11 labels → (11 − 1) / 3 + 1 =
                // 4 rows, with the last row holding 2 pairs. No labels → 0 rows.
                iRowCount = (columnName.Count - 1) / 3 + 1;
            }
            //添加列
            for (int i = 0; i < iRowCount; i++)
            {
                Row builderRow = new Row(doc);
                int iLeng = 6;
                //添加单元格格式
                for (int j = 0; j < 6; j++)
                {
                    string columnTitle = "";
                    double HeightR = TableHeight;
                    // The index 3 × i + j / 2 maps cell j to its label: cells 0 and 1 → first
                    // pair, 2 and 3 → second, 4 and 5 → third. Positions past the end of the list
                    // get an empty label.
                    if (columnName.Count > 3 * i + j / 2)
                    {
                        columnTitle = columnName[3 * i + j / 2];
                    }
                    // Each SetRowFormat call replaces the previous height, so the height that
                    // remains is the one set at j = 5, based on the third value in the row.
                    if (j % 2 == 0)
                    {
                        SetRowFormat(builderRow, HeightRule.Exactly, TableHeight, true, false);
                    }
                    else
                    {
                        string textData = GetContentByColumnName(m_cProjectMessagePara, _CAppFileMode, _componentPart, columnTitle);
                        // A value needing more than 4 lines at the given font makes the row 2.5
                        // times taller; more than 1 line makes it 1.8 times taller.
                        if (!IsTextEnough(StrTextFontSize, textData, StrLongTextWidth, 4))
                        {
                            HeightR = 2.5 * TableHeight;
                        }
                        else if (!IsTextEnough(StrTextFontSize, textData, StrLongTextWidth, 1))
                        {
                            HeightR = 1.8 * TableHeight;
                        }
                        SetRowFormat(builderRow, HeightRule.Exactly, HeightR, true, false);
                    }
                }
                //决定每行的宽度；
                if (i < iRowCount - 1)
                {
                    // Full rows always have six cells, alternating short and long widths.
                    iLeng = 6;
                    for (int j = 0; j < iLeng; j++)
                    {
                        string columnTitle = "";
                        if (columnName.Count > 3 * i + j / 2)
                        {
                            columnTitle = columnName[3 * i + j / 2];
                        }
                        Cell builderCell = new Cell(doc);
                        Paragraph builderParagraph = new Paragraph(doc);
                        SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);

                        if (j % 2 == 0)
                        {
                            SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, columnTitle, "宋体", StrTextFontSize, false, false);
                        }
                        else
                        {
                            string displayTitle = GetContentByColumnName(m_cProjectMessagePara, _CAppFileMode, _componentPart, columnTitle);
                            SetCellFormat(builderCell, StrLongTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, displayTitle, "宋体", StrTextFontSize, false, false);
                        }

                        builderCell.ChildNodes.Add(builderParagraph);
                        builderRow.Cells.Add(builderCell);
                        builderRow.RowFormat.AllowBreakAcrossPages = true;
                    }
                }
                else
                {
                    // The last row has 2 × (remaining labels) cells, with widths stretched so the
                    // row still totals three pairs. Example: one pair → short, then 2 × short + 3
                    // × long.
                    iLeng = 2 * (columnName.Count - 3 * i);
                    List<double> lstDoubleDis = new List<double>();
                    // With 2 cells, the else branch below also adds six widths, but only the first
                    // two entries are read.
                    if (iLeng == 2)
                    {
                        lstDoubleDis.Add(StrShortTextWidth);
                        lstDoubleDis.Add(2 * StrShortTextWidth + 3 * StrLongTextWidth);
                    }
                    // With 4 cells the widths are short, short + long, long, short + long, which
                    // again add up to 3 × short + 3 × long.
                    if (iLeng == 4)
                    {
                        lstDoubleDis.Add(StrShortTextWidth);
                        lstDoubleDis.Add(StrShortTextWidth + StrLongTextWidth);
                        lstDoubleDis.Add(StrLongTextWidth);
                        lstDoubleDis.Add(StrShortTextWidth + StrLongTextWidth);
                    }
                    else
                    {
                        lstDoubleDis.Add(StrShortTextWidth);
                        lstDoubleDis.Add(StrLongTextWidth);
                        lstDoubleDis.Add(StrShortTextWidth);
                        lstDoubleDis.Add(StrLongTextWidth);
                        lstDoubleDis.Add(StrShortTextWidth);
                        lstDoubleDis.Add(StrLongTextWidth);
                    }
                    //添加列
                    for (int j = 0; j < iLeng; j++)
                    {
                        string columnTitle = "";
                        if (columnName.Count > 3 * i + j / 2)
                        {
                            columnTitle = columnName[3 * i + j / 2];
                        }
                        Cell builderCell = new Cell(doc);
                        Paragraph builderParagraph = new Paragraph(doc);
                        SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);

                        if (j % 2 == 0)
                        {
                            SetCellFormat(builderCell, lstDoubleDis[j], TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, columnTitle, "宋体", StrTextFontSize, false, false);
                        }
                        else
                        {
                            string displayTitle = GetContentByColumnName(m_cProjectMessagePara, _CAppFileMode, _componentPart, columnTitle);
                            SetCellFormat(builderCell, lstDoubleDis[j], TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, displayTitle, "宋体", StrTextFontSize, false, false);
                        }
                        builderCell.ChildNodes.Add(builderParagraph);
                        builderRow.Cells.Add(builderCell);
                        builderRow.RowFormat.AllowBreakAcrossPages = true;

                    }
                }
                table.Rows.Add(builderRow);
            }

            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;

            section.Body.Paragraphs.Add(table);
        }

        private void DrawNumericalInformation(ComponentPart _componentPart,
                                                     Section section,
                                                     double dAcrossTableSpace,
                                                     double TableHeight,
                                                        double StrLongTextWidth,
                                                        double StrShortTextWidth,
                                                        double dValueTextWidth,
                                                        bool isCheckFrequency
                                                        )
        {
            //添加表格
            var table = new Table(doc);
            // Statistics table. Row 0 shows the label "内定" and seven statistic names. Rows 1–3
            // hold speed, amplitude and, optionally, frequency, each read from
            // GetDataContentByColumnName with its row number.
            List<string> columnName = new List<string>();
            columnName.Add("内定");
            columnName.Add("最大值");
            columnName.Add("最小值");
            columnName.Add("平均值");
            columnName.Add("标准差");
            columnName.Add("离差系数");
            columnName.Add("临界值1");
            columnName.Add("临界值2");
            columnName.Add("声速km/s");
            columnName.Add("幅度dB");
            // Three rows without the frequency option and four with it. Each row has 8 cells: a
            // label cell and seven value cells.
            int iRowCount = 3;
            if (isCheckFrequency)
            {
                columnName.Add("主频kHz");
                iRowCount = 4;
            }
            for (int i = 0; i < iRowCount; i++)
            {
                Row builderRow = new Row(doc);
                int iLeng = 8;
                SetRowFormat(builderRow, HeightRule.Exactly, TableHeight, true, false);
                //添加单元格格式
                for (int j = 0; j < iLeng; j++)
                {

                    Cell builderCell = new Cell(doc);
                    Paragraph builderParagraph = new Paragraph(doc);
                    SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);

                    if (i == 0)
                    {
                        if (j == 0)
                        {
                            SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, columnName[0], "宋体", 9, false, false);
                        }
                        else
                        {
                            SetCellFormat(builderCell, dValueTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, columnName[j], "宋体", 9, false, false);
                        }
                    }
                    else
                    {
                        if (j == 0)
                        {
                            SetCellFormat(builderCell, StrShortTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            // Label index 7 + i gives "声速km/s" for i = 1, "幅度dB" for 2 and "主频kHz"
                            // for 3.
                            AddRunToParagraph(builderParagraph, columnName[7 + i], "宋体", 9, false, false);
                        }
                        else
                        {
                            // Column j names the statistic and i selects the quantity, matching
                            // the row numbers GetDataContentByColumnName expects.
                            string displayTitle = GetDataContentByColumnName(m_cProjectMessagePara, _componentPart, i, columnName[j]);
                            SetCellFormat(builderCell, dValueTextWidth, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
                            AddRunToParagraph(builderParagraph, displayTitle, "宋体", 9, false, false);
                        }
                    }

                    builderCell.ChildNodes.Add(builderParagraph);
                    builderRow.Cells.Add(builderCell);
                    builderRow.RowFormat.AllowBreakAcrossPages = true;
                }

                table.Rows.Add(builderRow);
            }
            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;

            section.Body.Paragraphs.Add(table);
        }

        /// <summary>
        /// 是否缺陷测点
        /// </summary>
        /// <param name="testPoint"></param>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        private bool IsDefect(TestPoint testPoint, int iIndex)
        {
            // The index refers to the test-point table columns. Only speed and amplitude have
            // abnormal flags; every other index returns false.
            bool flag = false;
            switch (iIndex)//3:声速,4:幅度
            {
                case 3:
                    flag = testPoint.IsVoiceSpeedAbnormal; break;
                case 4:
                    flag = testPoint.IsVoiceAmplitudeAbnormal; break;
            }
            return flag;
        }

        private void DrawPart(ComponentPart _componentPart,
                                           Section section,
                                           double dAcrossTableSpace,
                                           double TableHeight = 25
                                            )
        {
            // Adds a one-cell row spanning the full width, showing "构件名称:" followed by the
            // component name at 10.5 pt, centred.
            double doublefontSize = 10.5; string componentPartDis = "构件名称:" + _componentPart.ComponentPartName;
            Table table = new Table(doc);
            Row builderRow1 = new Row(doc);
            //第2行，作为一个总行
            SetRowFormat(builderRow1, HeightRule.Exactly, TableHeight, true, false);
            Cell builderCell = new Cell(doc);
            Paragraph builderParagraph = new Paragraph(doc);
            SetParaFormat(builderParagraph, ParagraphAlignment.Center, StyleIdentifier.PlainText, "Plain Text", LineSpacingRule.Multiple, 12, true, true, true);
            SetCellFormat(builderCell, dAcrossTableSpace, TextOrientation.Horizontal, CellVerticalAlignment.Center, CellMerge.None, CellMerge.None, true, false, 5.4, 5.4);
            AddRunToParagraph(builderParagraph, componentPartDis, "宋体", doublefontSize, false, false);

            builderCell.ChildNodes.Add(builderParagraph);
            builderRow1.Cells.Add(builderCell);
            table.Rows.Add(builderRow1);

            table.AllowAutoFit = true;
            table.Alignment = TableAlignment.Center;
            table.PreferredWidth = PreferredWidth.FromPoints(dAcrossTableSpace);
            table.StyleOptions = TableStyleOptions.RowBands;

            section.Body.Paragraphs.Add(table);
        }
    }
}
