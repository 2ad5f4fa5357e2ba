using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace CALVOZO
{
    /// <summary>
    /// 日期字符串 ⇄ DatePicker.SelectedDate, 无法解析的日期显示为空
    /// </summary>
    public class String2DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date = ShareElement.StrToDateTime(value as string);
            return date == DateTime.MinValue ? (DateTime?)null : date;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? date = value as DateTime?;
            return date.HasValue ? ShareElement.DateTimeToStr(date.Value, 1) : string.Empty;
        }
    }

    /// <summary>
    /// 设计强度 "C30" ⇄ 混凝土等级下拉框索引
    /// </summary>
    public class DesignStrength2Int : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int grade;
            string strength = value as string;
            if (string.IsNullOrEmpty(strength) || !int.TryParse(strength.TrimStart('C', 'c'), out grade))
            {
                return -1;
            }
            return ShareElement.ConcreteGradeToIndex(grade);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            return index < 0 ? Binding.DoNothing : "C" + ShareElement.IndexToConreteGrade(index);
        }
    }

    /// <summary>
    /// float ⇄ 两位小数字符串
    /// </summary>
    public class Float2String2 : IValueConverter
    {
        protected int m_iDecimal = 2;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ShareElement.ToString((float)value, m_iDecimal);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float result;
            return float.TryParse(value as string, out result) ? (object)result : DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// float ⇄ 三位小数字符串
    /// </summary>
    public class Float2String3 : Float2String2
    {
        public Float2String3()
        {
            m_iDecimal = 3;
        }
    }

    /// <summary>
    /// 0 ⇄ 单选框选中; 未选中不回写
    /// </summary>
    public class ZeroToTrueConverter : IValueConverter
    {
        protected int m_iTrueValue = 0;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == m_iTrueValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true.Equals(value) ? (object)m_iTrueValue : Binding.DoNothing;
        }
    }

    /// <summary>
    /// 1 ⇄ 单选框选中; 未选中不回写
    /// </summary>
    public class OneToTrueConverter : ZeroToTrueConverter
    {
        public OneToTrueConverter()
        {
            m_iTrueValue = 1;
        }
    }

    /// <summary>
    /// 标题位置 ⇄ 下拉框索引
    /// </summary>
    public class TitleLocationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)(ETitleLocation)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            return index < 0 ? Binding.DoNothing : (ETitleLocation)index;
        }
    }

    /// <summary>
    /// 颜色字符串 "#AARRGGBB" ⇄ Color?
    /// </summary>
    public class StringToColorConvertr : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string color = value as string;
            return string.IsNullOrEmpty(color) ? (Color?)null : (Color)ColorConverter.ConvertFromString(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color? color = value as Color?;
            return color.HasValue ? color.Value.ToString() : Binding.DoNothing;
        }
    }
}
