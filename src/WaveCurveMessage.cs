/*
 * A FrameworkElement that paints a one-row strip of wave readings with GDI+ into a cached
 * WriteableBitmap, and shows that bitmap in OnRender. Callers store values with SetWaveMsgValue
 * and SetTestPointSerialNum, then set IsReDraw to true. OnPropertyChanged then queues RefreshStaff
 * on the dispatcher, which records the element's size, rebuilds the bitmap through DrawWaveMsg and
 * DrawDisplayMsg, and invalidates the visual. Size changes queue the same rebuild. Storing values
 * alone does not repaint anything.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using System.Timers;
using System.Drawing;

namespace CALVOZO
{
    public class WaveCurveMessage : FrameworkElement
    {
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register("IsReDraw", typeof(bool), typeof(WaveCurveMessage), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// Set when a rebuild is queued and cleared when RefreshStaff starts; the SampleOption
        /// branch checks it so a second rebuild is not queued while one is still pending.
        /// </summary>
        private bool _bsampleStatusDirty;

        /// <summary>
        /// The size recorded in RefreshStaff. It sets both the bitmap's pixel size and the target
        /// rectangle in OnRender, so the image is drawn at the size it was built for.
        /// </summary>
        private double _FactualHeight;
        private double _FactualWidth;

        private System.Windows.Media.Imaging.WriteableBitmap _waveMsgBitmap;

        private readonly float FFONTSIZE = 10.0f;
        private readonly string SFONTFAMILY = "宋体";
        //前端待绘制的数据
        private float m_fTime;
        private float m_fA;
        private float m_fAmplitudeDB;
        private float m_fSpeed;
        private float m_fLen;
        private int m_I32G;

        private float m_fontSize = 8f;
        string m_TestPointSerialNum = "";

        public WaveCurveMessage()
        {
            // FindResource throws if the key is missing; this resource text is the label until
            // SetTestPointSerialNum replaces it.
            m_TestPointSerialNum =Application.Current.FindResource("DF_TestPointNo").ToString();
        }

        private void SetValue()
        {
            _FactualHeight = this.ActualHeight;
            _FactualWidth = this.ActualWidth;
        }

        public void SetTestPointSerialNum(string TestPointSerialNum)
        {
            m_TestPointSerialNum = TestPointSerialNum;
        }
        /// <summary>
        /// 设置波数据
        /// </summary>
        /// <param name="fTime"></param>
        /// <param name="fA"></param>
        /// <param name="fAmplitudeDB"></param>
        /// <param name="fSpeed"></param>
        /// <param name="fLen"></param>
        /// <param name="i32G"></param>
        public void SetWaveMsgValue(float fTime, float fA, float fAmplitudeDB, float fSpeed, float fLen,int i32G)
        {
            // Only stores the readings; a caller must set IsReDraw afterwards to see them.
            m_fTime = fTime;
            m_fA = fA;
            m_fAmplitudeDB = fAmplitudeDB;
            m_fSpeed = fSpeed;
            m_fLen = fLen;
            m_I32G = i32G;
        }

        /// <summary>
        /// 重绘数据
        /// </summary>
        public bool IsReDraw
        {
            get { return (bool)this.GetValue(IsReDrawProperty); }
            set { this.SetValue(IsReDrawProperty, value); }
        }
        /// <summary>
        /// 属性改变事件
        /// </summary>
        /// <param name="e"></param>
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
            // then invalidate the sample status.
            if (string.Compare(propertyName, "ActualHeight") == 0
                || string.Compare(propertyName, "ActualWidth") == 0)
            {
                // A size change marks the bitmap stale and queues a rebuild, then returns so the
                // SampleOption branch below cannot queue a second one.
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }

            if (string.Compare(propertyName, "IsReDraw") == 0 && IsReDraw)
            {
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                return;
            }

            // Invalidate the sample status if a flag of SampleOption was
            // defined for the changed property.
            SampleMetadata metadata = e.Property.GetMetadata(typeof(WaveCurveMessage)) as SampleMetadata;
            // Covers any change not handled above to a property whose metadata carries the
            // SampleOption flag; a rebuild is queued only if none is pending.
            if (metadata != null
                && metadata.Options.HasFlag(SampleMetadataOptions.SampleOption)
                && !_bsampleStatusDirty)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Until the first rebuild succeeds, nothing is drawn.
            if (_waveMsgBitmap != null)
            {

                this.SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
                drawingContext.DrawImage(_waveMsgBitmap, new Rect(0, 0, _FactualWidth, _FactualHeight));
            }
        }

        /// <summary>
        /// The order matters: the pending flag is cleared first, the size is recorded before
        /// drawing, InvalidateVisual makes OnRender show the new bitmap, and IsReDraw is reset last
        /// so a later request is seen as a change.
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            this.SetValue();
            DrawWaveMsg();
            this.InvalidateVisual();
            IsReDraw = false;
        }
        private void DrawWaveMsg()
        {
            // Skips drawing unless the truncated height is at least 2 and the width at least 4;
            // for example, a height of 1.5 gives (int)0.5 = 0 and is skipped. When skipped, the
            // previous bitmap stays in place.
            if (((int)(_FactualHeight - 1) < 1) || ((int)(_FactualWidth - 1)< 3))
            {
                return;
            }

            _waveMsgBitmap = null;
            // Sizes are truncated to whole pixels, and at 96 DPI one pixel equals one
            // device-independent unit.
            _waveMsgBitmap = DrawImageTool.CreateWriteableBitmap((int)_FactualWidth, (int)_FactualHeight, 96, 96);
            if (_waveMsgBitmap == null)
            {
                return;
            }
            int i32Width = (int)_FactualWidth;
            int i32Height = (int)_FactualHeight;
            // The GDI+ Bitmap below wraps the back buffer directly as 24-bit RGB with the WPF
            // stride, so it must be locked while drawing. AddDirtyRect and Unlock then publish the
            // pixels to WPF.
            _waveMsgBitmap.Lock();
            using (Bitmap m_bitmap = new Bitmap(i32Width, i32Height, _waveMsgBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveMsgBitmap.BackBuffer))
            {
                using (Graphics m_graphics = Graphics.FromImage(m_bitmap))
                {
                    m_graphics.SmoothingMode = App.MSMOOTHINGMODE;
                    m_graphics.CompositingQuality =App.MCOMPOSITINGQUALITY;
                    m_graphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    m_graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    //背景色
                    m_graphics.Clear(System.Drawing.Color.White);
                    // An X of -1 shifts the whole strip one pixel to the left.
                    Rectangle rectDisplayMsg = new Rectangle(-1, 0, i32Width, i32Height);

                    DrawDisplayMsg(m_graphics, rectDisplayMsg);
                    m_graphics.Flush();
                    m_graphics.Dispose();
                }
                _waveMsgBitmap.AddDirtyRect(new Int32Rect(0, 0, i32Width, i32Height));
                _waveMsgBitmap.Unlock();
            }
        }


        /// <summary>
        /// 当前显示信息
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="rectDisplayMsg"></param>
        private void DrawDisplayMsg(Graphics backBufferGraphics, System.Drawing.Rectangle rectDisplayMsg)
        {
            #region 绘制时间，电压值，振幅值，速度值，增益值
            // Centres the text both horizontally and vertically, on a single line.
            StringFormat StringFormatleftCenter = new StringFormat(StringFormatFlags.NoWrap)
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            // The strip is split into seven equal cells: cell 0 holds the serial number and cells
            // 1 to 6 hold the readings. For a width of 700, each cell is 100 wide.
            RectangleF rectfFirstMsgTime = new RectangleF((float)rectDisplayMsg.X,
                                                         (float)rectDisplayMsg.Y ,
                                                         rectDisplayMsg.Width / 7f,
                                                         (float)rectDisplayMsg.Height);
            // The font size is fitted once, to a sample speed string in the first cell, and reused
            // for every cell, so all labels share one size.
            string sTime = "V(Km/s):0.000";
            float FFONTSIZEBEST = ShareElement.GetSuitableFontSize(backBufferGraphics, SFONTFAMILY, sTime,
                                                                   new Rectangle((int)rectfFirstMsgTime.X,
                                                                                 (int)rectfFirstMsgTime.Y,
                                                                                 (int)rectfFirstMsgTime.Width,
                                                                                 (int)rectfFirstMsgTime.Height),
                                                                   m_fontSize);//设置字体大小

            //rectf第一个矩型
            RectangleF rectf_1 = new RectangleF(rectDisplayMsg.X + rectDisplayMsg.Width / 7f/4f,
                                            rectDisplayMsg.Y + rectDisplayMsg.Height / 10f,
                                            rectDisplayMsg.Width / 7f -rectDisplayMsg.Width / 7f / 4f,
                                            rectDisplayMsg.Height - rectDisplayMsg.Height / 5f);
            // The label box is inset inside cell 0. For a strip 700 by 50 it is x = -1 + 25 = 24,
            // y = 5, width 100 - 25 = 75 and height 50 - 10 = 40; it is filled blue and the serial
            // number is drawn centred in it.
            SolidBrush Brush_20 = new SolidBrush(System.Drawing.Color.FromArgb(126, 179, 219));
            backBufferGraphics.FillRectangle(Brush_20, rectf_1);
            backBufferGraphics.DrawString(m_TestPointSerialNum, new Font(SFONTFAMILY, FFONTSIZEBEST),
                                          new SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)), rectf_1, StringFormatleftCenter);

            // Cell i starts at X + Width/7·i; for i = 3 and a width of 700 that is -1 + 300 = 299.
            for (int i = 1; i < 7; i++)
            {
                RectangleF rectfMsgTime = new RectangleF(rectDisplayMsg.X + rectDisplayMsg.Width / 7f * i,
                                                         (float)rectDisplayMsg.Y,
                                                         rectDisplayMsg.Width / 7f,
                                                         (float)rectDisplayMsg.Height);

                string str = string.Empty;
                switch (i)
                {
                    case 1:
                        // Time, A and dB show two decimals, speed shows three, length is rounded
                        // to a whole number (12.6 shows as 13), and G is an integer. All use the
                        // current culture's decimal separator.
                        str = "T(us):" + m_fTime.ToString("f2");
                        break;
                    case 2:
                        str = "A(mv):" + m_fA.ToString("f2");
                        break;
                    case 3:
                        str ="A(dB):" + m_fAmplitudeDB.ToString("f2");
                        break;
                    case 4:
                        str ="V(Km/s):" + m_fSpeed.ToString("f3");
                        break;
                    case 5:
                        str ="L(mm):" + m_fLen.ToString("f0");
                        break;
                    case 6:
                        str = "G:" + m_I32G.ToString();
                        break;
                }
                // A new font and brush are created for each cell and released once it is drawn.
                using (Font font = new Font(SFONTFAMILY, FFONTSIZEBEST))
                using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)))
                {
                    backBufferGraphics.DrawString(str, font, brush, rectfMsgTime, StringFormatleftCenter);
                }
            }

            #endregion


        }

     
    }
}
