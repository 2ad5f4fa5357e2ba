/*
 * Renders a spectrum chart for a WPF element by drawing with GDI+ into an off-screen bitmap that
 * OnRender then paints. A change to IsReDraw or to the actual size queues RefreshStaff, which
 * reloads amplitudes from the App's current test point, passes them through CAlgorithm.Getspectrum
 * and redraws. Drawing always runs CalculateRadio first, because it fills the scale, unit and
 * divisor fields that the axis and wave steps read. The export methods repeat those steps on a
 * caller's bitmap or a metafile, using the stored width and height, so a SetValue overload that
 * sets them must run first.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
#endregion
namespace CALVOZO
{
    public class SpectrumWaveCurve : FrameworkElement
    {
        /// <summary>
        /// Registered with SampleMetadata carrying the SampleOption flag, so a change to IsReDraw
        /// passes the metadata check in OnPropertyChanged and queues a redraw; the default is
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
        DependencyProperty.Register("IsReDraw", typeof(bool), typeof(SpectrumWaveCurve), new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// Set when a refresh has been queued and cleared by RefreshStaff, so several property
        /// changes before the dispatcher runs produce one refresh.
        /// </summary>
        private bool _bsampleStatusDirty = false; //控件样式状态是否需要刷新

        //-------------------坐标系参数-------------------//
        private int _Int32LeftMargin = 30; //绘图区两侧的边距(包括左右两边)
        private int _Int32RightMargin = 30; //绘图区两侧的边距(包括左右两边)
        private int _Int32BottomMargin = 30; //绘图区下方的边距(包括底端)
        private int _Int32UpMargin = 5; //绘图区上方的边距(包括顶端)
        private int _Int32AxisScaleLength = 5; //坐标刻度的长度
        /// <summary>
        /// Drawing size used by every render and export path; RefreshStaff copies ActualHeight and
        /// ActualWidth here, and the SetValue overloads that take sizes set it directly.
        /// </summary>
        private double _DactualHeight;
        private double _DactualWidth;
        /// <summary>
        /// Off-screen result of DrawWave, painted by OnRender; it is replaced on every redraw.
        /// </summary>
        private WriteableBitmap _waveBitmap;

        //-------------------图形显示参数-------------------//
        private float[] FAYData; //y轴数据
        private float[] FAXData; //x轴数据(频域图)
        private int _Int32SampleNumber = 1024; //采样点数                                      
        private float _FSampleInterval = 1; //采样间隔 
        private int _Int32AxisArowLength = 0;
        /// <summary>
        /// Set in CalculateRadio to sample count times interval divided by 1000, for example 1024 ×
        /// 1 / 1000 = 1.024, or 40 when either input is zero.
        /// </summary>
        private float _FmaxX = 512; //x轴最大值
        /// <summary>
        /// Pixels per spectrum bin, so bin i is drawn at RectAxis.X plus i times this value.
        /// </summary>
        private double _LFpixelRadioX = 1; //x轴方向像素比
        /// <summary>
        /// Pixels per amplitude unit; zero tells DrawSpectrumWave to draw nothing.
        /// </summary>
        private double _LFpixelRadioY = 1; //y轴方向像素比
        private double _DFMouseMoveX;//鼠标在波形上的x坐标
        private double _DFMouseMoveY;//鼠标在波形上的y坐标
        /// <summary>
        /// The number of bins drawn is the sample count divided by twice this value, so 1024
        /// samples give 1024 / 16 = 64 bins.
        /// </summary>
        private int _Int32Pinhua = 8; //频谱细化系数
        private float _FDHeight;//频谱差值
        private float _FmaxY;
        private string _SpectrumUnit = "Hz";
        private AnaParamData[] arrayAnaParamData;
        private float m_fFmax;
        private float m_fF;
        private float m_fFA;
        private float m_fFDFre;
        private float m_fDLen;
        /// <summary>
        /// -1 means no fixed reference bin, which makes the frequency increment in CalSpectrumData
        /// zero.
        /// </summary>
        private int m_nFixSubScript = -1;
        private float _SpectrumMaxX;
        private float _SpectrumMaxY;
        private bool m_SpectrumisFirst = true;
        /// <summary>
        /// Divisor that matches the unit chosen by GetSpectrumUnit (1, 1000 or 1000000), used to
        /// scale the axis labels.
        /// </summary>
        private float fenmu;
        /// <summary>
        /// Exposes the drawing height so a caller can set it before an export.
        /// </summary>
        public double DactualHeight
        {
            get
            {
                return _DactualHeight;
            }
            set
            {
                _DactualHeight = value;
            }
        }

        public double DactualWidth
        {
            get
            {
                return _DactualWidth;
            }
            set
            {
                _DactualWidth = value;
            }
        }

        public bool IsReDraw
        {
            set => SetValue(IsReDrawProperty, value);
            get => (bool)GetValue(IsReDrawProperty);
        }

        /// <summary>
        /// Queues RefreshStaff for a size change or for any property whose SampleMetadata carries
        /// the SampleOption flag, and drops changes that set IsReDraw to false.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue) return;
            string strPropName = e.Property.Name;
            if (string.Compare(strPropName, "ActualHeight") == 0 || string.Compare(strPropName, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                //刷新风格
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
            }
            // RefreshStaff resets IsReDraw to false at its end; returning here keeps that reset
            // from queuing another refresh.
            if (string.Compare(strPropName, "IsReDraw") == 0)
            {
                if (IsReDraw == false) return;
            }
            SampleMetadata metadata = e.Property.GetMetadata(typeof(SpectrumWaveCurve)) as SampleMetadata;
            if (metadata != null && metadata.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                // Only the first change queues a refresh; later ones wait for the pending one,
                // which reads all current values.
                if (!_bsampleStatusDirty)
                {
                    _bsampleStatusDirty = true;
                    //刷新风格
                    Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff));
                }
            }
        }

        /// <summary>
        /// Only paints the bitmap prepared by DrawWave; nothing is drawn until the first refresh
        /// has produced one.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (_waveBitmap != null)
            {
                drawingContext.DrawImage(_waveBitmap, new Rect(0, 0, _DactualWidth, _DactualHeight));
            }
        }

        /// <summary>
        /// 刷新风格
        /// </summary>
        private void RefreshStaff()
        {
            // Clearing the flag first lets changes made during or after this refresh queue a new
            // one.
            _bsampleStatusDirty = false;
            // Order matters: data is loaded, the size is captured, the bitmap is drawn, and only
            // then is a new render requested so that OnRender sees the new bitmap.
            SetValue();
            _DactualHeight = this.ActualHeight;
            _DactualWidth = this.ActualWidth;
            DrawWave();
            this.InvalidateVisual();
            this.IsReDraw = false;//重置IsReDraw控件属性
        }

        /// <summary>
        /// 生成待显示的数据
        /// </summary>
        private void SetValue()
        {
            // Starts from no data so that a closed file or an unusable test point leaves FAYData
            // null and the chart empty.
            ClearValue();
            if (!App.CAppFile.IsOpen) return;
            _FSampleInterval = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingInterval;
            _Int32SampleNumber = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingLength;
            if (App.CHXWaveParaMsg.CurrentSelectTestPoint != null && App.CHXWaveParaMsg.CurrentSelectTestPoint.IsUseful == true)
            {
                arrayAnaParamData = App.CHXWaveParaMsg.CurrentSelectTestPoint.LAnaParamData;
                int nLen = arrayAnaParamData.Length;
                FAYData = new float[nLen];
                for (int i = 0; i < nLen; i++)
                {
                    FAYData[i] = arrayAnaParamData[i].Famplitude;
                }
                // FAYData is passed both as the input and by ref as the output, so after the call
                // it holds whatever the algorithm returns.
                CAlgorithm.Getspectrum(FAYData, nLen, ref FAYData, nLen);
            }
        }

        /// <summary>
        /// Returns 0 unless index is between 1 and the array length; otherwise it passes a scratch
        /// buffer of at least 256 floats to CAlgorithm.CalFrequence and returns its result.
        /// </summary>
        private float GetFrequence(int index, short[] ShortAYData, int _I32SamplingLength, float _FSampleInterval)
        {
            float ft = 0;
            if (index >= 1 && index <= ShortAYData.Length)
            {
                int Int32FreqStartPoint = 0;
                int Int32FreqEndPoint = -1;
                float[] AY = new float[Math.Max(_I32SamplingLength, 256)];
                float fValue = ShortAYData[index - 1];
                ft = CAlgorithm.CalFrequence(ShortAYData, _I32SamplingLength, _FSampleInterval, AY, Int32FreqStartPoint, Int32FreqEndPoint);
                AY = null;
            }
            return ft;
        }

        /// <summary>
        /// 清零
        /// </summary>
        private void ClearValue()
        {
            FAYData = null;
            // 20 is the fallback vertical range that CalculateRadio also uses when there is no
            // usable data.
            _FmaxY = 20;
        }

        /// <summary>
        /// 绘波形图
        /// </summary>
        private void DrawWave()
        {
            // Skips drawing unless the height is at least 2 and the width at least 4 pixels, after
            // truncation to integers.
            if (((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)) return;
            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap((int)_DactualWidth, (int)_DactualHeight, 96, 96);
            if (_waveBitmap == null) return;
            int RWidth = (int)_DactualWidth;
            int RHeight = (int)_DactualHeight;
            // The back buffer is only valid while the bitmap is locked, so all GDI+ drawing stays
            // between Lock and Unlock.
            _waveBitmap.Lock();
            // This GDI+ Bitmap wraps the WriteableBitmap's back buffer as 24-bit RGB, so every
            // draw call below writes straight into the image WPF will show.
            using (Bitmap img = new Bitmap(RWidth, RHeight, _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _waveBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(img))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;
                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    backBufferGraphics.Clear(Color.White);
                    Pen pen = new Pen(Color.FromArgb(100, 100, 100), 0.5f);
                    Rectangle RectAxis = new Rectangle(_Int32LeftMargin, _Int32UpMargin, RWidth - 3 - _Int32RightMargin - _Int32LeftMargin, RHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
                    CalculateRadio(RectAxis);
                    DrawSpectrumCoordinate(backBufferGraphics, pen, RectAxis);
                    DrawSpectrumWave(backBufferGraphics, pen, RectAxis);
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
            // Marks the whole bitmap as changed so WPF takes the new pixels on Unlock.
            _waveBitmap.AddDirtyRect(new Int32Rect(0, 0, RWidth, RHeight));
            _waveBitmap.Unlock();
        }

        /// <summary>
        /// Fills the shared scale fields from the data and the plot rectangle; the axis and wave
        /// drawers rely on them.
        /// </summary>
        private void CalculateRadio(Rectangle RectAxis)
        {
            if (CheckParaOK())
            {
                        _FmaxY = CAlgorithm.GetAbsMaxValue(FAYData, _Int32SampleNumber);

                        // A float.MaxValue result is treated like no data: it becomes 0 and then
                        // falls to the 20 default below.
                        if (_FmaxY == float.MaxValue)
                            _FmaxY = 0;
            }
            else
            {
                _FmaxY = (float)1E-9;
            }

            // With no usable data the range becomes 20 and the y scale becomes 0, which turns off
            // the wave drawing.
            if (_FmaxY <= 1E-9)
            {
                _FmaxY = 20.0f;
                _LFpixelRadioY = 0;
            }
            else
            {
                // With a peak of 131 and a plot height of 262 this gives 2 pixels per unit, so the
                // peak lands on the top edge and zero on the bottom edge.
                _LFpixelRadioY = ((double)RectAxis.Height) / ((double)( _FmaxY));

                 _FDHeight = RectAxis.Height / 2 - RectAxis.Height / 2;
            }

            if (_Int32SampleNumber != 0 && _FSampleInterval > 1E-9)
            {
                _FmaxX = _Int32SampleNumber * _FSampleInterval / 1000;
            }
            else
            {
                _FmaxX = 40;
            }

            //显示点刻度:(_Int32SampleNumber/(2*_Int32Pinhua))
            if (_Int32SampleNumber != 0)
            {
                // With a width of 337 and 1024 samples, 337 / 64 gives about 5.27 pixels per bin.
                _LFpixelRadioX = RectAxis.Width * 1d / (((float)_Int32SampleNumber / (2 * _Int32Pinhua)));
            }
            else
            {
                _LFpixelRadioX = 1;
            }

            _SpectrumMaxY = CAlgorithm.GetAbsMaxValue(FAYData, _Int32SampleNumber);
            // Highest frequency shown on the axis: with a sampling interval of 1 and the factor of
            // 8, 1000000 / 1 / 16 = 62500, which GetSpectrumUnit then shows in kHz.
            _SpectrumMaxX = 1000000.0f / _FSampleInterval / (2 * _Int32Pinhua);
            _SpectrumUnit = GetSpectrumUnit();
        }

        /// <summary>
        /// Usable only with loaded test point data, at least one sample and a sampling interval of
        /// at least 1E-7.
        /// </summary>
        private bool CheckParaOK()
        {
            if (arrayAnaParamData == null || _Int32SampleNumber < 1
                   || _FSampleInterval < 1E-7) return false;
            else return true;
        }
        /// <summary>
        /// Loads data from the App's current selection and stores the size used by the export
        /// methods.
        /// </summary>
        public void SetValue(double width, double height)
        {
            SetValue();
            _DactualHeight = height;
            _DactualWidth = width;
        }

        /// <summary>
        /// Same loading as the parameterless SetValue, but from a given file mode and test point;
        /// the size is stored even when the file is not open.
        /// </summary>
        public void SetValue(double width, double height, CAppFileMode cAppFileMode, TestPoint testPoint)
        {
            _DactualHeight = height;
            _DactualWidth = width;
            ClearValue();
            if (!App.CAppFile.IsOpen) return;
            _FSampleInterval = cAppFileMode.SamplingInterval;
            _Int32SampleNumber = cAppFileMode.SamplingLength;
            if (testPoint != null && testPoint.IsUseful == true)
            {
                arrayAnaParamData = testPoint.LAnaParamData;
                int nLen = arrayAnaParamData.Length;
                FAYData = new float[nLen];
                for (int i = 0; i < nLen; i++)
                {
                    FAYData[i] = arrayAnaParamData[i].Famplitude;
                }
                CAlgorithm.Getspectrum(FAYData, nLen, ref FAYData, nLen);
            }
        }

        /// <summary>
        /// Draws the same chart into a new bitmap returned through the ref parameter; returns false
        /// if the stored size is too small or the bitmap cannot be created.
        /// </summary>
        public bool DrawExportBitmap(ref WriteableBitmap _ExportBitmap)
        {
            if (((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)) return false;
            _ExportBitmap = null;
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_DactualWidth, (int)_DactualHeight, 96, 96);
            if (_ExportBitmap == null) return false;
            int RWidth = (int)_DactualWidth;
            int RHeight = (int)_DactualHeight;
            _ExportBitmap.Lock();
            using (Bitmap img = new Bitmap(RWidth, RHeight, _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _ExportBitmap.BackBuffer))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(img))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;
                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    backBufferGraphics.Clear(Color.White);
                    Pen pen = new Pen(Color.FromArgb(100, 100, 100), 0.5f);
                    Rectangle RectAxis = new Rectangle(_Int32LeftMargin, _Int32UpMargin, RWidth - 3 - _Int32RightMargin - _Int32LeftMargin, RHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
                    CalculateRadio(RectAxis);
                    DrawSpectrumCoordinate(backBufferGraphics, pen, RectAxis);//绘制坐标系
                    DrawSpectrumWave(backBufferGraphics, pen, RectAxis);
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
            _ExportBitmap.AddDirtyRect(new Int32Rect(0, 0, RWidth, RHeight));
            _ExportBitmap.Unlock();
            return true;
        }

        /// <summary>
        /// Records the chart as a metafile at strPath, using a bitmap's device context only as the
        /// reference; no background fill is recorded, unlike the bitmap paths.
        /// </summary>
        public bool DrawExportVectorgraph(string strPath)
        {
            if (((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)) return false;
            int RWidth = (int)_DactualWidth;
            int RHeight = (int)_DactualHeight;
            using (Bitmap img = new Bitmap(RWidth, RHeight))
            {
                using (Graphics backBufferGraphics = Graphics.FromImage(img))
                {
                    Rectangle renderRectangle = new Rectangle(0, 0, (int)_DactualWidth, (int)_DactualHeight);//绘图范围
                    // Disposing the metafile closes and completes the file at strPath.
                    using (Metafile metafile = new Metafile(strPath, backBufferGraphics.GetHdc(), renderRectangle, MetafileFrameUnit.Pixel))
                    using (Graphics vectorgraph = Graphics.FromImage(metafile))
                    {
                        Pen pen = new Pen(Color.FromArgb(100, 100, 100), 0.5f);
                        Rectangle RectAxis = new Rectangle(_Int32LeftMargin, _Int32UpMargin, RWidth - 3 - _Int32RightMargin - _Int32LeftMargin, RHeight - 3 - _Int32UpMargin - _Int32BottomMargin);
                        CalculateRadio(RectAxis);
                        DrawSpectrumCoordinate(vectorgraph, pen, RectAxis);//绘制坐标系
                        DrawSpectrumWave(vectorgraph, pen, RectAxis);
                        vectorgraph.Save();
                        vectorgraph.Flush();
                        vectorgraph.Dispose();
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// 绘制频谱图
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="pen"></param>
        /// <param name="RectAxis"></param>
        private void DrawSpectrumWave(Graphics backBufferGraphics, Pen pen, Rectangle RectAxis)
        {
            if (CheckParaOK() && _LFpixelRadioY > 1E-9)
            {   
                int line_x = 1;//设置x轴间隔
                List<PointF> pft = new List<PointF>();
                pft.Clear();
                for (int i = line_x; i < _Int32SampleNumber / (2 * _Int32Pinhua); i += line_x)
                {
                    int FA = i - line_x;
                    int FB = i;
                    // Y is measured down from the top, so an amplitude equal to _FmaxY maps to
                    // RectAxis.Y and zero maps to the bottom edge.
                    PointF pt1 = new PointF((float)(RectAxis.X + _LFpixelRadioX * (i - line_x)), (float)(RectAxis.Y + (_FmaxY - FAYData[FA]) * _LFpixelRadioY));
                    PointF pt2 = new PointF((float)(RectAxis.X + _LFpixelRadioX * (i)), (float)(RectAxis.Y + (_FmaxY - FAYData[FB]) * _LFpixelRadioY));
                    pt1.Y = pt1.Y + _FDHeight;
                    pt2.Y = pt2.Y + _FDHeight;
                    pft.Add(pt1);
                    if (i + line_x >= _Int32SampleNumber / (2 * _Int32Pinhua))
                    {
                        pft.Add(pt2);
                    }
                    Pen p1 = new Pen(System.Drawing.Color.Black);
                    backBufferGraphics.DrawLine(p1, pt1, pt2);
                }
       
            }
        }

        /// <summary>
        /// Picks MHz from 1000000 up, kHz from 1000 up, and Hz below that, and sets the matching
        /// divisor.
        /// </summary>
        private string GetSpectrumUnit()
        {
            string strUnit = string.Empty;
            if (_SpectrumMaxX >= 1000000)
            {
                strUnit = "MHz";
                fenmu = 1000000;
            }
            else if (_SpectrumMaxX >= 1000)
            {
                strUnit = "kHz";
                fenmu = 1000;
            }
            else
            {
                strUnit = "Hz";
                fenmu = 1;
            }
            return strUnit;
        }

        /// <summary>
        /// 绘制坐标系
        /// </summary>
        /// <param name="backBufferGraphics"></param>
        /// <param name="pen"></param>
        /// <param name="RectAxis"></param>
        private void DrawSpectrumCoordinate(Graphics backBufferGraphics, Pen pen, Rectangle RectAxis)
        {
            // Draws the y axis and the x axis, then two short strokes at each far end to form
            // arrowheads.
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y), new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y), new System.Drawing.PointF(RectAxis.X - 2, RectAxis.Y + 3));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X, RectAxis.Y), new System.Drawing.PointF(RectAxis.X + 2, RectAxis.Y + 3));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + RectAxis.Width - 3, RectAxis.Y + RectAxis.Height - 2));
            backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + RectAxis.Width - 3, RectAxis.Y + RectAxis.Height + 2));
            StringFormat NoWrapStringRight = new StringFormat(StringFormatFlags.NoWrap);
            NoWrapStringRight.LineAlignment = StringAlignment.Center;// 关注：这两个方法必须这样设置，否则在内存流绘图就会形成在左上方
            NoWrapStringRight.Alignment = StringAlignment.Far;
            // The unit label sits below the right end of the x axis.
            Rectangle txtrect = new Rectangle(RectAxis.X + RectAxis.Width - 10, RectAxis.Y + RectAxis.Height + _Int32AxisScaleLength - 1, 30, 20);
            float FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", _SpectrumUnit, txtrect, 16);
            backBufferGraphics.DrawString(_SpectrumUnit, new System.Drawing.Font("微软雅黑", FontSize), new SolidBrush(Color.Black), txtrect, NoWrapStringRight);
            int scale = 10;
            float stepz = 1;
            // With 62500 Hz shown in kHz, the scale is floor(62.5) = 62 and dh = 337 / 62.5 ≈ 5.39
            // pixels per kHz, so ticks fall at 0, 5, 10 … 60.
            scale = (int)Math.Floor(_SpectrumMaxX / fenmu / stepz);
            float dh = RectAxis.Width / (_SpectrumMaxX / fenmu);
            float kdh = dh / 5;
            float fe1 = fenmu;
            for (int i = 0; i <= scale; i += 5)
            {
                if (i != 10)
                {
                    backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(RectAxis.X + dh * i, RectAxis.Y + RectAxis.Height), new System.Drawing.PointF(RectAxis.X + dh * i, RectAxis.Y + RectAxis.Height + 4));
                }
                string strText = string.Empty;
                // fe1 equals the divisor, so the label is just i with no decimals, already in the
                // chosen unit.
                strText = ((float)(fe1 * i) / fenmu).ToString("f0");
                StringFormat NoWrapStringCenter = new StringFormat(StringFormatFlags.NoWrap);
                NoWrapStringCenter.LineAlignment = StringAlignment.Center;// 关注：这两个方法必须这样设置，否则在内存流绘图就会形成在左上方
                NoWrapStringCenter.Alignment = StringAlignment.Center;
                Rectangle rect2 = new Rectangle((int)(RectAxis.X + dh * i - 15), RectAxis.Bottom + 5, 30, 20);
                FontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, "微软雅黑", strText, rect2, 16);
                // Skips labels whose box would reach the last 30 pixels of the axis, where the
                // unit label is drawn.
                if (rect2.Left + 10 <= RectAxis.X + RectAxis.Width - 20)
                {
                    backBufferGraphics.DrawString(strText, new System.Drawing.Font("微软雅黑", FontSize), new SolidBrush(Color.Black), rect2, NoWrapStringCenter);
                }
            }
        }
        /// <summary>
        /// Clamps the index, then converts the peak bin, the given bin and the distance to the
        /// fixed bin into frequencies. For example, bin 10 with interval 1 and 1024 samples gives
        /// 10 × 1000000 / 1023 ≈ 9775.2.
        /// </summary>
        private void CalSpectrumData(int index)
        {
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= _Int32SampleNumber)
            {
                // An index at or above the sample count is reduced by one, so 1024 becomes 1023.
                index--;
            }
            int fs = GetMaxSpectrumPoint();
            // Without a positive peak, bin 1 is used for the peak frequency.
            if (fs == -1)
                fs = 1;
            //计算频率
            m_fFmax = fs * 1000000.0f / (_FSampleInterval * (_Int32SampleNumber - 1));
            m_fF = index * 1000000.0f / (_FSampleInterval * (_Int32SampleNumber - 1));

            //计算幅值
            m_fFA = FAYData[index];

            //计算增量
            int nTemp = Math.Abs(m_nFixSubScript - index);

            if (m_nFixSubScript == -1)
                nTemp = 0;

            m_fFDFre = nTemp * 1000000.0f / (_FSampleInterval * (_Int32SampleNumber - 1));
            Math.Abs(m_fFDFre);
        }

        /// <summary>
        /// Scans the first half of the samples and returns the first index that holds the largest
        /// positive value, or -1 if none is above zero.
        /// </summary>
        private int GetMaxSpectrumPoint()
        {
            float ff = 0f;
            int dwIndex = -1;

            for (int i = 0; i < _Int32SampleNumber / 2; i++)
            {
                if (FAYData[i] > ff)
                {
                    dwIndex = i;
                    ff = FAYData[i];
                }
            }
            return dwIndex;
        }
    }
}
