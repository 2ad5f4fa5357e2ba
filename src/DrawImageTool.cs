using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CALVOZO
{
    public static class DrawImageTool
    {
        /// <summary>
        /// 创建 24 位(Bgr24)位图, 调用方以 Format24bppRgb 包装其 BackBuffer 用 GDI+ 绘制
        /// </summary>
        public static WriteableBitmap CreateWriteableBitmap(int width, int height, double dpiX, double dpiY)
        {
            if (width <= 0 || height <= 0)
            {
                return null;
            }
            return new WriteableBitmap(width, height, dpiX, dpiY, PixelFormats.Bgr24, null);
        }
    }
}
