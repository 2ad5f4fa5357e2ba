/*
 * Shows the test points of the current component part in a data grid, with a right-click menu that
 * copies, pastes, deletes and marks points and starts the time and range correction. Its methods
 * read and write the application-wide state in App.CHXWaveParaMsg: the selected point index, the
 * shared copy list, the current part's point list and the BIsDeal flag. Each method that edits
 * points reads BIsDeal before changing anything and records the change through
 * MainWindow.SaveRedoHistoryItem; most then set IsRefresh or IsReDraw flags on the main window's
 * views. RefreshNode rebuilds the grid from a point list, and setting IsReDraw schedules one such
 * rebuild from the current part through the dispatcher. Distance and voice time typed into grid
 * cells are pushed into the bound point, and then the part's results and critical values are
 * recalculated.
 */
namespace CALVOZO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// 数据表预览视图逻辑
    /// </summary>
    public partial class DataForm : UserControl
    {
        /// <summary>
        /// 数据表种类
        /// </summary>
        private DataFormType m_DataFormType;

        /// <summary>
        /// 数据表类型
        /// </summary>
        public DataFormType DDataFormType
        {
            // Decides how RefreshNode and the right-click menu behave: Abnormal lists only
            // abnormal points and turns the outlier item into an unmark item.
            get
            {
                return this.m_DataFormType;
            }

            set
            {
                this.m_DataFormType = value;
            }
        }

        /// <summary>
        /// 右键菜单
        /// </summary>
        private ContextMenu context = new ContextMenu();

        /// <summary>
        /// 构造函数
        /// </summary>
        public DataForm()
        {
            // The menu is built once here. The right-click handler later changes its items'
            // enabled, checked and header states in place rather than rebuilding it.
            this.InitializeComponent();
            this.InitContext();
        }

        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        private void InitContext()
        {
            // Items are found again later by comparing their Header with these same resource
            // strings, so each key must resolve to distinct text. The outlier item is the only one
            // the right-click handler renames.
            MenuItem Copyitem = new MenuItem() { Header = Application.Current.FindResource("Copy").ToString() };
            Copyitem.Click += new RoutedEventHandler(this.Copyitem_Click);
            this.context.Items.Add(Copyitem);

            MenuItem CopyMultiterm = new MenuItem() { Header = Application.Current.FindResource("CopyMultiple").ToString() };
            CopyMultiterm.Click += new RoutedEventHandler(this.CopyMultiterm_Click);
            this.context.Items.Add(CopyMultiterm);

            MenuItem PasteItem = new MenuItem() { Header = Application.Current.FindResource("Paste").ToString() };
            PasteItem.Click += new RoutedEventHandler(this.PasteItem_Click);
            this.context.Items.Add(PasteItem);

            MenuItem Deleteitem = new MenuItem() { Header = Application.Current.FindResource("Delete").ToString() };
            Deleteitem.Click += new RoutedEventHandler(this.Deleteitem_Click);
            this.context.Items.Add(Deleteitem);

            MenuItem SettingOutliers = new MenuItem() { Header = Application.Current.FindResource("SettingOutliers").ToString() };
            SettingOutliers.Click += new RoutedEventHandler(this.MarkOutliersPoint);
            this.context.Items.Add(SettingOutliers);

            MenuItem TimeAndRangeCorrection = new MenuItem() { Header = Application.Current.FindResource("Amendment").ToString() };
            TimeAndRangeCorrection.Click += new RoutedEventHandler(this.TimeAndRangeCorrection_Click);
            this.context.Items.Add(TimeAndRangeCorrection);
        }

        /// <summary>
        /// 处理拷贝
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">路由消息</param>
        private void Copyitem_Click(object sender, RoutedEventArgs e)
        {
            this.CopyCurrentTestPoint();
        }

        /// <summary>
        /// 拷贝当前测点
        /// </summary>
        public void CopyCurrentTestPoint()
        {
            // The shared copy list is emptied first, so copying with no row selected leaves
            // nothing to paste.
            App.CHXWaveParaMsg.LstCopyTestPoints.Clear();
            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return;
            }

            App.CHXWaveParaMsg.LstCopyTestPoints.Add(ts);
        }

        /// <summary>
        /// 处理拷贝多个
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">路由消息</param>
        private void CopyMultiterm_Click(object sender, RoutedEventArgs e)
        {
            this.CopyMultitermTestPoint();
        }

        /// <summary>
        /// 拷贝多个测点数据
        /// </summary>
        public void CopyMultitermTestPoint()
        {
            // Replaces the shared copy list with the selected rows, in the order SelectedItems
            // yields them. That order decides which source lands on which target in
            // PasteTestPoint.
            App.CHXWaveParaMsg.LstCopyTestPoints.Clear();

            foreach (TestPoint item in this.gDagaGrid.SelectedItems)
            {
                if (item != null)
                {
                    App.CHXWaveParaMsg.LstCopyTestPoints.Add(item);
                }
            }
        }

        /// <summary>
        /// 处理粘贴
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">路由消息</param>
        private void PasteItem_Click(object sender, RoutedEventArgs e)
        {
            this.PasteTestPoint();
        }

        /// <summary>
        /// 粘贴拷贝过的数据
        /// </summary>
        public void PasteTestPoint()
        {
            // Pasting needs a selected row as the anchor. Its ParaIndex is where the copied points
            // start to be laid over.
            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return;
            }

            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;

            // These lists collect a snapshot of each target before and after it is overwritten.
            // They go into the history entry so the paste can be undone and redone.
            List<TestPoint> lstTestPointOld = new List<TestPoint>();
            List<TestPoint> lstTestPointNew = new List<TestPoint>();
            if (App.CHXWaveParaMsg.LstCopyTestPoints.Count <= 0)
            {
                return;
            }

            ////单选操作时，弹出粘贴方式选择对话框
            if (App.CHXWaveParaMsg.LstCopyTestPoints.Count >= 1)
            {
                PasteMessage dlgPaste = new PasteMessage();
                // The dialog is given the number of copied points to show. It returns the chosen
                // way in I32PasteWay and reports a cancel through BIsCancel.
                dlgPaste.SetValue(App.CHXWaveParaMsg.LstCopyTestPoints.Count.ToString());
                dlgPaste.ShowDialog();
                // BIsDeal is read before any point changes, so the history entry carries the state
                // from before this paste.
                bool isDeal = App.CHXWaveParaMsg.BIsDeal;
                if (dlgPaste.BIsCancel)
                {
                    return;
                }

                ////按所选粘贴方式粘贴
                switch (dlgPaste.I32PasteWay)
                {
                    ////单个粘贴默认操作
                    case 0:
                        // Copy i lands on the point whose ParaIndex is the anchor's plus i.
                        // Example: anchor ParaIndex 5 with three copied points targets 5, 6 and 7;
                        // if no point has ParaIndex 7, the loop stops after 6 and only two are
                        // pasted.
                        for (int i = 0; i < App.CHXWaveParaMsg.LstCopyTestPoints.Count; i++)
                        {
                            TestPoint targetPoint = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Find(
                                data => data.ParaIndex == i + ts.ParaIndex);
                            if (targetPoint == null)
                            {
                                break;
                            }

                            // Source i always pairs with target i. The copy list is not cleared,
                            // so the same points can be pasted again elsewhere.
                            this.PasteSourceToResult(targetPoint, App.CHXWaveParaMsg.LstCopyTestPoints[i],
                                lstTestPointOld, lstTestPointNew);
                        }

                        break;
                    ////顺序粘贴    
                    case 1:
                        break;
                    ////倒叙粘贴
                    case 2:
                        break;
                    default:
                        break;
                }

                // Row and column are passed as -1. The positions of the changed points travel
                // inside the snapshots instead, each of which copied its target's CurrentRow and
                // CurrentColumn.
                mainWindow.SaveRedoHistoryItem(
                    WaveOperationType.Paste,
                            App.CHXWaveParaMsg.Int32CurrentSelectPart,
                            -1,
                            -1,
                            isDeal,
                            lstTestPointOld,
                            lstTestPointNew);
                // Marks that data has been changed, after the earlier value was already handed to
                // the history entry.
                App.CHXWaveParaMsg.BIsDeal = true;
            }

            // Reached only when the dialog was not cancelled; asks the main window to recompute
            // the suspicious data now that points changed.
            mainWindow.ReCalculateSuspiciousData(null);
        }

        /// <summary>
        /// 数据拷贝
        /// </summary>
        /// <param name="targetPoint">测点信息</param>
        /// <param name="sourcePoint">测点信息</param>
        /// <param name="lstTestPointOld">测点个数</param>
        /// <param name="lstTestPointNew">测点个数</param>
        private void PasteSourceToResult(TestPoint targetPoint, TestPoint sourcePoint, List<TestPoint> lstTestPointOld, List<TestPoint> lstTestPointNew)
        {
            // Both snapshots take the target's CurrentRow and CurrentColumn so history can locate
            // the point again.
            TestPoint oldTestPoint = new TestPoint() { CurrentRow = targetPoint.CurrentRow, CurrentColumn = targetPoint.CurrentColumn };
            TestPoint newTestPoint = new TestPoint() { CurrentRow = targetPoint.CurrentRow, CurrentColumn = targetPoint.CurrentColumn };

            // The three SetValue calls must run in this order: keep the old values, overwrite the
            // target from the source, then keep the result. Swapping them would store the wrong
            // before or after state.
            oldTestPoint.SetValue(targetPoint);
            targetPoint.SetValue(sourcePoint);
            newTestPoint.SetValue(targetPoint);

            lstTestPointOld.Add(oldTestPoint);
            lstTestPointNew.Add(newTestPoint);
        }

        /// <summary>
        /// 处理删除
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">路由消息</param>
        private void Deleteitem_Click(object sender, RoutedEventArgs e)
        {
            this.DeleteCurrentTestPoint();
        }

        /// <summary>
        /// 删除当前测点
        /// </summary>
        public void DeleteCurrentTestPoint()
        {
            // Works on the single selected row only; other rows of a multi-row selection are left
            // alone.
            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return;
            }

            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;

            // Nothing changes unless the user confirms with OK; Cancel or closing the box leaves
            // the point as it is.
            if (MessageBoxResult.OK == MessageBox.Show(mainWindow, "是否确定删除当前测点:" + ts.TestPointNo + "?", "IXREMEX-CALVANIA", MessageBoxButton.OKCancel, MessageBoxImage.Information))
            {
                // Read before the point is cleared so the history entry records the earlier
                // BIsDeal.
                bool isDeal = App.CHXWaveParaMsg.BIsDeal;

                // The backup is taken before any field is cleared, so the history entry holds the
                // complete point for undo.
                TestPoint pointBackUp = new TestPoint();
                pointBackUp.GetBackUp(ts);

                // The point stays in the list. It is flagged not useful, loses any outlier mark,
                // and has its measured values set to null. A not-useful point then has Delete and
                // the outlier items disabled in the right-click menu.
                ts.IsUseful = false;
                ts.IsMarkAbnormal = false;

                ts.FirstVoiceAmplitude = null;
                ts.FirstVoiceSpeed = null;
                ts.FirstVoiceTime = null;
                ts.BasicFrequency = null;
                ts.DistanceMeasurement = null;
                App.CHXWaveParaMsg.BIsDeal = true;

                // Unlike the outlier commands, this history entry also carries the backup point.
                mainWindow.SaveRedoHistoryItem(WaveOperationType.Delete, App.CHXWaveParaMsg.Int32CurrentSelectPart, ts.CurrentRow, ts.CurrentColumn, isDeal, pointBackUp);

                // 刷新时域图
                mainWindow.curveStaff.IsRefresh = true;

                // 刷新成像图
                mainWindow.testPointView.IsRefresh = true;

                // 刷新数据表
                mainWindow.dataFormView.IsRefresh = true;
            }
        }

        /// <summary>
        /// 标记异常点回调
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">路由消息</param>
        private void MarkOutliersPoint(object sender, RoutedEventArgs e)
        {
            this.MarkOutliersPoint();
        }

        /// <summary>
        /// 标记异常点
        /// </summary>
        public void MarkOutliersPoint()
        {
            // Captured before the mark changes so the history entry records the earlier BIsDeal.
            bool isDeal = App.CHXWaveParaMsg.BIsDeal;

            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return;
            }

            // The mark is read and written on the point in the current part's list that has the
            // selected row's ParaIndex. The second lookup toggles it: a marked point becomes
            // unmarked and an unmarked one marked.
            bool isMarked = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Find(
                                data => data.ParaIndex == ts.ParaIndex).IsMarkAbnormal;
            App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Find(
                                data => data.ParaIndex == ts.ParaIndex).IsMarkAbnormal = !isMarked;

            //// 表明存在数据处理

            App.CHXWaveParaMsg.BIsDeal = true;

            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            // The operation type follows the state before the toggle. A point that was marked
            // records DeleteOutliers; one that was not records SettingOutliers.
            mainWindow.SaveRedoHistoryItem(
                    isMarked ? WaveOperationType.DeleteOutliers : WaveOperationType.SettingOutliers,
                    App.CHXWaveParaMsg.Int32CurrentSelectPart,
                    ts.CurrentRow,
                    ts.CurrentColumn,
                    isDeal);

            // 刷新时域图
            mainWindow.curveStaff.IsRefresh = true;

            // 刷新成像图
            mainWindow.testPointView.IsRefresh = true;

            // 刷新数据表
            mainWindow.dataFormView.IsRefresh = true;
        }

        /// <summary>
        /// 取消标记异常点回调
        /// </summary>
        /// <param name="sender">控件</param>
        /// <param name="e">路由消息</param>
        private void UnMarkOutliersPoint(object sender, RoutedEventArgs e)
        {
            this.UnMarkOutliersPoint();
        }

        /// <summary>
        /// 取消标记异常点
        /// </summary>
        public void UnMarkOutliersPoint()
        {
            // Reached from the renamed outlier item in the Abnormal view. The right-click handler
            // enables that item only for a point that is useful, not data-abnormal, and marked.
            bool isDeal = App.CHXWaveParaMsg.BIsDeal;

            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return;
            }

            // Unlike MarkOutliersPoint, this clears the mark on the grid's selected object
            // directly and always records DeleteOutliers.
            ts.IsMarkAbnormal = false;
            ////// 表明存在数据处理

            App.CHXWaveParaMsg.BIsDeal = true;
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            mainWindow.SaveRedoHistoryItem(
                    WaveOperationType.DeleteOutliers,
                    App.CHXWaveParaMsg.Int32CurrentSelectPart,
                    ts.CurrentRow,
                    ts.CurrentColumn,
                    isDeal);

            // 刷新时域图
            mainWindow.curveStaff.IsRefresh = true;

            // 刷新成像图
            mainWindow.testPointView.IsRefresh = true;

            // 刷新数据表
            mainWindow.dataFormView.IsRefresh = true;
        }

        /// <summary>
        /// 刷新数据表中的测点
        /// </summary>
        /// <param name="dataNodes">测点数据</param>
        public void RefreshNode(List<TestPoint> dataNodes)
        {
            // Clearing ItemsSource first makes the grid drop its old rows before the new list is
            // assigned.
            this.gDagaGrid.ItemsSource = null;
            // Sorting builds a new list, so the caller's list order is untouched. It still holds
            // the same TestPoint objects, so the renaming below also changes the caller's points.
            dataNodes = dataNodes.OrderBy(i => i.ParaIndex).ToList();

            ////异常数据表只显示异常点
            if (this.m_DataFormType == DataFormType.Abnormal)
            {
                List<TestPoint> abnormalNodes = new List<TestPoint>();
                // A point is listed when its data is abnormal or the user marked it.
                abnormalNodes = dataNodes.FindAll(data => data.IsDataAbnormal || data.IsMarkAbnormal);
                this.gDagaGrid.ItemsSource = abnormalNodes;

                // In the filtered list a row's position does not match ParaIndex, so the current
                // point is found by comparing ParaIndex. When it is absent, this loop selects no
                // row.
                for (int index = 0; index < abnormalNodes.Count; index++)
                {
                    if (abnormalNodes[index].ParaIndex == App.CHXWaveParaMsg.Int32CurrentSelectTestPoint)
                    {
                        this.gDagaGrid.SelectedIndex = index;
                    }
                }

                return;
            }

            ////标记异常的测点编号后加*
            for (int index = 0; index < dataNodes.Count; index++)
            {
                // The asterisk follows the mark in both directions. Example: a marked "A12"
                // becomes "A12*"; once unmarked, "A12*" goes back to "A12". TrimEnd removes every
                // trailing asterisk, not just one.
                if (dataNodes[index].TestPointNo.EndsWith("*"))
                {
                    if (!dataNodes[index].IsMarkAbnormal)
                    {
                        dataNodes[index].TestPointNo = dataNodes[index].TestPointNo.TrimEnd('*');
                    }
                }
                else if (dataNodes[index].IsMarkAbnormal)
                {
                    dataNodes[index].TestPointNo = dataNodes[index].TestPointNo + "*";
                }
            }

            this.gDagaGrid.ItemsSource = dataNodes;
            // The stored ParaIndex is used as a row position. The matching row is selected when
            // the sorted ParaIndex values run 0, 1, 2 and so on without gaps.
            this.gDagaGrid.SelectedIndex = App.CHXWaveParaMsg.Int32CurrentSelectTestPoint;
        }

        #region IsReDraw
        /// <summary>
        /// 增加表示控制图是否需要重绘项，用于采样选项改变引起的重绘
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register(
                "IsReDraw", typeof(bool), typeof(DataForm),
                new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        #endregion

        #region SampleProperty
        /// <summary>
        /// 增加表示控制图是否需要重绘项
        /// </summary>
        public bool IsReDraw
        {
            get
            {
                return (bool)this.GetValue(IsReDrawProperty);
            }

            set
            {
                this.SetValue(IsReDrawProperty, value);
            }
        }
        #endregion

        #region  重载OnPropertyChanged
        /// <summary>
        /// 重载OnPropertyChanged回调方法，处理采样属性任意一方改变引起重绘
        /// IsReDraw采样选项改变引起的重绘
        /// </summary>
        /// <param name="e">依赖属性属性参数</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Every property change passes through here. Only properties whose metadata is
            // SampleMetadata with the SampleOption flag, such as IsReDraw, lead to a refresh.
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue)
            {
                return;
            }

            // IsReDraw returning to false, which RefreshStaff itself does, must not schedule
            // another refresh.
            if (string.Compare(e.Property.Name, "IsReDraw") == 0 && !this.IsReDraw)
            {
                return;
            }

            SampleMetadata meta = e.Property.GetMetadata(typeof(DataForm)) as SampleMetadata;

            // The dirty flag merges changes. The first change schedules RefreshStaff, and later
            // ones are skipped until RefreshStaff clears the flag.
            if (meta != null && meta.Options.HasFlag(SampleMetadataOptions.SampleOption) && !this._bsampleStatusDirty)
            {
                this._bsampleStatusDirty = true;

                // BeginInvoke queues the refresh on the dispatcher instead of running it inside
                // the property change, so changes made together lead to a single rebuild.
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(this.RefreshStaff));
            }
        }

        /// <summary>
        /// 重绘数据表
        /// </summary>
        private void RefreshStaff()
        {
            // The flag is cleared first, so a change arriving during or after this refresh can
            // schedule a new one.
            this._bsampleStatusDirty = false;

            // Rebuilds the grid from the current part's point list through RefreshNode.
            this.SetValue();

            this.InvalidateVisual();

            // Resetting IsReDraw lets a later set to true count as a change again. The callback
            // this reset causes stops at the IsReDraw check.
            this.IsReDraw = false;
        }

        /// <summary>
        /// 采样选项是否改变
        /// </summary>
        private bool _bsampleStatusDirty;
        #endregion

        /// <summary>
        /// 触发声时测距校正回调函数
        /// </summary>
        /// <param name="sender">触发校正的对象</param>
        /// <param name="e">路由事件参数</param>
        private void TimeAndRangeCorrection_Click(object sender, RoutedEventArgs e)
        {
            // The correction is carried out by the main window; this menu item only forwards to
            // it.
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            mainWindow.TimeStadiometryAmendment();
        }

        /// <summary>
        /// 给数据表赋值
        /// </summary>
        private void SetValue()
        {
            this.RefreshNode(App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData);
        }

        /// <summary>
        /// datagrid 选择变更回调函数
        /// </summary>
        /// <param name="sender">control对象</param>
        /// <param name="e">选择数据</param>
        private void GDagaGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Writes the shared current point only when it differs, so other views follow the
            // grid. A cleared selection gives a null item and leaves the stored index unchanged.
            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts != null && App.CHXWaveParaMsg.Int32CurrentSelectTestPoint != ts.ParaIndex)
            {
                App.CHXWaveParaMsg.Int32CurrentSelectTestPoint = ts.ParaIndex;
            }
        }

        /// <summary>
        /// 鼠标右键down事件
        /// </summary>
        /// <param name="sender">control对象</param>
        /// <param name="e">鼠标事件数据</param>
        private void GDagaGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The hit test finds the visual under the mouse. Only a hit on a TextBlock, such
                // as a cell's text, leads to row selection. A click on empty space changes no
                // selection but still opens the menu.
                Point hitPoint = e.GetPosition((ItemsControl)sender);
                HitTestResult hitTestResult = VisualTreeHelper.HitTest((ItemsControl)sender, hitPoint);
                TextBlock textblock = hitTestResult.VisualHit as TextBlock;
                if (textblock != null)
                {
                    // GetParentObject climbs from the text to the row that contains it. GetIndex
                    // gives that row's position in the grid's Items.
                    DataGridRow dataGridRow = this.GetParentObject<DataGridRow>(textblock);
                    if (dataGridRow != null)
                    {
                        int index = dataGridRow.GetIndex();
                        // When one row is selected, or the right-clicked row is not among the
                        // selected rows, that row becomes the current test point. A right-click
                        // inside a multi-row selection leaves the current point as it is.
                        if (this.gDagaGrid.SelectedItems.Count == 1 || this.gDagaGrid.SelectedItems.Contains(this.gDagaGrid.Items[index]) == false)
                        {
                            TestPoint ts = (TestPoint)this.gDagaGrid.Items[index];
                            if (ts != null && App.CHXWaveParaMsg.Int32CurrentSelectTestPoint != ts.ParaIndex)
                            {
                                App.CHXWaveParaMsg.Int32CurrentSelectTestPoint = ts.ParaIndex;
                            }
                        }

                        // The row is focused and added to the selection after the current point
                        // has been updated.
                        dataGridRow.Focus();
                        dataGridRow.IsSelected = true;
                    }
                }
            }
            catch
            {
                // Any exception while hit testing or selecting returns before the menu is
                // prepared, so the menu does not open for that click.
                return;
            }

            // Each item is recognized by its header text, and its enabled and checked state is set
            // from the current selection just before the menu opens.
            foreach (MenuItem item in this.context.Items)
            {
                ////标记异常点菜单
                if (this.DDataFormType == DataFormType.Abnormal)
                {
                    // In the Abnormal view the outlier item is renamed and rewired once. After the
                    // header becomes DeletingOutliers this test no longer matches, so the handler
                    // swap is not repeated.
                    if (item.Header.ToString() == Application.Current.FindResource("SettingOutliers").ToString())
                    {
                        item.Header = Application.Current.FindResource("DeletingOutliers").ToString();

                        item.Click -= new RoutedEventHandler(this.MarkOutliersPoint);
                        item.Click += new RoutedEventHandler(this.UnMarkOutliersPoint);
                    }

                    // The renamed item is enabled only for a point that is useful, not abnormal by
                    // its data, and marked. With no selection every getter returns null, which
                    // passes none of these == tests, so the item ends up enabled.
                    if (item.Header.ToString() == Application.Current.FindResource("DeletingOutliers").ToString())
                    {
                        ////当前点所记录的处理结果，能发现当前选中点是有效为false，异常为true
                        if (this.GetSelectItemIsUseful() == false)
                        {
                            item.IsEnabled = false;
                        }
                        else if (this.GetSelectItemIsAbnormal() == true)
                        {
                            item.IsEnabled = false;
                        }
                        else if (this.GetSelectItemIsMarkAbnormal() == false)
                        {
                            item.IsEnabled = false;
                        }
                        else
                        {
                            item.IsEnabled = true;
                        }
                    }
                }
                else
                {
                    // In the other views the outlier item is enabled only for a useful point whose
                    // data is not abnormal, and it shows a check when that point is marked. A
                    // data-abnormal point is shown unchecked.
                    if (item.Header.ToString() == Application.Current.FindResource("SettingOutliers").ToString())
                    {
                        if (this.GetSelectItemIsUseful() == false)
                        {
                            item.IsEnabled = false;
                        }
                        else if (this.GetSelectItemIsAbnormal() == true)
                        {
                            item.IsEnabled = false;
                            item.IsChecked = false;
                        }
                        else
                        {
                            item.IsEnabled = true;

                            if (this.GetSelectItemIsMarkAbnormal() == true)
                            {
                                item.IsChecked = true;
                            }
                            else
                            {
                                item.IsChecked = false;
                            }
                        }
                    }
                }

                ////拷贝多个菜单
                if (item.Header.ToString() == Application.Current.FindResource("CopyMultiple").ToString())
                {
                    // Copy multiple needs at least two selected rows; with one row the plain Copy
                    // item applies.
                    if (this.gDagaGrid.SelectedItems.Count > 1)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }

                ////粘贴菜单
                if (item.Header.ToString() == Application.Current.FindResource("Paste").ToString())
                {
                    // Paste depends only on whether the shared copy list holds points, which this
                    // or any other DataForm may have filled.
                    if (App.CHXWaveParaMsg.LstCopyTestPoints.Count > 0)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }

                ////删除菜单
                if (item.Header.ToString() == Application.Current.FindResource("Delete").ToString())
                {
                    // A deleted point is not useful, so Delete is disabled for it. With no
                    // selection the null result keeps Delete enabled.
                    if (this.GetSelectItemIsUseful() == false)
                    {
                        item.IsEnabled = false;
                    }
                    else
                    {
                        item.IsEnabled = true;
                    }
                }
            }

            // The menu is not attached to the grid; it is opened here by code once its items are
            // set.
            this.context.IsOpen = true;
        }

        /// <summary>
        /// 获取选中有效的状态
        /// </summary>
        /// <returns>true为有效，false为无效</returns>
        public bool? GetSelectItemIsUseful()
        {
            // Returns null when nothing is selected. Otherwise it returns IsUseful of the point in
            // the current part's list with the selected row's ParaIndex, not of the grid object.
            bool isUseful = false;

            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return null;
            }

            if (App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Find(data => data.ParaIndex == ts.ParaIndex).IsUseful)
            {
                isUseful = true;
            }
            else
            {
                isUseful = false;
            }

            return isUseful;
        }

        /// <summary>
        /// 获取选中异常值的状态
        /// </summary>
        /// <returns>true为选中，false为取消选中</returns>
        public bool? GetSelectItemIsAbnormal()
        {
            // Same lookup as GetSelectItemIsUseful, reading IsDataAbnormal, which is separate from
            // the user mark IsMarkAbnormal.
            bool isAbnormal = false;

            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return null;
            }

            if (App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Find(data => data.ParaIndex == ts.ParaIndex).IsDataAbnormal)
            {
                isAbnormal = true;
            }
            else
            {
                isAbnormal = false;
            }

            return isAbnormal;
        }

        /// <summary>
        /// 获取选中标记异常的状态
        /// </summary>
        /// <returns>true为选中，false为取消选中</returns>
        public bool? GetSelectItemIsMarkAbnormal()
        {
            // Same lookup, reading the user mark IsMarkAbnormal that MarkOutliersPoint toggles.
            bool isMarkAbnormal = false;

            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;
            if (ts == null)
            {
                return null;
            }

            if (App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Find(data => data.ParaIndex == ts.ParaIndex).IsMarkAbnormal)
            {
                isMarkAbnormal = true;
            }
            else
            {
                isMarkAbnormal = false;
            }

            return isMarkAbnormal;
        }

        /// <summary>
        /// 鼠标右键down事件
        /// </summary>
        /// <param name="sender">control对象</param>
        /// <param name="e">鼠标事件数据</param>
        private void GDagaGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Selects the row under a right-click on cell text, without touching the current point
            // or the menu.
            Point hitPoint = e.GetPosition((ItemsControl)sender);
            HitTestResult hitTestResult = VisualTreeHelper.HitTest((ItemsControl)sender, hitPoint);
            TextBlock textblock = hitTestResult.VisualHit as TextBlock;
            if (textblock != null)
            {
                DataGridRow dataGridRow = this.GetParentObject<DataGridRow>(textblock);
                if (dataGridRow != null)
                {
                    dataGridRow.Focus();
                    dataGridRow.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 获取父窗口
        /// </summary>
        /// <typeparam name="T">父窗口类型</typeparam>
        /// <param name="obj">当前窗口</param>
        /// <returns>检索到父窗口</returns>
        public T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            // The walk starts at the parent, so obj itself is never returned even if it is a T.
            // The method returns null when no ancestor has that type.
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is T)
                {
                    return (T)parent;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        /// <summary>
        /// 编辑框按键事件控制
        /// </summary>
        /// <param name="sender">Control对象</param>
        /// <param name="e">KeyEvent事件参数</param>
        private void DistanceMeasurement_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return commits the edit; other keys reach the text box as usual.
            if (e.Key == Key.Return)
            {
                this.UpdateDistanceMeasurement();
            }
        }

        /// <summary>
        /// 编辑框失去焦点事件控制
        /// </summary>
        /// <param name="sender">control对象</param>
        /// <param name="e">路由事件参数</param>
        private void DistanceMeasurement_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the editor commits too, so an edit finished with Return and then a focus
            // change runs this update twice.
            this.UpdateDistanceMeasurement();
        }

        /// <summary>
        /// 更新测距
        /// </summary>
        private void UpdateDistanceMeasurement()
        {
            // Commits the distance typed in the editing cell to the selected point, recalculates
            // the part, and records the old and new distance for undo.
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;

            bool isDeal = App.CHXWaveParaMsg.BIsDeal;
            // The old distance must be read before UpdateSource pushes the typed text into the
            // point. The same read after it gives the new value.
            int oldValue = ts.DistanceMeasurement.Value;

            // Only a template column has the editing template searched below; any other current
            // column returns without committing.
            int cellColumn = this.gDagaGrid.CurrentCell.Column.DisplayIndex;
            DataGridTemplateColumn templateColumn = this.gDagaGrid.Columns[cellColumn] as DataGridTemplateColumn;

            if (templateColumn == null)
            {
                return;
            }

            object item = this.gDagaGrid.CurrentCell.Item;
            FrameworkElement cell = templateColumn.GetCellContent(item);

            // The TextBox is found by its template name inside the current cell's content.
            // UpdateSource writes its text through the binding into the point's
            // DistanceMeasurement.
            TextBox textBox = (TextBox)templateColumn.CellEditingTemplate.FindName("txtDistanceMeasurement", cell);
            BindingExpression bindingExpress = textBox.GetBindingExpression(TextBox.TextProperty);
            bindingExpress.UpdateSource();

            int newValue = ts.DistanceMeasurement.Value;

            // CalComprehensive recomputes the current part with the current file mode. The
            // critical values then use either the selected part alone or all parts, chosen by
            // BIsSinglePartComponent.
            App.CHXWaveParaMsg.CalComprehensive(
                            App.CHXWaveParaMsg.CurrentComponentPart,
                            App.CHXWaveParaMsg.CurrentFileMode);

            if (App.CHXWaveParaMsg.BIsSinglePartComponent)
            {
                App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart[App.CHXWaveParaMsg.Int32CurrentSelectPart]);
            }
            else
            {
                App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
            }

            // Both wave curves, the data table, the message panel and the imaging view are flagged
            // to redraw from the new values.
            mainWindow.curveStaff.singleWaveCurve.IsReDraw = true;
            mainWindow.curveStaff.spectrumsingleWaveCurve.IsReDraw = true;
            mainWindow.dataFormView.IsRefresh = true;

            mainWindow.messageControl.IsRefresh = true;

            //// 刷新新成像图
            mainWindow.testPointView.IsRefresh = true;

            // The history entry is written after the recalculation and stores the distances as
            // integers.
            mainWindow.SaveRedoHistoryItem(
                WaveOperationType.SetDistanceMeasurement,
                App.CHXWaveParaMsg.Int32CurrentSelectPart,
                ts.CurrentRow,
                ts.CurrentColumn,
                isDeal,
                oldValue,
                newValue);
        }

        /// <summary>
        /// 更新声时
        /// </summary>
        private void UpdateFirstVoiceTime()
        {
            // Commits the voice time typed in the editing cell, converts it to a sample index, and
            // takes the first amplitude from that index before recalculating.
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            TestPoint ts = (TestPoint)this.gDagaGrid.SelectedItem;

            bool isDeal = App.CHXWaveParaMsg.BIsDeal;
            // Old time and index are kept so a rejected entry can be put back exactly.
            float oldVoiceTime = (float)ts.FirstVoiceTime;
            int oldVoiceTimeIndex = ts.FirstVoiceTimeIndex;

            int cellColumn = this.gDagaGrid.CurrentCell.Column.DisplayIndex;
            DataGridTemplateColumn templateColumn = this.gDagaGrid.Columns[cellColumn] as DataGridTemplateColumn;

            if (templateColumn == null)
            {
                return;
            }

            object item = this.gDagaGrid.CurrentCell.Item;
            FrameworkElement cell = templateColumn.GetCellContent(item);

            // Same lookup as for distance, using the template's txtVoiceTime box; UpdateSource
            // writes the typed time into the point's FirstVoiceTime.
            TextBox textBox = (TextBox)templateColumn.CellEditingTemplate.FindName("txtVoiceTime", cell);
            BindingExpression bindingExpress = textBox.GetBindingExpression(TextBox.TextProperty);
            bindingExpress.UpdateSource();

            // Leaving the editor without changing the time recalculates nothing and writes no
            // undo entry.
            if (ts.FirstVoiceTime == oldVoiceTime)
            {
                return;
            }

            float samplingInterval = App.CHXWaveParaMsg.CurrentFileMode.SamplingInterval;  //// 采样时间间隔
            // Index 0 stands for the time equal to Delay less the part's voice time correction.
            // Example: Delay 2.5, correction 0.5, interval 0.5 and time 12.7 give (12.7 - 2.0) /
            // 0.5 = 21.4, which the int cast truncates to 21.
            float delay = ts.Delay - App.CHXWaveParaMsg.CurrentComponentPart.FVoiceTimeCorrection;

            // A null time, or a zero interval that would make the division meaningless, gives
            // index -1, which the range check below rejects.
            if (ts.FirstVoiceTime != null && samplingInterval != 0)
            {
                // 计算声时在采样序列中的索引
                ts.FirstVoiceTimeIndex = (int)((ts.FirstVoiceTime - delay) / samplingInterval);
            }
            else
            {
                ts.FirstVoiceTimeIndex = -1;
            }

            // Rejects an index at or past the end of the sampled trace, and a negative index, such
            // as -1 when no time was entered or one for a time more than a sample before the delay.
            // The old time and index are put back and the method returns, so nothing is
            // recalculated and no undo entry is written.
            if (ts.FirstVoiceTimeIndex >= App.CHXWaveParaMsg.CurrentFileMode.SamplingLength || ts.FirstVoiceTimeIndex < 0)
            {
                ts.FirstVoiceTime = oldVoiceTime;
                ts.FirstVoiceTimeIndex = oldVoiceTimeIndex;
                return;
            }

            // 得到声时参数表里在特定范围里面的最大声幅
            int max = CAlgorithm.GetMaxCurIndex(ts.LAnaParamData, ts.FirstVoiceTimeIndex);
            // GetMaxCurIndex returns an index into LAnaParamData, and the amplitude stored there
            // becomes the point's first amplitude and its index.
            ts.FirstVoiceAmplitudeIndex = max;
            ts.FirstVoiceAmplitude = ts.LAnaParamData[max].FVoiceAmplitude;

            // History stores the old and new sample indices rather than the times.
            int newVoiceTimeIndex = ts.FirstVoiceTimeIndex;

            // Here the history entry is saved before the recalculation, and only once the range
            // check has passed.
            mainWindow.SaveRedoHistoryItem(
                WaveOperationType.SetFirstVoiceTime,
                App.CHXWaveParaMsg.Int32CurrentSelectPart,
                ts.CurrentRow,
                ts.CurrentColumn,
                isDeal,
                oldVoiceTimeIndex,
                newVoiceTimeIndex);

            App.CHXWaveParaMsg.CalComprehensive(
                            App.CHXWaveParaMsg.CurrentComponentPart,
                            App.CHXWaveParaMsg.CurrentFileMode);

            if (App.CHXWaveParaMsg.BIsSinglePartComponent)
            {
                App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart[App.CHXWaveParaMsg.Int32CurrentSelectPart]);
            }
            else
            {
                App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
            }

            mainWindow.curveStaff.singleWaveCurve.IsReDraw = true;
            mainWindow.curveStaff.spectrumsingleWaveCurve.IsReDraw = true;

            mainWindow.dataFormView.IsRefresh = true;

            mainWindow.messageControl.IsRefresh = true;

            //// 刷新新成像图
            mainWindow.testPointView.IsRefresh = true;
        }

        /// <summary>
        /// 编辑框按键事件控制
        /// </summary>
        /// <param name="sender">Control对象</param>
        /// <param name="e">KeyEvent事件参数</param>
        private void TxtVoiceTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return commits the time. LostFocus calls the same update, where an unchanged time
            // stops early.
            if (e.Key == Key.Return)
            {
                this.UpdateFirstVoiceTime();
            }
        }

        /// <summary>
        /// 编辑框失去焦点事件控制
        /// </summary>
        /// <param name="sender">control对象</param>
        /// <param name="e">路由事件参数</param>
        private void VoiceTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // This runs on every focus loss of the editor, including when the value did not
            // change; only a changed time writes an undo entry.
            this.UpdateFirstVoiceTime();
        }
    }
}
