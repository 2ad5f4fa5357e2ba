/*
 * A user control that holds three tabbed data views plus a dividing rule, and that turns
 * dependency-property changes into work queued on the dispatcher. Setting IsRefresh to true queues
 * Refresh, which flags every child view for redraw. Setting BWaveMove to true queues VWaveMove,
 * which moves the shared App.CHXWaveParaMsg.I32WaveExtendTimes one step in the direction held by
 * EWaveMove, so EWaveMove must be set before BWaveMove. Tab changes are mirrored onto the main
 * window's menu check marks. Two scroll viewers copy each other's vertical offset while that
 * extend count is zero.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CALVOZO
{
    /// <summary>
    /// DataFormView.xaml 的交互逻辑
    /// </summary>
    public partial class DataFormView : UserControl
    {
        public DataFormView()
        {
            InitializeComponent();
            InitData();
        }

        public WaveMove EWaveMove { get; set; }

        /// <summary>
        /// BWaveMove is a one-shot trigger: a caller sets it to true, and VWaveMove sets it back to
        /// false. The later change to false is ignored because OnPropertyChanged only acts when the
        /// new value is true.
        /// </summary>
        public static readonly DependencyProperty BWaveMoveProperty = DependencyProperty.Register("BWaveMove", typeof(bool), typeof(DataFormView), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// 已判伤波伸缩
        /// </summary>
        public bool BWaveMove
        {
            get { return (bool)this.GetValue(BWaveMoveProperty); }
            set { this.SetValue(BWaveMoveProperty, value); }
        }

        void InitData()
        {
        }

        //刷新 IsRefreshMainViewProperty
        public static readonly DependencyProperty IsRefreshMainViewProperty = DependencyProperty.Register("IsRefresh", typeof(bool), typeof(DataFormView), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        public bool IsRefresh
        {
            get { return (bool)this.GetValue(IsRefreshMainViewProperty); }
            set { this.SetValue(IsRefreshMainViewProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Ignore if the old and the new values are the same.
            if (e.NewValue == e.OldValue)
            {
                return;
            }
            // Identify the changed property.
            string propertyName = e.Property.Name;

            // If the control layout changed, such as the height and/or the width, 
            // then adjuse Main DisplaySize.
            if (string.Compare(propertyName, "ActualHeight") == 0
                || string.Compare(propertyName, "ActualWidth") == 0)
            {
                // BeginInvoke runs the handler after the current property change has finished,
                // instead of inside it.
                this.Dispatcher.BeginInvoke(new MainDisplaySizeChange(AdjuseMainDisplaySize));
            }

            if (string.Compare(propertyName, "IsRefresh") == 0 && IsRefresh)
            {
                this.Dispatcher.BeginInvoke(new MainDisplayViewchange(Refresh));
            }
            if (string.Compare(propertyName, "BWaveMove") == 0 && BWaveMove)
            {
                this.Dispatcher.BeginInvoke(new WaveMoveReversechange(VWaveMove));
            }
        }

        void VWaveMove()
        {
            // Keeps the count between 0 and 2 as long as it starts there. Extend at 1 gives 2, and
            // Extend at 2 leaves it at 2. Compress at 1 gives 0, and Compress at 0 leaves it at 0.
            switch (EWaveMove)
            {
                case WaveMove.Extend:
                    if (App.CHXWaveParaMsg.I32WaveExtendTimes != 2)
                    {//是否可伸张处理标志
                        App.CHXWaveParaMsg.I32WaveExtendTimes++;
                    }
                    break;
                case WaveMove.Compress:
                    if (App.CHXWaveParaMsg.I32WaveExtendTimes != 0)
                    {//是否可伸张处理标志
                        App.CHXWaveParaMsg.I32WaveExtendTimes--;
                    }
                    break;
            }
            // Resetting the flag lets the next true assignment count as a change, so the next
            // request fires again.
            BWaveMove = false;
        }

        public void AdjuseMainDisplaySize()
        {
        }

        public void Refresh()
        {
            TestPointDataForm.IsReDraw = true;
            OutliersPointDataForm.IsReDraw = true;
            trainWavesCurve.IsReDraw = true;
            dividingRule.IsReDraw = true;
            // Cleared after flagging the children, so that a later IsRefresh = true is a real
            // change and queues another Refresh.
            IsRefresh = false;
        }
        
        //选择测点发生改变
        public void SelectTestPointChanged(int int32CurrentSelectTestPoint)
        {
            // Selects the row by index in the test point grid. Only the outlier form and the train
            // wave curve are flagged for redraw here, not the test point form itself.
            TestPointDataForm.gDagaGrid.SelectedIndex = int32CurrentSelectTestPoint;
            OutliersPointDataForm.IsReDraw = true;
            trainWavesCurve.IsReDraw = true;
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes the application's main window is a MainWindow; the as-cast gives null for
            // any other window type.
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            switch (Tab_DataForm.SelectedIndex)
            {
                case 0:
                    mainWindow.menu_DataForm.IsChecked = true;
                    mainWindow.menu_OutliersDataForm.IsChecked = false;
                    mainWindow.menu_TrainWaves.IsChecked = false;
                    break;
                case 1:
                    mainWindow.menu_DataForm.IsChecked = false;
                    mainWindow.menu_OutliersDataForm.IsChecked = true;
                    mainWindow.menu_TrainWaves.IsChecked = false;
                    break;
                case 2:
                    mainWindow.menu_DataForm.IsChecked = false;
                    mainWindow.menu_OutliersDataForm.IsChecked = false;
                    mainWindow.menu_TrainWaves.IsChecked = true;
                    break;
            }
            // RemovedItems is empty on the first selection, so the column is only resized when
            // switching from one tab to another, and only while a file is open. The first column
            // of the curve staff collapses to zero and is widened to the train curve's left margin
            // only while the train waves tab is selected.
            if (e.RemovedItems.Count > 0 && App.CAppFile.IsOpen)
            {
                mainWindow.curveStaff.grid_CurveStaffView.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
                if(this.TrainWavesView.IsSelected)
                {
                    mainWindow.curveStaff.grid_CurveStaffView.ColumnDefinitions[0].Width = new System.Windows.GridLength(trainWavesCurve.Int32LeftMargin);
                }
            }
        }

        private void Scroll_TestPoint_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            // A positive Delta (wheel turned away from the user) scrolls up one line, and any
            // other value scrolls down one line, whatever the wheel's step size.
            if (e.Delta > 0)
            {
                scrollViewer.LineUp();
            }
            else
            {
                scrollViewer.LineDown();
            }
            e.Handled = true;//这个事件不向上冒泡了
        }

        private void Scroll_train_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (e.Delta > 0)
            {
                scrollViewer.LineUp();
            }
            else
            {
                scrollViewer.LineDown();
            }
            e.Handled = true;//这个事件不向上冒泡了
        }

        //两个控件滚动同步
        private void ScrollViewer0_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // While the waves are stretched (count above zero), the two panes scroll
            // independently. Otherwise each handler copies its offset to the other pane; the echo
            // event then sets the same offset again, which changes nothing, so the pair stops
            // there.
            if (App.CHXWaveParaMsg.I32WaveExtendTimes > 0)
                return;
            this.scroll_train.ScrollToVerticalOffset(this.scroll_TestPoint.VerticalOffset);
        }

        //两个控件滚动同步
        private void ScrollViewer1_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (App.CHXWaveParaMsg.I32WaveExtendTimes > 0)
                return;
            this.scroll_TestPoint.ScrollToVerticalOffset(this.scroll_train.VerticalOffset);
        }

    }
}
