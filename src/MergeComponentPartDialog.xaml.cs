/*
 * Lets the user pick CHX files from a folder tree and merges their parts into the open project.
 * The tree has a computer node, whose drive children load their contents when expanded, and a
 * desktop node that is loaded at once; only folders and *.CHX files appear. Chosen file nodes go
 * into a pending list. Merging opens each listed file and appends one file mode and one component
 * part per part to App.CHXWaveParaMsg, then renumbers and recalculates the parts and clears the
 * command history. The last expanded folder is kept in App.CSystemSetData and reopened when the
 * dialog is next built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace CALVOZO
{
    /// <summary>
    /// MergeComponentPartDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MergeComponentPartDialog : Window
    {
        //我的电脑图片
        BitmapImage m_bitmapImage_MyCom = null;
        //桌面图片
        BitmapImage m_bitmapImage_Desktop = null;
        //硬盘的图片
        BitmapImage m_bitmapImage_Disk = null;
        //文件夹图片
        BitmapImage m_bitmapImage_Folder = null;

        //最后展开的路径
        public String StrLastExpansionPath
        {
            get { return m_strLastExpansionPath; }
            set { m_strLastExpansionPath = value; }
        }
        /// <summary>
        /// Backs StrLastExpansionPath and is set once from App.CSystemSetData in the constructor.
        /// Later folder expansions write the new path to App.CSystemSetData directly, not to this
        /// field.
        /// </summary>
        string m_strLastExpansionPath = "";

        //文件显示的图片
        BitmapImage m_btFileIcon;


        /// <summary>
        /// 构件目录窗口构造函数
        /// </summary>
        public MergeComponentPartDialog(string strTitle)
        {
            InitializeComponent();
            this.Title = strTitle;
            // The order matters: the icons must exist before Directory_Load builds headers, and
            // the saved path must be read before Directory_Load walks to it.
            m_strLastExpansionPath = App.CSystemSetData.SLastExpansionPath;
            InitPic();
            Directory_Load();
        }

        //初始化图片
        void InitPic()
        {
            //我的电脑图片
            m_bitmapImage_MyCom = new BitmapImage(new Uri("pack://application:,,,/Resources/Computer.ico"));
            //桌面图片
            m_bitmapImage_Desktop = new BitmapImage(new Uri("pack://application:,,,/Resources/Desktop.ico"));
            //硬盘的图片
            m_bitmapImage_Disk = new BitmapImage(new Uri("pack://application:,,,/Resources/Disk.png"));
            //文件夹图片
            m_bitmapImage_Folder = new BitmapImage(new Uri("pack://application:,,,/Resources/Folder.png"));
            //文件图片
            m_btFileIcon = new BitmapImage(new Uri("pack://application:,,,/Resources/FileIcon.png"));
        }

        #region 用到的函数

        /// <summary>
        /// 文件目录窗体加载函数
        /// </summary>
        void Directory_Load()
        {
            // Tags mark the kind of each node: this string and Tag_Desktop mark the two roots,
            // drive nodes hold a DriveInfo, folders a DirectoryInfo and files a FileInfo. The
            // expand handler, the path walk and the add logic all branch on them.
            TreeViewItem root = new TreeViewItem() { Tag = "Tag_MyComputer", Header = GetStackPanelFromHeader("我的电脑", 0) };
            directoryTreeView.Items.Add(root);
            //添加计算机根目录下的各个盘符的根目录
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                TreeViewItem firstLevelChild = new TreeViewItem()
                {
                    Tag = drive,
                    Header = GetStackPanelFromHeader("本地磁盘(" + drive.ToString() + ")", 2)
                };


                ///加了这一句之后，打开对话框的时候目录节点不会展开，但是在点击的时候会加载所有二级文件夹
                ///比较好的解决办法就是默认展开下一级菜单
                firstLevelChild.Items.Add("*");
                // The "*" child only makes the drive show an expander; DirectoryExpanded clears
                // the items before adding the real ones.
                root.Items.Add(firstLevelChild);
            }
            root.IsExpanded = true;

            TreeViewItem RootDesktop = new TreeViewItem() { Tag = "Tag_Desktop", Header = GetStackPanelFromHeader("桌面", 1) };
            // The desktop is listed right away with type 1, which does not record the desktop as
            // the last expanded path.
            DirectoryExpanded(RootDesktop, 1);
            RootDesktop.IsExpanded = true;

            directoryTreeView.Items.Add(RootDesktop);

            directoryTreeView.Items.Refresh();

            //根据传过的参数，来展开最后打开的路径
            AutoOpenLastPath(m_strLastExpansionPath);

        }

        /// <summary>
        /// 进入文件目录窗口后，根据参数，选择展开的最后一个节点
        /// </summary>
        /// <param name="strLastExpansionPath"></param>
        private void AutoOpenLastPath(String strLastExpansionPath)
        {
            // An empty saved path leaves the tree as it was built.
            if (strLastExpansionPath != "")
            {
                string strDeskPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // A path under the desktop is walked from the desktop node. For example,
                // "<Desktop>\A\B\" becomes the segments "A" and "B". A sibling folder whose name
                // only begins with the desktop folder's name is not under it.
                if ((strLastExpansionPath + "\\").StartsWith(strDeskPath + "\\", StringComparison.Ordinal))
                {
                    // Strips the desktop prefix and the leading and trailing backslashes, leaving
                    // folder names to be matched one level at a time below the desktop node.
                    string strRelativePath = strLastExpansionPath.Replace(strDeskPath, string.Empty);
                    if (strRelativePath.StartsWith("\\"))
                    {
                        strRelativePath = strRelativePath.Substring(1, strRelativePath.Length - 1);
                    }
                    if (strRelativePath.EndsWith("\\"))
                    {
                        strRelativePath = strRelativePath.Substring(0, strRelativePath.Length - 1);
                    }
                    string[] strPathArray = strRelativePath.Split('\\');

                    TreeViewItem itemTemp = null;
                    //找到桌面节点
                    foreach (TreeViewItem item1 in directoryTreeView.Items)
                    {
                        // Finds the desktop root by its tag string.
                        if (item1.Tag.ToString() == "Tag_Desktop")
                        {
                            itemTemp = item1;
                        }
                    }

                    if (null == itemTemp) { return; }
                    //遍历path
                    foreach (string str in strPathArray)
                    {
                        ExpandedAssignDir(ref itemTemp, str);
                    }
                }
                else
                {
                    string strPath = strLastExpansionPath;
                    if (strPath.StartsWith("\\"))
                    {
                        strPath = strPath.Substring(1, strPath.Length - 1);
                    }
                    if (strPath.EndsWith("\\"))
                    {
                        strPath = strPath.Substring(0, strPath.Length - 1);
                    }
                    // A path elsewhere is walked from the computer node. For example,
                    // "C:\Data\Tests\" becomes "C:", "Data" and "Tests". The first segment matches
                    // a drive node because ExpandedAssignDir removes the backslash from the root
                    // name "C:\".
                    string[] strPathArray = strPath.Split('\\');

                    TreeViewItem itemTemp = null;
                    //找到本地计算机节点
                    foreach (TreeViewItem item1 in directoryTreeView.Items)
                    {
                        if (item1.Tag.ToString() == "Tag_MyComputer")
                        {
                            itemTemp = item1;
                        }
                    }

                    if (null == itemTemp) { return; }
                    //遍历path
                    foreach (string str in strPathArray)
                    {
                        // Each match loads and expands that folder and moves itemTemp down to it
                        // for the next segment.
                        ExpandedAssignDir(ref itemTemp, str);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a node header from an icon followed by the title. type picks the icon: 0
        /// computer, 1 desktop, 2 drive (drawn 15 by 9), 3 folder, 4 file. Any other value leaves
        /// the image empty.
        /// </summary>
        StackPanel GetStackPanelFromHeader(string strTitle, int type)
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;

            TextBlock text = new TextBlock();
            text.Inlines.Add(" " + strTitle);

            //装入图片
            Image img = new Image();
            if (type == 2)
            {
                img.Height = 9;
                img.Width = 15;
            }
            else
            {
                img.Height = 16;
                img.Width = 16;
            }

            //拉伸Fill
            img.Stretch = Stretch.Fill;

            switch (type)
            {
                case 0:
                    img.Source = m_bitmapImage_MyCom;
                    break;
                case 1:
                    img.Source = m_bitmapImage_Desktop;
                    break;
                case 2:
                    img.Source = m_bitmapImage_Disk;
                    break;
                case 3:
                    img.Source = m_bitmapImage_Folder;
                    break;
                case 4:
                    img.Source = m_btFileIcon;
                    break;
                default:
                    break;
            }

            stackPanel.Children.Add(img);
            stackPanel.Children.Add(text);

            return stackPanel;
        }


        //展开子目录
        private void DirectoryTreeView_Expanded(object sender, RoutedEventArgs e)
        {
            //如果点击子路径的话就不再执行展开了，防止父子节点遍历冲突，从而降低子节点的加载
            if (!(((TreeViewItem)e.Source).Tag is FileInfo) && !(((TreeViewItem)e.Source).Tag.ToString() == "Tag_MyComputer") && !(((TreeViewItem)e.Source).Tag.ToString() == "Tag_Desktop"))
            {
                // The node loaded is the one that raised the event, taken from OriginalSource.
                // File nodes and both roots are skipped, since the roots are filled when the tree
                // is built.
                TreeViewItem item = ((TreeViewItem)e.OriginalSource);
                DirectoryExpanded(item, 2);
            }

        }

        //根据节点(文件夹)信息获得其子节点
        /// <summary>
        /// 在展开文件目录的时候没有考虑处理文件名和文件夹名相同的情况，有可能出错
        /// </summary>
        private void DirectoryExpanded(TreeViewItem item, int type)
        {
            //加载桌面
            if (type == 1)
            {
                //获取系统桌面地址
                string desktopPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                //清除已有项目——由一级子节点展开时加入的星号“*”与上级加载的内容
                item.Items.Clear();

                //如果路径访问不了，就直接返回了
                if (!Directory.Exists(desktopPath)) { return; }

                // Type 1 lists the desktop folder. A missing desktop leaves the node empty,
                // because its items were already cleared.
                DirectoryInfo dirs = new DirectoryInfo(desktopPath);

                // Any exception while listing, such as a folder that cannot be read, is swallowed;
                // children added before it stay in place.
                try
                {
                    //只显示CHX文档
                    ///2016-9-8：控制文件只能添加CHX文件
                    foreach (var d in dirs.GetDirectories())
                    {
                        //如果是文件夹的话就再次启用自定义控件
                        TreeViewItem TreeViewItemForFolder = new TreeViewItem()
                        {
                            Tag = d,
                            Header = GetStackPanelFromHeader(d.ToString(), 3)
                        };
                        // Subfolders get their own "*" placeholder so they too load only when
                        // expanded.
                        TreeViewItemForFolder.Items.Add("*");
                        item.Items.Add(TreeViewItemForFolder);
                    }

                    // Folders are listed before files, and only files matching *.CHX are shown.
                    foreach (var f in dirs.GetFiles("*.CHX"))
                    {
                        TreeViewItem TreeViewItemForFile = new TreeViewItem()
                        {
                            Tag = f,
                            Header = GetStackPanelFromHeader(f.Name.ToString(), 4),
                        };
                        item.Items.Add(TreeViewItemForFile);
                    }
                }
                catch
                { }


            }
            else { 
            //加载硬盘目录
            item.Items.Clear();

            DirectoryInfo dirs;
            // For any type other than 1, a drive node is listed from its root directory and any
            // other node must carry a DirectoryInfo. Its full path is then saved to
            // App.CSystemSetData as the last expanded folder, which is what the next dialog
            // reopens; files are never saved.
            if (item.Tag is DriveInfo)
            {
                dirs = ((DriveInfo)item.Tag).RootDirectory;
            }
            else
            {
                dirs = (DirectoryInfo)item.Tag;
                
            }

            ///用于记录最后打开的文件的目录（不记录文件）
            App.CSystemSetData.SLastExpansionPath = dirs.FullName;
            
            try
            {
                //只显示CHX文档
                ///2016-9-8：控制文件只能添加CHX文件
                foreach (var d in dirs.GetDirectories())
                {
                    //如果是文件夹的话就再次启用自定义控件
                    TreeViewItem TreeViewItemForFolder = new TreeViewItem()
                    {
                        Tag = d,
                        Header = GetStackPanelFromHeader(d.ToString(), 3)
                    };
                    TreeViewItemForFolder.Items.Add("*");
                    item.Items.Add(TreeViewItemForFolder);
                }

                foreach (var f in dirs.GetFiles("*.CHX"))
                {
                    TreeViewItem TreeViewItemForFile = new TreeViewItem()
                    {
                        Tag = f,
                        Header = GetStackPanelFromHeader(f.Name.ToString(), 4),
                    };
                    item.Items.Add(TreeViewItemForFile);
                }
            }
            catch
            { }

            }
        }

        /// <summary>
        /// 根据文件夹名去赋值文件夹
        /// </summary>
        /// <param name="MainItem"></param>
        /// <param name="strName"></param>
        private void ExpandedAssignDir(ref TreeViewItem MainItem, string strName)
        {
            //在树形列表中查找需要的文件夹
            foreach (TreeViewItem item in MainItem.Items)
            {
                DirectoryInfo dirs;
                // Only drive and folder children can match; files and other tags are skipped.
                if (item.Tag is DriveInfo)
                {
                    dirs = ((DriveInfo)item.Tag).RootDirectory;
                }
                else
                {
                    dirs = item.Tag as DirectoryInfo;
                    if (dirs == null) { continue; }
                }

                // Root names such as "C:\" lose their backslash so they compare equal to the "C:"
                // segment. The comparison is exact and case-sensitive.
                if (dirs.Name.Replace("\\", string.Empty) == strName)
                {
                    // Type 3 takes the folder branch of DirectoryExpanded, which also saves this
                    // folder as the last expanded path.
                    DirectoryExpanded(item, 3);

                    item.IsExpanded = true;
                    // ref hands the matched child back to the caller's loop, and break stops at
                    // the first match.
                    MainItem = item;
                    break;
                }
            }
        }
        #endregion

        /// <summary>
        /// 合并点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Merger_Click(object sender, RoutedEventArgs e)
        {
            // MerageFile returns at least " [name]" for each file, so this string stays empty only
            // when the list holds no files.
            String strPartNames = "";

            foreach (CHXMergeFile file in lstBox_FileList.Items)
            {
                strPartNames += MerageFile(file.Name);                
            }

            if (strPartNames != "")
            {
                // Each part's ParaIndex is reset to its position in the list, which covers the
                // parts just appended.
                for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count;i++ )
                {
                    App.CHXWaveParaMsg.LstComponentPart[i].ParaIndex = i;
                }
                //新构件的临界值与可疑点，同打开文件时的计算
                if (App.CHXWaveParaMsg.BIsSinglePartComponent)
                {
                    // In single-part mode each part gets its own critical value; otherwise one
                    // calculation runs over the whole list.
                    foreach (ComponentPart componentPart in App.CHXWaveParaMsg.LstComponentPart)
                    {
                        App.CHXWaveParaMsg.CalculateCriticalValue(componentPart);
                    }
                }
                else
                {
                    App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
                }

                // Flags the main window's data form to redraw and reports the new part names in
                // the status bar.
                MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                mainWindow.testPointView.componentDataForm.IsReDraw = true;
                mainWindow.UpdateStatusInfo(string.Format("新增构件{0}成功！", strPartNames), CHXMessageTypes.Normal);

                ///2016-9-29 清除历史命令，防止旧的构件带来影响
                App.CommandHistoryItemList.Clear();
                // Undo and redo histories are both emptied, so no stored command acts on the part
                // list as it was before the merge.
                App.CommandRedoHistoryItemList.Clear();

                // Marks the message view for refresh and the wave data as changed before closing.
                mainWindow.messageControl.IsRefresh = true;

                App.CHXWaveParaMsg.BIsDeal = true;

                this.Close();


            }
            else
            {
                MessageBox.Show(Application.Current.FindResource("selectAtLeastOneFile").ToString(), "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// 合并多个CHX文件
        /// </summary>
        /// <param name="strFilePath"></param>
        private String MerageFile(String strFilePath)
        {
            String strPartNames = "";

            // Opens the file at the listed path. Its parsed content supplies one part from the
            // file itself plus one for each OtherPartFile.
            CAppFileController appFileAnalyse = new CAppFileController();
            //打开选中的文件夹中的文件，并解读CHX分析结果
            appFileAnalyse.OpenFile(strFilePath, false);

            CAppFileMode appFileMode = new CAppFileMode();
            ComponentPart componentPartPara = new ComponentPart();
            // The plain file values are set first. For ACHX files the analysis result is then
            // applied on top of them; the part takes its zero time before its points are built.
            appFileMode.SetValue(appFileAnalyse.CCHXFile);

            //CHX分析结果合并
            if (appFileAnalyse.CHXOpenFileType == OpenFileType.ACHX)
            {
                appFileMode.SetValue(appFileAnalyse.CCHXAnalyseResult);
                componentPartPara.SetValue(appFileAnalyse.CCHXAnalyseResult);
            }
            componentPartPara.SetValue(appFileAnalyse.CCHXFile);

            // Names are collected as " [name]" pieces, e.g. " [A] [B]" for a file with one extra
            // part.
            strPartNames += string.Format(" [{0}]", componentPartPara.ComponentPartName);

            ///2016-9-29 构件合并bugtestpoint
            App.CHXWaveParaMsg.LstCHXAppFileMode.Add(appFileMode);
            // The file mode and the part are appended together, so both lists keep matching
            // positions.
            App.CHXWaveParaMsg.LstComponentPart.Add(componentPartPara);


            //OtherPartFile合并
            foreach (OtherPartFile otherPartFile in appFileAnalyse.LstOtherPartFile)
            {
                CAppFileMode appFileModeOther = new CAppFileMode();
                ComponentPart componentPartParaOther = new ComponentPart();

                // Extra parts take their values from their own OtherPartFile together with the
                // main file's data.
                appFileModeOther.SetValue(otherPartFile, appFileAnalyse.CCHXFile);
                componentPartParaOther.SetValue(otherPartFile);

                strPartNames += string.Format(" [{0}]", componentPartParaOther.ComponentPartName);

                ///2016-9-29 构件合并bugtestpoint
                App.CHXWaveParaMsg.LstCHXAppFileMode.Add(appFileModeOther);
                App.CHXWaveParaMsg.LstComponentPart.Add(componentPartParaOther);
            }


            return strPartNames;
        }

        /// <summary>
        /// 选择文件，添加到处理队列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_checked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AddSelectFile();
            }
            catch
            {
                
            }
        }

        private void AddSelectFile()
        {
            try
            {
                // Only a selected node tagged with a FileInfo is added; folders, drives and roots
                // are ignored.
                if (directoryTreeView.SelectedItem != null)
                {
                    TreeViewItem selectItemSource = (TreeViewItem)(directoryTreeView.SelectedItem);

                    if (selectItemSource != null)
                    {
                        if (selectItemSource.Tag is FileInfo)
                        {
                            string strFilePath = ((FileInfo)selectItemSource.Tag).FullName;

                            //文件验证
                            foreach (CHXMergeFile fileTemp in lstBox_FileList.Items)
                            {
                                // A file already listed under the same full path (exact string
                                // match) is not added again.
                                if (fileTemp.Name == strFilePath)
                                {
                                    return;
                                }
                            }

                            // The list entry keeps the full path in Name, which MerageFile later
                            // opens, and the shared file icon.
                            lstBox_FileList.Items.Add(new CHXMergeFile(strFilePath, m_btFileIcon));
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void Btn_eliminate_Click(object sender, RoutedEventArgs e)
        {
            // Clears the pending list only; parts already merged are untouched.
            lstBox_FileList.Items.Clear();            
        }

        private void Btn_exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        //鼠标双击命令
        private void DirectoryTreeView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-clicking a tree node tries the same add as the button.
            AddSelectFile();
        }

        private void LstBox_FileList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-clicking a listed file removes it from the pending list.
            lstBox_FileList.Items.Remove(lstBox_FileList.SelectedItem);
        }

    }


    #region 内部类CHXMergeFile

    /// <summary>
    /// One pending merge entry: Name holds the full path and Pic the icon.
    /// </summary>
    public class CHXMergeFile
    {
        public BitmapImage Pic { get; set; }
        public string Name { get; set; }
        public CHXMergeFile(string fullName, BitmapImage pic)
        {

            this.Name = fullName;
            this.Pic = pic;
        }
    }

    #endregion
}
