/*
 * Lets the user edit the custom table header values kept in App.CCustomTableHeaders. Each of the
 * twelve header items has a text box for its value and a check box bound to a matching
 * BIs...Change flag. The bindings are two-way but push edits to that shared object only when
 * UpdateBinding runs, so until then the dialog holds uncommitted values. Save header commits and
 * leaves the window open, OK or Enter commits and closes, and Cancel or Escape closes without
 * committing, leaving the shared object as it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace CALVOZO
{
    /// <summary>
    /// CustomizeHeaderDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CustomizeHeaderDialog : Window
    {
        public CustomizeHeaderDialog()
        {
            // InitializeComponent must run first because it creates the named controls that
            // InitializeBinding attaches bindings to; with the two calls swapped, those controls
            // would still be null.
            InitializeComponent();
            InitializeBinding();
        }


        //初始化绑定
        private void InitializeBinding()
        {
            // Every binding below follows one pattern. The path names a property on
            // App.CCustomTableHeaders, and the source is that object as it stands when the dialog
            // is built. Two-way mode makes the control start with the stored value and lets it
            // write back, and the Explicit trigger keeps typing or ticking from changing the
            // source. A new header item needs a pair here and a matching pair in UpdateBinding.
            Binding bind_text_ProjectName = new Binding("ProjectName");
            bind_text_ProjectName.Source = App.CCustomTableHeaders;
            bind_text_ProjectName.Mode = BindingMode.TwoWay;
            // With Explicit, the source changes only when UpdateSource is called on this binding's
            // expression, which UpdateBinding does; this is what lets Cancel discard edits.
            bind_text_ProjectName.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_ProjectName.SetBinding(TextBox.TextProperty, bind_text_ProjectName);

            // The check box binds IsChecked, a nullable bool, to the item's flag, so the tick is
            // committed together with the text when UpdateBinding runs.
            Binding bind_checkbox_ProjectName = new Binding("BIsProjectNameChange");
            bind_checkbox_ProjectName.Source = App.CCustomTableHeaders;
            bind_checkbox_ProjectName.Mode = BindingMode.TwoWay;
            bind_checkbox_ProjectName.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_ProjectName.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_ProjectName);

            Binding bind_text_ComponentName = new Binding("ComponentName");
            bind_text_ComponentName.Source = App.CCustomTableHeaders;
            bind_text_ComponentName.Mode = BindingMode.TwoWay;
            bind_text_ComponentName.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_ComponentName.SetBinding(TextBox.TextProperty, bind_text_ComponentName);

            Binding bind_checkbox_ComponentName = new Binding("BIsComponentNameChange");
            bind_checkbox_ComponentName.Source = App.CCustomTableHeaders;
            bind_checkbox_ComponentName.Mode = BindingMode.TwoWay;
            bind_checkbox_ComponentName.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_ComponentName.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_ComponentName);

            Binding bind_text_TestItem = new Binding("TestItem");
            bind_text_TestItem.Source = App.CCustomTableHeaders;
            bind_text_TestItem.Mode = BindingMode.TwoWay;
            bind_text_TestItem.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_TestItem.SetBinding(TextBox.TextProperty, bind_text_TestItem);

            Binding bind_checkbox_TestItem = new Binding("BIsTestItemChange");
            bind_checkbox_TestItem.Source = App.CCustomTableHeaders;
            bind_checkbox_TestItem.Mode = BindingMode.TwoWay;
            bind_checkbox_TestItem.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_TestItem.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_TestItem);

            // Whatever type TotalPointNum has, the text reaches it through WPF's default value
            // conversion when committed, and text that cannot be converted leaves the source value
            // unchanged.
            Binding bind_text_TotalPointNum = new Binding("TotalPointNum");
            bind_text_TotalPointNum.Source = App.CCustomTableHeaders;
            bind_text_TotalPointNum.Mode = BindingMode.TwoWay;
            bind_text_TotalPointNum.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_TotalPointNum.SetBinding(TextBox.TextProperty, bind_text_TotalPointNum);

            Binding bind_checkbox_TotalPointNum = new Binding("BIsTotalPointNumChange");
            bind_checkbox_TotalPointNum.Source = App.CCustomTableHeaders;
            bind_checkbox_TotalPointNum.Mode = BindingMode.TwoWay;
            bind_checkbox_TotalPointNum.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_TotalPointNum.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_TotalPointNum);

            Binding bind_text_DesignStrength = new Binding("DesignStrength");
            bind_text_DesignStrength.Source = App.CCustomTableHeaders;
            bind_text_DesignStrength.Mode = BindingMode.TwoWay;
            bind_text_DesignStrength.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_DesignStrength.SetBinding(TextBox.TextProperty, bind_text_DesignStrength);

            Binding bind_checkbox_DesignStrength = new Binding("BIsDesignStrengthChange");
            bind_checkbox_DesignStrength.Source = App.CCustomTableHeaders;
            bind_checkbox_DesignStrength.Mode = BindingMode.TwoWay;
            bind_checkbox_DesignStrength.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_DesignStrength.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_DesignStrength);

            // Both dates are bound as plain text, so the box shows and writes back whatever the
            // property holds, with no date format applied here.
            Binding bind_text_TestDate = new Binding("TestDate");
            bind_text_TestDate.Source = App.CCustomTableHeaders;
            bind_text_TestDate.Mode = BindingMode.TwoWay;
            bind_text_TestDate.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_TestDate.SetBinding(TextBox.TextProperty, bind_text_TestDate);

            Binding bind_checkbox_TestDate = new Binding("BIsTestDateChange");
            bind_checkbox_TestDate.Source = App.CCustomTableHeaders;
            bind_checkbox_TestDate.Mode = BindingMode.TwoWay;
            bind_checkbox_TestDate.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_TestDate.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_TestDate);

            Binding bind_text_FillingDate = new Binding("FillingDate");
            bind_text_FillingDate.Source = App.CCustomTableHeaders;
            bind_text_FillingDate.Mode = BindingMode.TwoWay;
            bind_text_FillingDate.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_FillingDate.SetBinding(TextBox.TextProperty, bind_text_FillingDate);

            Binding bind_checkbox_FillingDate = new Binding("BIsFillingDateChange");
            bind_checkbox_FillingDate.Source = App.CCustomTableHeaders;
            bind_checkbox_FillingDate.Mode = BindingMode.TwoWay;
            bind_checkbox_FillingDate.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_FillingDate.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_FillingDate);

            Binding bind_text_InstrumentModel = new Binding("InstrumentModel");
            bind_text_InstrumentModel.Source = App.CCustomTableHeaders;
            bind_text_InstrumentModel.Mode = BindingMode.TwoWay;
            bind_text_InstrumentModel.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_InstrumentModel.SetBinding(TextBox.TextProperty, bind_text_InstrumentModel);

            Binding bind_checkbox_InstrumentModel = new Binding("BIsInstrumentModelChange");
            bind_checkbox_InstrumentModel.Source = App.CCustomTableHeaders;
            bind_checkbox_InstrumentModel.Mode = BindingMode.TwoWay;
            bind_checkbox_InstrumentModel.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_InstrumentModel.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_InstrumentModel);

            Binding bind_text_InstrumentNum = new Binding("InstrumentNum");
            bind_text_InstrumentNum.Source = App.CCustomTableHeaders;
            bind_text_InstrumentNum.Mode = BindingMode.TwoWay;
            bind_text_InstrumentNum.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_InstrumentNum.SetBinding(TextBox.TextProperty, bind_text_InstrumentNum);

            Binding bind_checkbox_InstrumentNum = new Binding("BIsInstrumentNumChange");
            bind_checkbox_InstrumentNum.Source = App.CCustomTableHeaders;
            bind_checkbox_InstrumentNum.Mode = BindingMode.TwoWay;
            bind_checkbox_InstrumentNum.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_InstrumentNum.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_InstrumentNum);

            Binding bind_text_Tester = new Binding("Tester");
            bind_text_Tester.Source = App.CCustomTableHeaders;
            bind_text_Tester.Mode = BindingMode.TwoWay;
            bind_text_Tester.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_Tester.SetBinding(TextBox.TextProperty, bind_text_Tester);

            Binding bind_checkbox_Tester = new Binding("BIsTesterChange");
            bind_checkbox_Tester.Source = App.CCustomTableHeaders;
            bind_checkbox_Tester.Mode = BindingMode.TwoWay;
            bind_checkbox_Tester.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_Tester.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_Tester);

            Binding bind_text_TestUnit = new Binding("TestUnit");
            bind_text_TestUnit.Source = App.CCustomTableHeaders;
            bind_text_TestUnit.Mode = BindingMode.TwoWay;
            bind_text_TestUnit.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_TestUnit.SetBinding(TextBox.TextProperty, bind_text_TestUnit);

            Binding bind_checkbox_TestUnit = new Binding("BIsTestUnitChange");
            bind_checkbox_TestUnit.Source = App.CCustomTableHeaders;
            bind_checkbox_TestUnit.Mode = BindingMode.TwoWay;
            bind_checkbox_TestUnit.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_TestUnit.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_TestUnit);

            Binding bind_text_TestSpecification = new Binding("TestSpecification");
            bind_text_TestSpecification.Source = App.CCustomTableHeaders;
            bind_text_TestSpecification.Mode = BindingMode.TwoWay;
            bind_text_TestSpecification.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            txt_TestSpecification.SetBinding(TextBox.TextProperty, bind_text_TestSpecification);

            Binding bind_checkbox_TestSpecification = new Binding("BIsTestSpecificationChange");
            bind_checkbox_TestSpecification.Source = App.CCustomTableHeaders;
            bind_checkbox_TestSpecification.Mode = BindingMode.TwoWay;
            bind_checkbox_TestSpecification.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            chb_TestSpecification.SetBinding(CheckBox.IsCheckedProperty, bind_checkbox_TestSpecification);
        }


        //响应 enter and esc键
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The two checks are separate ifs, but one key event carries a single key, so at most
            // one branch runs.
            if (e.Key == Key.Return)
            {
                // Calls the click handler directly with null arguments, which it does not read, so
                // Enter commits all bindings and closes exactly like the OK button.
                OK_Click(null, null);
            }
            if (e.Key == Key.Escape)
            {
                // Escape goes through Cancel_Click, which closes without calling UpdateBinding, so
                // all edits made since the last save are dropped.
                Cancel_Click(null, null);
            }
        }

        /// <summary>
        /// Commits without closing, so the user can keep editing; later edits still need another
        /// save or OK to reach the source.
        /// </summary>
        private void SaveHeaderSchema_Click(object sender, RoutedEventArgs e)
        {
            // The commit happens before the message box, so the values are already in
            // App.CCustomTableHeaders while the message is shown.
            UpdateBinding();
            MessageBox.Show("保存表头成功!", "保存表头成功", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        //更新绑定
        private void UpdateBinding()
        {
            //项目名称
            txt_ProjectName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // Each control is committed separately, text then check box. GetBindingExpression
            // returns an expression only because InitializeBinding set a binding on that exact
            // property, and it returns null otherwise, so this method must not run before the
            // constructor finishes.
            chb_ProjectName.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //构件名称
            txt_ComponentName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_ComponentName.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //试验项目
            txt_TestItem.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_TestItem.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //总点数
            txt_TotalPointNum.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_TotalPointNum.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //设计强度
            txt_DesignStrength.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_DesignStrength.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //检测日期
            txt_TestDate.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_TestDate.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //填报日期
            txt_FillingDate.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_FillingDate.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //仪器型号
            txt_InstrumentModel.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_InstrumentModel.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //仪器编号
            txt_InstrumentNum.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_InstrumentNum.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //检测人员
            txt_Tester.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_Tester.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //检测单位
            txt_TestUnit.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            chb_TestUnit.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            //检测规范
            txt_TestSpecification.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // This is the last pair: each of the twelve items bound in InitializeBinding has its
            // text and flag committed here, and an item left out of this list would never reach
            // the source.
            chb_TestSpecification.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The commit comes before Close, so the shared object already holds the edits when the
            // window closes.
            UpdateBinding();
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without UpdateBinding leaves App.CCustomTableHeaders unchanged, and the
            // edited text is lost with the window.
            Close();
        }
    }





}
