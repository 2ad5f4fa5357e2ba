/*
 * Hosts the single-wave and spectrum curve displays and turns three boolean dependency properties
 * into deferred actions. Setting BWaveMove or BWaveDeal to true queues VWaveMove or VMaveDeal on
 * the dispatcher. Those methods act on the shared App.CHXWaveParaMsg state according to EWaveMove
 * or EWaveDeal, recompute with CalComprehensive, then set IsRefresh and reset their own flag to
 * false. IsRefresh turning true queues Refresh, which raises IsReDraw on the child curves and the
 * ruler and then clears IsRefresh. EWaveMove or EWaveDeal must be set before the matching flag,
 * because the queued method reads them only when it runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CALVOZO
{
    public partial class CurveStaffView : UserControl
    {
        #region # 依赖属性 #

        /// <summary>
        /// 点击音速移动按键,自动回调标志
        /// </summary>
        public static readonly DependencyProperty BWaveMoveProperty = DependencyProperty.Register("BWaveMove", typeof(bool), typeof(CurveStaffView),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// 点击音速处理按键,自动回调标志
        /// </summary>
        public static readonly DependencyProperty BWaveDealProperty = DependencyProperty.Register("BWaveDeal", typeof(bool), typeof(CurveStaffView),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// 刷新波形图标志
        /// </summary>
        public static readonly DependencyProperty IsRefreshMainViewProperty = DependencyProperty.Register("IsRefresh", typeof(bool), typeof(CurveStaffView),
            new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        #endregion # 依赖属性 #

        #region # 属性 #

        /// <summary>
        /// 用来表示是否波形编辑功能
        /// </summary>
        public WaveMove EWaveMove { get; set; }

        /// <summary>
        /// 波形操作类型有编辑,处理
        /// </summary>
        public WaveDeal EWaveDeal { get; set; }

        /// <summary>
        /// 用来通知视图是音速移动功能
        /// </summary>
        public Boolean BWaveMove
        {
            get { return (Boolean)this.GetValue(BWaveMoveProperty); }
            set { this.SetValue(BWaveMoveProperty, value); }
        }

        /// <summary>
        /// 用来通知视图是音速处理功能
        /// </summary>
        public Boolean BWaveDeal
        {
            get { return (Boolean)this.GetValue(BWaveDealProperty); }
            set { this.SetValue(BWaveDealProperty, value); }
        }

        /// <summary>
        /// 主视图的刷新设置
        /// </summary>
        public Boolean IsRefresh
        {
            get { return (Boolean)this.GetValue(IsRefreshMainViewProperty); }
            set { this.SetValue(IsRefreshMainViewProperty, value); }
        }

        #endregion # 属性 #

        #region # 构造函数 #

        /// <summary>
        /// 构造函数
        /// </summary>
        public CurveStaffView()
        {
            // InitBinding must follow InitializeComponent, since it binds sliderMagnify, which the
            // markup creates.
            InitializeComponent();
            InitBinding();
        }

        #endregion # 构造函数 #

        #region # 函数 #

        /// <summary>
        /// 设置音速处理变化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.NewValue == e.OldValue)
            {
                return;
            }

            string propertyName = e.Property.Name;
            // Names are compared exactly. IsRefreshMainViewProperty is registered under the name
            // "IsRefresh", and that is the string tested further down.
            if (String.Compare(propertyName ,"BWaveMove")==0)
            {
                // Only a change to true starts work. The handler later sets the flag back to
                // false, which comes through here and is ignored, so the next true is a change
                // again.
                if (BWaveMove)
                {
               
                    // BeginInvoke defers VWaveMove until this change notification has returned, so
                    // the handler can reset BWaveMove outside the notification.
                    Dispatcher.BeginInvoke(new WaveMoveReversechange(VWaveMove));
                }
            }

            if (String.Compare(propertyName, "BWaveDeal") == 0)
            {
                if (BWaveDeal)
                {
                   
                    Dispatcher.BeginInvoke(new WaveDealChange(VMaveDeal));
                }
            }

            // ActualHeight and ActualWidth are set by layout, so a resize of the control arrives
            // through this branch.
            if (String.Compare(propertyName, "ActualHeight") == 0 || String.Compare(propertyName, "ActualWidth") == 0)
            {
         
                Dispatcher.BeginInvoke(new MainDisplaySizeChange(AdjuseMainDisplaySize));
               
            }

            //如果View的刷新标志变化了，刷新显示
            if (String.Compare(propertyName, "IsRefresh") == 0 && IsRefresh)
            {   
                // Refresh clears IsRefresh when it runs, so each later true assignment queues one
                // more refresh.
                Dispatcher.BeginInvoke(new MainDisplayViewchange(Refresh));
            }
  
        }
        #endregion # 属性 #

        #region # 函数 #

        /// <summary>
        /// 音速移动
        /// </summary>
        private void VWaveMove()
        {
            // Enhance and Reverse toggle a 0/1 flag: a value of 1 becomes 0 and any other value
            // becomes 1. The X extremes are then recomputed with the new flag before the view
            // redraws.
            switch (EWaveMove)
            {
                case WaveMove.Enhance:          //增强功能
                    if (App.CHXWaveParaMsg.IsWaveEnhance == 1)
                    {
                        App.CHXWaveParaMsg.IsWaveEnhance = 0;
                    }
                    else
                    {
                        App.CHXWaveParaMsg.IsWaveEnhance = 1;
                    }
                    App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.CurrentComponentPart, App.CHXWaveParaMsg.CurrentFileMode);   //计算X正负最大值
                    // This does not redraw at once: it goes through OnPropertyChanged and queues
                    // Refresh, which runs after this method returns.
                    IsRefresh = true;

                    break;
                case WaveMove.Reverse:      //反相功能
                    if (App.CHXWaveParaMsg.IsWaveReserve == 1)
                    {
                        App.CHXWaveParaMsg.IsWaveReserve = 0;
                    }
                    else
                    {
                        App.CHXWaveParaMsg.IsWaveReserve = 1;
                    }
                    App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.CurrentComponentPart, App.CHXWaveParaMsg.CurrentFileMode);   //计算X正负最大值
                    IsRefresh = true;

                    break;
                case WaveMove.CopyMany:     //复制多道功能
                    break;
                case WaveMove.Copy:         //复制
                    break;
                case WaveMove.Plaster:      //粘贴
                    break;
            }
            (Application.Current.MainWindow as MainWindow).dataFormView.IsRefresh = true;
            // Resetting to false re-arms the trigger, so the next assignment of true runs this
            // method again.
            BWaveMove = false;                          //设置成为off
        }

        /// <summary>
        /// 音速处理
        /// </summary>
        private void VMaveDeal()
        {

            switch (EWaveDeal)
            {

                case WaveDeal.Translation:      //平移功能
                    break;
            }
            // Recalculation and refresh come after the switch, so they happen for every EWaveDeal
            // value.
            App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.CurrentComponentPart, App.CHXWaveParaMsg.CurrentFileMode);   //计算X正负最大值
            IsRefresh = true;                  //刷新视图
            BWaveDeal = false;                          //设置成为off
        }

        /// <summary>
        /// 波形放大倍数绑定
        /// </summary>
        private void InitBinding()
        {
            // The slider's Value is bound two-way to I32NPos on the shared App.CHXWaveParaMsg.
            // With UpdateSourceTrigger.PropertyChanged, each slider move writes back immediately,
            // and changes to the source move the slider.
            Binding bindingI32NPos = new Binding("I32NPos")
            {
                Source = App.CHXWaveParaMsg,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            this.sliderMagnify.SetBinding(Slider.ValueProperty, bindingI32NPos);
        }

        /// <summary>
        /// mainview大小变化
        /// </summary>
        public void AdjuseMainDisplaySize()
        {
          
          
        }
        /// <summary>
        ///  主界面刷新
        /// </summary>
        public void Refresh()
        {
            // Each child redraws when its IsReDraw flips to true. For DividingRule this queues
            // RefreshStaff, which sets the flag back to false.
            singleWaveCurve.IsReDraw = true;
            spectrumsingleWaveCurve.IsReDraw = true;
            dividingRule.IsReDraw = true;
            // Clearing IsRefresh lets the next true assignment count as a change.
            IsRefresh = false;
        }

        /// <summary>
        /// 更新状态栏
        /// </summary>
        ///
        public void UpdateMsg(float fTime, float fA, float fAmplitudeDB, float fSpeed, float fLen, int I32G)
        {
            // The values go to waveCurveMessage first, then IsReDraw is set so it repaints with
            // them.
            this.waveCurveMessage.SetWaveMsgValue(fTime, fA, fAmplitudeDB, fSpeed, fLen, I32G);
            waveCurveMessage.IsReDraw = true;
        }
        #endregion # 属性 #

        #region # 属性 #

        #region # 界面显示规则选择 #

        /// <summary>
        /// 选择播出显示退出
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Tab_SingleWaveView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow mainView = Application.Current.MainWindow as MainWindow;
            // Index 0 checks menu_SingleWave and clears menu_SpectrumWave, and index 1 does the
            // reverse. Any other index, such as -1 when nothing is selected, leaves both menus as
            // they are.
            switch (Tab_SingleWaveView.SelectedIndex)
            {
                case 0:
                    mainView.menu_SingleWave.IsChecked = true;
                    mainView.menu_SpectrumWave.IsChecked = false;
                    break;
                case 1:
                    mainView.menu_SingleWave.IsChecked = false;
                    mainView.menu_SpectrumWave.IsChecked = true;
                    break;
            }
        }

        #endregion # 界面显示规则选择 #

        #endregion # 属性 #
    }
}
