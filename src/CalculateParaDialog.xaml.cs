/*
 * Shows a dialog where each part's test settings are edited: the test way, whether the
 * suspicious-point thresholds are computed by the system or set by hand, and the thresholds for
 * voice speed, amplitude and basic frequency. On initialization, every part's settings are copied
 * from App.CHXWaveParaMsg.LstComponentPart into dictionaries keyed by ParaIndex. All edits go into
 * these dictionaries, and only OKBtn_Click writes them back to the parts. Cancel and Esc close the
 * dialog without copying anything back. SetValue fills the grid. Picking a row loads that part:
 * its test-point values are sorted ascending into three lists, its thresholds are computed or
 * kept, and each list box colors the values at or below its threshold.
 */
namespace CALVOZO
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Diagnostics.Contracts;

    /// <summary>
    /// 测试数据编号界面类
    /// </summary>
    public partial class CalculateParaDialog : Window
    {
        #region Field
        /// <summary>
        /// 右键菜单项标题
        /// </summary>
        private const string HeaderSetSuspicious = "设置为可疑点";

        /// <summary>
        /// 随机波当前ComponentPart
        /// </summary>
        private ComponentPart _componentPart;

        /// <summary>
        /// 标记listbox包含的参数
        /// 1=> VoiceSpeed
        /// 2=> Amplitude
        /// 3=> BasicFrequency
        /// </summary>
        private int _ListIndex;

        /// <summary>
        /// 右键菜单
        /// </summary>
        private ContextMenu context = new ContextMenu();

        /// <summary>
        /// 语速列表 无序
        /// </summary>
        private List<float> _lstVoiceSpeed = new List<float>();

        /// <summary>
        ///  幅值列表 无序
        /// </summary>
        private List<float> _lstAmplitude = new List<float>();

        /// <summary>
        /// 基频列表 无序
        /// </summary>
        private List<float> _lstFrequency = new List<float>();

        /// <summary>
        /// 测试序列字典
        /// </summary>
        private Dictionary<int, int> dicPartTestSequence = new Dictionary<int, int>();

        /// <summary>
        /// 基频是否系统计算字典
        /// </summary>
        private Dictionary<int, bool> dicIsSystemCalculate = new Dictionary<int, bool>();

        /// <summary>
        /// 语速可疑点值
        /// </summary>
        private Dictionary<int, float> dicVoiceSpeedSuspiciousData = new Dictionary<int, float>();

        /// <summary>
        /// 幅值可疑点值
        /// </summary>
        private Dictionary<int, float> dicAmplitudeSuspiciousData = new Dictionary<int, float>();

        /// <summary>
        /// 基频可疑点值
        /// </summary>
        private Dictionary<int, float> dicBasicFrequencySuspiciousData = new Dictionary<int, float>();

        #endregion Field


        #region Property
        /// <summary>
        /// 当前选定的部件位置
        /// Part1 = 0
        /// Part2 = 1
        /// Part3 = 2
        /// Part4 = 3
        /// Part5 = 4
        /// Part6 = 5
        /// Part7 = 6
        /// ....
        /// -1 = 未选定的部件
        /// </summary>
        public int Int32CurrentSelectPart
        {
            get { return _Int32CurrentSelectPart; }
            // Only the backing field is set and nothing else runs. Most code in this dialog writes
            // _Int32CurrentSelectPart directly rather than going through this setter.
            set
            {
                if (_Int32CurrentSelectPart != value)
                {
                    _Int32CurrentSelectPart = value;
                }
            }
        }
        /// <summary>
        /// Stays -1 until a grid row is picked. The value is a part's ParaIndex, and
        /// UpdateCurrentSelectItem also uses it as the grid's row position.
        /// </summary>
        private int _Int32CurrentSelectPart = -1;
        #endregion Property


        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public CalculateParaDialog()
        {
            InitializeComponent();
            // The context menu is built once and shared by all three list boxes. _ListIndex, which
            // each right-click handler sets, tells SetSuspicious_Click which list the menu was
            // opened on.
            InitContext();
        }
        #endregion Constructor


        #region Method
        /// <summary>
        /// 初始化菜单
        /// </summary>
        private void InitContext()
        {
            // The header text is also the key the right-click handlers compare against when they
            // enable or disable this item, so it must stay equal to HeaderSetSuspicious.
            MenuItem menuItem = new MenuItem() { Header = HeaderSetSuspicious };
            menuItem.Click += new RoutedEventHandler(SetSuspicious_Click);
            context.Items.Add(menuItem);
        }

        /// <summary>
        /// 设为可疑点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetSuspicious_Click(object sender, RoutedEventArgs e)
        {
            // Copies the value of the selected list row into the current part's threshold.
            // Example: with voice speeds [1.2, 2.0, 3.5] and row 1 selected, the threshold becomes
            // 2.0 and the text box shows "2.000".
            switch (_ListIndex)
            {
                case 1:
                    int VoiceSpeedIndex = lbox_VoiceSpeed.SelectedIndex;
                    // With no selection (-1), or an index past the end of the sorted list, the
                    // method returns early and leaves the threshold and the list colors unchanged.
                    if (VoiceSpeedIndex == -1)
                    {
                        return;
                    }
                    if (_lstVoiceSpeed.Count <= VoiceSpeedIndex)
                    {
                        return;
                    }
                    dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart] = _lstVoiceSpeed[VoiceSpeedIndex];
                    this.tb_VoiceSpeed.Text = dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart].ToString("f3");
                    break;
                case 2:
                    int AmplitudeIndex = lbox_Amplitude.SelectedIndex;
                    if (AmplitudeIndex == -1)
                    {
                        return;
                    }
                    if (_lstAmplitude.Count <= AmplitudeIndex)
                    {
                        return;
                    }
                    dicAmplitudeSuspiciousData[_Int32CurrentSelectPart] = _lstAmplitude[AmplitudeIndex];
                    this.tb_Amplitude.Text = dicAmplitudeSuspiciousData[_Int32CurrentSelectPart].ToString("f3");
                    break;
                case 3:
                    int FrequencyIndex = lbox_Frequency.SelectedIndex;
                    if (FrequencyIndex == -1)
                    {
                        return;
                    }
                    if (_lstFrequency.Count <= FrequencyIndex)
                    {
                        return;
                    }
                    dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart] = _lstFrequency[FrequencyIndex];
                    this.tb_Frequency.Text = dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart].ToString("f3");
                    break;
                default:
                    break;
            }
            // Redraws all three list boxes so the highlighting now ends at the chosen value. In
            // the example above, rows 0 and 1 turn red.
            SetValueToListBox(_componentPart);
            _componentPart.UpdateCriticalValue();
        }

        /// <summary>
        /// 窗体被加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Initialized(object sender, EventArgs e)
        {
            // The dictionaries are working copies. Clearing them first makes them hold exactly the
            // parts now in the app list. Edits stay here until OKBtn_Click writes them back, so
            // closing with Cancel or Esc drops them.
            dicPartTestSequence.Clear();
            dicIsSystemCalculate.Clear();
            dicVoiceSpeedSuspiciousData.Clear();
            dicAmplitudeSuspiciousData.Clear();
            dicBasicFrequencySuspiciousData.Clear();
           
            foreach (var item in App.CHXWaveParaMsg.LstComponentPart)
            {
                // Dictionary.Add throws on a repeated key, so each part's ParaIndex must be unique
                // within LstComponentPart.
                dicPartTestSequence.Add(item.ParaIndex, item.CTestArea.TestSequence);
                dicIsSystemCalculate.Add(item.ParaIndex, item.CTestArea.IsSystemCalculate);
                dicVoiceSpeedSuspiciousData.Add(item.ParaIndex, item.CTestArea.VoiceSpeedSuspiciousData);
                dicAmplitudeSuspiciousData.Add(item.ParaIndex, item.CTestArea.AmplitudeSuspiciousData);
                dicBasicFrequencySuspiciousData.Add(item.ParaIndex, item.CTestArea.BasicFrequencySuspiciousData);
            }
        }

        /// <summary>
        /// 键盘事件 绑定Esc=>取消按钮 和 Enter=>确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Both handlers get a null sender and null args. Neither handler reads them.
            if (e.Key == Key.Return)
            {
                OKBtn_Click(null, null);
            }
            if (e.Key == Key.Escape)
            {
                CancelBtn_Click(null, null);
            }
        }

        /// <summary>
        /// 发送部件数据录入表
        /// </summary>
        public void SetValue()
        {
            // Setting ItemsSource to null first makes the grid rebuild its rows, even when the
            // same list instance is assigned again.
            gDagaGrid.ItemsSource = null;
            gDagaGrid.ItemsSource = App.CHXWaveParaMsg.LstComponentPart;
            // The app's current part number is used as a row position. This matches the intended
            // row only while each ParaIndex equals that part's place in the list.
            gDagaGrid.SelectedIndex = App.CHXWaveParaMsg.Int32CurrentSelectPart;
        }

        /// <summary>
        /// 单元格选中变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GDagaGrid_SelectCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, for example while SetValue
            // resets ItemsSource. Returning in that case keeps the previously loaded part on
            // screen.
            ComponentPart componentpart = (ComponentPart)this.gDagaGrid.SelectedItem;
            if (componentpart == null)
            {
                return;
            }
            // The backing field is set directly. UpdateCurrentSelectItem then reloads every
            // control from this part's working copy.
            _Int32CurrentSelectPart = componentpart.ParaIndex;
            UpdateCurrentSelectItem();
        }

        /// <summary>
        ///  更新当前选中项的界面显示 
        /// </summary>
        private void UpdateCurrentSelectItem()
        {
            // The three lists are rebuilt from scratch for each part, so values from the
            // previously shown part never mix in.
            _lstVoiceSpeed.Clear();
            _lstAmplitude.Clear();
            _lstFrequency.Clear();
            gDagaGrid.SelectedIndex = _Int32CurrentSelectPart;
            // 根据“Int32CurrentSelectPart”的ParaIndex属性的值找到对应部件参数对象
            _componentPart = App.CHXWaveParaMsg.LstComponentPart.Find(data => data.ParaIndex == _Int32CurrentSelectPart);

            // 更新单选按钮的值
            int value = dicPartTestSequence[_Int32CurrentSelectPart];
            // _componentPart must be assigned before any radio button changes. Checking a button
            // fires its Checked handler, which writes to the current part through
            // ChangeTestSequence. A stored value outside 0..3 checks way 1. If way 1 was not
            // already checked, its handler then stores 0 in place of that value.
            switch (value)
            {
                case 0:
                    this.rb_Way1.IsChecked = true;
                    break;
                case 1:
                    this.rb_Way2.IsChecked = true;
                    break;
                case 2:
                    this.rb_Way3.IsChecked = true;
                    break;
                case 3:
                    this.rb_Way4.IsChecked = true;
                    break;
                default:
                    this.rb_Way1.IsChecked = true;
                    break;
            }
            // 更新“listbox”的值    “lstVoiceSpeed”、“lstFrequency”、“lstAmplitude”

            foreach (var item in _componentPart.CTestArea.lstTestpointData)
            {
                // Test points with no value for a parameter are skipped. The three lists can
                // therefore differ in length, and a row index in one list box says nothing about
                // the other two.
                if (item.FirstVoiceSpeed != null)
                {
                    _lstVoiceSpeed.Add((float)item.FirstVoiceSpeed);
                }
                if (item.FirstVoiceAmplitude != null)
                {
                    _lstAmplitude.Add((float)item.FirstVoiceAmplitude);
                }
                if (item.BasicFrequency != null)
                {
                    _lstFrequency.Add((float)item.BasicFrequency);
                }
            }

            // 升序
            _lstVoiceSpeed.Sort((x, y) => x.CompareTo(y));
            // Ascending order is required. SetValueToListBox scans from the end, expecting the
            // largest value there, and its highlight always covers a leading run of the list.
            _lstAmplitude.Sort((x, y) => x.CompareTo(y));
            _lstFrequency.Sort((x, y) => x.CompareTo(y));

            // The lists are filled and sorted before the mode buttons change. Checking
            // rb_SysCalculate fires Rb_SysCalculate_Checked, which computes thresholds from these
            // lists.
            if (dicIsSystemCalculate[_Int32CurrentSelectPart] == true)
            {
                rb_SysCalculate.IsChecked = true;
                rb_SetPara.IsChecked = false;

                // Checked fires only when a button's state actually changes. The thresholds are
                // therefore recomputed here as well, which covers a part whose button was already
                // checked. In system mode, any stored thresholds are replaced.
                dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart] = Utils.GetObviousSmallBylist(_lstVoiceSpeed, App.Vdifferencevalue);
                dicAmplitudeSuspiciousData[_Int32CurrentSelectPart] = Utils.GetObviousSmallBylist(_lstAmplitude, App.Adifferencevalue);
                dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart] = Utils.GetObviousSmallBylist(_lstFrequency, App.Fdifferencevalue);
            }
            else
            {
                // In manual mode the stored thresholds are kept as they are. Checking rb_SetPara
                // fires Rb_SetPara_Checked, which stores the same false flag again.
                rb_SysCalculate.IsChecked = false;
                rb_SetPara.IsChecked = true;
            }

            SetValueToListBox(_componentPart);

            // Thresholds are shown with three decimals, so 2.5 appears as "2.500". These text
            // boxes are where thresholds are typed by hand.
            this.tb_VoiceSpeed.Text = dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart].ToString("f3");
            this.tb_Amplitude.Text = dicAmplitudeSuspiciousData[_Int32CurrentSelectPart].ToString("f3");
            this.tb_Frequency.Text = dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart].ToString("f3");
        }

        /// <summary>
        /// listbox的值&颜色
        /// </summary>
        private void SetValueToListBox(ComponentPart componentPart)
        {
            // Each call rebuilds every item, so the colors always reflect the current thresholds
            // of the part in _Int32CurrentSelectPart.
            lbox_VoiceSpeed.Items.Clear();
            lbox_Amplitude.Items.Clear();
            lbox_Frequency.Items.Clear();

            //语速
            int VoiceSpeedIndex = -1;
            // The search goes from the largest value downward. Values above the threshold are
            // skipped. It stops at the first value at or below the threshold, so values equal to
            // it lower down are highlighted too.
            for (int i = _lstVoiceSpeed.Count - 1; i >= 0; i--)
            {
                var value = _lstVoiceSpeed[i];

                //从最大值往下找，取在范围内的第一个值
                if (i > 0)
                {
                    // Example with [1.0, 2.0, 3.0, 5.0] and a threshold of 3.0: index 3 (5.0) is
                    // skipped, and index 2 (3.0) stops the search, so VoiceSpeedIndex becomes 2.
                    if (value > dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart])
                    {
                        continue;
                    }

                    // 取的第一个最大可疑点
                    VoiceSpeedIndex = i;
                    break;
                }
                else
                {
                    // Index 0 is checked against the threshold only. VoiceSpeedIndex starts at
                    // -1, so when every value is above the threshold no row is highlighted.
                    if (value <= dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart])
                    {
                        VoiceSpeedIndex = i;
                        break;
                    }
                }
            }
            // Because the list is ascending, rows 0 through the found index are exactly the values
            // at or below the threshold. In the example, 1.0, 2.0 and 3.0 turn red on AliceBlue,
            // and 5.0 keeps the default look. An empty list adds no rows.
            for (int i = 0; i < _lstVoiceSpeed.Count; i++)
            {
                var v = _lstVoiceSpeed[i];
                // Rows use the same three-decimal format as the text boxes, so a value picked from
                // a row looks the same in both places.
                var item1 = new ListBoxItem() { Content = v.ToString("f3") };
                
                /// 以上的数据改变颜色，结束《自动》计算
                if (i <= VoiceSpeedIndex)
                {
                    item1.Foreground = new SolidColorBrush(Colors.Red);
                    item1.Background = new SolidColorBrush(Colors.AliceBlue);                 
                }


                lbox_VoiceSpeed.Items.Add(item1);
            }

            //幅值
            int AmplitudeIndex = -1;
            // Runs the same search against the amplitude threshold. For [0.2, 0.4] with a
            // threshold of 0.1, index 1 is skipped and index 0 fails, so AmplitudeIndex stays -1
            // and no row is colored.
            for (int i = _lstAmplitude.Count - 1; i >= 0; i--)
            {
                var value = _lstAmplitude[i];

                //从最大值往下找，取在范围内的第一个值
                if (i > 0)
                {
                    if (value > dicAmplitudeSuspiciousData[_Int32CurrentSelectPart])
                    {
                        continue;
                    }

                    // 取的第一个最大可疑点
                    AmplitudeIndex = i;
                    break;
                }
                else
                {
                    if (value <= dicAmplitudeSuspiciousData[_Int32CurrentSelectPart])
                    {
                        AmplitudeIndex = i;
                        break;
                    }
                }
            }
            for (int i = 0; i < _lstAmplitude.Count; i++)
            {
                var v = _lstAmplitude[i];
                var item1 = new ListBoxItem() { Content = v.ToString("f3")};
                /// 以上的数据改变颜色，结束《自动》计算
                if (i <= AmplitudeIndex)
                {
                    item1.Foreground = new SolidColorBrush(Colors.Red);
                    item1.Background = new SolidColorBrush(Colors.AliceBlue);
                  
                }
                lbox_Amplitude.Items.Add(item1);
            }

            //基频
            int FrequencyIndex = -1;
            // Runs the same search for basic frequency. A threshold at or above the largest value,
            // such as 300 for [100, 200], stops at the last index and colors every row.
            for (int i = _lstFrequency.Count - 1; i >= 0; i--)
            {
                var value = _lstFrequency[i];

                //从最大值往下找，取在范围内的第一个值
                if (i > 0)
                {
                    if (value > dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart])
                    {
                        continue;
                    }

                    // 取的第一个最大可疑点
                    FrequencyIndex = i;
                    break;
                }
                else
                {
                    if (value <= dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart])
                    {
                        FrequencyIndex = i;
                        break;
                    }
                }
            }
            for (int i = 0; i < _lstFrequency.Count; i++)
            {
                var v = _lstFrequency[i];
                var item1 = new ListBoxItem() { Content = v.ToString("f3") };
                /// 以上的数据改变颜色，结束《自动》计算
                if (i <= FrequencyIndex)
                {
                    item1.Foreground = new SolidColorBrush(Colors.Red);
                    item1.Background = new SolidColorBrush(Colors.AliceBlue);                    
                }
                lbox_Frequency.Items.Add(item1);
            }
        }

        #endregion Method


        #region Event
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // The keys come from Window_Initialized, so every part present when the dialog opened
            // is written back, whether it was edited or not. UpdateCriticalValue is called on each
            // part after its values are set.
            foreach (var item in dicPartTestSequence.Keys)
            {
                ComponentPart componentPart = App.CHXWaveParaMsg.LstComponentPart.Where(c => c.ParaIndex == item).FirstOrDefault();

                componentPart.CTestArea.TestSequence = dicPartTestSequence[item];
                componentPart.CTestArea.IsSystemCalculate = dicIsSystemCalculate[item];
                componentPart.CTestArea.VoiceSpeedSuspiciousData = dicVoiceSpeedSuspiciousData[item];
                componentPart.CTestArea.AmplitudeSuspiciousData = dicAmplitudeSuspiciousData[item];
                componentPart.CTestArea.BasicFrequencySuspiciousData = dicBasicFrequencySuspiciousData[item];
                componentPart.UpdateCriticalValue();

                // For the part the main app has selected, the test sequence is also copied to the
                // app-level value and to CurrentComponentPart's test area. The main window's
                // message control is then flagged to refresh.
                if (item == App.CHXWaveParaMsg.Int32CurrentSelectPart)
                {
                    App.CHXWaveParaMsg.TestSequence = dicPartTestSequence[item];

                    App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.TestSequence = dicPartTestSequence[item];

                    (System.Windows.Application.Current.MainWindow as MainWindow).messageControl.IsRefresh = true;
                }
            }

            // By this point every part already holds its new values, so closing only dismisses the
            // window.
            this.Close();
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The working dictionaries are not copied to the parts, so their test way, mode flag
            // and thresholds keep the values they had when the dialog opened.
            this.Close();
        }

        /// <summary>
        /// 图片1被点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G1MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking a picture checks the matching radio button. That button's Checked handler
            // then records the way through ChangeTestSequence.
            this.rb_Way1.IsChecked = true;
        }

        /// <summary>
        /// 图片2被点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G2MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.rb_Way2.IsChecked = true;
        }

        /// <summary>
        /// 图片3被点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G3MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.rb_Way3.IsChecked = true;
        }

        /// <summary>
        /// 图片4被点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G4MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.rb_Way4.IsChecked = true;
        }

        private void LboxVoiceSpeed_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // HitTest returns null over empty space. The VisualHit access then throws, and the
                // catch returns without opening the menu.
                Point p = e.GetPosition(sender as ItemsControl);
                TextBlock textBlock = VisualTreeHelper.HitTest(sender as ItemsControl, p).VisualHit as TextBlock;
                DataGridRow Row;
                if (textBlock != null)
                {
                    Row = GetParentObject<DataGridRow>(textBlock as DependencyObject);
                    if (Row != null)
                    {
                        Row.Focus();
                        Row.IsSelected = true;
                    }
                }
            }
            catch
            {
                return;
            }

            // The set-suspicious item is enabled only when rb_SetPara is checked. In system mode
            // the menu still opens, but the item is disabled.
            foreach (MenuItem item in context.Items)
            {
                if (item.Header.ToString() == HeaderSetSuspicious)
                {
                    if (rb_SetPara.IsChecked == true)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            // _ListIndex 1 routes the menu click to the voice-speed list. The amplitude and
            // frequency handlers use 2 and 3.
            _ListIndex = 1;
            context.IsOpen = true;
        }

        private void LboxAmplitude_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Point p = e.GetPosition(sender as ItemsControl);
                TextBlock textBlock = VisualTreeHelper.HitTest(sender as ItemsControl, p).VisualHit as TextBlock;
                DataGridRow Row;
                if (textBlock != null)
                {
                    Row = GetParentObject<DataGridRow>(textBlock as DependencyObject);
                    if (Row != null)
                    {
                        Row.Focus();
                        Row.IsSelected = true;
                    }
                }
            }
            catch (Exception)
            {
               return;
            }
            foreach (MenuItem item in context.Items)
            {
                if (item.Header.ToString() == HeaderSetSuspicious)
                {
                    if (rb_SetPara.IsChecked == true)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            _ListIndex = 2;
            context.IsOpen = true;
        }

        private void LboxFrequency_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Point p = e.GetPosition(sender as ItemsControl);
                TextBlock textBlock = System.Windows.Media.VisualTreeHelper.HitTest(sender as ItemsControl, p).VisualHit as TextBlock;
                if (textBlock != null)
                {
                    DataGridRow Row = this.GetParentObject<DataGridRow>(textBlock as DependencyObject);
                    if (Row != null)
                    {
                        Row.Focus();
                        Row.IsSelected = true;
                    }
                }
            }
            catch
            {
                return;
            }

            foreach (MenuItem item in context.Items)
            {
                if (item.Header.ToString() == HeaderSetSuspicious)
                {
                    if (rb_SetPara.IsChecked == true)
                    {
                        item.IsEnabled = true;
                    }
                    else
                    {
                        item.IsEnabled = false;
                    }
                }
            }
            _ListIndex = 3;
            context.IsOpen = true;
        }

        /// <summary>
        /// 从指定的dependencyObject到可视树的顶部，针对指定类型T循环搜索的最近一个父对象的方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {

            //获得当前父容器;
            DependencyObject parent = VisualTreeHelper.GetParent(obj);

            // The search starts at obj's parent, so obj itself is never returned, even if it is a
            // T. Reaching the root without a match returns null.
            while (parent != null)
            {
                //判断，当前父容器是否是我们想要的类型，是就返回，不是就继续往前找;
                if (parent is T)
                {
                    return (T)parent;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// setPara选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_SetPara_Checked(object sender, RoutedEventArgs e)
        {
            // _componentPart is null until a grid row is picked, so checking this button before
            // then records nothing.
            if (_componentPart == null)
            {
                return;
            }
            // Only the mode flag changes here. The current thresholds stay as the starting point
            // for manual edits.
            dicIsSystemCalculate[_Int32CurrentSelectPart] = false;
            _componentPart.UpdateCriticalValue();
        }

        /// <summary>
        /// 系统计算选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_SysCalculate_Checked(object sender, RoutedEventArgs e)
        {
            if (_componentPart == null)
            {
                return;
            }

            // Thresholds are recomputed from the current part's sorted lists, using the
            // per-parameter difference values held by App. The list colors and text boxes are then
            // refreshed to match.
            dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart] = Utils.GetObviousSmallBylist(_lstVoiceSpeed, App.Vdifferencevalue);
            dicAmplitudeSuspiciousData[_Int32CurrentSelectPart] = Utils.GetObviousSmallBylist(_lstAmplitude, App.Adifferencevalue);
            dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart] = Utils.GetObviousSmallBylist(_lstFrequency, App.Fdifferencevalue);
          
            SetValueToListBox(_componentPart);

            this.tb_VoiceSpeed.Text = dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart].ToString("f3");
            this.tb_Amplitude.Text = dicAmplitudeSuspiciousData[_Int32CurrentSelectPart].ToString("f3");
            this.tb_Frequency.Text = dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart].ToString("f3");
            _componentPart.UpdateCriticalValue();
            // The flag is set last. UpdateCurrentSelectItem reads it to decide whether to
            // recompute the thresholds the next time this part is shown.
            dicIsSystemCalculate[_Int32CurrentSelectPart] = true;
        }

        /// <summary>
        /// 语速输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tb_VoiceSpeed_KeyDown(object sender, KeyEventArgs e)
        {
            // The value is applied only on Enter. Typing alone changes nothing until then. The key
            // is marked handled, so it does not reach Window_KeyDown and close the dialog.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                if (_componentPart == null)
                {
                    return;
                }
                float value = 0;
                try
                {
                    // Convert.ToSingle parses with the current culture. Empty or invalid text
                    // throws, the exception is swallowed, and value stays 0.
                    value = Convert.ToSingle(tb_VoiceSpeed.Text.Trim());
                }
                catch
                {

                }
                // Zero, a negative number, or unparsable text (which leaves value at 0) is
                // rejected with a message. The threshold and the colors stay unchanged, and the
                // typed text remains in the box.
                if (value <= 0)
                {
                    MessageBox.Show("请输入大于0的数", null, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // A typed value is stored even in system mode, and the mode flag is left as it is.
                // If that flag is true, the typed value is replaced by a fresh computation the
                // next time this part is loaded.
                dicVoiceSpeedSuspiciousData[_Int32CurrentSelectPart] = value;

                SetValueToListBox(_componentPart);
                _componentPart.UpdateCriticalValue();
            }
        }

        /// <summary>
        /// 幅值输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tb_Amplitude_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Follows the same flow as the voice-speed box, for the amplitude threshold. For
                // example, typing 0.35 and pressing Enter stores 0.35 and colors the amplitude
                // rows at or below it.
                e.Handled = true;
                if (_componentPart == null)
                {
                    return;
                }
                float value = 0;
                try
                {
                    value = Convert.ToSingle(tb_Amplitude.Text.Trim());
                }
                catch
                {

                }
                if (value <= 0)
                {
                    MessageBox.Show("请输入大于0的数", null, MessageBoxButton.OK, MessageBoxImage.Error);
                    return; 
                }

                dicAmplitudeSuspiciousData[_Int32CurrentSelectPart] = value;

                SetValueToListBox(_componentPart);
                _componentPart.UpdateCriticalValue();
            }
        }

        /// <summary>
        /// 基频输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tb_Frequency_KeyDown(object sender, KeyEventArgs e)
        {
            // Follows the same flow for the basic-frequency threshold. An entry of -1, or empty
            // text, shows the error and keeps the old threshold.
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                if (_componentPart == null)
                {
                    return;
                }
                float value = 0;
                try
                {
                    value = Convert.ToSingle(tb_Frequency.Text.Trim());
                }
                catch
                {
                }
                if (value <= 0)
                {
                    MessageBox.Show("请输入大于0的数", null, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                dicBasicFrequencySuspiciousData[_Int32CurrentSelectPart] = value;

                SetValueToListBox(_componentPart);
                _componentPart.UpdateCriticalValue();
            }
        }

        /// <summary>
        /// 单选按钮1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Way1_Checked(object sender, RoutedEventArgs e)
        {
            // Ways 1 to 4 map to test sequence values 0 to 3. UpdateCurrentSelectItem uses the
            // same mapping when it checks a button for a stored value.
            ChangeTestSequence(0);
        }

        /// <summary>
        /// 单选按钮2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Way2_Checked(object sender, RoutedEventArgs e)
        {
            ChangeTestSequence(1);
        }

        /// <summary>
        /// 单选按钮3
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Way3_Checked(object sender, RoutedEventArgs e)
        {
            ChangeTestSequence(2);
        }

        /// <summary>
        /// 单选按钮4
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Way4_Checked(object sender, RoutedEventArgs e)
        {
            ChangeTestSequence(3);
        }

        /// <summary>
        /// 改变测试序列
        /// </summary>
        /// <param name="index"></param>
        private void ChangeTestSequence(int index)
        {

            // Writes to the part currently selected. Before any part is selected there is no part
            // to write to, so a way picked then changes nothing.
            if (_componentPart == null)
            {
                return;
            }
            // Only the working dictionary changes here. The part's TestSequence is set from it in
            // OKBtn_Click.
            dicPartTestSequence[Int32CurrentSelectPart] = index;
        }
        #endregion Event
    }
}
