/*
 * Collects a low and a high filter value from two text boxes, checks them, and hands them back
 * through FLow, FHigh and BIsCancel after the window closes. The caller loads starting values with
 * SetValue, shows the window, then reads BIsCancel to learn whether OK accepted the input. Typed
 * text is committed to the fields only when OK passes its checks, while typing updates the title
 * to report range and ordering problems.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALVOZO
{
    /// <summary>
    /// DigitalFilteringDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DigitalFilteringDialog : Window
    {
        /// <summary>
        /// Starts true, so closing the window by any route other than an accepted OK reads as a
        /// cancel.
        /// </summary>
        private bool m_bIsCancel = true;
        private float m_fLow = 20.0f;
        private float m_fHigh = 1.0f;

        public DigitalFilteringDialog()
        {
            InitializeComponent();
        }

        public bool BIsCancel
        {
            get { return m_bIsCancel; }
            set { m_bIsCancel = value; }
        }
        public float FLow
        {
            get { return m_fLow; }
            set { m_fLow = value; }
        }
        public float FHigh
        {
            get { return m_fHigh; }
            set { m_fHigh = value; }
        }

        /// <summary>
        /// Loads the dialog with the caller's values; both show two decimals, e.g. 20 and 0.5
        /// display as "20.00" and "0.50".
        /// </summary>
        public void SetValue(float low, float high, bool isCalLow, bool isCalHigh)
        {
            LowFilter.Text = low.ToString("f2");  // "%.2f"
            HighFilter.Text = high.ToString("f2"); // "%.2f"
            cbk_Low.IsChecked = isCalLow;
            cbk_High.IsChecked = isCalHigh;

            m_fLow = low;
            m_fHigh = high;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            bool bFilterHighError = false;  //检查高截止滤波,输入值得出错判断。
            bool bFilterError = false;    //检查低截止频率和高截止滤波,输入值得出错判断。
            float fLowInput = 0.0f;
            float fHighInput = 0.0f;
            //检查输入值得正确性

            //高滤波
            try
            {
                fHighInput = Convert.ToSingle(HighFilter.Text);
                // Accepts 0.0099995 to 20. The lower bound sits just under 0.01 so that "0.01",
                // which converts to a float slightly below 0.01, still passes.
                if (fHighInput < 0.0099995 || fHighInput > 20.0)
                {
                    bFilterHighError = true;
                }
            }
            catch (System.FormatException)
            {
                // An unparsable high value sets the general error flag; fHighInput then stays 0 for
                // the low check.
                bFilterError = true;
            }
            catch (System.OverflowException)
            {
                bFilterError = true;
            }


            //低截止滤波
            try
            {
                fLowInput = Convert.ToSingle(LowFilter.Text);
                // The low value must be at least the high one: high 5 with low 2 fails, while
                // equal values pass.
                if (fLowInput < fHighInput)
                {
                    bFilterError = true;
                }
            }
            catch (System.FormatException)
            {
                bFilterError = true;
            }
            catch (System.OverflowException)
            {
                bFilterError = true;
            }

            //弹出提示信息
            if (bFilterError || bFilterHighError)
            {
                MainWindow main = Application.Current.MainWindow as MainWindow;
                string msg = "输入\"滤波\"数据错误";
                MessageBox.Show(main, msg, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // Resets both boxes to the last accepted values, those from SetValue or from the
                // last OK.
                this.LowFilter.Text = this.m_fLow.ToString();
                // The restore uses default formatting, so 20 comes back as "20" rather than the
                // "20.00" that SetValue writes.
                this.HighFilter.Text = this.m_fHigh.ToString();
                return;
            }

            m_fLow = fLowInput;
            m_fHigh = fHighInput;

            m_bIsCancel = false;

            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            m_bIsCancel = true;
            Close();
        }

        //响应enter and esc键
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter runs the same checks as the OK button; the handler does not read the null
                // arguments.
                OK_Click(null, null);
            }
            if (e.Key == Key.Escape)
            {
                Cancel_Click(null, null);
            }
        }

        private void OnEnChangeEditHf(object sender, TextChangedEventArgs e)
        {
            // Both boxes must exist before they are compared, because this handler can run while
            // the window is still being built and one of them is not yet assigned.
            if (this.HighFilter == null || this.LowFilter == null)
                return;
            float fHigh;
            float fLow;
            // The typed values are only checked here. The stored ones change on OK alone, so a
            // rejected OK can restore them.
            if (!float.TryParse(this.HighFilter.Text, out fHigh) || !float.TryParse(this.LowFilter.Text, out fLow))
                return;

            // These are the same checks as OK, in the same order: a high value out of range, for
            // example 30, shows the range reminder before ordering is looked at, and passing both
            // restores the normal title.
            if (fHigh > 20.0f || fHigh < 0.0099995f)
            {
                this.Title = Application.Current.FindResource("DF_RangeReminder").ToString();
                return;
            }
            if (fHigh > fLow)
            {
                this.Title = Application.Current.FindResource("DF_FilterMessage").ToString();
                return;
            }
            this.Title = Application.Current.FindResource("DF_DigitalFiltering").ToString();
        }
    }
}
