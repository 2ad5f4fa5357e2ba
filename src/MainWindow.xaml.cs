/*
 * Code-behind of the main window: it wires menu and toolbar commands to file handling, dialogs,
 * exports and view switching, and keeps the title and status bar in step. Program state lives in
 * App-level objects: CAppFile opens and saves files, CHXWaveParaMsg holds the parts and test
 * points, CProjectMessagePara the project information, and two lists hold the undo and redo
 * history. Opening a file fills the data objects from CAppFile, clears both history lists and the
 * copied points, then runs SelectPartChange, which resizes the train wave view and flags every
 * view for refresh. Saving clears BIsDeal, the modified flag that closing checks, and reopens the
 * file when CAppFile sets INeedReOpenFile. Views are never redrawn directly; RefreshAllViews only
 * raises their IsRefresh flags.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace CALVOZO
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑：菜单、工具栏、状态栏与各视图的宿主
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 字段

        /// <summary>
        /// 状态栏显示数据
        /// </summary>
        private StatusBarInfo m_StatusBarInfo = new StatusBarInfo();

        /// <summary>
        /// 侧边栏隐藏前的宽度，再次显示时恢复
        /// </summary>
        private GridLength m_SidebarWidth;

        #endregion

        #region 构造函数

        public MainWindow()
        {
            // InitializeComponent must run first, because the lines below use named controls
            // created from the XAML.
            InitializeComponent();

            //最近打开文件
            RecentFileList.MenuClick += RecentFileList_MenuClick;

            //异常数据表
            dataFormView.OutliersPointDataForm.DDataFormType = DataFormType.Abnormal;

            //状态栏
            m_StatusBarInfo.VisibleProgress = Visibility.Collapsed;
            // The status bar binds to m_StatusBarInfo, with the progress display starting hidden.
            statusBar.DataContext = m_StatusBarInfo;
            UpdateStatusInfo(FindResource("MW_Ready").ToString());
        }

        #endregion

        #region 窗口事件

        /// <summary>
        /// 窗口加载：所有视图已存在，此时才可打开命令行传入的文件
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The language checks are set from App.Language before any file is opened.
            UpdateLanguageCheck();
            if (App.IsArgsOpenFile)
            {
                OpenFile(App.ArgsOpenFile);
            }
        }

        /// <summary>
        /// 关闭窗口：提示保存未保存的修改，写入系统设置
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The prompt appears only when a file is open with unsaved changes. Cancel keeps the
            // window open, Yes saves and keeps it open if saving fails, and No closes without
            // saving. In every closing case the system settings are written.
            if (App.CAppFile.IsOpen && App.CHXWaveParaMsg.BIsDeal)
            {
                MessageBoxResult result = MessageBox.Show(this, FindResource("MW_SaveChangesAsk").ToString(), null, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (result == MessageBoxResult.Yes)
                {
                    if (!App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara))
                    {
                        e.Cancel = true;
                        return;
                    }
                    App.CHXWaveParaMsg.BIsDeal = false;
                }
            }
            SystemSetData.WriteOptionConfig(App.CSystemSetData);
        }

        #endregion

        #region 供其他类调用的方法

        /// <summary>
        /// 刷新所有视图
        /// </summary>
        internal void RefreshAllViews()
        {
            // Only the four IsRefresh flags are set here, and the redrawing is left to each view.
            curveStaff.IsRefresh = true;
            dataFormView.IsRefresh = true;
            testPointView.IsRefresh = true;
            messageControl.IsRefresh = true;
        }

        /// <summary>
        /// 状态栏显示信息
        /// </summary>
        /// <param name="message">信息</param>
        /// <param name="type">信息类型</param>
        public void UpdateStatusInfo(string message, CHXMessageTypes type = CHXMessageTypes.Normal)
        {
            m_StatusBarInfo.PromptLabel = message;
            // StatusBarInfo raises no change notification, so the target is read again by hand.
            txt_StatusPrompt.GetBindingExpression(TextBlock.TextProperty).UpdateTarget();
        }

        /// <summary>
        /// 切换文件前当前文件已修改：询问是否保存
        /// </summary>
        public void SwitchOpenFile()
        {
            // Only Yes and No are offered, so the user cannot stop the switch here. No, or a
            // failed save, just returns.
            MessageBoxResult result = MessageBox.Show(this, FindResource("MW_SaveChangesAsk").ToString(), null, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                if (App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara))
                {
                    // Another file is opened next, so the saved result file is only listed.
                    App.CAppFile.INeedReOpenFile = false;
                    RecentFileList.InsertFile(App.CAppFile.StrFilePath);
                }
            }
        }

        /// <summary>
        /// 构件选择改变：刷新所有视图
        /// </summary>
        public void SelectPartChange()
        {
            // The serial number comes from the newly selected point. The train wave height is then
            // recalculated for the new part's point count before all views are flagged.
            curveStaff.waveCurveMessage.SetTestPointSerialNum(App.CHXWaveParaMsg.CurrentSelectTestPoint.TestPointNo);
            UpdateTrainWavesSize();
            RefreshAllViews();
        }

        /// <summary>
        /// 删除当前构件（第一个构件和最后一个构件不删除）
        /// </summary>
        public void RemoveMember()
        {
            CHXWavePara waveParaMsg = App.CHXWaveParaMsg;
            if (waveParaMsg.LstComponentPart.Count <= 1)
            {
                MessageBox.Show(this, FindResource("MW_LastPartCannotRemove").ToString(), null, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (waveParaMsg.Int32CurrentSelectPart == 0)
            {
                //第一个构件是打开文件自身的构件，其文件头随保存写出
                MessageBox.Show(this, FindResource("MW_FirstPartCannotRemove").ToString(), null, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            int index = waveParaMsg.Int32CurrentSelectPart;
            string strPartName = waveParaMsg.LstComponentPart[index].ComponentPartName;
            if (MessageBox.Show(this, string.Format(FindResource("MW_RemoveMemberAsk").ToString(), strPartName), null, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            //构件与其文件模式一起删除
            waveParaMsg.LstComponentPart.RemoveAt(index);
            // Other code pairs LstComponentPart[i] with LstCHXAppFileMode[i], so both lists must
            // lose the same index.
            waveParaMsg.LstCHXAppFileMode.RemoveAt(index);
            // ParaIndex is renumbered to match list positions. Example: removing part 2 of four
            // moves the old part 3 to index 2, and its ParaIndex becomes 2. History records store
            // part indexes, which is why they are cleared below.
            for (int i = 0; i < waveParaMsg.LstComponentPart.Count; i++)
            {
                waveParaMsg.LstComponentPart[i].ParaIndex = i;
            }

            // With pooled calculation, the remaining parts' critical values are recomputed without
            // the removed part. In single-part mode each part keeps its own values.
            if (!waveParaMsg.BIsSinglePartComponent)
            {
                waveParaMsg.CalculateCriticalValue(waveParaMsg.LstComponentPart);
            }

            //选中第一个构件
            // The setter switches part and mode, resets the point and calls SelectPartChange.
            waveParaMsg.Int32CurrentSelectPart = 0;

            //清除历史命令，防止删除的构件带来影响
            App.CommandHistoryItemList.Clear();
            App.CommandRedoHistoryItemList.Clear();

            // Removing a part counts as an unsaved change, even though it cannot be undone.
            waveParaMsg.BIsDeal = true;
            RefreshAllViews();
            UpdateStatusInfo(string.Format(FindResource("MW_RemoveMemberSuccess").ToString(), strPartName));
        }

        #endregion

        #region 文件操作

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="strFilePath">文件路径</param>
        private void OpenFile(string strFilePath)
        {
            if (App.CAppFile.OpenFile(strFilePath))
            {
                // Both data objects are filled from the opened file before the history is cleared,
                // so no earlier record can act on the new data.
                App.CHXWaveParaMsg.SetValue(App.CAppFile);
                App.CProjectMessagePara.SetValue(App.CAppFile);

                App.CommandHistoryItemList.Clear();
                App.CommandRedoHistoryItemList.Clear();
                App.CHXWaveParaMsg.LstCopyTestPoints.Clear();

                RecentFileList.InsertFile(strFilePath);
                UpdateTitle();
                UpdateStatusInfo(FindResource("MW_OpenFileSuccess").ToString() + strFilePath);
                // SelectPartChange runs last, because it reads the newly loaded current part and
                // test point.
                SelectPartChange();
            }
            else
            {
                MessageBox.Show(this, FindResource("MW_OpenFileFail").ToString() + strFilePath, null, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 保存结果文件
        /// </summary>
        private void SaveFile()
        {
            if (App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara))
            {
                App.CHXWaveParaMsg.BIsDeal = false;
                // After a save, every history item's BIsDeal is set true, replacing the flag
                // captured when it was recorded.
                App.CommandHistoryItemList.ForEach(item => item.BIsDeal = true);
                if (App.CAppFile.INeedReOpenFile)
                {
                    // The file was saved under a new result name: open that one.
                    App.CAppFile.INeedReOpenFile = false;
                    // OpenFile clears the history again and adds the new path to the recent list.
                    OpenFile(App.CAppFile.StrFilePath);
                }
                UpdateStatusInfo(FindResource("MW_SaveFileSuccess").ToString() + App.CAppFile.StrFilePath);
            }
        }

        /// <summary>
        /// 标题：程序名 - 当前文件
        /// </summary>
        private void UpdateTitle()
        {
            string strName = FindResource("CALVOZO").ToString();
            this.Title = App.CAppFile.IsOpen ? strName + " - " + App.CAppFile.StrFilePath : strName;
        }

        /// <summary>
        /// 列波图高度随当前构件测点数变化
        /// </summary>
        private void UpdateTrainWavesSize()
        {
            TrainWavesCurve trainWavesCurve = dataFormView.trainWavesCurve;
            // The height is a 28-unit margin plus one cell per test point, but never less than the
            // point table's height. Example: CellHeight 20 and 12 points give 268; with a table
            // 400 high, the curve gets 400.
            double tmpHeight = 28 + trainWavesCurve.CellHeight * App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Count;
            if (tmpHeight < dataFormView.TestPointDataForm.ActualHeight)
            {
                tmpHeight = dataFormView.TestPointDataForm.ActualHeight;
            }
            trainWavesCurve.Height = tmpHeight;
        }

        /// <summary>
        /// 当前文件名（不含扩展名），作为导出文件的默认名称
        /// </summary>
        private string GetCurrentFileName()
        {
            return Path.GetFileNameWithoutExtension(App.CAppFile.StrFilePath);
        }

        /// <summary>
        /// 生成单构件报告的XPS预览
        /// </summary>
        private MemoryStream CreatePreviewReport()
        {
            MemoryStream ms = new MemoryStream();
            CustomWait.Start();
            CMyWord myWord = new CMyWord();
            myWord.GengratePreviewSingleReport(ms, App.CSystemSetData, App.CProjectMessagePara, App.CHXWaveParaMsg);
            CustomWait.Stop();
            // The stream is rewound so readers start at its beginning, and the caller owns it from
            // here.
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// 导出报告：选择路径后生成
        /// </summary>
        /// <param name="bMultiple">是否工程（多构件）报告</param>
        private void ExportReport(string title, bool bMultiple)
        {
            // Four formats are offered, and doc is appended when the typed name has no extension.
            SaveFileDialog dlg = new SaveFileDialog
            {
                Title = title,
                FileName = GetCurrentFileName(),
                Filter = "Word 97-2003|*.doc|Word|*.docx|PDF|*.pdf|XPS|*.xps",
                DefaultExt = "doc",
                AddExtension = true,
                OverwritePrompt = true
            };
            if (dlg.ShowDialog(this) != true)
            {
                return;
            }

            CMyWord myWord = new CMyWord();
            myWord.StrDocFilePath = dlg.FileName;
            CustomWait.Start();
            if (bMultiple)
            {
                myWord.GengrateMuliReport(0, App.CSystemSetData, App.CProjectMessagePara, App.CHXWaveParaMsg);
            }
            else
            {
                myWord.GengrateSingleReport(App.CSystemSetData, App.CProjectMessagePara, App.CHXWaveParaMsg);
            }
            CustomWait.Stop();
            UpdateStatusInfo(FindResource("MW_ExportSuccess").ToString() + dlg.FileName);
        }

        /// <summary>
        /// 导出图片：选择路径后由导出方法写入
        /// </summary>
        private void ExportPicture(string title, string suffix, Func<bool> export)
        {
            // The export method runs only when DoExportSourceData returns true, and its own bool
            // result is not checked here.
            if (App.CHXWaveParaMsg.DoExportSourceData(title, suffix, "ImageType"))
            {
                export();
            }
        }

        /// <summary>
        /// 最近文件单击：按打开文件处理
        /// </summary>
        private void RecentFileList_MenuClick(object sender, RecentFileList.MenuClickEventArgs e)
        {
            OpenFile(e.Filepath);
        }

        #endregion

        #region 命令可执行判断

        /// <summary>
        /// 已打开文件时命令可用
        /// </summary>
        private void FileOpen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = App.CAppFile != null && App.CAppFile.IsOpen;
        }

        #endregion

        #region 文件菜单

        private void OpenFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Raw .CHX files, in either case, and .CHXJG result files can be opened.
            OpenFileDialog dlg = new OpenFileDialog
            {
                Title = FindResource("OpenFile").ToString(),
                Filter = "声波文件|*.CHX;*.chx;*.CHXJG",
                Multiselect = false
            };
            if (dlg.ShowDialog(this) == true)
            {
                OpenFile(dlg.FileName);
            }
        }

        private void SaveFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFile();
        }

        private void SaveResultFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Save and save result take the same path through SaveFile.
            SaveFile();
        }

        private void SaveAsFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                Title = FindResource("SaveAsFile").ToString(),
                FileName = GetCurrentFileName(),
                Filter = "结果文件|*.CHXJG|原始文件|*.CHX",
                FilterIndex = 1,
                AddExtension = true,
                OverwritePrompt = true
            };
            if (dlg.ShowDialog(this) != true)
            {
                return;
            }

            // FilterIndex 1 saves a result file, 2 a raw file.
            if (App.CAppFile.SaveAsFile(App.CHXWaveParaMsg, App.CProjectMessagePara, dlg.FileName, dlg.FilterIndex))
            {
                // Only saving as a result file clears the modified flag. Saving a raw file leaves
                // BIsDeal as it was, so the changes still count as unsaved.
                if (dlg.FilterIndex == 1)
                {
                    App.CHXWaveParaMsg.BIsDeal = false;
                    App.CommandHistoryItemList.ForEach(item => item.BIsDeal = true);
                }
                if (App.CAppFile.INeedReOpenFile)
                {
                    // The controller renamed the result file: open that one, as F2 does.
                    App.CAppFile.INeedReOpenFile = false;
                    OpenFile(App.CAppFile.StrFilePath);
                }
                else
                {
                    // Without a reopen, the chosen path is only added to the recent list; with a
                    // reopen, OpenFile adds it.
                    RecentFileList.InsertFile(dlg.FileName);
                }
                UpdateStatusInfo(FindResource("MW_SaveFileSuccess").ToString() + dlg.FileName);
            }
        }

        private void ExportFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CMyExcel myExcel = new CMyExcel();
            // The dialog picks the output first, and the export runs only when it is confirmed,
            // under the wait indicator.
            if (myExcel.ShowExportTxtDialog(FindResource("ExportFile").ToString(), GetCurrentFileName()))
            {
                CustomWait.Start();
                myExcel.DoExportTxt(App.CHXWaveParaMsg, App.CProjectMessagePara);
                CustomWait.Stop();
            }
        }

        private void MergeFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Merging a file and adding a part open the same dialog, differing only in title.
            MergeComponentPartDialog dialog = new MergeComponentPartDialog(FindResource("MergeFile").ToString());
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void PrintPreView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PrintPreviewWindow previewWindow = new PrintPreviewWindow(CreatePreviewReport());
            previewWindow.Owner = this;
            previewWindow.ShowDialog();
        }

        private void PrintContentSet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The wave map options only make sense with a loaded wave file.
            PrintContentSetDialog dialog = new PrintContentSetDialog(App.CAppFile.IsOpen);
            dialog.Owner = this;
            // Views are refreshed only when this dialog returns true, whereas the print settings
            // below refresh in every case.
            if (dialog.ShowDialog() == true)
            {
                RefreshAllViews();
            }
        }

        private void PrintSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PrintSetDialog dialog = new PrintSetDialog();
            dialog.Owner = this;
            dialog.ShowDialog();
            RefreshAllViews();
        }

        private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Printing builds the same document as the preview command and passes its stream to
            // the printer.
            PrintPreviewWindow.PrintDocument(CreatePreviewReport(), FindResource("CALVOZO").ToString());
        }

        private void Exit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        #endregion

        #region 设置菜单

        private void Language_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The language code comes from the menu item's CommandParameter, and a missing or
            // empty value is ignored.
            string strLanguage = e.Parameter as string;
            if (string.IsNullOrEmpty(strLanguage))
            {
                return;
            }
            App.Language = strLanguage;
            App.CSystemSetData.SLanguage = strLanguage;
            // The setting is written to the configuration at once, not only on close.
            SystemSetData.WriteOptionConfig(App.CSystemSetData);
            UpdateLanguageCheck();
            UpdateTitle();
        }

        /// <summary>
        /// 语言菜单勾选
        /// </summary>
        private void UpdateLanguageCheck()
        {
            // Only zh-CN and en-US have menu items, so any other language leaves both unchecked.
            menu_Lang_zhCN.IsChecked = App.Language == "zh-CN";
            menu_Lang_enUS.IsChecked = App.Language == "en-US";
        }

        private void SampleSet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SampleSetDialog dialog = new SampleSetDialog();
            dialog.Owner = this;
            dialog.SetValue();
            dialog.ShowDialog();
        }

        private void EngineeringInformation_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EngineeringInformationDialog dialog = new EngineeringInformationDialog();
            dialog.Owner = this;
            dialog.SetValue();
            dialog.ShowDialog();
            RefreshAllViews();
        }

        private void CalculatingParaSet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CalculateParaDialog dialog = new CalculateParaDialog();
            dialog.Owner = this;
            dialog.SetValue();
            dialog.ShowDialog();
            //对话框按单构件计算，合并计算时重新合并
            CalculateCriticalValue(App.CHXWaveParaMsg.Int32CurrentSelectPart);
            RefreshAllViews();
        }

        #endregion

        #region 编辑菜单（构件）

        private void AddMember_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MergeComponentPartDialog dialog = new MergeComponentPartDialog(FindResource("AddMember").ToString());
            dialog.Owner = this;
            dialog.ShowDialog();
        }

        private void RemoveMember_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            RemoveMember();
        }

        #endregion

        #region 视图菜单

        private void Toolbar_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The new visibility is derived from the current one, so the menu check always follows
            // the toolbar's actual state.
            bool bShow = toolBar.Visibility != Visibility.Visible;
            toolBar.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            menu_Toolbar.IsChecked = bShow;
        }

        private void StatusBar_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool bShow = statusBar.Visibility != Visibility.Visible;
            statusBar.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            menu_StatusBar.IsChecked = bShow;
        }

        private void Sidebar_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Hiding the controls alone would leave the grid column its width. The width is
            // therefore saved and set to 0 on hide and restored on show, and the splitter follows
            // the sidebar's visibility.
            bool bShow = scroll_Sidebar.Visibility != Visibility.Visible;
            if (bShow)
            {
                col_Sidebar.Width = m_SidebarWidth;
            }
            else
            {
                m_SidebarWidth = col_Sidebar.Width;
                col_Sidebar.Width = new GridLength(0);
            }
            scroll_Sidebar.Visibility = bShow ? Visibility.Visible : Visibility.Collapsed;
            splitter_Sidebar.Visibility = scroll_Sidebar.Visibility;
            menu_Sidebar.IsChecked = bShow;
        }

        private void SingleWave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            curveStaff.Tab_SingleWaveView.SelectedIndex = 0;
            menu_SingleWave.IsChecked = true;
        }

        private void SpectrumWave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            curveStaff.Tab_SingleWaveView.SelectedIndex = 1;
            menu_SpectrumWave.IsChecked = true;
        }

        private void TestPointSketchMap_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            testPointView.Tab_testPoint.SelectedIndex = 0;
            menu_TestPointSketchMap.IsChecked = true;
        }

        private void ComponentData_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            testPointView.Tab_testPoint.SelectedIndex = 1;
            menu_ComponentData.IsChecked = true;
        }

        private void DataForm_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // These tab indexes must match CurrentDataForm, which treats index 1 as the outlier
            // table.
            dataFormView.Tab_DataForm.SelectedIndex = 0;
            menu_DataForm.IsChecked = true;
        }

        private void OutliersDataForm_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            dataFormView.Tab_DataForm.SelectedIndex = 1;
            menu_OutliersDataForm.IsChecked = true;
        }

        private void TrainWaves_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            dataFormView.Tab_DataForm.SelectedIndex = 2;
            menu_TrainWaves.IsChecked = true;
        }

        #endregion

        #region 自动解释菜单

        private void AutomaticInterpretationSet_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AutomaticInterpretationDialog dialog = new AutomaticInterpretationDialog();
            dialog.Owner = this;
            // The settings are written only when the dialog returns true.
            if (dialog.ShowDialog() == true)
            {
                SystemSetData.WriteOptionConfig(App.CSystemSetData);
            }
        }

        #endregion

        #region 输出菜单

        private void ExportPic_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // DoExportMuliPic asks for the target first, and the export itself runs only after it
            // returns true.
            if (App.CHXWaveParaMsg.DoExportMuliPic(FindResource("ExportPic").ToString()))
            {
                CustomWait.Start();
                App.CHXWaveParaMsg.ExportMuliPic();
                CustomWait.Stop();
            }
        }

        private void ExportSingleReport_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExportReport(FindResource("ExportSingleReport").ToString(), false);
        }

        private void ExportMultipleReport_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExportReport(FindResource("ExportMultipleReport").ToString(), true);
        }

        private void ExportWavePic_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Each picture export passes a file name suffix and the CHXWaveParaMsg method that
            // writes the image.
            ExportPicture(FindResource("ExportWavePic").ToString(), "_Wave", App.CHXWaveParaMsg.ExportSingleWaveCurve);
        }

        private void ExportSpectrumPic_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExportPicture(FindResource("ExportSpectrumPic").ToString(), "_Spectrum", App.CHXWaveParaMsg.ExportSpectrumWaveCurve);
        }

        private void ExportTrainWavesPic_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExportPicture(FindResource("ExportTrainWavesPic").ToString(), "_TrainWaves", App.CHXWaveParaMsg.ExportTrainWaves);
        }

        private void ExportTestPointSketchMap_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ExportPicture(FindResource("ExportTestPointSketchMap").ToString(), "_SketchMap", App.CHXWaveParaMsg.ExportTestPointSketchMap);
        }

        #endregion

        #region 帮助菜单

        private void ContactUs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The same address as the link in the About window.
            System.Diagnostics.Process.Start("http://www.instrument-maker.example/");
        }

        private void ViewLog_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // CreateDirectory does nothing when the folder already exists, so the Log folder is
            // there before the shell opens it.
            string strLogPath = AppDomain.CurrentDomain.BaseDirectory + "Log";
            Directory.CreateDirectory(strLogPath);
            System.Diagnostics.Process.Start(strLogPath);
        }

        private void About_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AboutWnd aboutWnd = new AboutWnd(MyAppVersionInfo.AppVersion);
            aboutWnd.Owner = this;
            aboutWnd.ShowDialog();
        }

        #endregion
    }
}
