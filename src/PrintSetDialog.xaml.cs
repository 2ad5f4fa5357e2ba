/*
 * Code-behind for a two-tab print settings dialog. One tab holds page margins, page numbers,
 * header and footer; the other holds colour, line style and thickness for the wave, X, Y and zero
 * lines. The constructor binds the controls two-way to App.CSystemSetData with explicit update, so
 * edits stay in the controls until the OK button calls UpdateValue to push them all at once. Only
 * the recent-colour list goes to App.CHXWaveParaMsg as it changes. OK then copies the recent
 * colours, saves the settings through SystemSetData.WriteOptionConfig and closes; Cancel only
 * closes.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Xceed.Wpf.Toolkit;

namespace CALVOZO
{
    public partial class PrintSetDialog : Window
    {
        /// <summary>
        /// 转换器-打印页设置-页眉、页脚
        /// </summary>
        TitleLocationConverter titleLocationConvertr = new TitleLocationConverter();

        /// <summary>
        /// 转换器-打印线型设置-颜色转换
        /// </summary>
        StringToColorConvertr stringToColorConvertr = new StringToColorConvertr();
        /// <summary>
        /// Creates the dialog with the first tab selected and the header and footer inputs enabled
        /// to match the stored header and footer flags.
        /// </summary>
        public PrintSetDialog()
        {
            // InitializeComponent must run first, since it creates every named control that the
            // later steps bind or change.
            InitializeComponent();
            // The bindings must exist before InitHeaderFooter runs, because that method reads
            // DYYMEI.IsChecked and DYYJIAO.IsChecked, which only hold the stored flags once bound.
            InitializeBinding();
            // The Checked and Unchecked handlers fire only on later changes, so the enabled state
            // of the header and footer inputs has to be set once here from the bound values.
            InitHeaderFooter();
            // Tab 1 (page settings) is shown first; ShowSelectBorder(2) would open on the
            // line-type tab.
            ShowSelectBorder(1);
        }

        /// <summary>
        /// The bindings only link controls to properties; with the Explicit trigger, nothing is
        /// written back until UpdateValue calls UpdateSource on each expression.
        /// </summary>
        private void InitializeBinding()
        {
            ///打印页设置binding
            InitalizePrintPageSet();
            ///打印线型设置binding
            InitalizePrintLinetypeSet();
        }

        /// <summary>
        /// 初始化页眉页脚控件（相关控件）
        /// </summary>
        private void InitHeaderFooter()
        {
            ///页眉相关信息设置
            if (DYYMEI.IsChecked == true)
            {
                // The four header inputs follow the header checkbox together; if IsChecked is
                // null, neither branch runs and they keep their XAML state.
                BiaoTiTB.IsEnabled = true;
                CBfontFamily.IsEnabled = true;
                PageHeaderFootSize.IsEnabled = true;
                BiaoTiLocation.IsEnabled = true;
            }
            else if (DYYMEI.IsChecked == false)
            {
                // With the header turned off, its title, font, size and position inputs are greyed
                // out but keep their values, which UpdateValue still saves.
                BiaoTiTB.IsEnabled = false;
                CBfontFamily.IsEnabled = false;
                PageHeaderFootSize.IsEnabled = false;
                BiaoTiLocation.IsEnabled = false;
            }
            ///页脚相关信息设置
            if (DYYJIAO.IsChecked == true)
            {
                // The footer block has the same rule, but keys on DYYJIAO and the footer inputs.
                BiaoTiTB_1.IsEnabled = true;
                CBfootFamily2.IsEnabled = true;
                PageFooterSize.IsEnabled = true;
                BiaoTiLocation_1.IsEnabled = true;
            }
            else if (DYYJIAO.IsChecked == false)
            {
                // A footer checkbox in the null state also leaves the footer inputs unchanged.
                BiaoTiTB_1.IsEnabled = false;
                CBfootFamily2.IsEnabled = false;
                PageFooterSize.IsEnabled = false;
                BiaoTiLocation_1.IsEnabled = false;
            }
        }

        /// <summary>
        /// 初始化打印页设置
        /// </summary>
        private void InitalizePrintPageSet()
        {
            //左
            Binding leftBinding = new Binding("PageLeftMargin") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // Each margin is an IntegerUpDown whose Value stays bound two-way to
            // App.CSystemSetData; typed values reach the source only when UpdateValue calls
            // UpdateSource.
            XCTK_Left.SetBinding(IntegerUpDown.ValueProperty, leftBinding);
            //上
            Binding topBinding = new Binding("PageUpmargin") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // Top margin, committed on OK like the other margins.
            XCTK_UP.SetBinding(IntegerUpDown.ValueProperty, topBinding);
            //右
            Binding rightBinding = new Binding("PageRightMargin") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // Right margin.
            XCTK_Right.SetBinding(IntegerUpDown.ValueProperty, rightBinding);
            //下
            Binding bottomBinding = new Binding("PageDownMargin") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // Bottom margin.
            XCTK_Down.SetBinding(IntegerUpDown.ValueProperty, bottomBinding);

            #region 页码设置
            //是否打印页码
            Binding ymdayinBinding = new Binding("IsPrintPageNumber") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // DYYM is the page-number checkbox, a separate control from DYYMEI (header) and
            // DYYJIAO (footer).
            DYYM.SetBinding(CheckBox.IsCheckedProperty, ymdayinBinding);
            //页码样式
            Binding ymysBinding = new Binding("PageStyle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // SelectedIndex is bound without a converter, so PageStyle stores the item position;
            // reordering the combo box items in XAML changes what a stored value means.
            YMYSCB.SetBinding(Selector.SelectedIndexProperty, ymysBinding);
            //页码位置
            Binding ymwzBinding = new Binding("PageLocation") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // PageLocation also stores a plain item index.
            YMWZCB.SetBinding(Selector.SelectedIndexProperty, ymwzBinding);
            //起始页码
            Binding qsymBinding = new Binding("StartPageNumber") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // Start page number, committed on OK.
            XCTK_QSYM.SetBinding(IntegerUpDown.ValueProperty, qsymBinding);
            //总页页数
            Binding zjyeBinding = new Binding("TotalPageNumber") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            // Total page count, also committed only when UpdateValue runs.
            XCTK_ZJYE.SetBinding(IntegerUpDown.ValueProperty, zjyeBinding);

            #region 页眉设置
            //是否打印页眉
            {
                // The braces around this block and the footer block keep each set of locals in its
                // own scope, so both blocks can use the names dyymBinding, ymbtBinding,
                // ymdxBinding and ymwzBinding2.
                Binding dyymBinding = new Binding("IsPrintPageHeader") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                DYYMEI.SetBinding(CheckBox.IsCheckedProperty, dyymBinding);
                //页眉标题
                Binding ymbtBinding = new Binding("PageHeaderTitle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                // Header title text; with the Explicit trigger, typing does not change
                // PageHeaderTitle until OK.
                BiaoTiTB.SetBinding(TextBox.TextProperty, ymbtBinding);
                //页眉大小
                Binding ymdxBinding = new Binding("PageHeaderFontSize") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                // The header size combo box is bound through SelectedIndex, so PageHeaderFontSize
                // receives the item's position rather than its displayed size.
                PageHeaderFootSize.SetBinding(Selector.SelectedIndexProperty, ymdxBinding);
                //页眉位置
                Binding ymwzBinding2 = new Binding("PageHeaderTitleLocation") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit, Converter = titleLocationConvertr };
                // Unlike the other index bindings, the header position goes through the shared
                // titleLocationConvertr, which maps between the stored location value and the
                // combo box index.
                BiaoTiLocation.SetBinding(Selector.SelectedIndexProperty, ymwzBinding2);
            }
            #endregion

            #region 页脚设置
            //是否打印页脚
            {
                // Footer counterpart of the header block, bound to the Footer properties of the
                // same source.
                Binding dyymBinding = new Binding("IsPrintPageFooter") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                DYYJIAO.SetBinding(CheckBox.IsCheckedProperty, dyymBinding);
                //页脚标题
                Binding ymbtBinding = new Binding("PageFooterTitle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                // Footer title text, pushed on OK.
                BiaoTiTB_1.SetBinding(TextBox.TextProperty, ymbtBinding);
                //页脚大小
                Binding ymdxBinding = new Binding("PageFooterFontSize") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                // PageFooterFontSize, like the header size, stores the selected index.
                PageFooterSize.SetBinding(Selector.SelectedIndexProperty, ymdxBinding);
                //页脚位置
                Binding ymwzBinding2 = new Binding("PageFooterTitleLocation") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit, Converter = titleLocationConvertr };
                // The footer position reuses the same converter instance as the header position.
                BiaoTiLocation_1.SetBinding(Selector.SelectedIndexProperty, ymwzBinding2);
            }
            #endregion

            #endregion
        }

        /// <summary>
        /// 初始化打印线型设置
        /// </summary>
        private void InitalizePrintLinetypeSet()
        {
            // Each colour picker binds SelectedColor through the single stringToColorConvertr
            // instance, which converts between the stored colour value and the picker's Color;
            // UpdateValue later pushes the picked colour back through the same converter.
            Binding waveColorBind = new Binding("WaveColor") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit, Converter = stringToColorConvertr };
            XCTK_WaveColor.SetBinding(ColorPicker.SelectedColorProperty, waveColorBind);
            // Line style and thickness are bound as SelectedIndex to the Int32 properties, so each
            // stored number is the position of the chosen item.
            Binding waveLineStyleBind = new Binding("Int32WaveLineStyle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_WaveLineStyle.SetBinding(Selector.SelectedIndexProperty, waveLineStyleBind);
            Binding waveLineThicknessBind = new Binding("Int32WaveLineThickness") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_WaveLineThickness.SetBinding(Selector.SelectedIndexProperty, waveLineThicknessBind);
            // The X line repeats the colour, style and thickness triple used for the wave line.
            Binding xColorBind = new Binding("XColor") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit, Converter = stringToColorConvertr };
            XCTK_XColor.SetBinding(ColorPicker.SelectedColorProperty, xColorBind);
            Binding xColorLineStyleBind = new Binding("Int32XLineStyle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_XColorLineStyle.SetBinding(Selector.SelectedIndexProperty, xColorLineStyleBind);
            Binding xLineThicknessBind = new Binding("Int32XLineThickness") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_XLineThickness.SetBinding(Selector.SelectedIndexProperty, xLineThicknessBind);
            // The Y line uses the same triple.
            Binding yColorBind = new Binding("YColor") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit, Converter = stringToColorConvertr };
            XCTK_YColor.SetBinding(ColorPicker.SelectedColorProperty, yColorBind);
            Binding yColorLineStyleBind = new Binding("Int32YLineStyle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_YLineStyle.SetBinding(Selector.SelectedIndexProperty, yColorLineStyleBind);
            Binding yLineThicknessBind = new Binding("Int32YLineThickness") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_YLineThickness.SetBinding(Selector.SelectedIndexProperty, yLineThicknessBind);
            // The zero line uses the same triple.
            Binding zeroColorBind = new Binding("ZeroColor") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit, Converter = stringToColorConvertr };
            XCTK_ZeroColor.SetBinding(ColorPicker.SelectedColorProperty, zeroColorBind);
            Binding zeroColorLineStyleBind = new Binding("Int32ZeroLineStyle") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_ZeroLineStyle.SetBinding(Selector.SelectedIndexProperty, zeroColorLineStyleBind);
            Binding zeroLineThicknessBind = new Binding("Int32ZeroLineThickness") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            cmb_ZeroLineThickness.SetBinding(Selector.SelectedIndexProperty, zeroLineThicknessBind);

            // Smooth-waveform checkbox, committed on OK with the rest of this tab.
            Binding chb_AllowSmoothWaveformBind = new Binding("Int32AllowSmoothWaveform") { Source = App.CSystemSetData, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
            chb_AllowSmoothWaveform.SetBinding(CheckBox.IsCheckedProperty, chb_AllowSmoothWaveformBind);

            // This is the only binding with a different source and the PropertyChanged trigger, so
            // recent-colour changes reach App.CHXWaveParaMsg at once; closing with Cancel does not
            // undo them.
            Binding recentColorsBinding = new Binding("RecentColors") { Source = App.CHXWaveParaMsg, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            // The one Binding object is applied to all four pickers, so they share a single
            // recent-colour collection, and a reorder made through one picker shows in all of
            // them.
            XCTK_WaveColor.SetBinding(ColorPicker.RecentColorsProperty, recentColorsBinding);
            XCTK_XColor.SetBinding(ColorPicker.RecentColorsProperty, recentColorsBinding);
            XCTK_YColor.SetBinding(ColorPicker.RecentColorsProperty, recentColorsBinding);
            XCTK_ZeroColor.SetBinding(ColorPicker.RecentColorsProperty, recentColorsBinding);
        }

        /// <summary>
        /// 显示与隐藏边框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void G1MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the first tab header selects the page-settings panel; Handled stops the
            // mouse event from routing on to parent elements.
            ShowSelectBorder(1);
            e.Handled = true;
        }

        private void G2MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The second tab header selects the line-type panel in the same way.
            ShowSelectBorder(2);
            e.Handled = true;
        }

        /// <summary>
        /// Makes tab 1 or tab 2 the visible, highlighted tab; the index picks both the border panel
        /// (B1 or B2) and the header to colour.
        /// </summary>
        private void ShowSelectBorder(int index)
        {
            // New brushes are built on every call: one background and text pair for the active tab
            // header and one for the inactive header.
            SolidColorBrush activebackColor = new SolidColorBrush(Color.FromRgb(203, 230, 255));
            SolidColorBrush activeFontColor = new SolidColorBrush(Color.FromRgb(39, 151, 255));
            SolidColorBrush notActivebackColor = new SolidColorBrush(Color.FromRgb(249, 249, 249));
            SolidColorBrush notActiveFontColor = new SolidColorBrush(Colors.Black);

            // Both panels and headers are first reset to hidden and inactive, so only the chosen
            // one ends up shown; an index other than 1 or 2 leaves both hidden.
            B1.Visibility = System.Windows.Visibility.Hidden;
            B2.Visibility = System.Windows.Visibility.Hidden;
            b_PrintPageSet.Background = notActivebackColor;
            lb_PrintPageSet.Foreground = notActiveFontColor;
            b_PrintLinetypeSet.Background = notActivebackColor;
            lb_PrintLinetypeSet.Foreground = notActiveFontColor;
            // Example: ShowSelectBorder(2) hides B1, shows B2, and gives b_PrintPageSet the
            // inactive colours and b_PrintLinetypeSet the active ones.
            switch (index)
            {
                case 1:
                    B1.Visibility = System.Windows.Visibility.Visible;
                    b_PrintPageSet.Background = activebackColor;
                    lb_PrintPageSet.Foreground = activeFontColor;
                    break;
                case 2:
                    B2.Visibility = System.Windows.Visibility.Visible;
                    b_PrintLinetypeSet.Background = activebackColor;
                    lb_PrintLinetypeSet.Foreground = activeFontColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 窗体加载完成-加载字体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills both font lists from the installed families and selects a font in each.
            // defaultIndex is a fallback of 0 (the first font added), and the two tags stay -1
            // until the saved header or footer font is found.
            int defaultIndex = 0;
            int headerIndexTag = -1;
            int footerIndexTag = -1;
            // Each family is added under its zh-cn name when it has one, otherwise under its en-us
            // name; a family with neither is skipped, so both lists always grow in step.
            foreach (FontFamily font in Fonts.SystemFontFamilies)
            {
                LanguageSpecificStringDictionary familyNames = font.FamilyNames;
                // ContainsKey picks the branch; TryGetValue then reads the name under that same
                // language.
                if (familyNames.ContainsKey(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn")))
                {
                    string fontName;
                    if (familyNames.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("zh-cn"), out fontName))
                    {
                        // The same name goes to both lists at the same position, so an index found
                        // in one list is valid in the other.
                        CBfontFamily.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = fontName });
                        CBfootFamily2.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = fontName });
                        if (fontName == "宋体")
                        {
                            // Only a zh-cn name can match this literal, so the fallback index can
                            // be set only in this branch. Example: if it is the fifth name added,
                            // Count is 5 and defaultIndex becomes 4.
                            defaultIndex = CBfootFamily2.Items.Count - 1;
                        }
                        // The stored header font is matched against the displayed name, the same
                        // string UpdateValue saves; if the name occurs more than once, the last
                        // match wins.
                        if (fontName == App.CSystemSetData.PageHeaderFont)
                        {
                            headerIndexTag = CBfontFamily.Items.Count - 1;
                        }
                        if (fontName == App.CSystemSetData.PageFooterFont)
                        {
                            footerIndexTag = CBfootFamily2.Items.Count - 1;
                        }
                    }
                }
                else //en-us 可添加其他语言
                {
                    string fontName;
                    // Families with no zh-cn name are listed under their en-us name and can still
                    // match a saved font, but never the fallback.
                    if (familyNames.TryGetValue(System.Windows.Markup.XmlLanguage.GetLanguage("en-us"), out fontName))
                    {
                        CBfontFamily.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = fontName });
                        CBfootFamily2.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = fontName });
                        if (fontName == App.CSystemSetData.PageHeaderFont)
                        {
                            headerIndexTag = CBfontFamily.Items.Count - 1;
                        }
                        if (fontName == App.CSystemSetData.PageFooterFont)
                        {
                            footerIndexTag = CBfootFamily2.Items.Count - 1;
                        }
                    }
                }
            }
            // Both lists first get the fallback, then the saved font overrides it wherever it was
            // found. Example: header found at 7 and footer not found gives header 7 and footer
            // defaultIndex.
            CBfontFamily.SelectedIndex = defaultIndex;
            CBfootFamily2.SelectedIndex = defaultIndex;
            ///设置当前选中的字体
            if (headerIndexTag >= 0)
            {
                // Only the header list moves to its saved font; the footer list is set separately
                // below.
                CBfontFamily.SelectedIndex = headerIndexTag;
            }
            if (footerIndexTag >= 0)
            {
                CBfootFamily2.SelectedIndex = footerIndexTag;
            }
        }



        /// <summary>
        /// 点击打印机设置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintMachineSet(object sender, RoutedEventArgs e)
        {
            // The printer dialog opens without an owner. A confirmed printer and its settings are
            // kept for printing (PrintPreviewWindow.PrintDocument) while the program runs.
            System.Windows.Controls.PrintDialog dlg = new System.Windows.Controls.PrintDialog();
            // When the printer dialog is cancelled or closed, the queue and ticket chosen earlier
            // stay in place.
            if (dlg.ShowDialog() == true)
            {
                // The queue and ticket are stored together, so printing uses the settings made for
                // that printer.
                PrintPreviewWindow.PrintQueue = dlg.PrintQueue;
                PrintPreviewWindow.PrintTicket = dlg.PrintTicket;
            }
        }

        /// <summary>
        /// 点击确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkBtnClick(object sender, RoutedEventArgs e)
        {
            /// 更新到原型
            UpdateValue();

            // The bound values are already in App.CSystemSetData at this point, so the save below
            // includes them. The shared recent colours are then copied into two parallel string
            // lists, colour text and name, which stay index-aligned.
            ObservableCollection<ColorItem> colorItems = App.CHXWaveParaMsg.RecentColors;
            // Both lists are cleared first, so if there is no recent-colour collection, they are
            // saved empty rather than with stale entries.
            App.CSystemSetData.LstRecentColors.Clear();
            App.CSystemSetData.LstRecentColorNames.Clear();
            if ( colorItems != null )
            {
                // count starts at 1 and the loop breaks once it passes 10, so at most ten colours
                // are kept. Example: with 12 recent colours, only the first 10 are copied.
                int count = 1;
                foreach (ColorItem colorItem in colorItems)
                {
                    if ( count > 10)
                    {
                        break;
                    }
                    // Colour and name are added in the same step so that entry i of each list
                    // describes the same colour.
                    App.CSystemSetData.LstRecentColors.Add(colorItem.Color.ToString());
                    App.CSystemSetData.LstRecentColorNames.Add(colorItem.Name.ToString());
                    count++;
                }
            }
          

            /// 写入本地文件
            SystemSetData.WriteOptionConfig(App.CSystemSetData);

            // The log entry and Close come after the write call returns; the dialog then closes
            // with the new settings in memory and on disk.
            LogHelper.WriteLog(string.Format("打印设置保存成功"));
            this.Close();
        }


        /// <summary>
        /// 点击取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtnClick(object sender, RoutedEventArgs e)
        {
            // Nothing has been pushed to App.CSystemSetData, so closing here discards the edits;
            // any recent-colour changes already made in App.CHXWaveParaMsg stay.
            this.Close();
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        private void UpdateValue()
        {
            //上
            XCTK_UP.GetBindingExpression(IntegerUpDown.ValueProperty).UpdateSource();
            //下
            XCTK_Down.GetBindingExpression(IntegerUpDown.ValueProperty).UpdateSource();
            //左
            XCTK_Left.GetBindingExpression(IntegerUpDown.ValueProperty).UpdateSource();
            //右
            XCTK_Right.GetBindingExpression(IntegerUpDown.ValueProperty).UpdateSource();

            #region 页眉页脚页码更新
            //是否显示页眉
            DYYMEI.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //页眉标题
            BiaoTiTB.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            //页眉字体
            App.CSystemSetData.PageHeaderFont = (CBfontFamily.SelectedItem as System.Windows.Controls.ComboBoxItem).Content.ToString();
            //页眉大小
            PageHeaderFootSize.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty).UpdateSource();
            //页眉位置
            BiaoTiLocation.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();


            //是否显示页脚
            DYYJIAO.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //页脚标题
            BiaoTiTB_1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            //页脚字体
            App.CSystemSetData.PageFooterFont = (CBfootFamily2.SelectedItem as System.Windows.Controls.ComboBoxItem).Content.ToString();
            //页脚大小
            PageFooterSize.GetBindingExpression(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty).UpdateSource();
            //页脚位置
            BiaoTiLocation_1.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();


            ///页码设置更新
            DYYM.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            // Page style and position are pushed as combo box indices, after the page-number
            // checkbox.
            YMYSCB.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            YMWZCB.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            //起始页码
            XCTK_QSYM.GetBindingExpression(IntegerUpDown.ValueProperty).UpdateSource();
            //总页页数
            XCTK_ZJYE.GetBindingExpression(IntegerUpDown.ValueProperty).UpdateSource();
            #endregion

            #region 线型更新
            // Each colour is pushed through the converter's back-conversion, then the line's style
            // and thickness indices; the wave, X, Y and zero lines follow the same pattern.
            XCTK_WaveColor.GetBindingExpression(ColorPicker.SelectedColorProperty).UpdateSource();
            cmb_WaveLineStyle.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            cmb_WaveLineThickness.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();

            // X line: colour, style index, thickness index.
            XCTK_XColor.GetBindingExpression(ColorPicker.SelectedColorProperty).UpdateSource();
            cmb_XColorLineStyle.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            cmb_XLineThickness.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();

            // Y line: colour, style index, thickness index.
            XCTK_YColor.GetBindingExpression(ColorPicker.SelectedColorProperty).UpdateSource();
            cmb_YLineStyle.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            cmb_YLineThickness.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();

            // Zero line: colour, style index, thickness index.
            XCTK_ZeroColor.GetBindingExpression(ColorPicker.SelectedColorProperty).UpdateSource();
            cmb_ZeroLineStyle.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            cmb_ZeroLineThickness.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();

            // Last pushed value; the two font names are the only settings above written directly
            // rather than through a binding, and they need a selected item in each font list,
            // which Window_Loaded provides.
            chb_AllowSmoothWaveform.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();

            #endregion
        }

        /// <summary>
        /// 是否页眉
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DYYMEI_Checked(object sender, RoutedEventArgs e)
        {
            // Re-enables the header inputs when the box becomes checked; the IsChecked test keeps
            // the null state from enabling them.
            if (DYYMEI.IsChecked == true)
            {
                BiaoTiTB.IsEnabled = true;
                CBfontFamily.IsEnabled = true;
                PageHeaderFootSize.IsEnabled = true;
                BiaoTiLocation.IsEnabled = true;
            }
        }

        /// <summary>
        /// Greys out the header inputs only when the box is explicitly false.
        /// </summary>
        private void DYYMEI_Unchecked(object sender, RoutedEventArgs e)
        {
            if (DYYMEI.IsChecked == false)
            {
                BiaoTiTB.IsEnabled = false;
                CBfontFamily.IsEnabled = false;
                PageHeaderFootSize.IsEnabled = false;
                BiaoTiLocation.IsEnabled = false;
            }
        }

        /// <summary>
        /// 是否页脚
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DYYJIAO_Checked(object sender, RoutedEventArgs e)
        {
            // Footer version of the enable rule, keyed on DYYJIAO.
            if (DYYJIAO.IsChecked == true)
            {
                BiaoTiTB_1.IsEnabled = true;
                CBfootFamily2.IsEnabled = true;
                PageFooterSize.IsEnabled = true;
                BiaoTiLocation_1.IsEnabled = true;
            }
        }

        /// <summary>
        /// Greys out the footer inputs only for an explicit false.
        /// </summary>
        private void DYYJIAO_Unchecked(object sender, RoutedEventArgs e)
        {
            if (DYYJIAO.IsChecked == false)
            {
                BiaoTiTB_1.IsEnabled = false;
                CBfootFamily2.IsEnabled = false;
                PageFooterSize.IsEnabled = false;
                BiaoTiLocation_1.IsEnabled = false;
            }
        }

        /// <summary>
        /// XCTK_WaveColor颜色变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XCTK_WaveColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            // Passes this picker's collection (the shared bound one) and its new colour so that a
            // recent colour chosen again is moved to the end.
            ISRecentColorsHasColor(XCTK_WaveColor.RecentColors, XCTK_WaveColor.SelectedColor);
        }

        /// <summary>
        /// 判断recentcolors有没有selectcolor，若有的话移到recentcolors的末尾
        /// </summary>
        /// <param name="recentColors"></param>
        /// <param name="selectedColor"></param>
        private void ISRecentColorsHasColor(ObservableCollection <ColorItem> recentColors, Color? selectedColor)
        {
            // Walks the collection by index, and a match is removed and re-added inside the loop.
            // Because Count does not change, the loop still ends after Count steps.
            for (int i = 0; i < recentColors.Count; i++)
            {
                // Compares as Color?, so a null selection matches only items whose colour is null.
                if (recentColors[i].Color == selectedColor)
                {
                    // The name is read before the item is removed, so the re-added entry keeps it.
                    string colorItemName = recentColors[i].Name;
                    recentColors.RemoveAt(i);
                    // A new ColorItem is appended, not the old one. Example: [A, B, C] with A
                    // selected becomes [B, C, A], and the change appears in every picker bound to
                    // the collection.
                    recentColors.Add(new ColorItem(selectedColor, colorItemName));
                }
            }
        }

        /// <summary>
        /// XCTK_XColor颜色变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XCTK_XColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {

            // The same reorder for the X-line picker.
            ISRecentColorsHasColor(XCTK_XColor.RecentColors, XCTK_XColor.SelectedColor);
        }

        /// <summary>
        /// XCTK_YColor颜色变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XCTK_YColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            // The same reorder for the Y-line picker.
            ISRecentColorsHasColor(XCTK_YColor.RecentColors, XCTK_YColor.SelectedColor);
        }

        /// <summary>
        /// XCTK_ZeroColor颜色变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XCTK_ZeroColor_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            // The same reorder for the zero-line picker.
            ISRecentColorsHasColor(XCTK_ZeroColor.RecentColors, XCTK_ZeroColor.SelectedColor);
        }


    }
}
