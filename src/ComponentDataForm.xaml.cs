/*
 * Shows the component parts held in App.CHXWaveParaMsg in the grid gDagaGrid, with a right-click
 * menu for adding and removing parts. A refresh rebinds the grid and restores the stored
 * selection. It runs when IsReDraw becomes true, or when a property registered with SampleMetadata
 * carrying SampleOption changes. Each refresh is queued on the Dispatcher, and _bsampleStatusDirty
 * keeps queued option refreshes to one at a time. Picking a row writes its ParaIndex back to the
 * shared state and recalculates critical values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALVOZO
{
    /// <summary>
    /// ComponentDataForm.xaml 的交互逻辑
    /// </summary>
    public partial class ComponentDataForm : UserControl
    {
        /// <summary>
        /// Set when an option-driven refresh is queued and cleared when RefreshStaff starts, so a
        /// burst of option changes queues one refresh, not one per change.
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// One menu instance is built in the constructor and reused by every right-click.
        /// </summary>
        private ContextMenu context = new ContextMenu();
        public ComponentDataForm()
        {
            this.InitializeComponent();
            // FindResource throws if the AddMember or RemoveMember resource is missing from the
            // application resources, so construction fails in that case.
            InitContext();
        }
        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        private void InitContext()
        {
            MenuItem addMemberItem = new MenuItem()
            {
                Header = Application.Current.FindResource("AddMember").ToString()
            };
            addMemberItem.Click += new RoutedEventHandler(this.AddMember_Click);
            context.Items.Add(addMemberItem);

            MenuItem removeMemberItem = new MenuItem()
            {
                Header = Application.Current.FindResource("RemoveMember").ToString()
            };
            removeMemberItem.Click += new RoutedEventHandler(this.RemoveMember_Click);
            context.Items.Add(removeMemberItem);
        }

        #region IsReDraw
        /// <summary>
        /// The metadata carries SampleOption, so this property's own changes are also tested by the
        /// option branch in OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register("IsReDraw",
 typeof(bool), typeof(ComponentDataForm), new SampleMetadata(default(bool), SampleMetadataOptions.SampleOption));
        public bool IsReDraw
        {
            get
            {
                return (bool)GetValue(IsReDrawProperty);
            }

            set
            {
                SetValue(IsReDrawProperty, value);
            }
        }
        #endregion

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue)
            {
                return;
            }
            // A true IsReDraw queues a refresh even when one is already pending. The return keeps
            // the option branch from queueing a second one.
            if (string.Compare(e.Property.Name, "IsReDraw") == 0 && IsReDraw)
            {
                // BeginInvoke defers the refresh until the dispatcher is free, so property sets
                // made in the same pass see one rebind.
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }
            SampleMetadata data;
            // The metadata is looked up for this control's type. Any property whose metadata is
            // not SampleMetadata, or lacks the flag, causes no refresh.
            if ((data = e.Property.GetMetadata(typeof(ComponentDataForm)) as SampleMetadata) != null && data.Options.HasFlag(SampleMetadataOptions.SampleOption)
                && !_bsampleStatusDirty)
            {
                _bsampleStatusDirty = true;
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }

        }
        private void RefreshStaff()
        {
            // The flag is cleared before the rebind, so option changes made during or after the
            // refresh can queue a new one.
            _bsampleStatusDirty = false;
            SetValue();
            this.InvalidateVisual();
            // Resetting to false lets the next assignment of true register as a change and trigger
            // again.
            IsReDraw = false;
        }
        private void SetValue()
        {
            //WaveParaMsg前台构件部位信息批量绑定
            gDagaGrid.ItemsSource = null;
            // ItemsSource was set to null just before this, so assigning the same list instance
            // still makes the grid rebuild its rows.
            gDagaGrid.ItemsSource = App.CHXWaveParaMsg.LstComponentPart;
            // Rebinding drops the grid's selection, so it is restored from the shared index
            // afterwards.
            UpdateCurrentSelectItem();
        }

        private void UpdateCurrentSelectItem()
        {
            // The stored value is used as a row position. In a WPF selector, -1 leaves no row
            // selected.
            gDagaGrid.SelectedIndex = App.CHXWaveParaMsg.Int32CurrentSelectPart;
        }

        private void GDagaGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectItem = gDagaGrid.SelectedItem as ComponentPart;
            if(selectItem != null)
            {
                // Recalculation happens only when the chosen part differs from the stored one.
                // Reselecting the current part does nothing.
                if(App.CHXWaveParaMsg.Int32CurrentSelectPart != selectItem.ParaIndex)
                {
                    App.CHXWaveParaMsg.Int32CurrentSelectPart = selectItem.ParaIndex;
                    if(App.CHXWaveParaMsg.BIsSinglePartComponent)
                    {
                        // ParaIndex doubles as the list position. For example, a part with
                        // ParaIndex 2 is recalculated from LstComponentPart[2].
                        App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart[App.CHXWaveParaMsg.Int32CurrentSelectPart]);
                    }
                    else
                    {
                        App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
                    }
                }
            }
        }

        /// <summary>
        /// 添加构件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddMember_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            // The dialog is modal and owned by the main window. Its result is not read here.
            MergeComponentPartDialog dialog = new MergeComponentPartDialog("添加构件");
            dialog.Owner = mainWindow;
            dialog.ShowDialog();
        }

        /// <summary>
        /// 删除构件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveMember_Click(object sender, RoutedEventArgs e)
        {
            var mainWindow = Application.Current.MainWindow as MainWindow;
            // Removal is left to MainWindow.RemoveMember; no grid selection is passed to it.
            mainWindow.RemoveMember();
        }

        private void GDagaGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The preview event fires before the grid handles the click, so the menu opens on any
            // right-button press inside the grid.
            context.IsOpen = true;
        }

        /// <summary>
        /// Starts from obj's parent, so obj itself is never returned. Yields the nearest visual
        /// ancestor of type T, or null at the top of the tree.
        /// </summary>
        public T GetParentObject<T>(DependencyObject obj) where T : FrameworkElement
        {
            obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            while (obj != null)
            {
                if (obj is T)
                {
                    return (T)obj;
                }
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }
            return null;
        }
    }
}
