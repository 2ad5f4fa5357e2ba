using Aspose.Words.Drawing;
using Aspose.Words;
using System.Drawing;
using Aspose.Words.Saving;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
namespace CALVOZO
{
    public class AsposeHelper
    {
        /// <summary>
        /// The argument is passed straight to ImageSaveOptions, so any SaveFormat works.
        /// At 300 dpi an A4 page renders at about 2480 x 3508 pixels. JpegQuality has an
        /// effect only for JPEG output.
        /// </summary>
        public static ImageSaveOptions GetImageSaveOption(SaveFormat saveFormat)
        {
            ImageSaveOptions imageOptions = new ImageSaveOptions(saveFormat);

            imageOptions.Resolution = 300;

            //设置图片存储的format
            imageOptions.PixelFormat = ImagePixelFormat.Format32BppRgb;

            //在质量和文件大小中提取一个平衡点。
            imageOptions.JpegQuality = 80;

            GraphicsQualityOptions graphicsQualityOptions = new GraphicsQualityOptions
            {
                SmoothingMode = SmoothingMode.AntiAlias,
                TextRenderingHint = TextRenderingHint.AntiAliasGridFit,
                CompositingMode = CompositingMode.SourceOver,
                CompositingQuality = CompositingQuality.AssumeLinear,
                InterpolationMode = InterpolationMode.High,
                StringFormat = StringFormat.GenericTypographic,
            };
            imageOptions.GraphicsQualityOptions = graphicsQualityOptions;

            return imageOptions;
        }
    }
}
