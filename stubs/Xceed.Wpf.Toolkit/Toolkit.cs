// Stand-in for the three Xceed.Wpf.Toolkit controls the program uses (IntegerUpDown, ColorPicker,
// ColorItem). The toolkit package is not served; these are small working controls built on stock
// WPF ones, written from the program's calls in PrintSetDialog, SystemSetData and CHXWavePara.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]
[assembly: XmlnsPrefix("http://schemas.xceed.com/wpf/xaml/toolkit", "xctk")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>A named colour, as shown in a ColorPicker's lists.</summary>
    public class ColorItem
    {
        /// <summary>
        /// This stub's ColorItem carries only a nullable colour and a name.
        /// </summary>
        public ColorItem(Color? color, string name)
        {
            Color = color;
            Name = name;
        }

        public Color? Color { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A text box holding a whole number; the arrow keys and the wheel step it by one.</summary>
    public class IntegerUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int?), typeof(IntegerUpDown),
            new PropertyMetadata(null, (d, e) => d.CoerceValue(ValueProperty)));

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int? Minimum
        {
            get { return (int?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            int? min = ((IntegerUpDown)d).Minimum;
            int? v = (int?)value;
            return v.HasValue && min.HasValue && v.Value < min.Value ? min : v;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntegerUpDown box = (IntegerUpDown)d;
            string text = e.NewValue == null ? string.Empty : ((int)e.NewValue).ToString(CultureInfo.CurrentCulture);
            if (box.Text != text)
            {
                box.Text = text;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int value;
            if (int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
            {
                Value = value;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // 无效输入恢复为当前值
            OnValueChanged(this, new DependencyPropertyChangedEventArgs(ValueProperty, null, Value));
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Step(e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (IsKeyboardFocusWithin)
            {
                Step(e.Delta > 0 ? 1 : -1);
                e.Handled = true;
            }
            base.OnMouseWheel(e);
        }

        private void Step(int delta)
        {
            // Each step adds exactly one, and nothing caps the result from above. Xceed's
            // IntegerUpDown also has Increment and Maximum properties, which this stub does not
            // have. The starting point is Value, or else Minimum, or else 0. For example, an empty
            // box with Minimum 5 steps up to 6.
            Value = (Value ?? Minimum ?? 0) + delta;
        }
    }

    /// <summary>
    /// A drop-down of the standard colours and the recent ones. A newly chosen colour joins
    /// RecentColors (named by its "#AARRGGBB" text) and raises SelectedColorChanged.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly DependencyProperty RecentColorsProperty = DependencyProperty.Register("RecentColors", typeof(ObservableCollection<ColorItem>), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).FillItems()));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

        private bool m_bFilling;

        /// <summary>
        /// Unlike Xceed's ColorPicker, which is its own Control, this stub is a ComboBox. Its list
        /// holds every public static Colors property followed by RecentColors, and each item is
        /// drawn as a 14-pixel swatch beside its name.
        /// </summary>
        public ColorPicker()
        {
            RecentColors = new ObservableCollection<ColorItem>();
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory swatch = new FrameworkElementFactory(typeof(Border));
            swatch.SetValue(Border.WidthProperty, 14.0);
            swatch.SetValue(Border.HeightProperty, 14.0);
            swatch.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            swatch.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            swatch.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Color") { Converter = new ColorToBrushConverter() });
            FrameworkElementFactory label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetValue(TextBlock.MarginProperty, new Thickness(4, 0, 0, 0));
            label.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding("Name"));
            panel.AppendChild(swatch);
            panel.AppendChild(label);
            ItemTemplate = new DataTemplate { VisualTree = panel };
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public ObservableCollection<ColorItem> RecentColors
        {
            get { return (ObservableCollection<ColorItem>)GetValue(RecentColorsProperty); }
            set { SetValue(RecentColorsProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            Color? color = (Color?)e.NewValue;
            if (color.HasValue && picker.RecentColors != null && !picker.RecentColors.Any(c => c.Color == color))
            {
                picker.RecentColors.Add(new ColorItem(color, color.Value.ToString()));
            }
            picker.FillItems();
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, color, SelectedColorChangedEvent));
        }

        /// <summary>Lists the standard colours, then the recent ones, and shows the selected colour.</summary>
        private void FillItems()
        {
            m_bFilling = true;
            Items.Clear();
            foreach (PropertyInfo info in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                Items.Add(new ColorItem((Color)info.GetValue(null, null), info.Name));
            }
            if (RecentColors != null)
            {
                foreach (ColorItem item in RecentColors)
                {
                    Items.Add(item);
                }
            }
            SelectedItem = Items.Cast<ColorItem>().LastOrDefault(c => SelectedColor.HasValue && c.Color == SelectedColor);
            m_bFilling = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ColorItem item = SelectedItem as ColorItem;
            if (!m_bFilling && item != null && item.Color != SelectedColor)
            {
                SelectedColor = item.Color;
            }
        }

        private class ColorToBrushConverter : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                Color? color = value as Color?;
                return color.HasValue ? new SolidColorBrush(color.Value) : Brushes.Transparent;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
