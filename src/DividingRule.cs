/*
 * Draws a horizontal time ruler into a WriteableBitmap with System.Drawing and paints it at the
 * element's size. A resize, or IsReDraw becoming true, queues RefreshStaff. RefreshStaff captures
 * the current size, reads the sampling interval, sampling length, channel delay and gain from
 * App.CHXWaveParaMsg, draws the axis into a new bitmap and invalidates the element so OnRender
 * paints it. The axis runs from the channel delay to _FmaxX, with a long labelled tick at each
 * multiple of 100 and a short tick at each other multiple of 20. SetValue(width, height) followed
 * by DrawExportBitmap draws the same ruler at a chosen size into a caller's bitmap.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;

namespace CALVOZO
{
    /// <summary>
    /// SetValue() fills the sampling and delay fields, and both DrawDividingRule and
    /// DrawExportBitmap draw from those fields and the stored size through DrawCoordinateAxis.
    /// </summary>
    public class DividingRule : FrameworkElement
    {
        #region # 定义变量 #

        /// <summary>
        /// 采样Bitmap
        /// </summary>
        private WriteableBitmap _DividingRuleBitmap;

        /// <summary>
        /// 采样状态是否需要刷新
        /// </summary>
        bool _bsampleStatusDirty;

        /// <summary>
        /// 采样高度
        /// </summary>
        private double _DactualHeight;

        /// <summary>
        /// 采样宽度
        /// </summary>
        private double _DactualWidth;

        /// <summary>
        /// 采样长度
        /// </summary>
        int _I32SamplingLength;

        /// <summary>
        /// 采样频率
        /// </summary>
        private float _FSampleInterval = 1;

        /// <summary>
        /// 通道延时时间
        /// </summary>
        private float _fChannelDelay;

        /// <summary>
        /// 通道增益
        /// </summary>
        int _Int32ChannelGain;

        /// <summary>
        /// 标尺长度
        /// </summary>
        double _LFpixelRadioX = 1;

        /// <summary>
        /// x轴最大值
        /// </summary>
        private float _FmaxX = 512;

        /// <summary>
        /// 坐标轴标尺长度
        /// </summary>
        int _Int32AxisScaleLength = 6;

        /// <summary>
        /// 坐标轴小标尺长度
        /// </summary>
        int _Int32SmallAxisScaleLength = 3;

        /// <summary>
        /// 重绘标志
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty = DependencyProperty.Register("IsReDraw", typeof(bool), typeof(DividingRule),
        new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// 默认字体大小
        /// </summary>
        private readonly float FFONTSIZE = 10.0f;

        /// <summary>
        /// 字体大小
        /// </summary>
        private float m_fontSize = 8.0f;

        #endregion # 定义变量 #

        #region # 属性 #

        /// <summary>
        /// Setting this to true queues RefreshStaff, which sets it back to false, so each later
        /// true assignment triggers exactly one redraw.
        /// </summary>
        public bool IsReDraw
        {
            get
            {
                return  (bool)GetValue(IsReDrawProperty);
            }
            set
            {
                this.SetValue(IsReDrawProperty, value);
            }
        }

        #endregion # 属性 #

        #region # 函数 #

        /// <summary>
        /// 建构方法
        /// </summary>
        public DividingRule()
        {
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.NewValue == e.OldValue)
            {
                return;
            }

            string propertyName = e.Property.Name;
            //如果显示大小变化了，刷新显示
            if (String.Compare(propertyName, "ActualHeight") == 0 || String.Compare(propertyName, "ActualWidth") == 0)
            {

                //强制刷新
                _bsampleStatusDirty = true;
                // The queued RefreshStaff reads ActualWidth and ActualHeight when it runs, not at
                // the moment of this notification.
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));

            }
            else if (String.Compare(propertyName, "IsReDraw") == 0)
            {

                if (IsReDraw)
                {
                    Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                }
            }
        }
        /// <summary>
        /// 绘制波形
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            //绘制波形位图
            if (_DividingRuleBitmap != null)
            {
                // EdgeMode.Aliased turns off anti-aliasing of edges for this element.
                SetValue(RenderOptions.EdgeModeProperty, EdgeMode.Aliased);
                // The bitmap is drawn from the top-left corner at the size captured when it was
                // built.
                drawingContext.DrawImage(_DividingRuleBitmap, new Rect(0, 0, _DactualWidth, _DactualHeight));
            }
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            // The size is captured before SetValue and drawing, so the new bitmap matches the
            // current layout. InvalidateVisual then makes OnRender paint that bitmap.
            _DactualHeight = this.ActualHeight;
            _DactualWidth = this.ActualWidth;
            SetValue();
            DrawDividingRule();
            this.InvalidateVisual();
            // Clearing the flag re-arms it. The change notification this causes sees false and
            // queues nothing.
            IsReDraw = false;
        }

        /// <summary>
        /// 设置值
        /// </summary>
        private void SetValue()
        {

            // With no file open, the fields keep their previous values (at first, interval 1 and
            // _FmaxX 512), and the ruler is drawn from those.
            if (!App.CAppFile.IsOpen)
                return;

            // Interval and length come from the file mode at index Int32CurrentSelectPart, which
            // must lie within LstCHXAppFileMode.
            _FSampleInterval = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingInterval;
            _I32SamplingLength = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingLength;

            // Without a usable test point, delay and gain fall back to 0, so the ruler starts at
            // 0.
            if (App.CHXWaveParaMsg.CurrentSelectTestPoint == null || !App.CHXWaveParaMsg.CurrentSelectTestPoint.IsUseful)
            {
                _fChannelDelay = 0;
                _Int32ChannelGain = 0;

			}
			else
			{
				// The axis start is the point's delay minus the part's FVoiceTimeCorrection. For
				// example, delay 30 and correction 10 give a start of 20.
				_fChannelDelay = App.CHXWaveParaMsg.CurrentSelectTestPoint.Delay - App.CHXWaveParaMsg.CurrentComponentPart.FVoiceTimeCorrection;
				_Int32ChannelGain = App.CHXWaveParaMsg.CurrentSelectTestPoint.Gain;
			}


            // A zero length leaves _FmaxX at its previous value. Otherwise the axis end is
            // interval × length + delay. For example, interval 0.5, length 1024 and delay 20 give
            // 532.
            if (_I32SamplingLength != 0)
            {
                _FmaxX = _FSampleInterval * (float)_I32SamplingLength + _fChannelDelay;
            }


        }
        /// <summary>
        /// 绘制坐标轴
        /// </summary>
        private void DrawDividingRule()
        {
            // After truncation, a width under 4 pixels or a height under 2 pixels skips drawing
            // and keeps the previous bitmap.
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)
                return;

            _DividingRuleBitmap = null;
            // A new bitmap is made on every redraw. Its pixel format has to match the 24bpp RGB
            // layout used to wrap its back buffer below.
            _DividingRuleBitmap = DrawImageTool.CreateWriteableBitmap((int)_DactualWidth, (int)_DactualHeight, 96, 96);

            if (_DividingRuleBitmap == null)
            {
                return;
            }

            int nWidth = (int)_DactualWidth;
            int nHeight = (int)_DactualHeight;

            // Lock keeps the back buffer in place while a System.Drawing Bitmap wraps it with the
            // same stride, so GDI+ draws straight into the WPF pixels.
            _DividingRuleBitmap.Lock();
            using (Bitmap backBuffer = new Bitmap(nWidth, nHeight, _DividingRuleBitmap.BackBufferStride,
                       System.Drawing.Imaging.PixelFormat.Format24bppRgb, _DividingRuleBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(backBuffer))
                {
                    backBufferGraphics.SmoothingMode = App.MSMOOTHINGMODE;

                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;

                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;

                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                    backBufferGraphics.Clear(Color.White);

                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, nWidth, nHeight);
                    Pen pen = new Pen(Color.Black);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    pen.Width = 1.0f;

 
                    DrawCoordinateAxis(backBufferGraphics, pen, rect);
                    pen.Dispose();

                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }

                // Marking the whole area dirty before Unlock makes WPF pick up the changed pixels.
                _DividingRuleBitmap.AddDirtyRect(new Int32Rect(0, 0, nWidth, nHeight));
                _DividingRuleBitmap.Unlock();

            }
        }

        private void DrawCoordinateAxis(Graphics backBufferGraphics, Pen pen, System.Drawing.Rectangle RectAxis)
        {

			// The baseline is on row height − 1, the last row inside the bitmap.
			backBufferGraphics.DrawLine(pen, new System.Drawing.Point(RectAxis.X, RectAxis.Y +RectAxis.Height-1),
                new System.Drawing.Point(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height - 1));


            int nMaxAxisScale = 100; //max显示刻度
            int nMinAxisScale = 20; //min显示刻度
            // This gives the pixels per 100 units: width × 100 / (maxX − delay). For example, a
            // width of 400 over a 0–512 span gives 400 × 100 / 512 = 78.125 pixels between
            // labelled ticks.
            float fAScaleHorizontalSpace = (float)RectAxis.Width * ((float)nMaxAxisScale / (_FmaxX - _fChannelDelay));

            StringFormat formatLeft = new StringFormat(StringFormatFlags.NoWrap);
            formatLeft.LineAlignment = StringAlignment.Near;
            formatLeft.Alignment = StringAlignment.Near;

            StringFormat formatcenter = new StringFormat(StringFormatFlags.NoWrap);
            formatcenter.LineAlignment = StringAlignment.Center;
            formatcenter.Alignment = StringAlignment.Center;
            float i;
            bool bUnitDrawn = false;
            // Origin tick: a zero delay always gets a long tick labelled "0(us)". A nonzero delay
            // gets a tick only if it is a multiple of 20, and the tick is long and labelled only
            // if the delay is a multiple of 100.
            if (_fChannelDelay == 0)
            {
                //绘制0位置的标尺
                backBufferGraphics.DrawLine(pen, new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height),
                    new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength));
                // The label box is 30×18, starts 2 pixels left of the axis and sits above the tick
                // top.
                RectangleF rf = new RectangleF(RectAxis.X - 2, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength - 12, 30, 18);

                // The size GetSuitableFontSize returns for this box only ever lowers m_fontSize,
                // never raises it, and every later label uses that size.
                float fSuitableSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", _fChannelDelay.ToString() + "(us)",
                                                                       new System.Drawing.Rectangle((int)rf.X, (int)rf.Y, (int)rf.Width, (int)rf.Height), FFONTSIZE);

                if (fSuitableSize < this.m_fontSize)
                {
                    this.m_fontSize = fSuitableSize;
                }
				backBufferGraphics.DrawString(_fChannelDelay.ToString() + "(us)", new Font("微软雅黑", this.m_fontSize), new SolidBrush(Color.Black), rf, formatLeft);
				bUnitDrawn = true;
            }
            else
            {

                if (_fChannelDelay % nMinAxisScale == 0)
                {
                    if (_fChannelDelay % nMaxAxisScale == 0)
                    {
                        backBufferGraphics.DrawLine(pen, new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height),
                            new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength));
                        // Box top is bottom − tick − 12 and its height is 12, so the text ends
                        // exactly at the top of the tick.
                        RectangleF rf = new RectangleF(RectAxis.X - 2, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength - 12, 30, 12);
                        string message = _fChannelDelay.ToString();

                        // bUnitDrawn is still false in this branch, so the origin label always carries
                        // the unit.
                        if (bUnitDrawn==false)
                        {
							rf = new RectangleF(RectAxis.X - 2, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength - 12, 40, 12);
							message = _fChannelDelay.ToString() + "(us)";
							bUnitDrawn = true;
                        }
						backBufferGraphics.DrawString(message, new Font("微软雅黑", this.m_fontSize), new SolidBrush(Color.Black), rf, formatLeft);

                    }
                    else
                    {
                        backBufferGraphics.DrawLine(pen, new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height),
                            new PointF(RectAxis.X, RectAxis.Y + RectAxis.Height - _Int32SmallAxisScaleLength));
                    }
                }
            }
            // Steps one unit at a time over the whole numbers past the delay, so a delay with a
            // fraction still meets the multiples of 20. Every 100 gets a long tick with a label,
            // and every other multiple of 20 a short one.
            for (i = (float)Math.Floor(_fChannelDelay) + 1; i <= _FmaxX; i++)
            {
                // For whole-number i, float % is exact. For example, i = 140 gives 140 % 20 == 0
                // and 140 % 100 == 40, so it gets a short tick.
                if (i % nMinAxisScale == 0)
                {
                    if (i % nMaxAxisScale == 0)
                    {
                        // x is the distance from the delay, scaled by fAScaleHorizontalSpace per
                        // 100 units. With delay 0 and 78.125 pixels per 100, i = 200 lands at x =
                        // 156.25.
                        float x = (float)RectAxis.X + (float)(i - _fChannelDelay) / nMaxAxisScale * fAScaleHorizontalSpace;
                        backBufferGraphics.DrawLine(pen, new PointF(x, RectAxis.Y + RectAxis.Height),
                            new PointF(x, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength));
                        // The 30-pixel box spans 15 pixels on each side of the tick, and
                        // formatcenter centres the label in it.
                        RectangleF rf = new RectangleF(x - 15, RectAxis.Y + RectAxis.Height - _Int32AxisScaleLength - 12, 30, 12);
                        using (Font font = new Font("微软雅黑", this.m_fontSize))
                        using (SolidBrush brush = new SolidBrush(Color.Black))
                        {
                            // Labels here show the bare number, such as "200". Only the origin
                            // label carries "(us)".
                            backBufferGraphics.DrawString(i.ToString(), font, brush, rf, formatcenter);
                        }

                    }
                    else
                    {
                        float x = (float)RectAxis.X + (float)(i - _fChannelDelay) / nMaxAxisScale * fAScaleHorizontalSpace;
                        backBufferGraphics.DrawLine(pen, new PointF(x, RectAxis.Y + RectAxis.Height),
                            new PointF(x, RectAxis.Y + RectAxis.Height - _Int32SmallAxisScaleLength));
                    }
                }
            }
             
        }

        /// <summary>
        /// 设置显示尺寸
        /// </summary>
        public void SetValue(double width, double height)
        {
            // The file values are read first and the stored size is then overridden, so
            // DrawExportBitmap draws at this size rather than the control's. Nothing is redrawn on
            // screen.
            SetValue();
            _DactualHeight = height;
            _DactualWidth = width;
        }
        /// <summary>
        /// 绘制导出波形bitmap
        /// </summary>
        /// <param name="_ExportBitmap"></param>
        /// <returns></returns>
        public bool DrawExportBitmap(ref WriteableBitmap _ExportBitmap)
        {

            // Uses the same size limits as DrawDividingRule. A return of false means nothing was
            // drawn.
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)
                return false;

            _ExportBitmap = null;
            // Through ref, the new bitmap replaces the caller's. If creation returns null, the
            // caller's variable is left null and false is returned.
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_DactualWidth, (int)_DactualHeight, 96, 96);

            if (_ExportBitmap == null)
            {
                return false;
            }

            int nWidth = (int)_DactualWidth;
            int nHeight = (int)_DactualHeight;

            _ExportBitmap.Lock();
            using (Bitmap backBuffer = new Bitmap(nWidth, nHeight, _ExportBitmap.BackBufferStride,
                                                    System.Drawing.Imaging.PixelFormat.Format24bppRgb, _ExportBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(backBuffer))
                {
                    backBufferGraphics.SmoothingMode = App.MSMOOTHINGMODE;

                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;

                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;

                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    backBufferGraphics.Clear(Color.White);

                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, nWidth, nHeight);
                    Pen pen = new Pen(Color.Black);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    pen.Width = 1.0f;

                    DrawCoordinateAxis(backBufferGraphics, pen, rect);
                    pen.Dispose();


                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }

                _ExportBitmap.AddDirtyRect(new Int32Rect(0, 0, nWidth, nHeight));
                _ExportBitmap.Unlock();
                // true is returned only after the pixels are written, marked dirty and the bitmap
                // is unlocked.
                return true;
            }
        }
        #endregion # 函数 #
    }
}
