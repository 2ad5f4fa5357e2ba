/*
 * Draws the selected test point's waveform into an off-screen bitmap and shows it as a WPF
 * element, with vertical markers for the first-voice time and amplitude samples and a mouse
 * cursor. Data comes in through SetValue, which reads the current part's sampling mode and test
 * point from App.CHXWaveParaMsg. CalculateRadio then derives the pixel scales that DrawWave,
 * GetXByCurIndex and GetCurIndex all share, so it must run before them in every drawing pass. Size
 * changes and the IsReDraw property queue RefreshStaff on the dispatcher, which reloads data,
 * paints the bitmap and invalidates the visual so OnRender shows it. Mouse clicks write new
 * first-voice indices back into the selected test point and record undo history, while mouse
 * movement shares the cursor index with the main window's trainWavesCurve; the export methods
 * reuse the same drawing steps on a caller's bitmap or an EMF file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Interop;
namespace CALVOZO
{
    /// <summary>
    /// 单个波形展示类
    /// </summary>
    public class SingleWaveCurve : FrameworkElement
    {
        #region 变量
        #region 传入常变量
        /// <summary>
        /// 传入的波形采样间隔
        /// </summary>
        private float _FSampleInterval = 1;
        /// <summary>
        /// 传入的波形采样长度
        /// </summary>
        private int _I32SamplingLength = 1024;
        /// <summary>
        /// 传入的起始波峰点的离散点序列
        /// </summary>
        private int _Int32FirstVoiceTimeIndex = (-1);
        /// <summary>
        /// 传入的第一个波峰序列
        /// </summary>
        private int _Int32FirstVoiceAmplitudeIndex = (-1);
        /// <summary>
        /// 横方向換算座標値
        /// </summary>
        private double _LFpixelRadioX = 1;
        /// <summary>
        /// 縦方向換算座標値
        /// </summary>
        private double _LFpixelRadioY = 1;
        /// <summary>
        /// 采样时间长度
        /// </summary>
        private float _FmaxX = 512;
        /// <summary>
        /// 振幅变化比例
        /// </summary>
        private float ZOOM = 0.66f;
        /// <summary>
        /// Divisor applied to the amplitude range in CalculateRadio, copied from
        /// App.CHXWaveParaMsg.Fmagnify on each refresh; a value of 2 halves _FmaxY and so draws the
        /// wave twice as tall.
        /// </summary>
        private float _fmagnify = 1f;
        /// <summary>
        /// 起始波峰点的时间颜色
        /// </summary>
        private readonly System.Drawing.Color m_VoiceTimeColor = System.Drawing.Color.FromArgb(255, 0, 0);
        /// <summary>
        /// 第一个波峰的振幅颜色
        /// </summary>
        private readonly System.Drawing.Color m_VoiceAmplitudeColor = System.Drawing.Color.FromArgb(0, 0, 255);
        /// <summary>
        /// 鼠标竖线的颜色
        /// </summary>
        private readonly System.Drawing.Color m_MouseVerticalColor = System.Drawing.Color.FromArgb(255, 165, 26);
        #endregion
        #region 刷新绝对量
        /// <summary>
        /// Registered with SampleMetadata carrying SampleOption, so OnPropertyChanged treats a
        /// change to true as a request to queue RefreshStaff.
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
            DependencyProperty.Register("IsReDraw", typeof(Boolean),
                typeof(SingleWaveCurve),
                new SampleMetadata(false, SampleMetadataOptions.SampleOption));

        /// <summary>
        /// Callers set this to true to ask for a redraw; RefreshStaff sets it back to false once
        /// the bitmap has been rebuilt.
        /// </summary>
        public bool IsReDraw
        {
            get { return (bool)GetValue(IsReDrawProperty); }
            set { this.SetValue(IsReDrawProperty, value); }
        }
        /// <summary>
        /// 标记样式发生变化
        /// </summary>
        private bool _bsampleStatusDirty;
        /// <summary>
        /// Drawing width in pixels. RefreshStaff overwrites it with ActualWidth, while the SetValue
        /// overloads set it directly so an export can use a size other than the on-screen one.
        /// </summary>
        private double _DactualWidth = 0;
        public double DactualWidth
        {
            get { return _DactualWidth; }
            set { _DactualWidth = value; }
        }
        private double _DactualHeight = 0;
        public double DactualHeight
        {
            get { return _DactualHeight; }
            set { _DactualHeight = value; }
        }
        /// <summary>
        /// Not used in drawing; it is only passed on to curveStaff.UpdateMsg together with the
        /// cursor sample's values.
        /// </summary>
        private int _TestPointinterVal;
        int _I32PulseWidth;
        int _I32ReflectedVoltage;
        float _fZeroCalibration;
        /// <summary>
        /// Test point delay minus the part's FVoiceTimeCorrection; GetT adds it to every sample
        /// time, so it shifts time values but not pixel positions.
        /// </summary>
        private int _Int32ChannelDelay;
        /// <summary>
        /// Only forwarded to curveStaff.UpdateMsg; it does not affect the plotted amplitudes.
        /// </summary>
        private int _Int32ChannelGain;
        /// <summary>
        /// Rebuilt from scratch by DrawWave on every refresh and drawn by OnRender; it stays null
        /// until a refresh has seen a size of at least 4 by 2 pixels.
        /// </summary>
        WriteableBitmap _waveBitmap;
        #endregion
        //允许绘制曲线的数组
        private short[] ShortAYData;
        /// <summary>
        /// Per-sample analysis results. Famplitude supplies the plotted curve, and FVoiceAmplitude,
        /// FVoiceTime and FVoiceSpeed feed the click handlers and UpdateMsg. ClearValue does not
        /// reset this array, so it can still refer to an earlier test point while ShortAYData is
        /// null.
        /// </summary>
        AnaParamData[] arrayAnaParamData;
        /// <summary>
        /// Sample index under the mouse. SetValue sets it back to 0 when it no longer fits the
        /// loaded array, and a value of 0 draws no cursor.
        /// </summary>
        private int _CurIndex = 0;
        /// <summary>
        /// Cursor index pushed in by another curve. A value above 0 makes DrawWave place the cursor
        /// there instead of at _CurIndex; this element's own mouse move sets it to -1 so that its
        /// local cursor takes over again.
        /// </summary>
        public int SynchronizationCurIndex = 0;
        /// <summary>
        /// Last mouse X inside the element; CalLocation reads it, so the mouse handlers store it
        /// before they call CalLocation.
        /// </summary>
        double _DFMouseMoveX;
        double _DFMouseMoveY;
        /// <summary>
        /// Half of the vertical amplitude range: a sample of +_FmaxY maps to the top edge and
        /// -_FmaxY to the bottom edge.
        /// </summary>
        float _FmaxY;
        private int _Int32LeftMargin;
        private int _Int32RightMargin;
        private int _Int32BottomMargin;
        private int _Int32UpMargin;
        /// <summary>
        /// 导出时生成图片的类型
        /// </summary>
        private bool _bIsForExport;
        #endregion
        #region Dependency properties
        /// <summary>
        /// Coalesces redraw requests. The dirty flag is raised before a refresh is queued and is
        /// cleared only inside RefreshStaff, so several property changes in one dispatcher cycle
        /// lead to a single RefreshStaff call.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue)
                return;


            string propertyName = e.Property.Name;
            // A size change always queues AdjuseMainDisplaySize, which ends in RefreshStaff.
            // Setting the dirty flag here keeps the metadata branch below from queueing a second
            // refresh.
            if (string.Compare(propertyName, "ActualHeight") == 0
                || string.Compare(propertyName, "ActualWidth") == 0)
            {
                _bsampleStatusDirty = true;
                this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(
                    AdjuseMainDisplaySize));
            }
            // RefreshStaff itself sets IsReDraw to false; returning here keeps that reset from
            // queueing another refresh and looping.
            if (string.Compare(propertyName, "IsReDraw") == 0 && !IsReDraw)
                return;

            SampleMetadata wm = e.Property.GetMetadata(typeof(SingleWaveCurve))
                as SampleMetadata;
            // Only properties whose metadata is SampleMetadata with the SampleOption flag lead to
            // a redraw. Other properties fall through here without effect.
            if (wm != null && wm.Options.HasFlag(SampleMetadataOptions.SampleOption))
            {
                if (!_bsampleStatusDirty)
                {
                    _bsampleStatusDirty = true;
                    this.Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(
                        RefreshStaff));
                }
            }
        }
        #endregion
        #region 事件处理
        /// <summary>
        /// Does no painting of its own: it stretches the prepared bitmap to the stored drawing
        /// size, with aliased edges so that the one-pixel lines stay sharp.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (_waveBitmap != null)
            {
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
                drawingContext.DrawImage(_waveBitmap, new System.Windows.Rect(0, 0, _DactualWidth, _DactualHeight));
            }
        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            // Uses the stored drawing size and not ActualWidth, so hit testing matches the area
            // that the last bitmap was drawn for.
            Rect RectAxis = new System.Windows.Rect(0, 0, (int)_DactualWidth, (int)_DactualHeight);
            System.Windows.Point mousePoint = e.GetPosition(this);
            MainWindow mianWindow = Application.Current.MainWindow as MainWindow;
            if (RectAxis.Contains(mousePoint))
            {
                // Clearing the synchronized index gives the local _CurIndex back control of the
                // cursor in DrawWave.
                SynchronizationCurIndex = -1;
                _DFMouseMoveX = mousePoint.X;
                _DFMouseMoveY = mousePoint.Y;
                _CurIndex = CalLocation(RectAxis);
                // Mirrors the cursor onto the main window's trainWavesCurve and asks both curves
                // to redraw; setting IsReDraw queues the refresh through OnPropertyChanged.
                mianWindow.dataFormView.trainWavesCurve.SynchronizationCurIndex = _CurIndex;
                mianWindow.dataFormView.trainWavesCurve.IsReDraw = true;
                this.IsReDraw = true;
            }
        }
        /// <summary>
        /// 鼠标左键按下事件
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            Rect RectAxis = new System.Windows.Rect(0, 0, (int)_DactualWidth, (int)_DactualHeight);
            System.Windows.Point mousePoint = e.GetPosition(this);
            // Clicks only have an effect when a file is open and the selected test point is
            // usable, because the handler writes into that point and indexes arrayAnaParamData.
            if (App.CAppFile.IsOpen && RectAxis.Contains(mousePoint)
                && App.CHXWaveParaMsg.CurrentSelectTestPoint != null && App.CHXWaveParaMsg.CurrentSelectTestPoint.IsUseful)
            {
                _DFMouseMoveX = mousePoint.X;
                int tempCurIndex = CalLocation(RectAxis);
                _CurIndex = tempCurIndex;
                MainWindow mianWindow = Application.Current.MainWindow as MainWindow;

                TestPoint tp = App.CHXWaveParaMsg.CurrentSelectTestPoint;
                // The old index and processing flag are kept so that the undo entry saved at the
                // end can restore them.
                int old_index = tp.FirstVoiceTimeIndex;
                bool oldDealState = App.CHXWaveParaMsg.BIsDeal;

                tp.FirstVoiceTimeIndex = tempCurIndex;
                // Example: index 100 with a sample interval of 0.5 and a channel delay of 10 gives
                // a first-voice time of 60.
                tp.FirstVoiceTime = GetT(tempCurIndex);

                // The amplitude marker is moved as well, to the index that
                // CAlgorithm.GetMaxCurIndex finds from the clicked sample, so time and amplitude
                // are updated together.
                int maxactual_index = CAlgorithm.GetMaxCurIndex(arrayAnaParamData, tempCurIndex);
                tp.FirstVoiceAmplitudeIndex = maxactual_index;
                tp.FirstVoiceAmplitude = arrayAnaParamData[maxactual_index].FVoiceAmplitude;

                // Recomputation must follow the index changes above, because CalComprehensive and
                // CalculateCriticalValue work from the test point values that were just written.
                App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.CurrentComponentPart, App.CHXWaveParaMsg.CurrentFileMode);
                App.CHXWaveParaMsg.BIsDeal = true;

                // In single-part mode only the selected part's critical values are recalculated;
                // otherwise the whole part list is passed in.
                if (App.CHXWaveParaMsg.BIsSinglePartComponent)
                {
                    App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart[App.CHXWaveParaMsg.Int32CurrentSelectPart]);
                }
                else
                {
                    App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
                }

                mianWindow.curveStaff.singleWaveCurve.IsReDraw = true;//主窗口单个波形的刷新
                mianWindow.curveStaff.spectrumsingleWaveCurve.IsReDraw = true;//主窗口频谱的刷新
                mianWindow.dataFormView.IsRefresh = true;
                mianWindow.messageControl.IsRefresh = true;
                mianWindow.testPointView.IsRefresh = true;

                //保存
                mianWindow.SaveRedoHistoryItem(WaveOperationType.SetFirstVoiceTime, App.CHXWaveParaMsg.Int32CurrentSelectPart, tp.CurrentRow, tp.CurrentColumn, oldDealState, old_index, tempCurIndex, MessageType.NULL);
            }
        }
        /// <summary>
        /// Converts a sample index to a time value: index times the sample interval, plus the
        /// corrected channel delay.
        /// </summary>
        private float GetT(int T_index)
        {
            return T_index * _FSampleInterval + _Int32ChannelDelay;
        }
        /// <summary>
        /// 鼠标右键按下，设置峰值点
        /// </summary>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseRightButtonDown(e);
            Rect RectAxis = new System.Windows.Rect(0, 0, (int)_DactualWidth, (int)_DactualHeight);
            System.Windows.Point mousePoint = e.GetPosition(this);
            if (App.CAppFile.IsOpen && RectAxis.Contains(mousePoint)
                && App.CHXWaveParaMsg.CurrentSelectTestPoint != null && App.CHXWaveParaMsg.CurrentSelectTestPoint.IsUseful)
            {
                _DFMouseMoveX = mousePoint.X;
                int tempCurIndex = CalLocation(RectAxis);
                _CurIndex = tempCurIndex;
                MainWindow mianWindow = Application.Current.MainWindow as MainWindow;

                TestPoint tp = App.CHXWaveParaMsg.CurrentSelectTestPoint;
                int old_index = tp.FirstVoiceAmplitudeIndex;
                bool oldDealState = App.CHXWaveParaMsg.BIsDeal;

                App.CHXWaveParaMsg.CurrentSelectTestPoint.FirstVoiceAmplitudeIndex = tempCurIndex;
                // The amplitude is read straight from arrayAnaParamData at the clicked index,
                // which GetCurIndex has kept inside 0 to _I32SamplingLength - 1.
                App.CHXWaveParaMsg.CurrentSelectTestPoint.FirstVoiceAmplitude = arrayAnaParamData[tempCurIndex].FVoiceAmplitude;

                App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.CurrentComponentPart, App.CHXWaveParaMsg.CurrentFileMode);
                App.CHXWaveParaMsg.BIsDeal = true;

                mianWindow.curveStaff.singleWaveCurve.IsReDraw = true;//主窗口单个波形的刷新
                mianWindow.curveStaff.spectrumsingleWaveCurve.IsReDraw = true;//主窗口频谱的刷新
                mianWindow.dataFormView.IsRefresh = true;

                //保存
                mianWindow.SaveRedoHistoryItem(WaveOperationType.SetFirstVoiceAmplitude, App.CHXWaveParaMsg.Int32CurrentSelectPart, tp.CurrentRow, tp.CurrentColumn, oldDealState, old_index, tempCurIndex, MessageType.NULL);
            }
        }
        #endregion
        #region 自定义函数
        /// <summary>
        /// 清除临时值
        /// </summary>
        private void ClearValue()
        {
            // Resets only the per-test-point values. The sample interval, sampling length and
            // arrayAnaParamData keep their earlier values, so drawing relies on ShortAYData being
            // null for CheckParaOK to fail.
            ShortAYData = null;//波形：没传，默认null
            _Int32FirstVoiceTimeIndex = (-1);//voice time:没传，默认-1
            _Int32FirstVoiceAmplitudeIndex = (-1);//amplitude:没传，默认-1
            _Int32ChannelDelay = 0;
            _Int32ChannelGain = 0;
            _FmaxX = 512;//采样时间长度
            _FmaxY = 20;//反射电压最大值
        }
        /// <summary>
        /// 获取并设置默认值
        /// </summary>
        private void SetValue()
        {
            // Defaults are applied first, so that a closed file or an unusable test point leaves a
            // state in which nothing gets drawn.
            ClearValue();
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            // The sampling settings come from the file mode of the selected part index, while the
            // test area values come from CurrentComponentPart.
            _FSampleInterval = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingInterval;//采样间隔时间
            _I32SamplingLength = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].SamplingLength;//采样长度
            _I32PulseWidth = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].PulseWidth;//宽度
            _I32ReflectedVoltage = App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart].ReflectedVoltage;//反射电压
            _fZeroCalibration = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.ZeroCalibration;//起始时标
            _TestPointinterVal = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.TestPointinterVal;//采样间隔
            #region 计算
            if (App.CHXWaveParaMsg.CurrentSelectTestPoint != null
                &&App.CHXWaveParaMsg.CurrentSelectTestPoint.IsUseful)
            {
                _Int32FirstVoiceTimeIndex = App.CHXWaveParaMsg.CurrentSelectTestPoint.FirstVoiceTimeIndex;//fvtime
                _Int32FirstVoiceAmplitudeIndex = App.CHXWaveParaMsg.CurrentSelectTestPoint.FirstVoiceAmplitudeIndex;//fvamplitude
                _Int32ChannelDelay = App.CHXWaveParaMsg.CurrentSelectTestPoint.Delay - App.CHXWaveParaMsg.CurrentComponentPart.FVoiceTimeCorrection;//delay
                _Int32ChannelGain = App.CHXWaveParaMsg.CurrentSelectTestPoint.Gain;//gain
                ShortAYData = App.CHXWaveParaMsg.CurrentSelectTestPoint.LShortWaveData;//波形
                arrayAnaParamData = App.CHXWaveParaMsg.CurrentSelectTestPoint.LAnaParamData;
            }
            #endregion
            // _CurIndex survives across test points, so it is set back to 0 when the new array is
            // too short to hold it.
            if (arrayAnaParamData != null && _CurIndex >= arrayAnaParamData.Length)
            {
                _CurIndex = 0;
            }

        }

        /// <summary>
        /// 调整主窗口界面显示大小
        /// </summary>
        public void AdjuseMainDisplaySize()
        {
            // Widens trainWavesCurve to this element's width plus that curve's own left margin, so
            // both curves can share one time axis, and then redraws this element.
            MainWindow mianWindow = Application.Current.MainWindow as MainWindow;
            mianWindow.dataFormView.trainWavesCurve.Width = ActualWidth
                + mianWindow.dataFormView.trainWavesCurve.Int32LeftMargin;
            RefreshStaff();
        }

        /// <summary>
        /// Runs on the dispatcher after OnPropertyChanged has queued it. It clears the dirty flag
        /// first so that property changes made while it runs can queue the next refresh.
        /// </summary>
        private void RefreshStaff()
        {
            this._bsampleStatusDirty = false;
            SetValue();

            // Takes the live layout size, which replaces any size set earlier by an export
            // SetValue overload.
            _DactualHeight = this.ActualHeight;
            _DactualWidth = this.ActualWidth;
            _fmagnify = App.CHXWaveParaMsg.Fmagnify;
            DrawWave();

            // The bitmap has already been rebuilt at this point; invalidation makes WPF call
            // OnRender to show it.
            this.InvalidateVisual();
            IsReDraw = false;
        }
        private void DrawWave()
        {
            #region 边界条件处理
            // The truncating casts mean that a width below 4 or a height below 2 pixels gives up
            // without replacing the existing bitmap.
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)//小于3时，绘制过程会报错
            {
                return;
            }
            #endregion
            _waveBitmap = null;
            _waveBitmap = DrawImageTool.CreateWriteableBitmap(
                (int)_DactualWidth, (int)_DactualHeight, 96, 96);

            if (_waveBitmap == null)
            {
                return;
            }

            MainWindow mianWindow = Application.Current.MainWindow as MainWindow;
            if (mianWindow == null)
            {
                return;
            }

            int w = (int)_DactualWidth;
            int h = (int)_DactualHeight;

            _waveBitmap.Lock();
            // The GDI+ bitmap writes 24-bit RGB pixels directly into the WriteableBitmap back
            // buffer, so the buffer created by DrawImageTool must use that layout; Lock keeps the
            // buffer in place until Unlock.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(w, h,
                _waveBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                _waveBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics backBufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;
                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    backBufferGraphics.Clear(System.Drawing.Color.White);
                    System.Drawing.Rectangle RectAxis
                        = new System.Drawing.Rectangle(0, 0, (int)_DactualWidth, (int)_DactualHeight);
                    // Scale factors must be computed before any pixel position is derived, because
                    // DrawWave and GetXByCurIndex read them.
                    CalculateRadio(RectAxis);
                    DrawWave(backBufferGraphics, RectAxis);
                    // CheckParaOK also protects the array access for UpdateMsg; SetValue has
                    // already kept _CurIndex inside the array.
                    if (CheckParaOK())
                    {
                        mianWindow.curveStaff.UpdateMsg(arrayAnaParamData[_CurIndex].FVoiceTime,
                     arrayAnaParamData[_CurIndex].Famplitude, arrayAnaParamData[_CurIndex].FVoiceAmplitude,
                     arrayAnaParamData[_CurIndex].FVoiceSpeed, _TestPointinterVal, _Int32ChannelGain);
                    }
                    DrawFirstwVoiceTimeAndAmplitude(backBufferGraphics, RectAxis);
                    System.Drawing.Pen cursorPen = new System.Drawing.Pen(m_MouseVerticalColor) { Width = 1 };
                    if (CheckParaOK())
                    {
                        // The cursor drawn from another curve is a vertical line only; the local
                        // cursor also adds a horizontal line at the last mouse Y.
                        if (SynchronizationCurIndex > 0)
                        {
                            backBufferGraphics.DrawLine(cursorPen, new System.Drawing.PointF(GetXByCurIndex(SynchronizationCurIndex), 0),
                                new PointF(GetXByCurIndex(SynchronizationCurIndex), RectAxis.Y + RectAxis.Height));
                        }
                        else
                        {
                            if (_CurIndex > 0)
                            {
                                backBufferGraphics.DrawLine(cursorPen, new System.Drawing.PointF(GetXByCurIndex(_CurIndex), RectAxis.Y),
                                    new PointF(GetXByCurIndex(_CurIndex), RectAxis.Y + RectAxis.Height));

                                backBufferGraphics.DrawLine(cursorPen, new PointF(RectAxis.X, (float)_DFMouseMoveY),
                                    new PointF(RectAxis.X + RectAxis.Width, (float)_DFMouseMoveY));
                            }
                        }
                    }
                    cursorPen.Dispose();
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
        // Marks the whole bitmap as changed before Unlock so WPF picks up the new pixels.
        _waveBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, w, h));
        _waveBitmap.Unlock();
    }
    /// <summary>
    /// 绘制波型
    /// </summary>
    private void DrawWave(System.Drawing.Graphics backBufferGraphics, System.Drawing.Rectangle RectAxis)
        {
            // A Y scale of 0 from CalculateRadio means no usable amplitude range, and then nothing
            // at all is drawn, not even the centre line.
            if (CheckParaOK()&& _LFpixelRadioY > 0.000000001)
            {
                #region 绘制当前震荡中线
                System.Drawing.Pen _pen2 = new System.Drawing.Pen(System.Drawing.Color.Black);
                _pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                _pen2.Width = 1.0F;
                // The zero line sits at half the height minus one pixel, which matches where an
                // amplitude of 0 maps to (at _FmaxY times the Y scale, that is half the height).
                System.Drawing.Point a = new System.Drawing.Point(RectAxis.X, RectAxis.Y + RectAxis.Height / 2 - 1);
                System.Drawing.Point b = new System.Drawing.Point(RectAxis.X + RectAxis.Width, RectAxis.Y + RectAxis.Height / 2 - 1);
                backBufferGraphics.DrawLine(_pen2, a, b);
                _pen2.Dispose();
                #endregion
                #region 绘制当前震荡曲线
                System.Drawing.Pen pen3 = new System.Drawing.Pen(System.Drawing.Color.Black);
                pen3.Width = 1f;
                int step = 1;
                List<System.Drawing.PointF> mypts2 = new List<System.Drawing.PointF>();
                mypts2.Clear();
                // Every sample from 0 to _I32SamplingLength - 1 is read from arrayAnaParamData.
                // CheckParaOK does not compare that array's length with _I32SamplingLength, so a
                // shorter array is drawn only as far as it reaches.
                for (int i = step; i < _I32SamplingLength && i < arrayAnaParamData.Length; i += step)
                {
                    int i2 = i - step;
                    int i3 = i;
                    // Y mapping: top plus (_FmaxY - amplitude) times the Y scale. Example: height
                    // 200 and _FmaxY 50 give a scale of 2, so amplitude 25 maps to y = 50 and
                    // amplitude -50 maps to y = 200.
                    System.Drawing.PointF ptg1 = new System.Drawing.PointF((RectAxis.X
                        + GetXByCurIndex(i - step)),
                        (float)(RectAxis.Y + (_FmaxY - arrayAnaParamData[i2].Famplitude) * _LFpixelRadioY));
                    System.Drawing.PointF ptg2 = new System.Drawing.PointF((RectAxis.X
                        + GetXByCurIndex(i)),
                        (float)(RectAxis.Y + (_FmaxY - arrayAnaParamData[i3].Famplitude) * _LFpixelRadioY));
                    mypts2.Add(ptg1);
                    if ((i + step + 2) >= _I32SamplingLength)
                    {
                        mypts2.Add(ptg2);
                    }
                    // When both ends lie below the plot, the segment is pressed flat two pixels
                    // above the bottom edge so that clipped peaks stay visible.
                    if (ptg2.Y > (RectAxis.Y + RectAxis.Height) && ptg1.Y > (RectAxis.Y + RectAxis.Height))
                    {
                        backBufferGraphics.DrawLine(pen3, new System.Drawing.PointF(ptg1.X, RectAxis.Y + RectAxis.Height - 2),
                                new System.Drawing.PointF(ptg2.X, RectAxis.Y + RectAxis.Height - 2));
                    }
                    else if (ptg2.Y < RectAxis.Y && ptg1.Y < RectAxis.Y)
                    {
                        backBufferGraphics.DrawLine(pen3, new System.Drawing.PointF(ptg1.X, RectAxis.Y),
                                new System.Drawing.PointF(ptg2.X, RectAxis.Y));
                    }
                    else
                    {
                        // When one end lies outside, the line is cut where it crosses the edge,
                        // the outside part is drawn flat along that edge, and the segment is drawn
                        // from the crossing point.
                        if (ptg1.Y > (RectAxis.Y + RectAxis.Height) || ptg1.Y < RectAxis.Y)
                        {
                            if (ptg1.Y > (RectAxis.Y + RectAxis.Height))
                            {
                                // Example: ptg1 (10, 250), ptg2 (12, 150) and a bottom edge at 200
                                // give k = -50 and x1 = 11. If both points share one X, k is
                                // infinite and the crossing falls at that same X.
                                float k = (ptg1.Y - ptg2.Y) / (ptg1.X - ptg2.X);//求两点连线的斜率
                                float x1 = (RectAxis.Y + RectAxis.Height - ptg2.Y) / k + ptg2.X;//切点横坐标
                                backBufferGraphics.DrawLine(pen3, new PointF(ptg1.X, RectAxis.Y + RectAxis.Height - 2),
                                    new System.Drawing.PointF(x1, RectAxis.Y + RectAxis.Height - 2));//绘制切点线
                                ptg1 = new PointF(x1, RectAxis.Y + RectAxis.Height);//重新赋值x，y
                            }
                            else
                            {
                                float k = (ptg1.Y - ptg2.Y) / (ptg1.X - ptg2.X);//求两点连线的斜率
                                float x1 = (RectAxis.Y - ptg2.Y) / k + ptg2.X;//切点横坐标
                                backBufferGraphics.DrawLine(pen3, new PointF(ptg1.X, RectAxis.Y),
                                    new System.Drawing.PointF(x1, RectAxis.Y));//绘制切点线
                                ptg1 = new PointF(x1, RectAxis.Y);//重新赋值x，y
                            }

                        }
                        else if (ptg2.Y > (RectAxis.Y + RectAxis.Height) || ptg2.Y < RectAxis.Y)
                        {
                            if (ptg2.Y > (RectAxis.Y + RectAxis.Height))
                            {
                                float k = (ptg1.Y - ptg2.Y) / (ptg1.X - ptg2.X);//求两点连线的斜率
                                float x2 = (RectAxis.Y + RectAxis.Height - ptg2.Y) / k + ptg2.X;//切点横坐标
                                backBufferGraphics.DrawLine(pen3, new PointF(x2, RectAxis.Y + RectAxis.Height - 2),
                                    new System.Drawing.PointF(ptg2.X, RectAxis.Y + RectAxis.Height - 2));//绘制切点线
                                ptg2 = new PointF(x2, RectAxis.Y + RectAxis.Height);//重新赋值x，y
                            }
                            else
                            {
                                float k = (ptg1.Y - ptg2.Y) / (ptg1.X - ptg2.X);//求两点连线的斜率
                                float x2 = (RectAxis.Y - ptg2.Y) / k + ptg2.X;//切点横坐标
                                backBufferGraphics.DrawLine(pen3, new PointF(x2, RectAxis.Y),
                                    new System.Drawing.PointF(ptg2.X, RectAxis.Y));//绘制切点线
                                ptg2 = new PointF(x2, RectAxis.Y);//重新赋值x，y
                            }
                        }
                        backBufferGraphics.DrawLine(pen3, ptg1, ptg2);
                    }

                }
                pen3.Dispose();
                #endregion
            }
        }
        /// <summary>
        /// 绘制起始波峰时间和第一波峰值
        /// </summary>
        private void DrawFirstwVoiceTimeAndAmplitude(System.Drawing.Graphics backBufferGraphics, System.Drawing.Rectangle RectAxis)
        {
            // Red marks the first-voice time sample and blue the first-voice amplitude sample; an
            // index of -1 means no value was loaded and that line is left out.
            System.Drawing.Pen timePen = new System.Drawing.Pen(System.Drawing.Color.Red) { Width = 2.0F };
            if (_Int32FirstVoiceTimeIndex != -1)
            {
                backBufferGraphics.DrawLine(timePen, new PointF(GetXByCurIndex(_Int32FirstVoiceTimeIndex),RectAxis.Y),
                                    new PointF(GetXByCurIndex(_Int32FirstVoiceTimeIndex), RectAxis.Y + RectAxis.Height));
            }
            System.Drawing.Pen amplitudePen = new System.Drawing.Pen(System.Drawing.Color.Blue) { Width = 2.0F };
            if (_Int32FirstVoiceAmplitudeIndex != -1)
            {
                backBufferGraphics.DrawLine(amplitudePen, new PointF(GetXByCurIndex(_Int32FirstVoiceAmplitudeIndex), RectAxis.Y),
                                    new PointF(GetXByCurIndex(_Int32FirstVoiceAmplitudeIndex), RectAxis.Y + RectAxis.Height));
            }
            timePen.Dispose();
            amplitudePen.Dispose();
        }

        /// <summary>
        /// 计算缩放比
        /// </summary>
        private void CalculateRadio(System.Drawing.Rectangle RectAxis)
        {
            #region 当前曲线可用显示的最大横坐标
            if (CheckParaOK())
            {
                #region 去掉min.max=32767这样的点的极大值，作为当前曲线可用显示的最大纵坐标=》垃圾数据
                // The range is only rescanned when the array covers the full sampling length;
                // otherwise _FmaxY keeps its earlier value, which is 20 after ClearValue.
                if (arrayAnaParamData.Length >= _I32SamplingLength)
                {
                    float[] array = new float[_I32SamplingLength];
                    for (int i = 0; i < _I32SamplingLength; i++)
                    {
                        array[i] = arrayAnaParamData[i].Famplitude;
                    }
                    // Dividing by ZOOM leaves headroom. With 0.66, a peak of 33 gives _FmaxY 50,
                    // so the peak fills 66% of the half height; the export overloads use ZOOM 1 so
                    // that the peak reaches the edge.
                    _FmaxY = CAlgorithm.GetAbsMaxValue(array, _I32SamplingLength) / ZOOM;
                }
                // An absolute maximum equal to short.MaxValue is treated as no usable range, which
                // later resets the range to 20 with a zero Y scale.
                if (_FmaxY == short.MaxValue)
                {
                    _FmaxY = 0;
                }
                #endregion
            }
            else
            {
                _FmaxY = 0;
            }
            _FmaxY /= _fmagnify;
            if (_FmaxY <= 0)
            {
                _FmaxY = 20;
                _LFpixelRadioY = 0;
            }
            else
            {
                // Half the height per _FmaxY, because the plot spans from -_FmaxY to +_FmaxY.
                // Example: height 200 and _FmaxY 50 give 2 pixels per unit.
                _LFpixelRadioY = RectAxis.Height * 1.0 / _FmaxY / 2;//求得Y轴相对坐标长度与实际长度比例
            }
            if (_I32SamplingLength != 0 && _FSampleInterval > 0.000000001)
            {
                _FmaxX = _I32SamplingLength * _FSampleInterval + _Int32ChannelDelay;
            }
            else
            {
                _FmaxX = 512;
            }
            if (_I32SamplingLength != 0)
            {
                // Pixels per sample. Example: width 800 and 1024 samples give 0.78125, so several
                // samples can share one pixel column.
                _LFpixelRadioX = RectAxis.Width * 1.0 / _I32SamplingLength;//x轴放缩系数长度与坐标系长度的比
            }
            else
            {
                _LFpixelRadioX = 1F;
            }
            #endregion
        }

        /// <summary>
        /// 根据鼠标点击，显示震荡波形和定位线
        /// </summary>
        public int CalLocation(Rect RectAxis)
        {
            // Returns 0 when no waveform is loaded; otherwise it maps the stored mouse X to a
            // sample through GetCurIndex.
            int tempCurIndex = 0;
            if (ShortAYData != null)
            {
                tempCurIndex = GetCurIndex(_DFMouseMoveX - RectAxis.X);
            }
            return tempCurIndex;
        }
        /// <summary>
        /// 根据横坐标求得当前索引值
        /// </summary>
        private int GetCurIndex(double mouseX)
        {
            int tempCurIndex = 0;
            // Rounding is chosen to undo GetXByCurIndex: that method truncates when samples are
            // wider than a pixel and rounds up otherwise, so this one does the opposite.
            if (_LFpixelRadioX > 1)
            {
                tempCurIndex = (int)Math.Ceiling(mouseX / _LFpixelRadioX);
            }
            else
            {
                tempCurIndex = (int)(mouseX / _LFpixelRadioX);
            }

            if (tempCurIndex < 0)
            {
                tempCurIndex = 0;
            }
            else if (tempCurIndex >= _I32SamplingLength - 2)
            {
                tempCurIndex = _I32SamplingLength - 1;
            }
            else
            {
                // When the pixel lies between two sample positions, the index can move to the
                // neighbour whose raw sample has the smaller or equal magnitude. Example: scale
                // 2.5 and mouse X 6 give index 3 at pixel 7, so index 2 is compared with it.
                if (GetXByCurIndex(tempCurIndex) != (int)mouseX)
                {
                    if (_LFpixelRadioX > 1)
                    {
                        // ShortAYData is assumed to hold at least _I32SamplingLength samples; with
                        // a scale above 1, index 0 is reached only at X = 0, where this branch is
                        // not entered.
                        if (Math.Abs(ShortAYData[tempCurIndex - 1]) <= Math.Abs(ShortAYData[tempCurIndex]))
                            tempCurIndex -= 1;
                    }
                    else
                    {
                        if (Math.Abs(ShortAYData[tempCurIndex + 1]) <= Math.Abs(ShortAYData[tempCurIndex]))
                            tempCurIndex += 1;
                    }
                }
            }
            return tempCurIndex;
        }
        /// <summary>
        /// Maps a sample index to a pixel column, with negative results clamped to 0. Example:
        /// scale 0.78125 and index 129 give ceil(100.78) = 101.
        /// </summary>
        public int GetXByCurIndex(int CurIndex)
        {
            int X = 0;
            if (_LFpixelRadioX > 1)
            {
                X = (int)(CurIndex * _LFpixelRadioX);
            }
            else
            {
                X = (int)Math.Ceiling(CurIndex * _LFpixelRadioX);
            }
            if (X < 0)
            {
                X = 0;
            }
            return X;
        }
        /// <summary>
        /// 检查参数是否OK
        /// </summary>
        private bool CheckParaOK()
        {
            // _Int32FirstVoiceTimeIndex，_Int32FirstVoiceAmplitudeIndex，_Int32ChannelDelay，_Int32ChannelGain为可选的参数
            if (arrayAnaParamData == null || ShortAYData == null
                || _I32SamplingLength < 1 || _FSampleInterval < 0.0000001)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region 定制终端机样式（需要让用户设置的属性）
        /// <summary>
        /// Loads the current selection and then overrides the drawing size for export. ZOOM stays
        /// at 1 for later CalculateRadio calls, on-screen redraws included. Nothing is drawn until
        /// an export method is called.
        /// </summary>
        public void SetValue(double width, double height, int LeftMargin, int RightMargin,
            int BottomMargin, int UpMargin)
        {
            SetValue();
            _DactualHeight = height;
            _DactualWidth = width;
            _Int32LeftMargin = LeftMargin;
            _Int32RightMargin = RightMargin;
            _Int32BottomMargin = BottomMargin;
            _Int32UpMargin = UpMargin;
            this.ZOOM = 1f;
        }
        /// <summary>
        /// 定制终端机样式（需要让用户设置的属性）
        /// </summary>
        public void SetValue(double width, double height)
        {
            SetValue();
            _DactualHeight = height;
            _DactualWidth = width;
            this.ZOOM = 1f;
        }
        /// <summary>
        /// 定制终端机样式（需要让用户设置的属性）
        /// </summary>
        public void SetValue(double width, double height, CAppFileMode cAppFileMode, ComponentPart componentPart, TestPoint testPoint)
        {
            // The size is set before ClearValue, which leaves the size unchanged. A closed file
            // returns with the defaults from ClearValue and the earlier sampling settings still in
            // place.
            _DactualHeight = height;
            _DactualWidth = width;
            this.ZOOM = 1f;
            ClearValue();
            if (!App.CAppFile.IsOpen)
            {
                return;
            }
            _FSampleInterval = cAppFileMode.SamplingInterval;//采样间隔时间
            _I32SamplingLength = cAppFileMode.SamplingLength;//采样长度
            _I32PulseWidth = cAppFileMode.PulseWidth;//宽度
            _I32ReflectedVoltage = cAppFileMode.ReflectedVoltage;//反射电压
            _fZeroCalibration = componentPart.CTestArea.ZeroCalibration;//起始时标
            _TestPointinterVal = componentPart.CTestArea.TestPointinterVal;//采样间隔
            #region 计算
            if (testPoint != null && testPoint.IsUseful)
            {
                _Int32FirstVoiceTimeIndex = testPoint.FirstVoiceTimeIndex;//fvtime
                _Int32FirstVoiceAmplitudeIndex = testPoint.FirstVoiceAmplitudeIndex;//fvamplitude
                _Int32ChannelDelay = testPoint.Delay- componentPart.FVoiceTimeCorrection;//delay
                _Int32ChannelGain = testPoint.Gain;//gain
                ShortAYData = testPoint.LShortWaveData;//波形
                arrayAnaParamData = testPoint.LAnaParamData;
            }
            #endregion
            if (arrayAnaParamData != null && _CurIndex >= arrayAnaParamData.Length)
            {
                _CurIndex = 0;
            }
        }
        /// <summary>
        /// 导出Windows位图
        /// </summary>
        public bool DrawExportBitmap(ref WriteableBitmap _ExportBitmap)
        {
            #region 边界条件处理
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)//小于3时，绘制过程会报错
            {
                return false;
            }
            #endregion
            _ExportBitmap = null;
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap(
                (int)_DactualWidth, (int)_DactualHeight, 96, 96);

            if (_ExportBitmap == null)
            {
                return false;
            }

            int w = (int)_DactualWidth;
            int h = (int)_DactualHeight;

            _ExportBitmap.Lock();
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(w, h,
                _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb,
                _ExportBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics backBufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    backBufferGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;
                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    backBufferGraphics.Clear(System.Drawing.Color.White);
                    System.Drawing.Rectangle RectAxis
                        = new System.Drawing.Rectangle(0, 0, (int)_DactualWidth, (int)_DactualHeight);
                    CalculateRadio(RectAxis);

                    DrawWave(backBufferGraphics, RectAxis);
                    DrawFirstwVoiceTimeAndAmplitude(backBufferGraphics, RectAxis);
              
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }
            }
            _ExportBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, w, h));
            _ExportBitmap.Unlock();
            return true;
        }

        /// <summary>
        /// Records the wave and the markers as an EMF file at strPath. The temporary bitmap only
        /// provides a reference device context, and the drawing calls are recorded into the
        /// metafile rather than rasterised.
        /// </summary>
        public bool DrawExportVectorgraph(string strPath)
        {
            #region 边界条件处理
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)//小于3时，绘制过程会报错
            {
                return false;
            }
            #endregion
            
            int w = (int)_DactualWidth;
            int h = (int)_DactualHeight;

            using (System.Drawing.Bitmap tempbitmap = new System.Drawing.Bitmap(w, h))
            {
                using (System.Drawing.Graphics backBufferGraphics = System.Drawing.Graphics.FromImage(tempbitmap))
                {
                    System.Drawing.Rectangle RectAxis = new System.Drawing.Rectangle(0, 0, (int)_DactualWidth, (int)_DactualHeight);
                    // Disposing the metafile closes and completes the file at strPath.
                    using (Metafile metafile = new Metafile(strPath, backBufferGraphics.GetHdc(), RectAxis, MetafileFrameUnit.Pixel))
                    {
                        System.Drawing.Graphics metafileGraphics = System.Drawing.Graphics.FromImage(metafile);
                        CalculateRadio(RectAxis);
                        DrawWave(metafileGraphics, RectAxis);
                        DrawFirstwVoiceTimeAndAmplitude(metafileGraphics, RectAxis);
                        metafileGraphics.Save();
                        metafileGraphics.Flush();
                        metafileGraphics.Dispose();
                    }
                }
            }
            return true;
        }

        #endregion
    }
}
