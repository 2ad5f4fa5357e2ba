/*
 * Holds the display settings of one curve (label, colour, line-style index and line-width index).
 * It tells bound views when any of them changes through INotifyPropertyChanged. Each setter raises
 * PropertyChanged only when the new value differs, so bindings are not refreshed needlessly.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace CALVOZO
{
    /// <summary>
    /// 曲线属性item
    /// </summary>
    public class CurveStyleItem : INotifyPropertyChanged
    {
        public CurveStyleItem()
        {
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="other"></param>
        public CurveStyleItem(CurveStyleItem other)
        {
            // Writes the fields directly and raises no events, which is enough because a new
            // object has no subscribers yet.
            _sLabelContent = other.sLabelContent;
            _clr = other.clrValue;
            _styleIndex = other.lineStyleIndex;
            _widthIndex = other.lineWidthIndex;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="other"></param>
        public void Copy(CurveStyleItem other)
        {
            // Goes through the setters, so listeners already bound to this item get one
            // PropertyChanged for each value that actually differs; if all four match, no event
            // fires.
            sLabelContent = other.sLabelContent;
            clrValue = other.clrValue;
            lineStyleIndex = other.lineStyleIndex;
            lineWidthIndex = other.lineWidthIndex;
        }


        /// <summary>
        /// 曲线名称
        /// </summary>
        public string sLabelContent
        {
            get
            {
                return _sLabelContent;
            }
            set
            {
                if (_sLabelContent != value)
                {
                    _sLabelContent = value;
                    this.OnPropertyChanged("sLabelContent");
                }
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        public Color clrValue
        {
            get
            {
                return _clr;
            }
            set
            {
                if (_clr != value)
                {
                    _clr = value;
                    this.OnPropertyChanged("clrValue");
                }
            }
        }

        /// <summary>
        /// 线型选择索引
        /// </summary>
        public int lineStyleIndex
        {
            get
            {
                return _styleIndex;
            }
            set
            {
                if (_styleIndex != value)
                {
                    _styleIndex = value;
                    this.OnPropertyChanged("lineStyleIndex");
                }
            }
        }

        /// <summary>
        /// 线宽选择索引
        /// </summary>
        public int lineWidthIndex
        {
            get
            {
                return _widthIndex;
            }
            set
            {
                if (_widthIndex != value)
                {
                    _widthIndex = value;
                    this.OnPropertyChanged("lineWidthIndex");
                }
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Property names are passed as string literals, so renaming a property means updating its
        /// string as well, or bindings stop refreshing.
        /// </summary>
        private void OnPropertyChanged(string PropertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        #endregion

        /// <summary>
        /// Defaults: both indices start at 0, the label is an empty string and the colour is black,
        /// so a new item is usable without calling Copy.
        /// </summary>
        private int _styleIndex;
        private int _widthIndex;
        private string _sLabelContent = "";
        private Color _clr = Colors.Black;
    }
}
