/*
 * Lets the user choose which parts of a report are printed by editing fields of the shared
 * App.CSystemSetData object. The constructor binds each check box, radio button and page-number
 * combo box to a property of that object with explicit source updates, so edits stay in the
 * controls until OK. OK pushes every binding back through UpdateValue, writes the settings with
 * SystemSetData.WriteOptionConfig, logs and closes with DialogResult true. Cancel or Escape closes
 * without pushing, so the object keeps its earlier values. The wave map option can be ticked only
 * when the caller says wave pictures may be shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace CALVOZO
{
    /// <summary>
    /// PrintContentSetDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PrintContentSetDialog : Window
    {
        /// <summary>
        /// Set once from the constructor argument; when false, the wave map check box is disabled
        /// and cleared.
        /// </summary>
        private bool m_bisShowWavePicArea; //波形图、频谱图打印开关（只有在读取CD信号波形文件时能打印）
        private ZeroToTrueConverter zeroToTrueConverter = new ZeroToTrueConverter();
        private OneToTrueConverter oneToTrueConverter = new OneToTrueConverter();
        /// <summary>
        /// The bindings are attached before UpdateWavePicAreaEnable runs. Because of that, the
        /// cleared wave map box keeps false instead of being overwritten by the stored setting when
        /// its binding attaches, and OK then saves that false.
        /// </summary>
        public PrintContentSetDialog(bool isShowWavePicArea =false)
        {
            InitializeComponent();
            InitializeBinding();
            m_bisShowWavePicArea = isShowWavePicArea;
            UpdateWavePicAreaEnable(m_bisShowWavePicArea);
        }

        /// <summary>
        /// Disabling alone would leave a stored true checked and printed, so a disabled box is also
        /// unchecked; an enabled box keeps its bound value.
        /// </summary>
        private void UpdateWavePicAreaEnable(bool isShowWavePicArea)
        {
            this.chb_WaveMap.IsEnabled = isShowWavePicArea;
            if (isShowWavePicArea == false)
            {
                this.chb_WaveMap.IsChecked = false;
 
            }
        }
        private void InitializeBinding()
        {
            InitalizePrintContentSet();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitalizePrintContentSet()
        {

            // Every binding here uses the shared settings object as its source, TwoWay mode and an
            // Explicit trigger. The control shows the stored value at once, but changes reach the
            // source only when UpdateValue calls UpdateSource.
            Binding bindingPrintIsCheckData = new Binding("IsCheckData")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.cbk_Data.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckData);

            Binding bindingPrintIsCheckDataPageNum = new Binding("IsCheckDataPageNum")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            // The combo box index itself is stored in IsCheckDataPageNum, so the order of the
            // combo box items defines what each stored number means.
            this.cbk_DataPageNum.SetBinding(ComboBox.SelectedIndexProperty, bindingPrintIsCheckDataPageNum);

            Binding bindingPrintIsCheckTrainWaves = new Binding("IsCheckTrainWaves")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_TrainWaves.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckTrainWaves);

            Binding bindingPrintIsCheckTrainWavesPageNum = new Binding("IsCheckTrainWavesPageNum")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.cbk_TrainWavesPageNum.SetBinding(ComboBox.SelectedIndexProperty, bindingPrintIsCheckTrainWavesPageNum);

            Binding bindingPrintIsCheckFrequency = new Binding("IsCheckFrequency")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_Frequency.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckFrequency);

            Binding bindingPrintIsCheckDefectMarking = new Binding("IsCheckDefectMarking")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_DefectMarking.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckDefectMarking);

            Binding bindingPrintIsCheckWaveMap = new Binding("IsCheckWaveMap")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_WaveMap.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckWaveMap);
            Binding bindingPrintIsCheckDefectDiagram = new Binding("IsCheckDefectDiagram")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_DefectDiagram.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckDefectDiagram);

            Binding bindingPrintIsCheckAllComponentPart = new Binding("IsCheckAllComponentPart")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_AllComponentPart.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckAllComponentPart);

            // Both test point radio buttons bind the same ICurrentTestPoint property, each through
            // its own converter, so a single stored value drives both buttons.
            Binding bindingPrintICurrentTestPoint = new Binding("ICurrentTestPoint")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = zeroToTrueConverter,
            };
            this.rdb_CurrentTestPoint.SetBinding(CheckBox.IsCheckedProperty, bindingPrintICurrentTestPoint);

            Binding bindingPrintIAllTestPoint = new Binding("ICurrentTestPoint")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                Converter = oneToTrueConverter,
            };
            this.rdb_AllTestPoint.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIAllTestPoint);
            Binding bindingPrintIsCheckWave = new Binding("IsCheckWave")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_Wave.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckWave);

            Binding bindingPrintIsCheckSpectrumDraw = new Binding("IsCheckSpectrumDraw")
            {
                Source = App.CSystemSetData,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
            };
            this.chb_SpectrumDraw.SetBinding(CheckBox.IsCheckedProperty, bindingPrintIsCheckSpectrumDraw);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// UpdateValue must run before WriteOptionConfig; otherwise the file would get the values
        /// held before the edits.
        /// </summary>
        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            UpdateValue();
            SystemSetData.WriteOptionConfig(App.CSystemSetData);
            LogHelper.WriteLog(string.Format("打印设置保存成功"));
            // Setting DialogResult lets the caller of ShowDialog see true; it is valid only when
            // the window was opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Each control bound in InitalizePrintContentSet needs a matching UpdateSource call here;
        /// a control left out would show edits that are never saved.
        /// </summary>
        private void UpdateValue()
        {
            this.cbk_Data.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.cbk_DataPageNum.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateSource();

            this.chb_Frequency.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.chb_DefectMarking.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.chb_WaveMap.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();

            this.chb_TrainWaves.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.cbk_TrainWavesPageNum.GetBindingExpression(ComboBox.SelectedIndexProperty).UpdateSource();

            this.chb_DefectDiagram.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.chb_AllComponentPart.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.rdb_CurrentTestPoint.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.rdb_AllTestPoint.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();

            this.chb_Wave.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
            this.chb_SpectrumDraw.GetBindingExpression(CheckBox.IsCheckedProperty).UpdateSource();
        }

        /// <summary>
        /// Enter takes the same save path as the OK button, and Escape the same path as Cancel.
        /// Both calls pass a null sender and null arguments, which those handlers do not read.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                OKBtn_Click(null, null);
            }
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                Cancel_Click(null, null);
            }
        }

        /// <summary>
        /// Unchecking the data option also unchecks defect marking and frequency; like all edits
        /// here, these changes are saved only on OK.
        /// </summary>
        private void Cbk_Data_Unchecked(object sender, RoutedEventArgs e)
        {
            this.chb_DefectMarking.IsChecked = false;
            this.chb_Frequency.IsChecked = false;
        }

    }
}
