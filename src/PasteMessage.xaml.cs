/*
 * Asks how a paste should treat an item that already exists, and keeps the choice for the caller
 * to read after the window closes. OK stores the chosen mode in I32PasteWay and clears BIsCancel,
 * while Cancel or any other way of closing leaves BIsCancel true.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVOZO
{
    /// <summary>
    /// PasteMessage.xaml 的交互逻辑
    /// </summary>
    public partial class PasteMessage : Window
    {
        #region 参数
        /// <summary>
        /// 是否取消粘贴 布尔型
        /// </summary>
        public bool BIsCancel
        {
            get { return m_bIsCancel; }
            set { m_bIsCancel = value; }
        }
        /// <summary>
        /// Starts as true, so closing the window without pressing OK (for example from the title
        /// bar) reads as a cancel.
        /// </summary>
        private bool m_bIsCancel = true;
        /// <summary>
        /// 标记复制粘贴方式
        /// </summary>
        private int m_I32PasteWay = 0;

        public int I32PasteWay
        {
            get { return m_I32PasteWay; }
            set { m_I32PasteWay = value; }
        }
        #endregion

        public PasteMessage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 设置文本值
        /// </summary>
        /// <param name="strNum"></param>
        public void SetValue(string strNum)
        {
            // The PM_Remark resource is a format string, and strNum fills its first placeholder;
            // FindResource throws if the key is missing.
            lb_MarkTitle.Content = string.Format(Application.Current.FindResource("PM_Remark").ToString(), strNum);
        }
        #region 按钮触发事件
        /// <summary>
        /// Maps the three radio buttons to 0, 1 and 2; if none is checked, the previous mode (0 by
        /// default) is kept.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if(true == rb_PasteWay1.IsChecked)      //保留两者
            {
                this.m_I32PasteWay = 0;
            }
            else if(true == rb_PasteWay2.IsChecked) //保留原始 删除当前
            {
                this.m_I32PasteWay = 1;
            }
            else if(true == rb_PasteWay3.IsChecked) //删除原始 保留当前
            {
                this.m_I32PasteWay = 2;
            }

            this.BIsCancel = false;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            BIsCancel = true;
            this.Close();
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
