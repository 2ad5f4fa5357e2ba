using System.Windows;

namespace CALVOZO
{
    /// <summary>
    /// 依赖属性元数据: Options 含 SampleOption 时, 属性改变后由控件自行重绘
    /// </summary>
    public class SampleMetadata : PropertyMetadata
    {
        public SampleMetadata(object defaultValue, SampleMetadataOptions options)
            : base(defaultValue)
        {
            Options = options;
        }

        public SampleMetadataOptions Options { get; private set; }
    }
}
