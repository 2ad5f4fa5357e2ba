/*
 * Draws one waveform per test point in stacked rows with point numbers in a left margin, rendered
 * with GDI+ into a WriteableBitmap that OnRender stretches over the control. Changes to size or to
 * IsReDraw queue RefreshStaff on the dispatcher. RefreshStaff loads the current part's points from
 * App state, copies the actual size, rebuilds the bitmap and sets IsReDraw back to false. Mouse
 * movement turns the x position into a sample index and pushes it to the main window's single wave
 * curve, redrawing both. For export, the public SetValue overload fixes size, margins and data,
 * and is followed by DrawExportBitmap or DrawExportVectorgraph, which lay points out in columns
 * under a time axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
using DashStyle = System.Drawing.Drawing2D.DashStyle;
namespace CALVOZO
{
    /// <summary>
    /// 全波列图：每个测点一条波形，自上而下依次排列，左侧留白显示测点编号。
    /// Drawn with GDI+ into the back buffer of a WriteableBitmap, which OnRender paints, the same
    /// way as SingleWaveCurve.
    /// </summary>
    public class TrainWavesCurve : FrameworkElement
    {
        #region 变量
        /// <summary>
        /// Registered with SampleMetadata carrying SampleOption, so setting IsReDraw to true makes
        /// OnPropertyChanged queue a RefreshStaff.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
            DependencyProperty.Register("IsReDraw", typeof(bool),
                typeof(TrainWavesCurve),
                new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// 标记样式发生变化
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// Drawing size: copied from ActualWidth and ActualHeight in RefreshStaff for the view, or
        /// set directly by the export SetValue.
        /// </summary>
        private double _DactualWidth;
        private double _DactualHeight;
        /// <summary>
        /// The last bitmap that was built; OnRender draws nothing until one exists.
        /// </summary>
        private WriteableBitmap _waveBitmap;
        /// <summary>
        /// 每条波形所占的高度(界面)
        /// </summary>
        private float _fCellHeight = 25f;
        /// <summary>
        /// Left margin holding the point numbers. In the view the plot area right of it is as wide
        /// as SingleWaveCurve (AdjuseMainDisplaySize), so both share one horizontal scale.
        /// </summary>
        private int _Int32LeftMargin = 50;
        /// <summary>
        /// Both margins are zero in the view, so no time axis is drawn and the columns span the
        /// full width.
        /// </summary>
        private int _Int32RightMargin = 0;
        private int _Int32BottomMargin = 0;
        /// <summary>
        /// The view leaves 28 pixels on top, the same extra height CHXWavePara gives the control
        /// (28 + CellHeight × count).
        /// </summary>
        private int _Int32UpMargin = 28;
        /// <summary>
        /// 与单波形同步的光标索引，小于等于0时不绘制
        /// </summary>
        public int SynchronizationCurIndex = 0;
        /// <summary>
        /// Sample spacing used for the export time axis (span = length × interval). The length also
        /// sets the horizontal scale of every trace and of the cursor.
        /// </summary>
        private float _FSampleInterval = 1;
        private int _I32SamplingLength = 1024;
        /// <summary>
        /// Time of sample 0 on the export time axis: the first useful point's delay minus the
        /// part's onset correction, as DividingRule computes it.
        /// </summary>
        private float _fChannelDelay;
        /// <summary>
        /// Amplitude magnification. The view takes it from App state; export resets it to 1.
        /// </summary>
        private float _fmagnify = 1f;
        /// <summary>
        /// 振幅变化比例：最大振幅占半格高度的比例
        /// </summary>
        private readonly float ZOOM = 0.66f;
        /// <summary>
        /// ParaIndex of the selected point, whose number is drawn highlighted; -1 for exports.
        /// </summary>
        private int _iSelectTestPoint = -1;
        /// <summary>
        /// Export layout: columns of App.TRAINWAVESMAXLINES rows fitted to the given size, with a
        /// time axis in the bottom margin. The view is one column of CellHeight rows.
        /// </summary>
        private bool _bIsForExport;
        /// <summary>
        /// Points in drawing order; entries may be null, and then only a zero line and a default
        /// number are drawn.
        /// </summary>
        private List<TestPoint> _lstTestPoint = new List<TestPoint>();
        /// <summary>
        /// Colours of the first-arrival marker, the synchronised cursor and the selected point's
        /// number.
        /// </summary>
        private readonly Color m_VoiceTimeColor = Color.FromArgb(255, 0, 0);
        private readonly Color m_MouseVerticalColor = Color.FromArgb(255, 165, 26);
        private readonly Color m_SelectTextColor = Color.FromArgb(0, 0, 255);
        private readonly string SFONTFAMILY = "微软雅黑";
        #endregion
        #region 属性
        /// <summary>
        /// Nothing is drawn until the first size change or IsReDraw change queues a refresh.
        /// </summary>
        public TrainWavesCurve()
        {
        }

        public bool IsReDraw
        {
            get { return (bool)GetValue(IsReDrawProperty); }
            set { this.SetValue(IsReDrawProperty, value); }
        }
        /// <summary>
        /// 每条波形的高度(25 × 2^n)
        /// </summary>
        public float CellHeight
        {
            get { return _fCellHeight; }
            set { _fCellHeight = value; }
        }
        /// <summary>
        /// 左侧测点编号区宽度
        /// </summary>
        public int Int32LeftMargin
        {
            get { return _Int32LeftMargin; }
        }
        #endregion
        #region 事件处理
        /// <summary>
        /// A size change always queues RefreshStaff and marks the state dirty. For a SampleOption
        /// property, the dirty flag makes several changes before the dispatcher runs share a single
        /// refresh.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue)
                return;
            string propertyName = e.Property.Name;
            if (string.Compare(propertyName, "ActualHeight") == 0
                || string.Compare(propertyName, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                // Work is posted rather than done inline, so redrawing happens after the layout
                // pass has finished updating both dimensions.
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }
            // RefreshStaff sets IsReDraw back to false; that change must not queue another redraw.
            if (string.Compare(propertyName, "IsReDraw") == 0 && !IsReDraw)
                return;
            SampleMetadata wm = e.Property.GetMetadata(typeof(TrainWavesCurve)) as SampleMetadata;
            if (wm != null && wm.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                if (!_bsampleStatusDirty)
                {
                    _bsampleStatusDirty = true;
                    this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                }
            }
        }

        /// <summary>
        /// The bitmap is stretched to the stored size, not the current ActualWidth. Aliased edge
        /// mode keeps one-pixel lines from blurring.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_waveBitmap != null)
            {
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
                drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _DactualWidth, _DactualHeight));
            }
        }

        /// <summary>
        /// 鼠标移动：光标索引同步到单波形
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            MainWindow mianWindow = Application.Current.MainWindow as MainWindow;
            // Example: a width of 550 with a left margin of 50 gives a plot width of 500. The
            // mouse at X = 300 gives x = 250, and with 1024 samples the index is 250 × 1024 / 500
            // = 512.
            double plotWidth = _DactualWidth - _Int32LeftMargin - _Int32RightMargin;
            double x = e.GetPosition(this).X - _Int32LeftMargin;
            // No sync happens in export layout, without a main window, with no open file, or when
            // the pointer is over the number margin or past the plot.
            if (_bIsForExport || mianWindow == null || !App.CAppFile.IsOpen
                || plotWidth < 1 || x < 0 || x >= plotWidth)
            {
                return;
            }
            // The reverse of SingleWaveCurve.OnPreviewMouseMove: the index under the mouse is
            // drawn here and pushed to the single wave as its synchronised cursor.
            SynchronizationCurIndex = (int)(x * _I32SamplingLength / plotWidth);
            mianWindow.curveStaff.singleWaveCurve.SynchronizationCurIndex = SynchronizationCurIndex;
            mianWindow.curveStaff.singleWaveCurve.IsReDraw = true;
            this.IsReDraw = true;
        }
        #endregion
        #region 自定义函数
        /// <summary>
        /// The dirty flag is cleared first, so changes arriving during the redraw can queue
        /// another. The size is read after SetValue, InvalidateVisual makes OnRender paint the new
        /// bitmap, and resetting IsReDraw last makes the next assignment of true count as a change
        /// again.
        /// </summary>
        private void RefreshStaff()
        {
            _bsampleStatusDirty = false;
            SetValue();
            _DactualHeight = this.ActualHeight;
            _DactualWidth = this.ActualWidth;
            DrawWave();
            this.InvalidateVisual();
            IsReDraw = false;
        }

        /// <summary>
        /// 界面：取当前部件的全部测点
        /// </summary>
        private void SetValue()
        {
            // Always starts from view layout with no selection and an empty list, so with no open
            // file the refresh draws a blank white area.
            _bIsForExport = false;
            _iSelectTestPoint = -1;
            _lstTestPoint.Clear();
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            // Uses the currently selected part's file mode and component part; null asks SetData
            // for all of the part's points.
            SetData(App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart],
                App.CHXWaveParaMsg.CurrentComponentPart, null);
            _iSelectTestPoint = App.CHXWaveParaMsg.Int32CurrentSelectTestPoint;
            _fmagnify = App.CHXWaveParaMsg.Fmagnify;
        }

        /// <summary>
        /// Appends to _lstTestPoint, so callers clear it first. The time origin comes from the
        /// first useful point; with none it is 0.
        /// </summary>
        private void SetData(CAppFileMode cAppFileMode, ComponentPart componentPart, List<TestPoint> lstTestPoint)
        {
            _FSampleInterval = cAppFileMode.SamplingInterval;//采样间隔时间
            _I32SamplingLength = cAppFileMode.SamplingLength;//采样长度
            // null means every point of the part, in table order.
            _lstTestPoint.AddRange(lstTestPoint ?? componentPart.CTestArea.lstTestpointData);
            TestPoint first = _lstTestPoint.Find(tp => tp != null && tp.IsUseful);
            _fChannelDelay = first == null ? 0 : first.Delay - componentPart.FVoiceTimeCorrection;
        }

        private void DrawWave()
        {
            WriteableBitmap bitmap = CreateBitmap();
            // Too small a size keeps the previous bitmap, as in the sibling curves.
            if (bitmap != null)
            {
                _waveBitmap = bitmap;
            }
        }

        private WriteableBitmap CreateBitmap()
        {
            // A bitmap needs at least 4 pixels of width and 2 of height; smaller sizes return
            // null.
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)//小于3时，绘制过程会报错
            {
                return null;
            }
            int w = (int)_DactualWidth;
            int h = (int)_DactualHeight;
            // DrawImageTool can also return null, which leaves the previous bitmap in place.
            WriteableBitmap writeableBitmap = DrawImageTool.CreateWriteableBitmap(w, h, 96, 96);
            if (writeableBitmap == null)
            {
                return null;
            }
            // The back buffer is locked while GDI+ writes straight into its memory through a
            // Bitmap sharing its stride and pointer. AddDirtyRect before Unlock makes WPF pick up
            // the whole area.
            writeableBitmap.Lock();
            // The 24bpp GDI+ format matches the Bgr24 bitmap DrawImageTool creates.
            using (Bitmap bitmap = new Bitmap(w, h, writeableBitmap.BackBufferStride,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb, writeableBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(bitmap))
                {
                    backBufferGraphics.Clear(Color.White);
                    DrawTrainWaves(backBufferGraphics);
                    backBufferGraphics.Flush();
                }
            }
            writeableBitmap.AddDirtyRect(new Int32Rect(0, 0, w, h));
            writeableBitmap.Unlock();
            return writeableBitmap;
        }

        /// <summary>
        /// 绘制全波列：测点编号、Y轴、零线、波形、首波位置、同步光标，导出时另有时间轴
        /// </summary>
        private void DrawTrainWaves(Graphics g)
        {
            SystemSetData setData = App.CSystemSetData ?? new SystemSetData();
            // Smoothing follows the user's setting; HighSpeed is the fallback when it is off.
            g.SmoothingMode = setData.Int32AllowSmoothWaveform ? App.MSMOOTHINGMODE : SmoothingMode.HighSpeed;
            g.CompositingQuality = App.MCOMPOSITINGQUALITY;
            g.InterpolationMode = App.MINTERPOLATIONMODE;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            int count = _lstTestPoint.Count;
            int rows = count;
            int columns = 1;
            float cellHeight = _fCellHeight;
            // View layout keeps one column with one row per point at CellHeight, so the control's
            // height must fit all rows.
            if (_bIsForExport)
            {
                // Example: 45 points and 30 lines give two columns, the second holding 15.
                rows = Math.Max(1, App.TRAINWAVESMAXLINES);
                columns = Math.Max(1, (count + rows - 1) / rows);
                // Export row height comes from the available height: 800 pixels minus 28 on top
                // and 30 below, over 30 rows, is about 24.7 pixels.
                cellHeight = (float)(_DactualHeight - _Int32UpMargin - _Int32BottomMargin) / rows;
            }
            // Example: a width of 1000, no right margin and two columns give a column width of 500
            // and, after a 50-pixel margin, a plot width of 450.
            float columnWidth = (float)(_DactualWidth - _Int32RightMargin) / columns;
            float plotWidth = columnWidth - _Int32LeftMargin;
            // If the rows or the plot would be under one or two pixels, only the white background
            // remains.
            if (cellHeight < 1 || plotWidth < 2)
            {
                return;
            }

            using (Pen wavePen = CreatePen(setData.WaveColor, setData.Int32WaveLineStyle, setData.Int32WaveLineThickness))
            using (Pen xPen = CreatePen(setData.XColor, setData.Int32XLineStyle, setData.Int32XLineThickness))
            using (Pen yPen = CreatePen(setData.YColor, setData.Int32YLineStyle, setData.Int32YLineThickness))
            using (Pen zeroPen = CreatePen(setData.ZeroColor, setData.Int32ZeroLineStyle, setData.Int32ZeroLineThickness))
            using (Pen timePen = new Pen(m_VoiceTimeColor, 2.0f))
            using (SolidBrush textBrush = new SolidBrush(Color.Black))
            using (SolidBrush selectBrush = new SolidBrush(m_SelectTextColor))
            using (StringFormat centerFormat = new StringFormat(StringFormatFlags.NoWrap))
            {
                centerFormat.Alignment = StringAlignment.Center;
                centerFormat.LineAlignment = StringAlignment.Center;
                float plotHeight = rows * cellHeight;
                for (int col = 0; col < columns; col++)
                {
                    RectangleF plot = new RectangleF(col * columnWidth + _Int32LeftMargin, _Int32UpMargin, plotWidth, plotHeight);
                    // Each column gets its own Y axis line, and in export its own time axis
                    // underneath.
                    g.DrawLine(yPen, plot.X, plot.Y, plot.X, plot.Bottom);
                    if (_Int32BottomMargin > 0)
                    {
                        DrawTimeAxis(g, xPen, textBrush, centerFormat, plot);
                    }
                }

                // One font for all numbers, fitted to the longest one and at most 10 points.
                Font labelFont = null;
                // Starting with "00" sizes the font for at least two characters, so one-digit
                // numbers do not get a larger font.
                string longest = "00";
                for (int k = 0; k < count; k++)
                {
                    string s = GetLabel(k);
                    if (s.Length > longest.Length)
                        longest = s;
                }
                System.Drawing.Rectangle labelSize = new System.Drawing.Rectangle(0, 0, _Int32LeftMargin - 4, (int)Math.Min(cellHeight, 30));
                // If the margin is too small for text, labelFont stays null and numbers are
                // skipped while traces are still drawn.
                if (labelSize.Width >= 8 && labelSize.Height >= 6)
                {
                    labelFont = new Font(SFONTFAMILY, ShareElement.GetSuitableFontSize(g, SFONTFAMILY, longest, labelSize, 10f));
                }

                for (int k = 0; k < count; k++)
                {
                    TestPoint tp = _lstTestPoint[k];
                    // Point k goes to column k / rows and row k % rows; in the view rows equals
                    // count, so every point is in column 0.
                    float left = (k / rows) * columnWidth + _Int32LeftMargin;
                    float top = _Int32UpMargin + (k % rows) * cellHeight;
                    if (labelFont != null)
                    {
                        // The highlighted number is matched by ParaIndex, not by list position; -1
                        // in export matches nothing.
                        bool bSelect = tp != null && tp.ParaIndex == _iSelectTestPoint;
                        g.DrawString(GetLabel(k), labelFont, bSelect ? selectBrush : textBrush,
                            new RectangleF(left - _Int32LeftMargin, top, _Int32LeftMargin, cellHeight), centerFormat);
                    }
                    DrawTrace(g, wavePen, zeroPen, timePen, tp, new RectangleF(left, top, plotWidth, cellHeight));
                }
                if (labelFont != null)
                {
                    labelFont.Dispose();
                }

                // The cursor mirrored from SingleWaveCurve; like there, an index of 0 draws none.
                if (!_bIsForExport && SynchronizationCurIndex > 0 && SynchronizationCurIndex < _I32SamplingLength)
                {
                    using (Pen cursorPen = new Pen(m_MouseVerticalColor, 1))
                    {
                        float x = _Int32LeftMargin + GetXByCurIndex(SynchronizationCurIndex, plotWidth);
                        g.DrawLine(cursorPen, x, _Int32UpMargin, x, _Int32UpMargin + plotHeight);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制一个测点：零线、波形(按本测点最大振幅缩放，限制在格内)、首波位置
        /// </summary>
        private void DrawTrace(Graphics g, Pen wavePen, Pen zeroPen, Pen timePen, TestPoint tp, RectangleF cell)
        {
            // The zero line is drawn even for null or unused points, so every row shows its
            // baseline.
            float mid = cell.Y + cell.Height / 2;
            g.DrawLine(zeroPen, cell.X, mid, cell.Right, mid);
            if (tp == null || !tp.IsUseful || tp.LAnaParamData == null)
            {
                return;
            }
            AnaParamData[] data = tp.LAnaParamData;
            // Only samples present in both the data and the sampling length are drawn.
            int n = Math.Min(_I32SamplingLength, data.Length);
            if (n < 2)
            {
                return;
            }
            // Each trace is scaled to its own peak like the single wave, so it reads as a
            // miniature of it. Fmagnify divides the range the same way.
            float fmax = 0;
            for (int i = 0; i < n; i++)
            {
                fmax = Math.Max(fmax, Math.Abs(data[i].Famplitude));
            }
            // The peak ends up at ZOOM × magnification of the half-cell height. For a 25-pixel
            // cell, a peak of 200 and magnify 1: fmax ≈ 303, radioY ≈ 0.041, peak offset 8.25
            // pixels. With magnify 2 the offset is 16.5, clamped to 12.5.
            fmax = fmax / ZOOM / _fmagnify;
            // An all-zero trace, or a zero magnification giving infinity, skips the waveform, but
            // the first-arrival marker is still drawn.
            if (fmax > 0 && !float.IsInfinity(fmax) && !float.IsNaN(fmax))
            {
                float radioY = cell.Height / 2 / fmax;
                PointF[] points = new PointF[n];
                for (int i = 0; i < n; i++)
                {
                    float y = mid - data[i].Famplitude * radioY;
                    // Points are clamped to their cell, so large magnification flattens peaks
                    // instead of overlapping neighbouring rows.
                    y = Math.Max(cell.Y, Math.Min(cell.Bottom, y));
                    points[i] = new PointF(cell.X + GetXByCurIndex(i, cell.Width), y);
                }
                g.DrawLines(wavePen, points);
            }
            // A negative or out-of-range first-arrival index draws no marker.
            int index = tp.FirstVoiceTimeIndex;
            if (index >= 0 && index < n)
            {
                float x = cell.X + GetXByCurIndex(index, cell.Width);
                g.DrawLine(timePen, x, cell.Y, x, cell.Bottom);
            }
        }

        /// <summary>
        /// 导出时在下方绘制时间轴(us)
        /// </summary>
        private void DrawTimeAxis(Graphics g, Pen xPen, SolidBrush textBrush, StringFormat format, RectangleF plot)
        {
            g.DrawLine(xPen, plot.X, plot.Bottom, plot.Right, plot.Bottom);
            // Example: 1024 samples at 0.5 give a span of 512 µs. Over a 450-pixel plot that is
            // about 0.88 pixels per µs, so 50 gives 44 pixels and 100 is the first step reaching
            // 50.
            float span = _I32SamplingLength * _FSampleInterval;
            if (span <= 0 || _Int32BottomMargin < 10)
            {
                return;
            }
            float pixelPerUs = plot.Width / span;
            // The smallest step that keeps labels at least 50 pixels apart.
            float[] steps = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000 };
            // If no step reaches 50 pixels, the largest, 10000, is used.
            float step = steps[steps.Length - 1];
            foreach (float s in steps)
            {
                if (s * pixelPerUs >= 50)
                {
                    step = s;
                    break;
                }
            }
            // A bottom margin under 10 returned above, so the label height here is at least 6
            // pixels.
            System.Drawing.Rectangle labelSize = new System.Drawing.Rectangle(0, 0, 50, _Int32BottomMargin - 4);
            using (Font font = new Font(SFONTFAMILY, ShareElement.GetSuitableFontSize(g, SFONTFAMILY, "0000(us)", labelSize, 9f)))
            {
                bool bUnit = true;
                // Ticks sit on whole multiples of the step within the time range. With a delay of
                // 30 and step 100, the first tick is t = 100, placed 70 µs into the plot.
                for (int i = (int)Math.Ceiling(_fChannelDelay / step); i * step <= _fChannelDelay + span; i++)
                {
                    float t = i * step;
                    float x = plot.X + (t - _fChannelDelay) * pixelPerUs;
                    g.DrawLine(xPen, x, plot.Bottom, x, plot.Bottom + 4);
                    // Like DividingRule, the first label carries the unit.
                    string text = t.ToString() + (bUnit ? "(us)" : "");
                    bUnit = false;
                    g.DrawString(text, font, textBrush, new RectangleF(x - 25, plot.Bottom + 4, 50, labelSize.Height), format);
                }
            }
        }

        private string GetLabel(int k)
        {
            TestPoint tp = _lstTestPoint[k];
            // A point with no number, or a null entry, is labelled with its 1-based position.
            return tp == null || string.IsNullOrEmpty(tp.TestPointNo) ? (k + 1).ToString() : tp.TestPointNo;
        }

        /// <summary>
        /// 索引转横坐标，与SingleWaveCurve.GetXByCurIndex相同的取整，保证光标对齐
        /// </summary>
        private float GetXByCurIndex(int CurIndex, float width)
        {
            double radioX = _I32SamplingLength > 0 ? width * 1.0 / _I32SamplingLength : 1;
            // With 1024 samples over 500 pixels, index 512 gives ceiling(250.0) = 250. Over 2048
            // pixels the ratio is 2, truncated, so index 3 gives 6.
            int X = radioX > 1 ? (int)(CurIndex * radioX) : (int)Math.Ceiling(CurIndex * radioX);
            return X < 0 ? 0 : X;
        }

        /// <summary>
        /// 由设置的颜色("#AARRGGBB")、线型序号(DashStyle顺序)、线宽序号(1.0、1.5 … 3.0 像素, 同打印设置的线宽列表)生成画笔
        /// </summary>
        private static Pen CreatePen(string color, int lineStyle, int lineThickness)
        {
            Color c = Color.Black;
            if (!string.IsNullOrEmpty(color))
            {
                try
                {
                    // The hex text is read as a 32-bit ARGB value; text that is not valid hex
                    // leaves the pen black.
                    c = Color.FromArgb(Convert.ToInt32(color.TrimStart('#'), 16));
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            // Thickness index 0 gives 1.0 pixel and index 4 gives 3.0. Style values outside Solid
            // to DashDotDot fall back to Solid.
            Pen pen = new Pen(c, 1 + Math.Max(0, lineThickness) * 0.5f);
            pen.DashStyle = lineStyle >= (int)DashStyle.Solid && lineStyle <= (int)DashStyle.DashDotDot
                ? (DashStyle)lineStyle : DashStyle.Solid;
            return pen;
        }
        #endregion
        #region 导出
        /// <summary>
        /// 导出设置：四个整数依次为左、右、下、上边距(同兄弟控件的SetValue)；lstTestPoint为null时取部件全部测点
        /// </summary>
        public void SetValue(double width, double height, int LeftMargin, int RightMargin,
            int BottomMargin, int UpMargin, CAppFileMode cAppFileMode, ComponentPart componentPart, List<TestPoint> lstTestPoint)
        {
            // Must be called before DrawExportBitmap or DrawExportVectorgraph, which draw from
            // these fields without reading the control's own size or App state.
            _DactualWidth = width;
            _DactualHeight = height;
            _Int32LeftMargin = LeftMargin;
            _Int32RightMargin = RightMargin;
            _Int32BottomMargin = BottomMargin;
            _Int32UpMargin = UpMargin;
            _bIsForExport = true;
            _iSelectTestPoint = -1;
            _fmagnify = 1f;
            // The list is cleared here because SetData only appends.
            _lstTestPoint.Clear();
            SetData(cAppFileMode, componentPart, lstTestPoint);
        }

        /// <summary>
        /// 导出Windows位图
        /// </summary>
        public bool DrawExportBitmap(ref WriteableBitmap _ExportBitmap)
        {
            // Returns false when the size is too small; the control's displayed bitmap is not
            // changed.
            _ExportBitmap = CreateBitmap();
            return _ExportBitmap != null;
        }

        /// <summary>
        /// Records the drawing into a metafile (EMF) at strPath, against the reference DC of a
        /// temporary bitmap, with a frame of the full pixel size.
        /// </summary>
        public bool DrawExportVectorgraph(string strPath)
        {
            // Uses the same minimum size as CreateBitmap, and returns false without creating a
            // file.
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)//小于3时，绘制过程会报错
            {
                return false;
            }
            int w = (int)_DactualWidth;
            int h = (int)_DactualHeight;
            using (Bitmap tempbitmap = new Bitmap(w, h))
            {
                using (Graphics backgraph = Graphics.FromImage(tempbitmap))
                {
                    // The bitmap's device context serves only as the reference device for the
                    // metafile. It is released after the metafile has been disposed.
                    IntPtr hdc = backgraph.GetHdc();
                    // The metafile is disposed here so the file is complete and closed before the
                    // caller reads it (CMyWord inserts it straight away).
                    using (Metafile metafile = new Metafile(strPath, hdc, new System.Drawing.Rectangle(0, 0, w, h), MetafileFrameUnit.Pixel))
                    {
                        using (Graphics vectorgraph = Graphics.FromImage(metafile))
                        {
                            DrawTrainWaves(vectorgraph);
                            vectorgraph.Flush();
                        }
                    }
                    backgraph.ReleaseHdc(hdc);
                }
            }
            return true;
        }
        #endregion
    }
}
