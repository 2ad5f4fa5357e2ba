/*
 * Dialog for editing the zero sound-time offset and the station spacing, each with a choice
 * between the current curve and all curves. PreviewApplyVoiceTime checks both text boxes and
 * copies them into the public properties only when both are valid. OK then closes with BIsCancel
 * false, while Enter applies the values to the main window as a preview and keeps the dialog open.
 * Callers fill the boxes with SetValue before showing the dialog and read the properties after it
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace CALVOZO
{
    /// <summary>
    /// TimeStadiometryAmendment.xaml 的交互逻辑
    /// </summary>
    public partial class TimeStadiometryAmendment : System.Windows.Window
    {
        /// <summary>
        /// Starts true, so closing the window any way other than a valid OK leaves the edit counted
        /// as cancelled.
        /// </summary>
        private bool m_bIsCancel = true;//是否取消编辑
        /// <summary>
        /// Set only by an Enter preview and reported through BIsPreview, showing that the main
        /// window was already changed.
        /// </summary>
        private bool m_bIsPreview = false;//是否预览过
        public TimeStadiometryAmendment()
        {
            InitializeComponent();
            txt_ZeroVoiceTime.Focus();
        }

        /// <summary>
        /// These hold the values passed to SetValue and are kept apart from the edited properties.
        /// </summary>
        public int SourceZeroVoiceTime
        {
            get;
            set;
        }

        public int SourceI32StationSpacing
        {
            get;
            set;
        }

        /// <summary>
        /// 是否预览过
        /// </summary>
        public bool BIsPreview
        {
            get
            {
                return m_bIsPreview;
            }
            set
            {
                m_bIsPreview = value;
            }
        }

        /// <summary>
        /// 是否取消修改
        /// </summary>
        public bool BIsCancel
        {
            get
            {
                return m_bIsCancel;
            }
            set
            {
                m_bIsCancel = value;
            }
        }

        /// <summary>
        /// 零点声间偏移
        /// </summary>
        public int ZeroVoiceTime
        {
            get;
            set;
        }

        /// <summary>
        /// 零点声间偏移选择当前曲线还是全部曲线
        /// </summary>
        public bool bZVTcurrentOrAll
        {
            get;
            set;
        }
        /// <summary>
        /// 测点间距
        /// </summary>
        public int I32StationSpacing
        {
            get;
            set;
        }
        /// <summary>
        /// 测点间距选择当前曲线还是全部曲线
        /// </summary>
        public bool bSPcurrentOrAll
        {
            get;
            set;
        }

        /// <summary>
        /// 快捷键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter validates, then pushes the values to the main window, switches its curve
                // view into amendment mode and flags the data view for refresh; the dialog stays
                // open. The application's main window is taken to be a MainWindow.
                if (PreviewApplyVoiceTime())
                {
                    MainWindow mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                    mainWindow.ApplyZeroVoiceTime(ZeroVoiceTime, I32StationSpacing, false);
                    m_bIsPreview = true;
                    mainWindow.curveStaff.EWaveDeal = WaveDeal.Amendment;
                    mainWindow.curveStaff.BWaveDeal = true;
                    mainWindow.dataFormView.IsRefresh = true;
                }
            }
            if (e.Key == Key.Escape)
            {
                CancelBtn_Click(null, null);
            }
        }

        /// <summary>
        /// 预览
        /// </summary>
        /// <returns></returns>
        private bool PreviewApplyVoiceTime()
        {
            bool bRightFlag = false;//填写的数据是否正确
            bool bError = false;
            bool bSPErrModify = false;
            int stationSpacing = 0;
            int zeroVoiceTime = 0;
            try
            {
                // An empty box or a non-integer such as "12.5" throws FormatException, and a number
                // beyond the int range OverflowException; both are reported as a zero-time error.
                zeroVoiceTime = Convert.ToInt32(txt_ZeroVoiceTime.Text.Trim());
                // The accepted range is -5000 to 5000 inclusive; 5001 or -5001 set the error flag.
                if (zeroVoiceTime < -5000 || zeroVoiceTime > 5000)
                {
                    bError = true;
                }
            }
            catch (FormatException)
            {
                bError = true;
            }
            catch (OverflowException)
            {
                bError = true;
            }
            try
            {
                // Spacing must be an integer from 0 to 50000 inclusive.
                stationSpacing = Convert.ToInt32(txt_Range.Text.Trim());
                if (stationSpacing < 0 || stationSpacing > 50000)
                {
                    bSPErrModify = true;
                }
            }
            catch (FormatException)
            {
                bSPErrModify = true;
            }
            catch (OverflowException)
            {
                bSPErrModify = true;
            }
            // Both boxes are parsed before this check, but only one message is shown, with the
            // sound-time error first. The rejected box is reset to the last accepted property
            // value, which SetValue does not set.
            if (bError)
            {
                MainWindow MWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                string message = "输入\"声时\"数据错误，请输入-5000~5000之间的数";
                System.Windows.MessageBox.Show(MWindow, message, null, MessageBoxButton.OK, MessageBoxImage.Hand);
                txt_ZeroVoiceTime.Text = ZeroVoiceTime.ToString();
            }
            else if (bSPErrModify)
            {
                MainWindow MWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                string message = "输入\"测点间距\"数据错误，请输入0~50000之间的整数";
                System.Windows.MessageBox.Show(MWindow, message, null, MessageBoxButton.OK, MessageBoxImage.Hand);
                txt_Range.Text = I32StationSpacing.ToString();
            }
            else
            {
                // true means the current-part option is checked; any other state, including
                // neither option checked, gives false.
                if (rd_TimeAmendmentCurrentPart.IsChecked == true)
                {
                    bZVTcurrentOrAll = true;
                }
                else
                {
                    bZVTcurrentOrAll = false;
                }

                if (rd_RangingCorrectionCurrentPart.IsChecked == true)
                {
                    bSPcurrentOrAll = true;
                }
                else
                {
                    bSPcurrentOrAll = false;
                }

                // The properties change only when both inputs are valid, so a failed check leaves
                // the previous values intact.
                ZeroVoiceTime = zeroVoiceTime;
                I32StationSpacing = stationSpacing;
                bRightFlag = true;
            }
            return bRightFlag;
        }

        /// <summary>
        /// ok按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Invalid input keeps the dialog open, with the error message already shown.
            if (PreviewApplyVoiceTime())
            {
                m_bIsCancel = false;
                this.Close();
            }
        }

        /// <summary>
        /// cancle按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            m_bIsCancel = true;
            this.Close();
        }

        /// <summary>
        /// 设置窗口显示参数
        /// </summary>
        /// <param name="zeroVoiceTime">零点声时</param>
        /// <param name="I32StationSpacing">测点间距</param>
        public void SetValue(int zeroVoiceTime, int I32StationSpacing)
        {
            // Fills only the text boxes and the Source properties; ZeroVoiceTime and
            // I32StationSpacing stay unchanged until a check succeeds.
            txt_ZeroVoiceTime.Text = zeroVoiceTime.ToString();
            txt_Range.Text = I32StationSpacing.ToString();
            SourceZeroVoiceTime = zeroVoiceTime;
            SourceI32StationSpacing = I32StationSpacing;
        }

        /// <summary>
        /// 当初始声时调整失去焦点，按采样间隔取整重新计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_ZeroVoiceTime_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                float fVoiceTime = Convert.ToSingle(txt_ZeroVoiceTime.Text.Trim());
                // The sampling interval comes from the part currently selected in CHXWaveParaMsg,
                // so the rounding depends on which part is selected.
                float fSamplingInterval = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingInterval;

                // Rounds toward zero to a whole number of sampling intervals. With an interval of
                // 5, 37 gives (int)7.4 = 7, so 35, and -37 gives -35. Text that does not parse as
                // a number stays as typed, because every exception is swallowed.
                fVoiceTime = (int)(fVoiceTime / fSamplingInterval) * fSamplingInterval;
                txt_ZeroVoiceTime.Text = fVoiceTime.ToString();
            }
            catch
            {
            }
        }
    }
}
