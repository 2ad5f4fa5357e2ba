/*
 * Edits the project information: text boxes, a combo box and two date pickers are bound two-way to
 * App.CProjectMessagePara and App.CHXWaveParaMsg.CurrentFileMode when the window loads. Every
 * binding writes to its source only on request, so typed or loaded values stay in the controls
 * until OK or Enter pushes all ten back at once. Cancel or Escape leaves the sources as they were.
 * The read button opens a CHX project file, parses it with CAppFileController and
 * ProjectMessagePara, and copies its values into the controls, filling only empty fields except
 * for the two dates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Microsoft.Win32;

namespace CALVOZO
{
    /// <summary>
    /// EngineeringInformationDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EngineeringInformationDialog : Window
    {
        #region 变量

        /// <summary>
        /// One converter instance is shared by both date bindings, which sit between the source
        /// properties and DatePicker.SelectedDate, a nullable DateTime.
        /// </summary>
        String2DateConverter String2Date = new String2DateConverter();

        #endregion


        #region 构造函数

        /// <summary>
        /// Only loads the XAML; the bindings wait for Window_Loaded.
        /// </summary>
        public EngineeringInformationDialog()
        {
            InitializeComponent();


        }

        #endregion


        #region 方法

        /// <summary>
        /// 窗口加载时，绑定工程信息数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The bindings are built here rather than in the constructor, so the App objects are
            // read when the window is shown. OKBtn_Click relies on these bindings existing, since
            // it fetches each control's binding expression.
            InitializeBinding();
        }

        /// <summary>
        /// 初始化绑定工程信息
        /// </summary>
        private void InitializeBinding()
        {

            // Each block below follows the same pattern. It binds the named property of the shared
            // source TwoWay, so the control shows the current value, and Explicit, so the source
            // changes only when UpdateSource is called in OKBtn_Click. Adding a field needs both a
            // block here and a matching UpdateSource line there.
            Binding bind_ProjectName = new Binding("ProjectName");
            bind_ProjectName.Source = App.CProjectMessagePara;
            bind_ProjectName.Mode = BindingMode.TwoWay;
            bind_ProjectName.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_ProjectName.SetBinding(TextBox.TextProperty, bind_ProjectName);

            Binding bind_TestingUnit = new Binding("TestingUnit");
            bind_TestingUnit.Source = App.CProjectMessagePara;
            bind_TestingUnit.Mode = BindingMode.TwoWay;
            bind_TestingUnit.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_TestUnit.SetBinding(TextBox.TextProperty, bind_TestingUnit);

            Binding bind_TestMember = new Binding("TestMember");
            bind_TestMember.Source = App.CProjectMessagePara;
            bind_TestMember.Mode = BindingMode.TwoWay;
            bind_TestMember.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_Inspector.SetBinding(TextBox.TextProperty, bind_TestMember);

            Binding bind_EntrustingParty = new Binding("EntrustingParty");
            bind_EntrustingParty.Source = App.CProjectMessagePara;
            bind_EntrustingParty.Mode = BindingMode.TwoWay;
            bind_EntrustingParty.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_EntrustingParty.SetBinding(TextBox.TextProperty, bind_EntrustingParty);

            Binding bind_SupervisingUnit = new Binding("SupervisingUnit");
            bind_SupervisingUnit.Source = App.CProjectMessagePara;
            bind_SupervisingUnit.Mode = BindingMode.TwoWay;
            bind_SupervisingUnit.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_SupervisingUnit.SetBinding(TextBox.TextProperty, bind_SupervisingUnit);

            Binding bind_DesignOrganization = new Binding("DesignOrganization");
            bind_DesignOrganization.Source = App.CProjectMessagePara;
            bind_DesignOrganization.Mode = BindingMode.TwoWay;
            bind_DesignOrganization.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_DesignOrganization.SetBinding(TextBox.TextProperty, bind_DesignOrganization);

            Binding bind_InstrumentModel = new Binding("InstrumentModel");
            bind_InstrumentModel.Source = App.CProjectMessagePara;
            bind_InstrumentModel.Mode = BindingMode.TwoWay;
            bind_InstrumentModel.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            // The instrument model is stored as the combo box's selected index, so the source
            // value is a position in its item list and -1 means no selection.
            this.cmb_InstrumentModel.SetBinding(Selector.SelectedIndexProperty, bind_InstrumentModel);

            Binding bind_StructureType = new Binding("StructureType");
            bind_StructureType.Source = App.CProjectMessagePara;
            bind_StructureType.Mode = BindingMode.TwoWay;
            bind_StructureType.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            this.txt_StructureType.SetBinding(TextBox.TextProperty, bind_StructureType);


            // The two dates come from a different object, the current file mode, and pass through
            // the shared converter.
            Binding bind_FillingDate = new Binding("FillingDate");
            bind_FillingDate.Source = App.CHXWaveParaMsg.CurrentFileMode;
            bind_FillingDate.Mode = BindingMode.TwoWay;
            bind_FillingDate.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            bind_FillingDate.Converter = String2Date;
            this.dp_FillingDate.SetBinding(DatePicker.SelectedDateProperty, bind_FillingDate);

            // FileRetentionTime is shown in the inspection date picker; ReadBtn_Click fills this
            // same picker from the file's TestDate.
            Binding bind_FileRetentionTime = new Binding("FileRetentionTime");
            bind_FileRetentionTime.Source = App.CHXWaveParaMsg.CurrentFileMode;
            bind_FileRetentionTime.Mode = BindingMode.TwoWay;
            bind_FileRetentionTime.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            bind_FileRetentionTime.Converter = String2Date;
            this.dp_InspectionDate.SetBinding(DatePicker.SelectedDateProperty, bind_FileRetentionTime);

        }

        /// <summary>
        /// 确定按钮单击响应事件——更新工程信息源
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // Pushes every control's value to its source in one go. With Explicit triggers this is
            // the only place the sources change, and that includes values loaded by ReadBtn_Click.
            this.txt_ProjectName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txt_TestUnit.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txt_Inspector.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txt_EntrustingParty.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txt_SupervisingUnit.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txt_DesignOrganization.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.cmb_InstrumentModel.GetBindingExpression(Selector.SelectedIndexProperty).UpdateSource();
            this.txt_StructureType.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.dp_FillingDate.GetBindingExpression(DatePicker.SelectedDateProperty).UpdateSource();
            this.dp_InspectionDate.GetBindingExpression(DatePicker.SelectedDateProperty).UpdateSource();

            this.Close();

        }

        /// <summary>
        /// 取消按钮单击响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Closing without UpdateSource discards every edit and every value read from a file,
            // because the bound sources were never written.
            this.Close();
        }

        /// <summary>
        /// 键盘响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //当按键为回车时，执行确定单击事件
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The handlers ignore sender and e, so passing null is enough to reuse them.
                OKBtn_Click(null, null);
            }
            //当按键为ESC时，执行取消单击事件
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                // Escape takes the same path as Cancel, so nothing is written back.
                CancelBtn_Click(null, null);
            }
     
        }

        public void SetValue()
        {
     
        }
       

        /// <summary>
        /// 读取工程信息按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReadBtn_Click(object sender, RoutedEventArgs e)
        {
            // The dialog title comes from an application resource. The filter offers .CHX, .chx
            // and .CHXJG files, and the chosen file must exist before the dialog returns.
            String strReadEngineeringInfo = System.Windows.Application.Current.FindResource("ReadEngineeringInform").ToString();
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = strReadEngineeringInfo,
                Filter = "IXREMEX_CHX分析工程文件|*.CHX;*.chx;*.CHXJG",
                Multiselect = false,
                FileName = string.Empty,
                FilterIndex = 1,
                InitialDirectory = App.CAppFile.StrFilePath,
                RestoreDirectory = true,
                CheckFileExists = true,
                CheckPathExists = false,
                DefaultExt = "CHX"
            };
            // ShowDialog returns a nullable bool; only an explicit true, meaning a file was
            // chosen, goes on.
            if (dialog.ShowDialog() == true)
            {
                // A fresh controller and parameter object are made for each read, so nothing from
                // an earlier read carries over. If OpenFile returns false, no control changes.
                CAppFileController appFileAnalyse = new CAppFileController();
                ProjectMessagePara projectPara = new ProjectMessagePara();

                //打开选中的文件夹中的文件，并解读CHX分析结果
                if (appFileAnalyse.OpenFile(dialog.FileName, false))
                {
                    // Copies the parsed file's project values into projectPara, whose properties
                    // feed the checks below.
                    projectPara.SetValue(appFileAnalyse);

                    //1.工程名称
                    if (string.IsNullOrEmpty(txt_ProjectName.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.ProjectName))
                    {
                        // Each text field is filled only when it is empty or whitespace after Trim
                        // and the file supplies a non-empty value, so text already in a field is
                        // never replaced. Only the control's Text changes; the source waits for
                        // OK.
                        txt_ProjectName.Text = projectPara.ProjectName;
                    }

                    //2.检测单位
                    if (string.IsNullOrEmpty(txt_TestUnit.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.TestingUnit))
                    {
                        txt_TestUnit.Text = projectPara.TestingUnit;
                    }

                    //3.检测人员
                    if (string.IsNullOrEmpty(txt_Inspector.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.TestMember))
                    {
                        txt_Inspector.Text = projectPara.TestMember;
                    }

                    //4.委托单位
                    if (string.IsNullOrEmpty(txt_EntrustingParty.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.EntrustingParty))
                    {
                        txt_EntrustingParty.Text = projectPara.EntrustingParty;
                    }

                    //5.监督单位
                    if (string.IsNullOrEmpty(txt_SupervisingUnit.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.SupervisingUnit))
                    {
                        txt_SupervisingUnit.Text = projectPara.SupervisingUnit;
                    }

                    //6.设计单位
                    if (string.IsNullOrEmpty(txt_DesignOrganization.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.DesignOrganization))
                    {
                        txt_DesignOrganization.Text = projectPara.DesignOrganization;
                    }

                    //7.仪器型号
                    if (cmb_InstrumentModel.SelectedIndex < 0 && projectPara.InstrumentModel >= 0)
                    {
                        // The same rule applies to the combo box. A selection already made (index
                        // 0 or above) is kept, so index 2 stays even if the file says 0, and a
                        // negative file value never selects anything.
                        cmb_InstrumentModel.SelectedIndex = projectPara.InstrumentModel;
                    }

                    //8.结构类型
                    if (string.IsNullOrEmpty(txt_StructureType.Text.ToString().Trim()) && !string.IsNullOrEmpty(projectPara.StructureType))
                    {
                        txt_StructureType.Text = projectPara.StructureType;
                    }

                    //9.初检日期
                    DateTime date;
                    if (!string.IsNullOrEmpty(projectPara.FillingDate) && DateTime.TryParse(projectPara.FillingDate.Substring(0, Math.Min(10, projectPara.FillingDate.Length)), out date))
                    {
                        // Unlike the other fields, the dates always overwrite the pickers.
                        // Substring keeps the date part, at most 10 characters, of a string such
                        // as "yyyy-MM-dd hh:mm:ss". A date that does not parse leaves the picker
                        // as it is.
                        dp_FillingDate.SelectedDate = date;
                    }

                    //10.检测日期
                    if (!string.IsNullOrEmpty(projectPara.TestDate) && DateTime.TryParse(projectPara.TestDate.Substring(0, Math.Min(10, projectPara.TestDate.Length)), out date))
                    {
                        // Same rule as the filling date.
                        dp_InspectionDate.SelectedDate = date;
                    }
                }
            }
        }
        #endregion

    }
}
