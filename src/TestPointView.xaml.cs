/*
 * A user control with two tabs, a test point sketch map and component data, that redraws them on
 * request and mirrors the selected tab onto the main window's menu check marks. Setting IsRefresh
 * to true queues Refresh on the dispatcher. Refresh flags both child views with IsReDraw and then
 * sets IsRefresh back to false, so the next true request counts as a change.
 */
using System.Windows;
using System.Windows.Controls;

namespace CALVOZO
{
    /// <summary>
    /// TestPointView.xaml 的交互逻辑
    /// </summary>
    public partial class TestPointView : UserControl
    {
        public TestPointView()
        {
            InitializeComponent();
            InitData();
        }
        void InitData()
        {

        }

        //刷新 IsRefreshMainViewProperty
        public static readonly DependencyProperty IsRefreshMainViewProperty = DependencyProperty.Register("IsRefresh", typeof(bool), typeof(TestPointView), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        public bool IsRefresh
        {
            get { return (bool)this.GetValue(IsRefreshMainViewProperty); }
            set { this.SetValue(IsRefreshMainViewProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Ignore if the old and the new values are the same.
            if (e.NewValue == e.OldValue)
            {
                return;
            }
            // Identify the changed property.
            string propertyName = e.Property.Name;

            // If the control layout changed, such as the height and/or the width, 
            // then adjuse Main DisplaySize.
            if (string.Compare(propertyName, "ActualHeight") == 0
                || string.Compare(propertyName, "ActualWidth") == 0)
            {
                this.Dispatcher.BeginInvoke(new MainDisplaySizeChange(AdjuseMainDisplaySize));
            }

            // Only a change to true acts; the reset to false made by Refresh reaches this point
            // but is ignored.
            if (string.Compare(propertyName, "IsRefresh") == 0 && IsRefresh)
            {
                this.Dispatcher.BeginInvoke(new MainDisplayViewchange(Refresh));
            }
        }

        public void AdjuseMainDisplaySize()
        {
        }

        public void Refresh()
        {
            testPointSketchMap.IsReDraw = true;
            componentDataForm.IsReDraw = true;
            IsRefresh = false;
        }

        private void Tab_testPoint_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            // Any other index, such as -1 when nothing is selected, leaves both menu items as they
            // were.
            switch (Tab_testPoint.SelectedIndex)
            {
                case 0:
                    mainWindow.menu_TestPointSketchMap.IsChecked = true;
                    mainWindow.menu_ComponentData.IsChecked = false;
                    break;
                case 1:
                    mainWindow.menu_TestPointSketchMap.IsChecked = false;
                    mainWindow.menu_ComponentData.IsChecked = true;
                    break;
            }
        }

    }
}
