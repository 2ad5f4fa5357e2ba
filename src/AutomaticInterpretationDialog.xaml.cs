using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace CALVOZO
{
    /// <summary>
    /// AutomaticInterpretationDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AutomaticInterpretationDialog : Window
    {
        public AutomaticInterpretationDialog()
        {
            InitializeComponent();
            //显示当前设置
            txt_BasicFrequency.Text = App.CSystemSetData.I32BasicFrequency.ToString();
        }


        #region 事件
        /// <summary>
        /// 确认按钮响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult needs the window to be opened with ShowDialog. If the text is
            // empty, not a number, or outside the Int32 range, an error is shown, the setting is
            // not changed and the dialog stays open.
            int i32BasicFrequency;
            if (!int.TryParse(txt_BasicFrequency.Text, out i32BasicFrequency))
            {
                MessageBox.Show("输入\"基频\"数据错误，请输入整数", null, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            this.DialogResult = true;
            //保存当前设置
            App.CSystemSetData.I32BasicFrequency = i32BasicFrequency;
            this.Close();
        }
        /// <summary>
        /// 取消按钮响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Escape reuse the button handlers, which ignore their null arguments.
            if (e.Key == Key.Return)
            {
                this.Confirm_Click(null, null);
            }
            if (e.Key == Key.Escape)
            {
                this.Cancel_Click(null, null);
            }
        }
        #endregion
    }
}
