/*
 * Shows an about window: the constructor fills in the program name from an application resource
 * and a version line from the caller's string. The two click handlers either close the window or
 * hand a fixed web address to the shell so its default handler opens it.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVOZO
{
    /// <summary>
    /// AboutWnd.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWnd : Window
    {
        #region 布局相关方法
        public AboutWnd(string _version)
        {
            InitializeComponent();
            Init(_version);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="_version"></param>
        private void Init(string _version)
        {
            // FindResource throws if the key cannot be found; the as-cast yields null when the
            // resource exists but is not a string.
            ProgramName.Text = this.FindResource("CALVOZO") as string;
            ProgramVersion.Text = "Ver： "+_version; 
        }
        #endregion
 

        #region 事件
        /// <summary>
        /// 确认按钮响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BlogHl_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.instrument-maker.example/");
        }
        #endregion
    }
}
