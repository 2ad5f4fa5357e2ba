/*
 * Backs a WPF panel that shows and edits the project information and test parameters of the
 * currently selected component part, all reached through objects on App. Setting IsRefresh to true
 * queues Refresh on the dispatcher. Refresh rebuilds the bindings against the current part and
 * file mode, refills the history drop-downs, reapplies locked project fields and syncs the
 * decision-mode radio buttons. User edits to combo boxes, date pickers, the part name and the
 * critical values go into the model through explicit binding updates, and each change is reported
 * to MainWindow.SaveRedoHistoryItem as an old/new pair. The public Update methods write a given
 * value straight into the model and refresh the display, with the matching selection handler
 * detached where there is one, so replaying a history entry records nothing new. Apply validates
 * the six custom critical values, stores them, copies them to the other parts of a multi-part
 * component, and asks MainWindow to recalculate suspicious data.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CALVOZO;

namespace CALVOZO
{
    /// <summary>
    /// MessageControl.xaml 的交互逻辑
    /// </summary>
    public partial class MessageControl : UserControl
    {
        /// <summary>
        /// 绘图界面是否需刷新
        /// </summary>
        public static readonly DependencyProperty IsRefreshMainViewProperty = DependencyProperty.Register(
            "IsRefresh", typeof(bool), typeof(MessageControl), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// Setting this to true queues Refresh. Refresh sets it back to false when it finishes, so
        /// the next true assignment is again a real change and triggers another refresh.
        /// </summary>
        public bool IsRefresh
        {
            get { return (bool)this.GetValue(MessageControl.IsRefreshMainViewProperty); }
            set { this.SetValue(MessageControl.IsRefreshMainViewProperty, value); }
        }

        /// <summary>
        /// Converter instances reused by the bindings built in InitializeBinding.
        /// DesignStrength2Int lets the string DesignStrength of the file mode drive the selected
        /// index of cmb_DesignStrength.
        /// </summary>
        DesignStrength2Int DesignStrength2Int = new DesignStrength2Int();
        /// <summary>
        /// Float2String2 serves the amplitude fields and the frequency average and deviation.
        /// Float2String3 serves the wave-speed fields and the frequency critical values. The edit
        /// handlers compare box text against ToString("f2") for amplitude and ToString("f3") for
        /// speed and frequency, following the same split.
        /// </summary>
        Float2String2 Float2String2 = new Float2String2();
        Float2String3 Float2String3 = new Float2String3();
        /// <summary>
        /// Used by both date pickers, whose model fields (FillingDate and FileRetentionTime) are
        /// strings, not dates.
        /// </summary>
        String2DateConverter String2Date = new String2DateConverter();
        /// <summary>
        /// Snapshots of the project-information combo texts. They are taken when chk_Lock is
        /// checked and cleared when it is unchecked. An empty snapshot means there is nothing to
        /// restore for that field.
        /// </summary>
        string strLockProjectName = "";
        string strLockTestUnit="";
        string strLockTestPerson = "";
        string strLockEntrustingParty="";
        string strLockSupervisingUnit = "";
        string strLockSerialNumber = "";

        public MessageControl()
        {
            // No bindings in this file are created here. InitializeBinding and
            // ProjectMessageBinding run from Refresh, so the bound values appear only after
            // IsRefresh is first set.
            InitializeComponent();
        }

        /// <summary>
        /// Refills the drop-down lists of the five project-information combo boxes from the history
        /// lists on App.CSystemSetData. For each list that has entries, it removes duplicates and
        /// stores the deduplicated list back, then rebuilds the items from last to first, so the
        /// most recently added entry sits at the top. Null or empty strings are skipped. A list
        /// with no entries leaves its combo box untouched.
        /// </summary>
        private void BindingSelectItem()
        {
            if (App.CSystemSetData.LstProjectName.Count > 0)
            {
                // Distinct keeps the first occurrence of each value in order, so [A, B, A] becomes
                // [A, B]. The shorter list replaces the stored one.
                App.CSystemSetData.LstProjectName = App.CSystemSetData.LstProjectName.Distinct().ToList();
                // The current text is saved before Items.Clear and put back afterwards, so
                // whatever clearing does to the editable text, the box ends up showing what it
                // showed before. Through the TwoWay binding, restoring it also writes the same
                // text back to App.CProjectMessagePara.
                string strText = cmb_ProjectName.Text.ToString();
                cmb_ProjectName.Items.Clear();
                // Walking backward turns the list [A, B, C] into the items C, B, A.
                for (int i = App.CSystemSetData.LstProjectName.Count - 1; i >= 0; i--)
                {
                    string item = App.CSystemSetData.LstProjectName[i];
                    if (!string.IsNullOrEmpty(item))
                    {
                        cmb_ProjectName.Items.Add(new ComboBoxItem { Content = item });
                    }
                }
                cmb_ProjectName.Text = strText;
            }
            if (App.CSystemSetData.LstTestingUnit.Count > 0)
            {
                App.CSystemSetData.LstTestingUnit = App.CSystemSetData.LstTestingUnit.Distinct().ToList();
                string strText = cmb_TestUnit.Text.ToString();
                cmb_TestUnit.Items.Clear();
                for (int i = App.CSystemSetData.LstTestingUnit.Count - 1; i >= 0; i--)
                {
                    string item = App.CSystemSetData.LstTestingUnit[i];
                    if (!string.IsNullOrEmpty(item))
                    {
                        cmb_TestUnit.Items.Add(new ComboBoxItem { Content = item });
                    }
                }
                cmb_TestUnit.Text = strText;
            }
            if (App.CSystemSetData.LstTestMember.Count > 0)
            {
                App.CSystemSetData.LstTestMember = App.CSystemSetData.LstTestMember.Distinct().ToList();
                string strText = cmb_TestPerson.Text.ToString();
                cmb_TestPerson.Items.Clear();
                for (int i = App.CSystemSetData.LstTestMember.Count - 1; i >= 0; i--)
                {
                    string item = App.CSystemSetData.LstTestMember[i];
                    if (!string.IsNullOrEmpty(item))
                    {
                        cmb_TestPerson.Items.Add(new ComboBoxItem { Content = item });
                    }
                }
                cmb_TestPerson.Text = strText;
            }
            if (App.CSystemSetData.LstEntrustingParty.Count > 0)
            {
                App.CSystemSetData.LstEntrustingParty= App.CSystemSetData.LstEntrustingParty.Distinct().ToList();
                string strText = cmb_EntrustingParty.Text.ToString();
                cmb_EntrustingParty.Items.Clear();
                for (int i = App.CSystemSetData.LstEntrustingParty.Count - 1; i >= 0; i--)
                {
                    string item = App.CSystemSetData.LstEntrustingParty[i];
                    if (!string.IsNullOrEmpty(item))
                    {
                        cmb_EntrustingParty.Items.Add(new ComboBoxItem { Content = item });
                    }
                }
                cmb_EntrustingParty.Text = strText;
            }
            if (App.CSystemSetData.LstSupervisingUnit.Count > 0)
            {
                App.CSystemSetData.LstSupervisingUnit = App.CSystemSetData.LstSupervisingUnit.Distinct().ToList();
                string strText = cmb_SupervisingUnit.Text.ToString();
                cmb_SupervisingUnit.Items.Clear();
                for (int i = App.CSystemSetData.LstSupervisingUnit.Count - 1; i >= 0; i--)
                {
                    string item = App.CSystemSetData.LstSupervisingUnit[i];
                    if (!string.IsNullOrEmpty(item))
                    {
                        cmb_SupervisingUnit.Items.Add(new ComboBoxItem { Content = item });
                    }
                }
                cmb_SupervisingUnit.Text = strText;
            }
        }

        /// <summary>
        /// Binds the text of the five project combos TwoWay to App.CProjectMessagePara with
        /// PropertyChanged triggers, so each keystroke updates the model at once and no history
        /// entry is made. Each binding captures the object App.CProjectMessagePara refers to at
        /// this moment. If that object is replaced, the bindings follow it only after Refresh runs
        /// again.
        /// </summary>
        private void ProjectMessageBinding()
        {
            Binding bind1 = new Binding("ProjectName")
            {
                Source = App.CProjectMessagePara,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            cmb_ProjectName.SetBinding(ComboBox.TextProperty, bind1);

            Binding bind2 = new Binding("TestingUnit")
            {
                Source = App.CProjectMessagePara,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            cmb_TestUnit.SetBinding(ComboBox.TextProperty, bind2);

            Binding bind3 = new Binding("TestMember")
            {
                Source = App.CProjectMessagePara,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            cmb_TestPerson.SetBinding(ComboBox.TextProperty, bind3);

            Binding bind4 = new Binding("EntrustingParty")
            {
                Source = App.CProjectMessagePara,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            cmb_EntrustingParty.SetBinding(ComboBox.TextProperty, bind4);

            Binding bind5 = new Binding("SupervisingUnit")
            {
                Source = App.CProjectMessagePara,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            cmb_SupervisingUnit.SetBinding(ComboBox.TextProperty, bind5);

            Binding bind6 = new Binding("InstrumentModel")
            {
                Source = App.CProjectMessagePara,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            // The serial-number combo is bound by SelectedIndex, so InstrumentModel receives a
            // list position, not the displayed text.
            cmb_SerialNumber.SetBinding(ComboBox.SelectedIndexProperty, bind6);
        }

        /// <summary>
        /// Rebinds the parameter editors to App.CHXWaveParaMsg, its CurrentComponentPart (including
        /// that part's CTestArea), and its CurrentFileMode. Each Binding keeps the object present
        /// now as its Source. When those objects are replaced, the bindings keep pointing at the
        /// old ones until this runs again, which Refresh does. Most editable fields use
        /// UpdateSourceTrigger.Explicit, so the model changes only when a handler below or
        /// Btn_Apply_Click calls UpdateSource. That lets the handlers read the old value first and
        /// record it for undo.
        /// </summary>
        private void InitializeBinding()
        {
            Binding bind1 = new Binding("ComponentPartName")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            txt_ComponentPartName.SetBinding(TextBox.TextProperty, bind1);
            // OneWay with no converter: the point count is display-only, and typing in this box
            // never reaches the model.
            Binding bind2 = new Binding("TestPointAmount")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            txt_TestPointAmount.SetBinding(TextBox.TextProperty, bind2);
            // The test sequence is read from App.CHXWaveParaMsg itself, not from the part.
            // UpdateTestSequence writes it there when the replayed part is the selected one.
            Binding bind3 = new Binding("TestSequence")
            {
                Source = App.CHXWaveParaMsg,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            cmb_TestMethod.SetBinding(ComboBox.SelectedIndexProperty, bind3);

            // DesignStrength is a string in the model. The converter maps it to and from the combo
            // index, in both directions, because the binding is TwoWay.
            Binding bind4 = new Binding("DesignStrength")
            {
                Source = App.CHXWaveParaMsg.CurrentFileMode,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = DesignStrength2Int,

            };
            cmb_DesignStrength.SetBinding(ComboBox.SelectedIndexProperty, bind4);

            // Both date pickers use Explicit triggers, so their SelectedDateChanged handlers can
            // read the old string before pushing the new date through String2Date.
            Binding bind5 = new Binding("FillingDate")
            {
                Source = App.CHXWaveParaMsg.CurrentFileMode,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter= String2Date
            };
            Dp_FillingDate.SetBinding(DatePicker.SelectedDateProperty, bind5);

            Binding bind6 = new Binding("FileRetentionTime")
            {
                Source = App.CHXWaveParaMsg.CurrentFileMode,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = String2Date
            };
            Dp_TestDate.SetBinding(DatePicker.SelectedDateProperty, bind6);

            // TestItemName updates the model on every change and is never recorded in the undo
            // history.
            Binding bind7 = new Binding("TestItemName")
            {
                Source = App.CHXWaveParaMsg.CurrentFileMode,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };
            txt_TestItem.SetBinding(TextBox.TextProperty, bind7);

            Binding bind8 = new Binding("UsageConventions")
            {
                Source = App.CHXWaveParaMsg.CurrentFileMode,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            // UsageConventions is an integer that holds the selected index of the specification
            // combo.
            cmb_TestSpecification.SetBinding(ComboBox.SelectedIndexProperty, bind8);

            Binding bind9 = new Binding("I32PrintMode")
            {
                Source = App.CHXWaveParaMsg,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            // The print mode is held once on App.CHXWaveParaMsg, not per part.
            // Btn_CustomizeHeader_Click checks its index.
            cmb_PrintMode.SetBinding(ComboBox.SelectedIndexProperty, bind9);

            // The two critical values for speed, amplitude and frequency are Explicit. Typing
            // changes only the box until Apply pushes the value or a redo writes the model and
            // pulls it back with UpdateTarget.
            Binding bind10 = new Binding("WaveSpeedCriticalValue1")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter=Float2String3
            };
            tb_VCriticalValue1.SetBinding(TextBox.TextProperty, bind10);
            Binding bind11 = new Binding("WaveSpeedCriticalValue2")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = Float2String3
            };
            tb_VCriticalValue2.SetBinding(TextBox.TextProperty, bind11);
            // The averages and deviations are shown in TextBlocks, refreshed from the model as it
            // changes. The custom-mode handler hides them.
            Binding bind12 = new Binding("WaveSpeedAvg")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter= Float2String3
            };
            tb_speedAvg.SetBinding(TextBlock.TextProperty, bind12);
            Binding bind13 = new Binding("WaveSpeedDev")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = Float2String3
            };
            tb_speedDev.SetBinding(TextBlock.TextProperty, bind13);

            Binding bind14 = new Binding("AmplitudeCriticalValue1")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter= Float2String2
            };
            tb_ACriticalValue1.SetBinding(TextBox.TextProperty, bind14);
            Binding bind15 = new Binding("AmplitudeCriticalValue2")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = Float2String2
            };
            tb_ACriticalValue2.SetBinding(TextBox.TextProperty, bind15);
            Binding bind16 = new Binding("AmplitudeCriticalAvg")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter= Float2String2
            };
            tb_AAvg.SetBinding(TextBlock.TextProperty, bind16);
            Binding bind17 = new Binding("AmplitudeCriticalDev")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = Float2String2
            };
            tb_ADev.SetBinding(TextBlock.TextProperty, bind17);

            Binding bind18 = new Binding("BasicFrequencyCriticalValue1")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = Float2String3
            };
            tb_FCriticalValue1.SetBinding(TextBox.TextProperty, bind18);
            Binding bind19 = new Binding("BasicFrequencyCriticalValue2")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = Float2String3
            };
            tb_FCriticalValue2.SetBinding(TextBox.TextProperty, bind19);
            Binding bind20 = new Binding("BasicFrequencyCriticalAvg")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter= Float2String2
            };
            tb_FAvg.SetBinding(TextBlock.TextProperty, bind20);
            Binding bind21 = new Binding("BasicFrequencyCriticalDev")
            {
                Source = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = Float2String2
            };
            tb_FDev.SetBinding(TextBlock.TextProperty, bind21);
        }

        private void MessageControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Commits the six critical-value boxes only when custom mode is checked and
        /// CheckAllCriticalValue passes. In a multi-part component, the current part's six values
        /// are then copied into every other part's CTestArea. The recalculation on the main window
        /// runs in every case, including system mode and failed validation.
        /// </summary>
        private void Btn_Apply_Click(object sender, RoutedEventArgs e)
        {
            if (rb_Custom.IsChecked==true&& CheckAllCriticalValue())
            {
                // UpdateSource runs each box back through its converter and stores the value in
                // the current part's CTestArea. These calls must come before the copy loop, which
                // reads the stored values, not the box text.
                tb_VCriticalValue1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tb_VCriticalValue2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tb_ACriticalValue1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tb_ACriticalValue2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tb_FCriticalValue1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                tb_FCriticalValue2.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                if (!App.CHXWaveParaMsg.BIsSinglePartComponent)
                {
                    for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count; i++)
                    {
                        // The selected part is skipped because it already holds the values.
                        // Example: with three parts and part 1 selected, parts 0 and 2 receive
                        // part 1's six values.
                        if (i != App.CHXWaveParaMsg.Int32CurrentSelectPart)
                        {
                            App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.WaveSpeedCriticalValue1 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue1;
                            App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.WaveSpeedCriticalValue2 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue2;

                            App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.AmplitudeCriticalValue1 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue1;
                            App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.AmplitudeCriticalValue2 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue2;

                            App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.BasicFrequencyCriticalValue1 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue1;
                            App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.BasicFrequencyCriticalValue2 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue2;
                        }
                    }
                }
            }
            (Application.Current.MainWindow as MainWindow).ReCalculateSuspiciousData(null);
        }

        /// <summary>
        /// Validates the six boxes in a fixed order: speed 1, speed 2, amplitude 1, amplitude 2,
        /// frequency 1, frequency 2. It stops at the first box that is not a positive number, shows
        /// a message and moves focus to that box. The first box is only trimmed at its ends; the
        /// other five have spaces removed anywhere. So "1 2" fails in the first box but counts as
        /// 12 in the others.
        /// </summary>
        private bool CheckAllCriticalValue()
        {
            bool bIsSuccessful = true;

            //声速临界值1
            if (!BCheckIsPositiveNum(tb_VCriticalValue1.Text.ToString().Trim()))
            {
                MessageBox.Show("输出声速临界值1不合法，请重新输入！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                tb_VCriticalValue1.Focus();
                return false;
            }

            //声速临界值2
            if (!BCheckIsPositiveNum(tb_VCriticalValue2.Text.ToString().Replace(" ", string.Empty)))
            {
                MessageBox.Show("输出声速临界值2不合法，请重新输入！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                tb_VCriticalValue2.Focus();
                return false;
            }

            //波幅临界值1
            if (!BCheckIsPositiveNum(tb_ACriticalValue1.Text.ToString().Replace(" ", string.Empty)))
            {
                MessageBox.Show("输出波幅临界值1不合法，请重新输入！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                tb_ACriticalValue1.Focus();
                return false;
            }

            //波幅临界值2
            if (!BCheckIsPositiveNum(tb_ACriticalValue2.Text.ToString().Replace(" ", string.Empty)))
            {
                MessageBox.Show("输出波幅临界值2不合法，请重新输入！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                tb_ACriticalValue2.Focus();
                return false;
            }

            //频率临界值1
            if (!BCheckIsPositiveNum(tb_FCriticalValue1.Text.ToString().Replace(" ", string.Empty)))
            {
                MessageBox.Show("输出频率临界值1不合法，请重新输入！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                tb_FCriticalValue1.Focus();
                return false;
            }

            //频率临界值2
            if (!BCheckIsPositiveNum(tb_FCriticalValue2.Text.ToString().Replace(" ", string.Empty)))
            {
                MessageBox.Show("输出频率临界值2不合法，请重新输入！", "", MessageBoxButton.OK, MessageBoxImage.Information);
                tb_FCriticalValue2.Focus();
                return false;
            }

            return bIsSuccessful;
        }


        /// <summary>
        /// Sees every dependency-property change on the control. A change to ActualHeight or
        /// ActualWidth queues AdjuseMainDisplaySize, and IsRefresh becoming true queues Refresh.
        /// Both are posted with BeginInvoke, so they run on a later dispatcher pass, after the
        /// property change that triggered them has finished.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.NewValue == e.OldValue)
            {
                return;
            }

            string name = e.Property.Name;
            if (string.Compare(name, "ActualHeight") == 0 || string.Compare(name, "ActualWidth") == 0)
            {
                this.Dispatcher.BeginInvoke(new MainDisplaySizeChange(AdjuseMainDisplaySize));
            }
            // The false that Refresh writes back also arrives here, but it fails the IsRefresh
            // test, so it does not queue another refresh.
            if (string.Compare(name, "IsRefresh") == 0 && IsRefresh)
            {
                this.Dispatcher.BeginInvoke(new MainDisplayViewchange(Refresh));
            }
        }

        /// <summary>
        /// Has an empty body: size changes queue it, but nothing is resized.
        /// </summary>
        public void AdjuseMainDisplaySize()
        {
        }

        /// <summary>
        /// Rebuilds the panel from the current model, and the order of steps matters. The bindings
        /// come first so the controls read the current part. The history lists come next, and their
        /// rebuild keeps the freshly bound text. The locked values come last: they overwrite that
        /// text and, through the TwoWay bindings, the project information too. The radio buttons
        /// are then set from the current part's DecisionProcedure, where 0 means system calculation
        /// and any other value means custom.
        /// </summary>
        public void Refresh()
        {
            InitializeBinding();
            ProjectMessageBinding();
            BindingSelectItem();

            if (chk_Lock.IsChecked == true)
            {
                RecoverLockData();
            }

            // A checked state that actually changes runs the matching Checked handler. That
            // handler writes the code back to every part of a multi-part component, and the system
            // handler also recalculates when a file is open.
            if (App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.DecisionProcedure == 0)
            {
                rb_SystemCalcu.IsChecked = true;
                rb_Custom.IsChecked = false;
            }
            else
            {
                rb_SystemCalcu.IsChecked = false;
                rb_Custom.IsChecked = true;
            }
            // Clearing the flag here lets a later true assignment count as a change and start the
            // next refresh.
            IsRefresh = false;
        }

        /// <summary>
        /// Switches to system-calculated thresholds. It shows the average and deviation fields and
        /// sets DecisionProcedure to 0 on every part of a multi-part component, or only on the
        /// current part otherwise. With a file open, it recalculates suspicious data at once.
        /// </summary>
        private void Rb_SystemCalcu_Checked(object sender, RoutedEventArgs e)
        {
            tb_speedDev.Visibility = System.Windows.Visibility.Visible;
            tb_speedAvg.Visibility = System.Windows.Visibility.Visible;
            tb_ADev.Visibility = System.Windows.Visibility.Visible;
            tb_AAvg.Visibility = System.Windows.Visibility.Visible;
            tb_FDev.Visibility = System.Windows.Visibility.Visible;
            tb_FAvg.Visibility = System.Windows.Visibility.Visible;

            if (!App.CHXWaveParaMsg.BIsSinglePartComponent)
            {
                foreach (ComponentPart item in App.CHXWaveParaMsg.LstComponentPart)
                {
                    item.CTestArea.DecisionProcedure = 0;
                }
            }
            else
            {
                App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.DecisionProcedure = 0;
            }

            if (App.CAppFile.IsOpen)
            {
                (Application.Current.MainWindow as MainWindow).ReCalculateSuspiciousData(null);
            }
        }

        /// <summary>
        /// The reverse of Rb_SystemCalcu_Checked, using code 1 and no recalculation: in custom mode
        /// the recalculation comes from Apply. Hidden, unlike Collapsed, keeps the space of the
        /// statistic fields, so the layout does not shift.
        /// </summary>
        private void Rb_Custom_Checked(object sender, RoutedEventArgs e)
        {
            tb_speedDev.Visibility = System.Windows.Visibility.Hidden;
            tb_speedAvg.Visibility = System.Windows.Visibility.Hidden;
            tb_ADev.Visibility = System.Windows.Visibility.Hidden;
            tb_AAvg.Visibility = System.Windows.Visibility.Hidden;
            tb_FDev.Visibility = System.Windows.Visibility.Hidden;
            tb_FAvg.Visibility = System.Windows.Visibility.Hidden;

            if (!App.CHXWaveParaMsg.BIsSinglePartComponent)
            {
                foreach (ComponentPart item in App.CHXWaveParaMsg.LstComponentPart)
                {
                    item.CTestArea.DecisionProcedure = 1;
                }
            }
            else
            {
                App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.DecisionProcedure = 1;
            }
        }

        /// <summary>
        /// When print-mode index 1 is selected, the project information, the current part and the
        /// file mode at the current part index are handed to App.CCustomTableHeaders before the
        /// dialog opens. Otherwise the dialog opens with whatever that object already holds. The
        /// dialog is modal and owned by the main window.
        /// </summary>
        private void Btn_CustomizeHeader_Click(object sender, RoutedEventArgs e)
        {
            if (cmb_PrintMode.SelectedIndex == 1)
            {
                App.CCustomTableHeaders.SetValue(App.CProjectMessagePara, App.CHXWaveParaMsg.CurrentComponentPart, App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart]);
            }

            MainWindow mainWin = Application.Current.MainWindow as MainWindow;
            var header = new CustomizeHeaderDialog() { Owner = mainWin };
            header.ShowDialog();
        }

        #region 由SaveRedoHistoryItem保存历史记录     在UpdateTestSequence重做历史记录

        /// <summary>
        /// Records a test-sequence change for undo. It does nothing while no file is open, and it
        /// ignores events that removed no item, such as a first selection in a combo that had none.
        /// The old value and the BIsDeal flag are read before UpdateSource writes the new index. An
        /// entry is saved only when the value really changed.
        /// </summary>
        private void Cmb_TestMethod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.RemovedItems.Count > 0)
            {
                int Int32TestSequence = App.CHXWaveParaMsg.TestSequence;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                // Because the binding is Explicit, this call is where the user's selection reaches
                // TestSequence, between reading the old value and reading the new one.
                cmb_TestMethod.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateSource();
                int Int32CompTestSequence = App.CHXWaveParaMsg.TestSequence;
                if (Int32TestSequence != Int32CompTestSequence)
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, Int32TestSequence, Int32CompTestSequence, MessageType.MT_TestSequence);
                }
            }
        }
        /// <summary>
        /// Applies a test sequence from history to the given part. For the selected part the value
        /// goes to App.CHXWaveParaMsg.TestSequence, which the combo shows. For any other part it
        /// goes to that part's CTestArea. LstCopyTestPoints is emptied either way. The selection
        /// handler is detached while the combo refreshes, so the programmatic change is neither
        /// written back nor recorded again.
        /// </summary>
        public void UpdateTestSequence(int Int32CurrentSelectPart, int iTestSequence)
        {
            // An index outside LstComponentPart throws from the indexer. The null check covers
            // only a null entry in the list.
            ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
            if (comp == null)
            {
                return;
            }

            this.cmb_TestMethod.SelectionChanged -= new SelectionChangedEventHandler(Cmb_TestMethod_SelectionChanged);

            if (Int32CurrentSelectPart == App.CHXWaveParaMsg.Int32CurrentSelectPart)
            {
                App.CHXWaveParaMsg.TestSequence = iTestSequence;
            }
            else
            {
                comp.CTestArea.TestSequence = iTestSequence;
            }

            App.CHXWaveParaMsg.LstCopyTestPoints.Clear();
            // UpdateTarget re-reads App.CHXWaveParaMsg.TestSequence. When another part was
            // updated, the combo simply shows the selected part's unchanged value again.
            cmb_TestMethod.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateTarget();

            this.cmb_TestMethod.SelectionChanged += new SelectionChangedEventHandler(Cmb_TestMethod_SelectionChanged);
        }

        /// <summary>
        /// Records a design-strength change. The string is read before and after UpdateSource, with
        /// DesignStrength2Int turning the new index back into a string. Only a differing pair
        /// reaches SaveRedoHistoryItem.
        /// </summary>
        private void Cmb_DesignStrength_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.RemovedItems.Count > 0)
            {
                string strOldDesignStrength = App.CHXWaveParaMsg.CurrentFileMode.DesignStrength;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                cmb_DesignStrength.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateSource();
                string strDesignStrength = App.CHXWaveParaMsg.CurrentFileMode.DesignStrength;
                if (strOldDesignStrength != strDesignStrength)
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, strOldDesignStrength, strDesignStrength, MessageType.MT_DesignStrength);
                }
            }
        }
        /// <summary>
        /// Writes into the file mode at the given index. UpdateTarget then re-reads
        /// CurrentFileMode, the object the binding was built on. The handler stays detached
        /// meanwhile, so no history entry is made.
        /// </summary>
        public void UpdateDesignStrength(int Int32CurrentSelectPart, string strDesignStrength)
        {
            this.cmb_DesignStrength.SelectionChanged -= new SelectionChangedEventHandler(Cmb_DesignStrength_SelectionChanged);

            App.CHXWaveParaMsg.LstCHXAppFileMode[Int32CurrentSelectPart].DesignStrength = strDesignStrength;
            cmb_DesignStrength.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateTarget();

            this.cmb_DesignStrength.SelectionChanged += new SelectionChangedEventHandler(Cmb_DesignStrength_SelectionChanged);
        }

        /// <summary>
        /// Records a filling-date change. Empty old or new values become "0001-01-01", so both have
        /// ten characters. Only the first ten characters are compared, so a difference after them
        /// adds no entry. Clearing a date records "0001-01-01" as the new value.
        /// </summary>
        private void Dp_FillingDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.RemovedItems.Count > 0)
            {
                string strOldFillingDate = App.CHXWaveParaMsg.CurrentFileMode.FillingDate;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                Dp_FillingDate.GetBindingExpression(DatePicker.SelectedDateProperty).UpdateSource();
                string strFillingDate = App.CHXWaveParaMsg.CurrentFileMode.FillingDate;

                if (string.IsNullOrEmpty(strOldFillingDate))
                {
                    strOldFillingDate = "0001-01-01";
                }
                if (string.IsNullOrEmpty(strFillingDate))
                {
                    strFillingDate = "0001-01-01";
                }

                // The length checks protect Substring. A non-empty string shorter than ten
                // characters skips recording.
                if (strOldFillingDate.Length >= 10 && strFillingDate.Length >= 10 && strOldFillingDate.Substring(0, 10) != strFillingDate.Substring(0, 10))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, strOldFillingDate, strFillingDate, MessageType.MT_CastInPlaceDate);
                }
            }
        }
        /// <summary>
        /// Replays a filling date into the file mode at the given index with the date handler
        /// detached, then refreshes the picker from CurrentFileMode.
        /// </summary>
        public void UpdateFillingDate(int Int32CurrentSelectPart, string strFillingDate)
        {
            this.Dp_FillingDate.SelectedDateChanged -= new EventHandler<SelectionChangedEventArgs>(Dp_FillingDate_SelectedDateChanged);

            App.CHXWaveParaMsg.LstCHXAppFileMode[Int32CurrentSelectPart].FillingDate = strFillingDate;
            Dp_FillingDate.GetBindingExpression(DatePicker.SelectedDateProperty).UpdateTarget();

            this.Dp_FillingDate.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(Dp_FillingDate_SelectedDateChanged);
        }

        /// <summary>
        /// Same scheme as the filling date, applied to FileRetentionTime, the field the test-date
        /// picker is bound to. Empty values become "0001-01-01", and only the first ten characters
        /// are compared.
        /// </summary>
        private void Dp_TestDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.RemovedItems.Count > 0)
            {
                string strOldTestDate = App.CHXWaveParaMsg.CurrentFileMode.FileRetentionTime;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                Dp_TestDate.GetBindingExpression(DatePicker.SelectedDateProperty).UpdateSource();
                string strTestDate = App.CHXWaveParaMsg.CurrentFileMode.FileRetentionTime;

                if (string.IsNullOrEmpty(strOldTestDate))
                {
                    strOldTestDate = "0001-01-01";
                }
                if (string.IsNullOrEmpty(strTestDate))
                {
                    strTestDate = "0001-01-01";
                }

                if (strOldTestDate.Length >= 10 && strTestDate.Length >= 10 && strOldTestDate.Substring(0, 10) != strTestDate.Substring(0, 10))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, strOldTestDate, strTestDate, MessageType.MT_TestDate);
                }
            }
        }
        /// <summary>
        /// Replays a test date into FileRetentionTime of the file mode at the given index. The
        /// handler is detached so the picker refresh records nothing.
        /// </summary>
        public void UpdateTestDate(int Int32CurrentSelectPart, string strTestDate)
        {
            this.Dp_TestDate.SelectedDateChanged -= new EventHandler<SelectionChangedEventArgs>(Dp_TestDate_SelectedDateChanged);

            App.CHXWaveParaMsg.LstCHXAppFileMode[Int32CurrentSelectPart].FileRetentionTime = strTestDate;
            Dp_TestDate.GetBindingExpression(DatePicker.SelectedDateProperty).UpdateTarget();

            this.Dp_TestDate.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(Dp_TestDate_SelectedDateChanged);
        }

        /// <summary>
        /// Records a change of the test-specification index, stored in UsageConventions of the
        /// current file mode. The old index is read before UpdateSource, and the pair is saved only
        /// if it differs.
        /// </summary>
        private void Cmb_TestSpecification_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.RemovedItems.Count > 0)
            {
                int iOldTestSpecification = App.CHXWaveParaMsg.CurrentFileMode.UsageConventions;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                cmb_TestSpecification.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateSource();
                int iTestSpecification = App.CHXWaveParaMsg.CurrentFileMode.UsageConventions;
                if (iOldTestSpecification != iTestSpecification)
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, iOldTestSpecification, iTestSpecification, MessageType.MT_TestSpecification);
                }
            }
        }
        /// <summary>
        /// Replays a specification index into the file mode at the given index with the selection
        /// handler detached, then refreshes the combo.
        /// </summary>
        public void UpdateTestSpecification(int Int32CurrentSelectPart, int iTestSpecification)
        {
            this.cmb_TestSpecification.SelectionChanged -= new SelectionChangedEventHandler(Cmb_TestSpecification_SelectionChanged);

            App.CHXWaveParaMsg.LstCHXAppFileMode[Int32CurrentSelectPart].UsageConventions = iTestSpecification;
            cmb_TestSpecification.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateTarget();

            this.cmb_TestSpecification.SelectionChanged += new SelectionChangedEventHandler(Cmb_TestSpecification_SelectionChanged);
        }

        /// <summary>
        /// Records a print-mode change on App.CHXWaveParaMsg, following the same
        /// read-update-compare steps as the other combo handlers.
        /// </summary>
        private void Cmb_PrintMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.RemovedItems.Count > 0)
            {
                int Int32OldPrintMode = App.CHXWaveParaMsg.I32PrintMode;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                cmb_PrintMode.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateSource();
                int Int32PrintMode = App.CHXWaveParaMsg.I32PrintMode;
                if (Int32OldPrintMode != Int32PrintMode)
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, Int32OldPrintMode, Int32PrintMode, MessageType.MT_PrintMode);
                }
            }
        }
        /// <summary>
        /// The index parameter is not read: the print mode lives on App.CHXWaveParaMsg, not on a
        /// part. The handler is detached while the combo refreshes.
        /// </summary>
        public void UpdatePrintMode(int Int32CurrentSelectPart, int iPrintMode)
        {
            this.cmb_PrintMode.SelectionChanged -= new SelectionChangedEventHandler(Cmb_PrintMode_SelectionChanged);

            App.CHXWaveParaMsg.I32PrintMode = iPrintMode;
            cmb_PrintMode.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateTarget();

            this.cmb_PrintMode.SelectionChanged += new SelectionChangedEventHandler(Cmb_PrintMode_SelectionChanged);
        }
        #endregion

        /// <summary>
        /// 在元素失去焦点时保存项目名称，供下次选用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cmb_ProjectName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Trim('\0') strips only NUL characters from the ends. Other whitespace is kept, so
            // "A" and "A " are stored as different entries. Empty text is never added.
            string strText = cmb_ProjectName.Text.Trim('\0');
            if (!App.CSystemSetData.LstProjectName.Contains(strText) && !string.IsNullOrEmpty(strText) )
            {
                App.CSystemSetData.LstProjectName.Add(strText);
                cmb_ProjectName.Items.Add(new ComboBoxItem { Content = strText });
            }
            // Caps the history at seven by dropping entries from the front, where the oldest sit.
            // The loop runs Count − 7 times, so nine entries lose the first two and the text just
            // added stays. The combo items are not trimmed here; BindingSelectItem rebuilds them
            // on the next refresh.
            if (App.CSystemSetData.LstProjectName.Count > 7)
            {
                for (int i = App.CSystemSetData.LstProjectName.Count -1; i >=7; i--)
                {
                    App.CSystemSetData.LstProjectName.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Same history rule as the project name, applied to the testing-unit list and combo: add
        /// if new and non-empty, then keep the last seven.
        /// </summary>
        private void Cmb_TestUnit_LostFocus(object sender, RoutedEventArgs e)
        {
            string strText = cmb_TestUnit.Text.Trim('\0');
            if (!App.CSystemSetData.LstTestingUnit.Contains(strText) && !string.IsNullOrEmpty(strText))
            {
                App.CSystemSetData.LstTestingUnit.Add(strText);
                cmb_TestUnit.Items.Add(new ComboBoxItem { Content = strText });
            }
            if (App.CSystemSetData.LstTestingUnit.Count > 7)
            {
                for (int i = App.CSystemSetData.LstTestingUnit.Count - 1; i >= 7; i--)
                {
                    App.CSystemSetData.LstTestingUnit.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Same history rule applied to the test-member list: add if new and non-empty, then keep
        /// the last seven.
        /// </summary>
        private void Cmb_TestPerson_LostFocus(object sender, RoutedEventArgs e)
        {
            string strText = cmb_TestPerson.Text.Trim('\0');
            if (!App.CSystemSetData.LstTestMember.Contains(strText) && !string.IsNullOrEmpty(strText))
            {
                App.CSystemSetData.LstTestMember.Add(strText);
                cmb_TestPerson.Items.Add(new ComboBoxItem { Content = strText });
            }
            if (App.CSystemSetData.LstTestMember.Count > 7)
            {
                for (int i = App.CSystemSetData.LstTestMember.Count - 1; i >= 7; i--)
                {
                    App.CSystemSetData.LstTestMember.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Same history rule applied to the entrusting-party list: add if new and non-empty, then
        /// keep the last seven.
        /// </summary>
        private void Cmb_EntrustingParty_LostFocus(object sender, RoutedEventArgs e)
        {
            string strText = cmb_EntrustingParty.Text.Trim('\0');
            if (!App.CSystemSetData.LstEntrustingParty.Contains(strText) && !string.IsNullOrEmpty(strText))
            {
                App.CSystemSetData.LstEntrustingParty.Add(strText);
                cmb_EntrustingParty.Items.Add(new ComboBoxItem { Content = strText });
            }
            if (App.CSystemSetData.LstEntrustingParty.Count > 7)
            {
                for (int i = App.CSystemSetData.LstEntrustingParty.Count - 1; i >= 7; i--)
                {
                    App.CSystemSetData.LstEntrustingParty.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Same history rule applied to the supervising-unit list: add if new and non-empty, then
        /// keep the last seven.
        /// </summary>
        private void Cmb_SupervisingUnit_LostFocus(object sender, RoutedEventArgs e)
        {
            string strText = cmb_SupervisingUnit.Text.Trim('\0');
            if (!App.CSystemSetData.LstSupervisingUnit.Contains(strText) && !string.IsNullOrEmpty(strText))
            {
                App.CSystemSetData.LstSupervisingUnit.Add(strText);
                cmb_SupervisingUnit.Items.Add(new ComboBoxItem { Content = strText });
            }
            if (App.CSystemSetData.LstSupervisingUnit.Count > 7)
            {
                for (int i = App.CSystemSetData.LstSupervisingUnit.Count - 1; i >= 7; i--)
                {
                    App.CSystemSetData.LstSupervisingUnit.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// 恢复锁定数据
        /// </summary>
        private void RecoverLockData()
        {
            // Only non-empty snapshots are applied, so a field that was empty when the lock was
            // set keeps what the refresh loaded. Setting Text on the text-bound combos also
            // updates App.CProjectMessagePara through their TwoWay bindings.
            if (!string.IsNullOrEmpty(strLockProjectName))
            {
                cmb_ProjectName.Text = strLockProjectName;
            }
            if (!string.IsNullOrEmpty(strLockTestUnit))
            {
                cmb_TestUnit.Text = strLockTestUnit;
            }
            if (!string.IsNullOrEmpty(strLockTestPerson))
            {
                cmb_TestPerson.Text = strLockTestPerson;
            }
            if (!string.IsNullOrEmpty(strLockEntrustingParty))
            {
                cmb_EntrustingParty.Text = strLockEntrustingParty;
            }
            if (!string.IsNullOrEmpty(strLockSupervisingUnit))
            {
                cmb_SupervisingUnit.Text = strLockSupervisingUnit;
            }
            if (!string.IsNullOrEmpty(strLockSerialNumber))
            {
                cmb_SerialNumber.Text = strLockSerialNumber;
            }
        }

        /// <summary>
        /// Takes the snapshot once, when the box is checked. Edits made while it stays checked are
        /// not captured, so each refresh returns the fields to the snapshot values.
        /// </summary>
        private void Chk_Lock_Checked(object sender, RoutedEventArgs e)
        {
            //将工程信息数值赋值给临时变量
            strLockProjectName = cmb_ProjectName.Text.Trim('\0');
            strLockTestUnit=cmb_TestUnit.Text.Trim('\0');
            strLockTestPerson = cmb_TestPerson.Text.Trim('\0');
            strLockEntrustingParty = cmb_EntrustingParty.Text.Trim('\0');
            strLockSupervisingUnit = cmb_SupervisingUnit.Text.Trim('\0');
            strLockSerialNumber = cmb_SerialNumber.Text.Trim('\0');
        }

        /// <summary>
        /// Empties every snapshot, so later refreshes keep the values loaded from the model.
        /// </summary>
        private void Chk_Lock_Unchecked(object sender, RoutedEventArgs e)
        {
            //清除指定变量中的信息
            strLockProjectName = "";
            strLockTestUnit = "";
            strLockTestPerson = "";
            strLockEntrustingParty = "";
            strLockSupervisingUnit = "";
            strLockSerialNumber = "";

        }

        /// <summary>
        /// 可输入临界值限制为数字和小数点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches any character other than an ASCII digit or a dot. Marking the
            // event handled discards typed text that contains one, so a minus sign or a letter
            // never enters the box. The check runs per input, so "1.2.3" can still be typed;
            // BCheckIsPositiveNum rejects it later.
            Regex re = new Regex("[^0-9.]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// 判断是否正数的方法
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        private bool BCheckIsPositiveNum(string strText)
        {
            //默认为false
            bool bIsPositive = false;
            // Convert.ToSingle parses with the current culture's number format. A null string
            // gives 0 and so false. Unparseable text throws, and the empty catch turns that into
            // false. Examples: "12.5" gives true, while "0" and "1.2.3" give false.
            try
            {
                if (Convert.ToSingle(strText) > 0)
                {
                    bIsPositive = true;
                }
            }
            catch (Exception)
            {

            }
            return bIsPositive;
        }

        /// <summary>
        /// Enter commits the part name when the box text differs from the stored name. The name
        /// binding is Explicit, so until then typing leaves the model untouched.
        /// </summary>
        private void Txt_ComponentPartName_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (e.Key == Key.Enter)
            {
                if (txt_ComponentPartName.Text != App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName)
                {
                    UpdateComponentPartName(App.CHXWaveParaMsg.Int32CurrentSelectPart, txt_ComponentPartName.Text, false);
                }
            }
        }

        /// <summary>
        /// Losing focus commits the same way. The empty name argument is not read on the non-redo
        /// path, which takes the text from the box through UpdateSource.
        /// </summary>
        private void Txt_ComponentPartName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (txt_ComponentPartName.Text != App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName)
            {
                UpdateComponentPartName(App.CHXWaveParaMsg.Int32CurrentSelectPart, "", false);
            }
        }
        /// <summary>
        /// 跟新构件名称
        /// </summary>
        /// <param name="Int32CurrentSelectPart">当前指标</param>
        /// <param name="strComponentPartName">当前名称</param>
        /// <param name="isRedo">是否为恢复</param>
        public void UpdateComponentPartName(int Int32CurrentSelectPart, string strComponentPartName = "", bool isRedo = false)
        {
            // With isRedo, the given name is written into the part at the given index, and the box
            // re-reads the current part. Without it, both arguments are ignored: the box text is
            // pushed into the current part, and the old and new names are recorded if they differ.
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.ComponentPartName = strComponentPartName;
                txt_ComponentPartName.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                string strOldName = App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                txt_ComponentPartName.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                string strName = App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName;
                if (strOldName != strName)
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, strOldName, strName, MessageType.MT_ComponentPartName);
                }
            }
        }
        /// <summary>
        /// Commits speed critical value 1 only when a file is open, the boxes are editable, the
        /// text differs from the stored value at three decimals, and the text is a positive number.
        /// Example: a stored 4.5 shows as "4.500". Typing "4.5" passes the text test, but
        /// UpdateVCriticalValue1 then finds "4.500" on both sides and records nothing.
        /// </summary>
        private void Tb_VCriticalValue1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly && tb_VCriticalValue1.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue1.ToString("f3") && BCheckIsPositiveNum(tb_VCriticalValue1.Text))
            {
                // Empty or malformed text, on which Convert.ToSingle throws, is not a positive
                // number and is left for Apply to report.
                UpdateVCriticalValue1(App.CHXWaveParaMsg.Int32CurrentSelectPart, Convert.ToSingle(tb_VCriticalValue1.Text), false);
            }
        }
        /// <summary>
        /// Same conditions, tested on Enter. The value argument stays at its default because the
        /// non-redo branch reads the box text itself.
        /// </summary>
        private void Tb_VCriticalValue1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly)
            {
                if (e.Key == Key.Enter && tb_VCriticalValue1.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue1.ToString("f3") && BCheckIsPositiveNum(tb_VCriticalValue1.Text))
                {
                    UpdateVCriticalValue1(App.CHXWaveParaMsg.Int32CurrentSelectPart);
                }
            }
        }
        /// <summary>
        /// With isRedo, the value is written to the part at the given index, and the box re-reads
        /// the current part's CTestArea. Otherwise the float argument is not read. The stored value
        /// and the parsed box text are compared at three decimals, and only a difference goes to
        /// SaveRedoHistoryItem. The text must parse, because Convert.ToSingle throws otherwise.
        /// </summary>
        public void UpdateVCriticalValue1(int Int32CurrentSelectPart, float fVCriticalValue1 = 0.0f, bool isRedo = false)
        {
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.CTestArea.WaveSpeedCriticalValue1 = fVCriticalValue1;
                tb_VCriticalValue1.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                float fOldVCriticalValue = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue1;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                float fVCriticalValue = Convert.ToSingle(tb_VCriticalValue1.Text.ToString().Trim());
                // Comparing formatted strings treats 4.5004 and 4.5 as equal, since both give
                // "4.500", so differences below the shown precision make no history entry.
                if (fOldVCriticalValue.ToString("f3") != fVCriticalValue.ToString("f3"))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, fOldVCriticalValue, fVCriticalValue, MessageType.MT_VCriticalValue1);
                }
            }
        }
        /// <summary>
        /// Same commit rule as speed value 1, applied to speed critical value 2. Editability of
        /// every critical-value box is judged by the first speed box's IsReadOnly.
        /// </summary>
        private void Tb_VCriticalValue2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly && tb_VCriticalValue2.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue2.ToString("f3") && BCheckIsPositiveNum(tb_VCriticalValue2.Text))
            {
                UpdateVCriticalValue2(App.CHXWaveParaMsg.Int32CurrentSelectPart, Convert.ToSingle(tb_VCriticalValue2.Text), false);
            }
        }
        /// <summary>
        /// Enter variant for speed value 2, using the same three-decimal text comparison and
        /// positive-number test.
        /// </summary>
        private void Tb_VCriticalValue2_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly)
            {
                if (e.Key == Key.Enter && tb_VCriticalValue2.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue2.ToString("f3") && BCheckIsPositiveNum(tb_VCriticalValue2.Text))
                {
                    UpdateVCriticalValue2(App.CHXWaveParaMsg.Int32CurrentSelectPart);
                }
            }
        }
        /// <summary>
        /// Redo writes speed critical value 2 into the part at the given index. The normal path
        /// compares the stored value and the box text at three decimals and records the pair when
        /// they differ.
        /// </summary>
        public void UpdateVCriticalValue2(int Int32CurrentSelectPart, float fVCriticalValue2 = 0.0f, bool isRedo = false)
        {
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.CTestArea.WaveSpeedCriticalValue2 = fVCriticalValue2;
                tb_VCriticalValue2.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                float fOldVCriticalValue = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue2;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                float fVCriticalValue = Convert.ToSingle(tb_VCriticalValue2.Text.ToString().Trim());
                if (fOldVCriticalValue.ToString("f3") != fVCriticalValue.ToString("f3"))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, fOldVCriticalValue, fVCriticalValue, MessageType.MT_VCriticalValue2);
                }
            }
        }

        /// <summary>
        /// Amplitude values are compared at two decimals. A stored 3 shows as "3.00", and typing
        /// "3.001" also formats to "3.00" in the update method, so nothing is recorded.
        /// </summary>
        private void Tb_ACriticalValue1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly && tb_ACriticalValue1.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue1.ToString("f2") && BCheckIsPositiveNum(tb_ACriticalValue1.Text))
            {
                UpdateACriticalValue1(App.CHXWaveParaMsg.Int32CurrentSelectPart, Convert.ToSingle(tb_ACriticalValue1.Text), false);
            }
        }
        /// <summary>
        /// Enter variant for amplitude value 1, checking the box against the stored value formatted
        /// with "f2".
        /// </summary>
        private void Tb_ACriticalValue1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly)
            {
                if (e.Key == Key.Enter && tb_ACriticalValue1.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue1.ToString("f2") && BCheckIsPositiveNum(tb_ACriticalValue1.Text))
                {
                    UpdateACriticalValue1(App.CHXWaveParaMsg.Int32CurrentSelectPart);
                }
            }
        }
        /// <summary>
        /// Redo writes amplitude critical value 1 into the part at the given index. The normal path
        /// parses the box text and records old and new only if they differ at two decimals.
        /// </summary>
        public void UpdateACriticalValue1(int Int32CurrentSelectPart, float fACriticalValue1 = 0.0f, bool isRedo = false)
        {
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.CTestArea.AmplitudeCriticalValue1 = fACriticalValue1;
                tb_ACriticalValue1.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                float fOldACriticalValue = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue1;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                float fACriticalValue = Convert.ToSingle(tb_ACriticalValue1.Text.ToString().Trim());
                if (fOldACriticalValue.ToString("f2") != fACriticalValue.ToString("f2"))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, fOldACriticalValue, fACriticalValue, MessageType.MT_ACriticalValue1);
                }
            }
        }
        /// <summary>
        /// Commits amplitude critical value 2 on focus loss, using the same two-decimal comparison
        /// and positive-number test as amplitude value 1.
        /// </summary>
        private void Tb_ACriticalValue2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly && tb_ACriticalValue2.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue2.ToString("f2") && BCheckIsPositiveNum(tb_ACriticalValue2.Text))
            {
                UpdateACriticalValue2(App.CHXWaveParaMsg.Int32CurrentSelectPart, Convert.ToSingle(tb_ACriticalValue2.Text), false);
            }
        }
        /// <summary>
        /// Enter variant for amplitude value 2; the default value argument is not read on the
        /// non-redo path.
        /// </summary>
        private void Tb_ACriticalValue2_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly)
            {
                if (e.Key == Key.Enter && tb_ACriticalValue2.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue2.ToString("f2") && BCheckIsPositiveNum(tb_ACriticalValue2.Text))
                {
                    UpdateACriticalValue2(App.CHXWaveParaMsg.Int32CurrentSelectPart);
                }
            }
        }
        /// <summary>
        /// Redo writes amplitude critical value 2 into the part at the given index. Otherwise the
        /// pair is recorded when the two-decimal strings differ.
        /// </summary>
        public void UpdateACriticalValue2(int Int32CurrentSelectPart, float fACriticalValue2 = 0.0f, bool isRedo = false)
        {
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.CTestArea.AmplitudeCriticalValue2 = fACriticalValue2;
                tb_ACriticalValue2.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                float fOldACriticalValue = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue2;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                float fACriticalValue = Convert.ToSingle(tb_ACriticalValue2.Text.ToString().Trim());
                if (fOldACriticalValue.ToString("f2") != fACriticalValue.ToString("f2"))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, fOldACriticalValue, fACriticalValue, MessageType.MT_ACriticalValue2);
                }
            }
        }
        /// <summary>
        /// Frequency critical values are compared at three decimals, like the speed values, even
        /// though the frequency average and deviation display through Float2String2.
        /// </summary>
        private void Tb_FCriticalValue1_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly && tb_FCriticalValue1.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue1.ToString("f3") && BCheckIsPositiveNum(tb_FCriticalValue1.Text))
            {
                UpdateFCriticalValue1(App.CHXWaveParaMsg.Int32CurrentSelectPart, Convert.ToSingle(tb_FCriticalValue1.Text), false);
            }
        }
        /// <summary>
        /// Enter variant for frequency value 1, with the same editability, difference and
        /// positive-number conditions.
        /// </summary>
        private void Tb_FCriticalValue1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly)
            {
                if (e.Key == Key.Enter && tb_FCriticalValue1.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue1.ToString("f3") && BCheckIsPositiveNum(tb_FCriticalValue1.Text))
                {
                    UpdateFCriticalValue1(App.CHXWaveParaMsg.Int32CurrentSelectPart);
                }
            }
        }
        /// <summary>
        /// Redo writes frequency critical value 1 into the part at the given index. The normal path
        /// records old and parsed new values when they differ at three decimals.
        /// </summary>
        public void UpdateFCriticalValue1(int Int32CurrentSelectPart, float fFCriticalValue1 = 0.0f, bool isRedo = false)
        {
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.CTestArea.BasicFrequencyCriticalValue1 = fFCriticalValue1;
                tb_FCriticalValue1.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                float fOldFCriticalValue = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue1;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                float fFCriticalValue = Convert.ToSingle(tb_FCriticalValue1.Text.ToString().Trim());
                if (fOldFCriticalValue.ToString("f3") != fFCriticalValue.ToString("f3"))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, fOldFCriticalValue, fFCriticalValue, MessageType.MT_FCriticalValue1);
                }
            }
        }
        /// <summary>
        /// Commits frequency critical value 2 on focus loss under the same conditions as frequency
        /// value 1.
        /// </summary>
        private void Tb_FCriticalValue2_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly && tb_FCriticalValue2.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue2.ToString("f3") && BCheckIsPositiveNum(tb_FCriticalValue2.Text))
            {
                UpdateFCriticalValue2(App.CHXWaveParaMsg.Int32CurrentSelectPart, Convert.ToSingle(tb_FCriticalValue2.Text), false);
            }
        }
        /// <summary>
        /// Enter variant for frequency value 2. The non-redo branch reads the box text, so no value
        /// is passed.
        /// </summary>
        private void Tb_FCriticalValue2_KeyDown(object sender, KeyEventArgs e)
        {
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            if (!tb_VCriticalValue1.IsReadOnly)
            {
                if (e.Key == Key.Enter && tb_FCriticalValue2.Text != App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue2.ToString("f3") && BCheckIsPositiveNum(tb_FCriticalValue2.Text))
                {
                    UpdateFCriticalValue2(App.CHXWaveParaMsg.Int32CurrentSelectPart);
                }
            }
        }
        /// <summary>
        /// Redo writes frequency critical value 2 into the part at the given index and refreshes
        /// the box. The normal path records the change only when the three-decimal strings differ.
        /// </summary>
        public void UpdateFCriticalValue2(int Int32CurrentSelectPart, float fFCriticalValue2 = 0.0f, bool isRedo = false)
        {
            if (isRedo)
            {
                ComponentPart comp = App.CHXWaveParaMsg.LstComponentPart[Int32CurrentSelectPart];
                if (comp == null)
                {
                    return;
                }
                comp.CTestArea.BasicFrequencyCriticalValue2 = fFCriticalValue2;
                tb_FCriticalValue2.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else
            {
                float fOldFCriticalValue = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue2;
                bool bIsOperatorFlag = App.CHXWaveParaMsg.BIsDeal;
                float fFCriticalValue = Convert.ToSingle(tb_FCriticalValue2.Text.ToString().Trim());
                if (fOldFCriticalValue.ToString("f3") != fFCriticalValue.ToString("f3"))
                {
                    (Application.Current.MainWindow as MainWindow).SaveRedoHistoryItem(WaveOperationType.ChangeMessage, App.CHXWaveParaMsg.Int32CurrentSelectPart, -1, -1, bIsOperatorFlag, fOldFCriticalValue, fFCriticalValue, MessageType.MT_FCriticalValue2);
                }
            }
        }
    }
}
