/*
 * Displays the sampling settings of the currently open CHX file in a dialog. Values are only read
 * from App.CAppFile.CCHXFile. Both buttons, Enter and Esc only close the window and write nothing
 * back. SetValue reads the global file object directly, so a file must be loaded before it is
 * called.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace CALVOZO
{
    /// <summary>
    /// SampleSetDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SampleSetDialog : System.Windows.Window
    {
        public SampleSetDialog()
        {
            InitializeComponent();
        }

        public void SetValue()
        {
            // f1 formats with one decimal place, so 12.34 shows as 12.3; the integer values use
            // their default format.
            txt_SamplingInterval.Text = App.CAppFile.CCHXFile.FSamplingInterval.ToString("f1");
            txt_SamplingLength.Text = App.CAppFile.CCHXFile.I32SamplingLength.ToString();
            txt_PulseWidth.Text = App.CAppFile.CCHXFile.I32PulseWidth.ToString();
            // The stored reflected-voltage value is used directly as the position in the combo box
            // list.
            cmb_ReflectedVoltage.SelectedIndex = App.CAppFile.CCHXFile.I32ReflectedVoltage;
            txt_ZeroCalibration.Text = App.CAppFile.CCHXFile.FZeroCalibration.ToString("f1");
            txt_StationSpacing.Text = App.CAppFile.CCHXFile.I32StationSpacing.ToString();
            txt_HeightDifference.Text = App.CAppFile.CCHXFile.I32HeightDifference.ToString();
            txt_RowCount.Text = App.CAppFile.CCHXFile.I32RowCount.ToString();
            txt_ColumnCount.Text = App.CAppFile.CCHXFile.I32ColumnCount.ToString();
            // Delay and gain come from accessor methods on the file object rather than from its
            // properties.
            txt_Delay.Text = App.CAppFile.CCHXFile.GetChannelDelay().ToString();
            txt_Gain.Text = App.CAppFile.CCHXFile.GetChannelGain().ToString();
            txt_LowPassFilter.Text = App.CAppFile.CCHXFile.FLowPassFilter.ToString();
            txt_HighPassFilter.Text = App.CAppFile.CCHXFile.FHighPassFilter.ToString(); ;
        }
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 快捷键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Both keys go through the button handlers with null arguments, which those handlers
            // never read.
            if (e.Key == Key.Return)
            {//回车
                OKBtn_Click(null, null);
            }
            if (e.Key == Key.Escape)
            {//Esc
                CancelBtn_Click(null, null);
            }
        }
    }
}
