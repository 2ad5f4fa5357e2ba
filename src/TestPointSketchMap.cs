/*
 * Builds a grid map of a test area's points and paints it in a WPF element. The map marks each
 * point with a shape and colour for its judged state and adds a legend. It is drawn into an
 * off-screen bitmap, and the same picture can be exported as a raster bitmap or a metafile. A
 * change of actual size, a SampleOption property or IsReDraw queues RefreshStaff on the
 * dispatcher. RefreshStaff reloads rows, columns, points and the selection from
 * App.CHXWaveParaMsg, takes the element's actual size, derives margins and redraws the bitmap
 * before invalidating the visual. Every drawing path and the click handler use one grid geometry
 * built from the margins and the TEXTWIDTH/TEXTHEIGHT label band. Export callers load data and
 * size through a public SetValue overload before calling DrawExportBitmap or
 * DrawExportVectorgraph.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Input;
using System.Drawing.Text;
namespace CALVOZO
{
    /// <summary>
    /// Paints only the bitmap held in _SketchBitmap. Drawing, rendering and click hit-testing all
    /// read the same private size and margin fields, so those fields must stay in step with the
    /// bitmap being shown.
    /// </summary>
    public class TestPointSketchMap : FrameworkElement
    {
        //--------------------------------------------------------------------------------------------------------
        //变量定义
        //--------------------------------------------------------------------------------------------------------
        #region
        
        private bool _bsampleStatusDirty = false;//控件状态改变检测判断标志

        /// <summary>
        /// Height used for drawing, rendering and hit-testing. RefreshStaff copies it from
        /// ActualHeight, and the export overloads of SetValue set it directly.
        /// </summary>
        private double _DactualHeight = 0.0;  //控件高度
        /// <summary>
        /// Width counterpart of _DactualHeight, kept by the same rules.
        /// </summary>
        private double _DactualWidth = 0.0;   //控件宽度
        /// <summary>
        /// The plot area is split by count + 1 gaps for rows, and likewise for columns. A count of
        /// 0 draws no lines and leaves the whole area as one gap.
        /// </summary>
        private Int32 _RowCount;    //试验区行数
        private Int32 _ColumnCount; //试验区列数
        private Int32 _TestSequence;//试验顺序
        /// <summary>
        /// Compared with each point's ParaIndex to choose which point gets the selection ring. The
        /// export paths set it to -1.
        /// </summary>
        private Int32 _iSelectTestPoint;//当前选中索引
        
        /// <summary>
        /// TEXTWIDTH and TEXTHEIGHT reserve two bands inside the plot area: a 40-pixel band on the
        /// left for row numbers and a 30-pixel band at the top for column numbers. Every grid and
        /// marker coordinate is offset by them.
        /// </summary>
        private readonly float TEXTWIDTH = 40f;//文字宽度
        private readonly float TEXTHEIGHT = 30f;//文字高度
        /// <summary>
        /// Diameter of the circle markers: empty, normal, speed-only and the circle in the
        /// both-abnormal mark.
        /// </summary>
        private readonly float PICWIDTH = 20f;      //图片宽度
        private readonly float PICHEIGHT = 20f;     //图片高度
        /// <summary>
        /// Side of the square marker and of the triangle's bounding box, 2 pixels smaller than the
        /// circle.
        /// </summary>
        private readonly float SQUAREWIDTH = 18f;//声速异常的大小吧

        private readonly float SQUAREHEIGHT = 18f;
        /// <summary>
        /// Size of both the selection ring and the square box used to hit-test clicks. A click
        /// counts if it is within 13 pixels of a point's centre on each axis.
        /// </summary>
        private readonly float SELECTWIDTH = 26f;//选中的大小吧
        private readonly float SELECTHEIGHT = 26f;
        /// <summary>
        /// Upper limit passed to ShareElement.GetSuitableFontSize, for both the grid labels and the
        /// legend text.
        /// </summary>
        private readonly float FFONTSIZE = 8f;//评判表示字体大小
        /// <summary>
        /// Legend font size. It can only shrink: each DrawExplain keeps the smaller of this value
        /// and the newly fitted size. After one small layout it stays small for the life of the
        /// element.
        /// </summary>
        private float m_fontSize = 8.0f;//字体大小
        private readonly string SFONTFAMILY = "宋体";//评判表示字体名称
        //格子的异常类型
        private List<ExceptionType> _lstExceptionType = new List<ExceptionType>();
        //问题点类型
        private List<TestPoint> _lstTestPoint = new List<TestPoint>();
        /// <summary>
        /// Bitmap painted by OnRender. Each successful DrawTestPointSketchMap replaces it with a
        /// new instance.
        /// </summary>
        private WriteableBitmap _SketchBitmap; //二维图保存变量
        private WriteableBitmap _ExplainBitmap;//评判解释保存变量
        /// <summary>
        /// Plot-area margins in pixels. These starting values hold only until
        /// AutoAdjustLeftAndRightMargin or the report overload of SetValue overwrites them.
        /// </summary>
        private int _Int32LeftMargin = 50;  //留白左
        private int _Int32RightMargin = 50; //留白右
        private int _Int32BottomMargin = 80;//留白下
        private int _Int32UpMargin = 80;    //留白上

        /// <summary>
        /// 0 puts the legend above the grid and gives the top margin priority in
        /// AutoAdjustLeftAndRightMargin. Any other value puts it below and gives the bottom margin
        /// priority.
        /// </summary>
        private int iExplainlocation = 0;   //评判解释位置

        #endregion
        //--------------------------------------------------------------------------------------------------------
        //属性定义
        //--------------------------------------------------------------------------------------------------------
        #region
        /// <summary>
        /// 控件高度
        /// </summary>
        public double DactualHeight
        {
            get
            {
                return _DactualHeight;
            }
            // Setting this does not redraw, and the next RefreshStaff overwrites it from
            // ActualHeight. A value set here only lasts for export calls made before that refresh.
            set
            {
                _DactualHeight = value;
            }
        }
        /// <summary>
        /// 控件宽度
        /// </summary>
        public double DactualWidth
        {
            get
            {
                return _DactualWidth;
            }
            // Same rules as DactualHeight: no redraw, and the next RefreshStaff overwrites it.
            set
            {
                _DactualWidth = value;
            }
        }
        /// <summary>
        /// 评判解释位置
        /// </summary>
        public int IExplainlocation
        {
            get
            {
                return iExplainlocation;
            }
            // Takes effect on the next draw. DrawExportVectorgraph and SetValue(width, height)
            // force it to 1.
            set
            {
                iExplainlocation = value;
            }
        }
        #endregion
        //--------------------------------------------------------------------------------------------------------
        //附加依赖属性定义
        //--------------------------------------------------------------------------------------------------------
        #region
        //附加依赖属性，该值变化时会刷新控件绘制

        /// <summary>
        /// 绑定依赖属性，该值变化时会刷新二维图界面绘制
        /// </summary>
        public static readonly DependencyProperty IsReDrawProperty =
               DependencyProperty.Register("IsReDraw",
               typeof(bool), typeof(TestPointSketchMap),
               new SampleMetadata(false, SampleMetadataOptions.SampleOption));
        /// <summary>
        /// 触发二维图界面重绘的值，该值变化时刷新界面
        /// </summary>
        public bool IsReDraw
        {
            get
            {
                return (bool)GetValue(IsReDrawProperty);
            }
            // Setting true queues a refresh through OnPropertyChanged. RefreshStaff sets it back
            // to false, so the next true is again a change and triggers another redraw.
            set
            {
                SetValue(IsReDrawProperty, value);
            }
        }
        /// <summary>
        /// 控件状态改变，触发刷新函数
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(
            DependencyPropertyChangedEventArgs e)
        {
            // The base call runs first, so WPF's own handling of layout and size properties
            // happens before the redraw logic.
            base.OnPropertyChanged(e);
            if (e.NewValue == e.OldValue)
                return;
            //需要刷新二维图界面
            string propertyName = e.Property.Name;
            // A size change always queues a refresh, even if one is already pending. It also marks
            // the state dirty, so the SampleOption branch below does not queue another one on top.
            if (string.Compare(propertyName, "ActualHeight", false) == 0
                || string.Compare(propertyName, "ActualWidth", false) == 0)
            {
                //高度收到改变，刷新
                _bsampleStatusDirty = true;

                //通知分发器，执行刷新界面的函数
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff), null);
            }
            //添加附加依赖属性，手动刷新界面控件时调用
            else if (string.Compare(propertyName, "IsReDraw", false) == 0
                && this.IsReDraw == true)
            {
                //通知分发器，执行刷新界面的函数
                Dispatcher.BeginInvoke(new SampleOptionChangedDelegate(RefreshStaff), null);
            }
            else
            {
                // Any other property registered with SampleMetadata that carries the SampleOption
                // flag queues at most one refresh until RefreshStaff clears the dirty flag.
                // IsReDraw changing to false also arrives here.
                SampleMetadata sampleMetadata =
                      e.Property.GetMetadata(typeof(TestPointSketchMap)) as
                      SampleMetadata;

                if ((sampleMetadata != null) &&
                    ((sampleMetadata.Options & SampleMetadataOptions.SampleOption)
                    == SampleMetadataOptions.SampleOption) &&
                    !this._bsampleStatusDirty)
                {
                    // When RefreshStaff resets IsReDraw to false, that change lands here after the
                    // flag has been cleared, so one more RefreshStaff is queued. In that pass
                    // IsReDraw is already false, setting it again is no change, and no further
                    // refresh follows.
                    this._bsampleStatusDirty = true;

                    //通知分发器，执行刷新界面的函数
                    Dispatcher.BeginInvoke(
                        new SampleOptionChangedDelegate(RefreshStaff),
                        null);
                }
            }
        }
        #endregion
        //--------------------------------------------------------------------------------------------------------
        //OnRender
        //--------------------------------------------------------------------------------------------------------
        #region
        /// <summary>
        /// 绘制图片
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            //--------------------------------------------------------------------------
            if (this._SketchBitmap != null)
            {
                 // Until the first successful DrawTestPointSketchMap, the element paints nothing.
                 // The image is placed from (0, 0) at the stored size, which is also its pixel
                 // size, so click positions in OnPreviewMouseLeftButtonDown line up with the drawn
                 // grid.
                 RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
                //Render the contents of the virtual bitmap when 
                //the FrameworkElement is rendered.
                drawingContext.DrawImage(this._SketchBitmap,
                        new Rect(0f, 0f, this._DactualWidth, this._DactualHeight));
            }
        }
        
        #endregion
        // Methods--------------------------------------------------------------------
        #region
        /// <summary>
        /// 统一处理刷新
        /// </summary>
        private void RefreshStaff()
        {
            //防止重复刷新界面
            _bsampleStatusDirty = false;
            // The order matters. Data and selection are reloaded first, then the size is taken,
            // margins are derived from that size, and only then is the bitmap drawn with those
            // margins.
            SetValue();
            _DactualHeight = this.ActualHeight;
            _DactualWidth = this.ActualWidth;
            AutoAdjustLeftAndRightMargin();
            DrawTestPointSketchMap();
            //重画界面
            this.InvalidateVisual();
            //清楚重画标志，当使用附加依赖属性手动刷新时需要调用
            this.IsReDraw = false;
        }
        #region 自适应调节
        /// <summary>
        /// Each side margin is (W/6)/sqrt(800/W): 800 px wide gives 133 on each side, 200 gives 16
        /// and 1800 gives 450. A width of 0 gives 0, because 800/0 is infinity in double
        /// arithmetic. Top and bottom both start at H/6. If the margin on the legend side comes out
        /// at 60 or less, it is raised to 60 and the other side gets H/3 - 60, floored at 0. For H
        /// = 300 that gives 60 and 40; for H = 150 it gives 60 and 0.
        /// </summary>
        private void AutoAdjustLeftAndRightMargin()
        {
            _Int32LeftMargin = (int)((_DactualWidth / 6) / Math.Sqrt(800 / _DactualWidth));
            _Int32RightMargin = (int)((_DactualWidth / 6) / Math.Sqrt(800 / _DactualWidth));
            _Int32UpMargin = (int)(_DactualHeight / 6);
            _Int32BottomMargin = (int)(_DactualHeight / 6);
            if (iExplainlocation == 0)//位置在图像上方的情况
            {
                if (_Int32UpMargin <= 60)
                {
                    _Int32UpMargin = 60;
                    // While H/3 is at least 60, the two vertical margins still add up to H/3, as
                    // in the unadjusted case.
                    _Int32BottomMargin = (int)(_DactualHeight / 3 - 60);
                    if (_Int32BottomMargin < 0)
                    {
                        _Int32BottomMargin = 0;
                        _Int32UpMargin = 60;
                    }
                }
            }
            else//位置在图像下方的情况
            {
                if (_Int32BottomMargin <= 60)
                {
                    _Int32BottomMargin = 60;
                    _Int32UpMargin = (int)(_DactualHeight / 3 - 60);
                    if (_Int32UpMargin < 0)
                    {
                        _Int32UpMargin = 0;
                        _Int32BottomMargin = 60;
                    }
                }
            }

        }
        #endregion
        /// <summary>
        /// 给控件赋值，确定评判结果后数据准备
        /// </summary>
        private void SetValue()
        {
            // Reads the current component part and the selected point from the shared
            // App.CHXWaveParaMsg state. A selection stored by OnPreviewMouseLeftButtonDown
            // therefore shows its ring on the next refresh.
            _RowCount = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.RowCount;
            _ColumnCount = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.ColumnCount;
            _TestSequence = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.TestSequence;
            _iSelectTestPoint = App.CHXWaveParaMsg.Int32CurrentSelectTestPoint;
            // Both lists are rebuilt together, with one entry each per source point. Index i in
            // _lstExceptionType always describes _lstTestPoint[i], and DrawTestPointPic depends on
            // that pairing.
            _lstExceptionType.Clear();
            _lstTestPoint.Clear();
            foreach (var item in App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData)
            {
                ExceptionType exceptionType = ExceptionType.Normal;
                // Priority order: an unused point is Empty whatever its flags. Among used points,
                // a manual mark wins over the sound flags, both sound flags together give
                // BothException, then speed alone, then amplitude alone; otherwise the point is
                // Normal.
                if (!item.IsUseful)
                {
                    exceptionType = ExceptionType.Empty;
                }
                else
                {
                    if (item.IsMarkAbnormal)
                    {
                        exceptionType = ExceptionType.MarkException;
                    }
                    else if (item.IsVoiceSpeedAbnormal && item.IsVoiceAmplitudeAbnormal)
                    {
                        exceptionType = ExceptionType.BothException;
                    }
                    else if (item.IsVoiceSpeedAbnormal)
                    {
                        exceptionType = ExceptionType.VoiceSpeedException;
                    }
                    else if (item.IsVoiceAmplitudeAbnormal)
                    {
                        exceptionType = ExceptionType.VoiceAmplitudeException;
                    }
                }
                _lstExceptionType.Add(exceptionType);
                _lstTestPoint.Add(item);
            }

        }
        
        /// <summary>
        /// 给控件赋值，用于报表输出
        /// </summary>
        public void SetValue(double width, double height,int LeftMargin,int RightMargin,int BottomMargin,int UpMargin, ComponentPart componentPart)
        {
            // Report variant. It takes size, margins and data from the arguments instead of from
            // the element and shared state. Selection is set to -1, so no ring is drawn unless
            // some point's ParaIndex is -1. The legend position is left unchanged.
            _iSelectTestPoint = -1;
            _Int32LeftMargin = LeftMargin;
            _Int32RightMargin = RightMargin;
            _Int32BottomMargin = BottomMargin;
            _Int32UpMargin = UpMargin;
            _DactualHeight = height;
            _DactualWidth = width;
            _RowCount = componentPart.CTestArea.RowCount;
            _ColumnCount = componentPart.CTestArea.ColumnCount;
            _TestSequence = componentPart.CTestArea.TestSequence;
            _lstExceptionType.Clear();
            _lstTestPoint.Clear();
            foreach (var item in componentPart.CTestArea.lstTestpointData)
            {
                // Same classification as the parameterless SetValue, so report output and screen
                // output judge each point the same way.
                ExceptionType exceptionType = ExceptionType.Normal;
                if (!item.IsUseful)
                {
                    exceptionType = ExceptionType.Empty;
                }
                else
                {
                    if (item.IsMarkAbnormal)
                    {
                        exceptionType = ExceptionType.MarkException;
                    }
                    else if (item.IsVoiceSpeedAbnormal && item.IsVoiceAmplitudeAbnormal)
                    {
                        exceptionType = ExceptionType.BothException;
                    }
                    else if (item.IsVoiceSpeedAbnormal)
                    {
                        exceptionType = ExceptionType.VoiceSpeedException;
                    }
                    else if (item.IsVoiceAmplitudeAbnormal)
                    {
                        exceptionType = ExceptionType.VoiceAmplitudeException;
                    }
                }
                _lstExceptionType.Add(exceptionType);
                _lstTestPoint.Add(item);
            }

        }
        /// <summary>
        /// 绘制问题点分布图
        /// </summary>
        private void DrawTestPointSketchMap()
        {
            //部件二维数字图是横条
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1 ) < 3)
            {
                // Returns without drawing when the truncated height is under 2 or the width under
                // 4 pixels, for example before the first layout when both are 0. The previous
                // bitmap stays on screen.
                return;
            }

            // A new bitmap is created each time so its pixel size matches the current stored size.
            _SketchBitmap = null;
            _SketchBitmap = DrawImageTool.CreateWriteableBitmap((int)_DactualWidth, (int)_DactualHeight, 96, 96);
            if (_SketchBitmap == null)
            {
                // If CreateWriteableBitmap returns null, _SketchBitmap stays null and OnRender
                // paints nothing.
                return;
            }
            int imageWidth = (int)_DactualWidth;
            int imageHeight = (int)_DactualHeight;
            // The back buffer may only be written between Lock and Unlock. The GDI+ bitmap wraps
            // that buffer as 24-bit RGB using the WriteableBitmap's stride, so GDI+ drawing writes
            // straight into the WPF pixels without a copy.
            _SketchBitmap.Lock();
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(imageWidth, imageHeight, _SketchBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _SketchBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics backBufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    backBufferGraphics.SmoothingMode = App.MSMOOTHINGMODE;
                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;
                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    backBufferGraphics.Clear(System.Drawing.Color.White);
                    
                    // Plot area inside the margins. With an 800 x 600 size, side margins of 133
                    // and top and bottom of 100, it sits at (133, 100) and measures 534 x 400.
                    // Grid, markers and legend are drawn in that order, so markers cover the grid
                    // lines where they cross.
                    System.Drawing.Rectangle rectDisplayMsg = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, imageWidth - _Int32LeftMargin - _Int32RightMargin, imageHeight - _Int32UpMargin - _Int32BottomMargin);
                    System.Drawing.Rectangle _rectExplain=new System.Drawing.Rectangle() ;
                    // One pen is shared by the grid lines and the outlines of empty points, and
                    // DrawTestPointPic also borrows it for the selection ring.
                    System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(210, 210, 210)) { Width = 0.5f };
                    //画二维节点图
                    DrawLine(backBufferGraphics, pen, rectDisplayMsg);
                    //画问题点异常表示
                    DrawTestPointPic(backBufferGraphics, pen, rectDisplayMsg);
                    //画评判表示
                    if (iExplainlocation == 0)//解释在上边
                    {
                        // Above the grid: the legend is anchored at (30, 30), inside a top margin
                        // that AutoAdjustLeftAndRightMargin keeps at 60 or more when the legend is
                        // above.
                        _rectExplain = new System.Drawing.Rectangle(30, 30, imageWidth, 60);
                    }
                    else//解释在下边
                    {
                        // Below the grid: the anchor sits 30 pixels under the plot area and 180
                        // pixels left of the plot area's horizontal middle. On 800 x 600 with
                        // margins 133 and 100, that is (133 + 267 - 180, 600 - 100 + 30) = (220,
                        // 530).
                        _rectExplain = new System.Drawing.Rectangle(_Int32LeftMargin + rectDisplayMsg.Width / 2 - 180, imageHeight - _Int32BottomMargin + 30, imageWidth - _Int32LeftMargin, 60);
                    }
                    DrawExplain(backBufferGraphics, pen, _rectExplain);
                    


                    // Flush makes GDI+ finish writing into the back buffer before it is marked
                    // dirty and unlocked.
                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }   //释放掉GDI对象
            }   //释放掉Bitmap对象
            // The whole image is marked dirty so WPF takes up every pixel. AddDirtyRect is only
            // valid while the bitmap is locked, which is why it comes before Unlock.
            _SketchBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, imageWidth, imageHeight));
            _SketchBitmap.Unlock();
        }
        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="rectDisplayMsg"></param>
        private void DrawLine(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {
            // Spacing divides the plot area minus the label band by count + 1, leaving one gap
            // after the last line. For a height of 400 and 5 rows, (400 - 30) / 6 ≈ 61.7, so lines
            // fall at 91.7 through 338.3 below the plot top.
            float rowDistance = (rectDisplayMsg.Height - TEXTHEIGHT) / (_RowCount + 1);
            float columnDistance = (rectDisplayMsg.Width - TEXTWIDTH) / (_ColumnCount + 1);
            
            System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap) { LineAlignment = System.Drawing.StringAlignment.Center, Alignment = System.Drawing.StringAlignment.Center };
            System.Drawing.RectangleF rectTxt = new System.Drawing.RectangleF(0, 0, TEXTWIDTH, TEXTHEIGHT);

            // The font size is fitted once to a two-digit sample in a 40 x 30 box. That single
            // size is used for every row and column label.
            string sTxt = "00";//恒定最大文本
            //根据宽度与高度自动调节标签字体大小
            //这里也会导致y方向的数字与x方向的数字独立开来。
            float fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, SFONTFAMILY, sTxt, new System.Drawing.Rectangle((int)rectTxt.X, (int)rectTxt.Y, (int)rectTxt.Width, (int)rectTxt.Height), FFONTSIZE);
            //字体下限应该是6.5
            if (fontSize < 6.5)
            {
                // A fitted size below 6.5 is raised to 6.5, so very small layouts still get
                // readable labels.
                fontSize = 6.5f;
            }
            // Horizontal lines run from the right edge of the row-label band to the right edge of
            // the plot area.
            for (int i = 1; i <= _RowCount; i++)
            {
                //行横线
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(TEXTWIDTH + rectDisplayMsg.X, i * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y), new System.Drawing.PointF(rectDisplayMsg.Width + rectDisplayMsg.X, i * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y));
                //行数
                string s = i.ToString().PadLeft(2, '0');
                // The label box starts half a band above the line, so the centred text sits
                // exactly on the line at i * rowDistance + TEXTHEIGHT.
                System.Drawing.RectangleF rectText = new System.Drawing.RectangleF(rectDisplayMsg.X, i * rowDistance + TEXTHEIGHT / 2.0f + rectDisplayMsg.Y, TEXTWIDTH, TEXTHEIGHT);
                backBufferGraphics.DrawString(s, new System.Drawing.Font(SFONTFAMILY, fontSize), new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)), rectText, stringFormat);
            }
            // Vertical lines run from the bottom of the column-label band to the bottom of the
            // plot area.
            for (int i = 1; i <= _ColumnCount; i++)
            {
                //列竖线
                backBufferGraphics.DrawLine(pen, new System.Drawing.PointF(i * columnDistance + TEXTWIDTH + rectDisplayMsg.X, TEXTHEIGHT + rectDisplayMsg.Y), new System.Drawing.PointF(i * columnDistance + TEXTWIDTH + rectDisplayMsg.X, rectDisplayMsg.Height + rectDisplayMsg.Y));
                //列数
                string s = i.ToString().PadLeft(2, '0');
                // Shifted half a band left so each column number centres on its vertical line.
                // Labels are zero-padded to two digits, so 7 prints as 07.
                System.Drawing.RectangleF rectText = new System.Drawing.RectangleF(i * columnDistance + TEXTWIDTH / 2.0f + rectDisplayMsg.X, rectDisplayMsg.Y, TEXTWIDTH, TEXTHEIGHT);
                backBufferGraphics.DrawString(s, new System.Drawing.Font(SFONTFAMILY, fontSize), new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)), rectText, stringFormat);
            }
        }
        /// <summary>
        /// 画异常表示
        /// </summary>
        private void DrawTestPointPic(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {
            // Uses the same spacing as DrawLine, so a point with CurrentRow r and CurrentColumn c
            // is centred where horizontal line r crosses vertical line c. A row or column of 0
            // would land on the label band.
            float rowDistance = (rectDisplayMsg.Height - TEXTHEIGHT) / (_RowCount + 1);
            float columnDistance = (rectDisplayMsg.Width - TEXTWIDTH) / (_ColumnCount + 1);
            for (int i = 0; i < _lstTestPoint.Count; i++)
            {
                int row = _lstTestPoint[i].CurrentRow;
                int column = _lstTestPoint[i].CurrentColumn;
                ExceptionType exceptionType = _lstExceptionType[i];
                //测试问题点位置
                float left = column * columnDistance + TEXTWIDTH + rectDisplayMsg.X - PICWIDTH / 2;
                float top = row * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y - PICHEIGHT / 2;
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(left, top, PICWIDTH, PICHEIGHT);
                //声速异常
                float left2 = column * columnDistance + TEXTWIDTH + rectDisplayMsg.X - SQUAREWIDTH / 2;
                float top2 = row * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y - SQUAREHEIGHT / 2;
                // Square path: three explicit edges, with CloseFigure adding the fourth.
                System.Drawing.Drawing2D.GraphicsPath graphPath = new System.Drawing.Drawing2D.GraphicsPath();
                System.Drawing.PointF[] points = new System.Drawing.PointF[4];
                points[0] = new System.Drawing.PointF(0 + left2, 0 + top2);
                points[1] = new System.Drawing.PointF(SQUAREWIDTH + left2, 0 + top2);
                points[2] = new System.Drawing.PointF(SQUAREWIDTH + left2, SQUAREHEIGHT + top2);
                points[3] = new System.Drawing.PointF(0 + left2, SQUAREHEIGHT + top2);
                for (int j = 0; j < 3; j++)
                {
                    graphPath.AddLine(points[j], points[j + 1]);
                }
                graphPath.CloseFigure();

                //标记异常
                float left3 = column * columnDistance + TEXTWIDTH + rectDisplayMsg.X - SQUAREWIDTH / 2;
                float top3 = row * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y - SQUAREHEIGHT / 2;
                // Triangle with its apex at top middle and its base along the bottom, 18 pixels
                // wide and high.
                System.Drawing.Drawing2D.GraphicsPath graphPath2 = new System.Drawing.Drawing2D.GraphicsPath();
                System.Drawing.PointF[] points2 = new System.Drawing.PointF[3];
                points2[0] = new System.Drawing.PointF(SQUAREWIDTH / 2 + left3, 0 + top3);
                points2[1] = new System.Drawing.PointF(0 + left3, SQUAREHEIGHT + top3);
                points2[2] = new System.Drawing.PointF(SQUAREWIDTH + left3, SQUAREHEIGHT + top3);
                for (int j = 0; j < points2.Length - 1; j++)
                {
                    graphPath2.AddLine(points2[j], points2[j + 1]);
                }
                graphPath2.CloseFigure();
                // Marker per state: Empty is a white circle with the gray outline, Normal a green
                // circle, speed-only a red circle, amplitude-only a blue square, and a manual mark
                // an orange-brown triangle. Both is the blue square with the red circle drawn over
                // it. The circle is 20 px wide but the square's corners lie about 12.7 px from the
                // centre, beyond the circle's 10, so the corners stay visible.
                switch (exceptionType)
                {
                    case ExceptionType.Empty:
                        System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));
                        backBufferGraphics.DrawEllipse(pen, rect);
                        backBufferGraphics.FillEllipse(brush, rect);

                        break;
                    case ExceptionType.Normal://正常
                        System.Drawing.SolidBrush tempBrush1 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(142, 208, 80));
                        backBufferGraphics.FillEllipse(tempBrush1, rect);
                        break;
                    case ExceptionType.VoiceSpeedException://声速异常
                        System.Drawing.SolidBrush tempBrush2 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 0, 0));
                        backBufferGraphics.FillEllipse(tempBrush2, rect);
                        break;
                    case ExceptionType.VoiceAmplitudeException:
                        System.Drawing.SolidBrush tempBrush3 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(44, 44, 255));
                        backBufferGraphics.FillPath(tempBrush3, graphPath);
                        break;
                    case ExceptionType.MarkException:
                        System.Drawing.SolidBrush tempBrush4 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(197, 90, 17));
                        backBufferGraphics.FillPath(tempBrush4, graphPath2);
                        break;
                    case ExceptionType.BothException:
                        System.Drawing.SolidBrush tempBrush5 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(44, 44, 255));
                        backBufferGraphics.FillPath(tempBrush5, graphPath);
                        System.Drawing.SolidBrush tempBrush6 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 0, 0));
                        backBufferGraphics.FillEllipse(tempBrush6, rect);
                        break;
                }
                //当前点表示
                float dLeft = column * columnDistance + TEXTWIDTH + rectDisplayMsg.X - SELECTWIDTH / 2;
                float dTop = row * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y - SELECTHEIGHT / 2;
                System.Drawing.RectangleF dRect = new System.Drawing.RectangleF(dLeft, dTop, SELECTWIDTH, SELECTHEIGHT);
                // Only the point whose ParaIndex equals the selected index gets the 26-pixel black
                // ring. The shared pen takes its own colour back afterwards, so later unused points
                // keep their gray outline.
                if (_iSelectTestPoint == _lstTestPoint[i].ParaIndex)
                {
                    System.Drawing.Color penColor = pen.Color;
                    pen.Color = System.Drawing.Color.Black;//黑色
                    backBufferGraphics.DrawEllipse(pen, dRect);
                    pen.Color = penColor;
                }
            }
        }
        /// <summary>
        /// Draws a three-item legend in one row: red circle, blue square and triangle, each
        /// followed by a 150-pixel text box holding a resource string. Items are placed from the
        /// rectangle's X and Y, which give the left edge of the first marker and the centre height.
        /// The circle spans X - 10 to X + 10, the square X + 161 to X + 179 and the triangle X +
        /// 329 to X + 347. The texts start at X + 10, X + 178 and X + 346.
        /// </summary>
        private void DrawExplain(System.Drawing.Graphics backBufferGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle rectDisplayMsg)
        {
            System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap) { LineAlignment = System.Drawing.StringAlignment.Center, Alignment = System.Drawing.StringAlignment.Center };//设置文字对齐方式是水平垂直居中
            //声速异常表示
            float left = rectDisplayMsg.X - PICWIDTH / 2;
            float top = rectDisplayMsg.Y - PICHEIGHT / 2;
            float interval = 150.0f;
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(left, top, PICWIDTH, PICHEIGHT);
            System.Drawing.SolidBrush tempBrush2 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 0, 0));
            backBufferGraphics.FillEllipse(tempBrush2, rect);
            rect.X += PICWIDTH;
            rect.Width = interval;
            // FindResource throws when a key is not found, so all three legend keys must exist in
            // the application resources.
            string sToShow = Application.Current.FindResource("PS_SoundAbnormal").ToString();
            System.Drawing.RectangleF rectText = new System.Drawing.RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            //根据宽度与高度自动调节标签字体大小
            float fontSize = ShareElement.GetSuitableFontSize(backBufferGraphics, SFONTFAMILY, sToShow, new System.Drawing.Rectangle((int)rectText.X, (int)rectText.Y, (int)rectText.Width, (int)rectText.Height), FFONTSIZE);
            // Only the first label is measured. Its fitted size is kept only if it is smaller than
            // the current m_fontSize, and that size is reused for the other two labels.
            if (fontSize < m_fontSize)
            {
                m_fontSize = fontSize;
            }

            backBufferGraphics.DrawString(sToShow, new System.Drawing.Font(SFONTFAMILY, m_fontSize), new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)), rect, stringFormat);

            //幅度异常表示
            float left2 = rectDisplayMsg.X - SQUAREWIDTH / 2 + interval + PICHEIGHT;
            float top2 = rectDisplayMsg.Y - SQUAREHEIGHT / 2;
            System.Drawing.Drawing2D.GraphicsPath graphPath = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.PointF[] points = new System.Drawing.PointF[4];
            points[0] = new System.Drawing.PointF(0 + left2, 0 + top2);
            points[1] = new System.Drawing.PointF(SQUAREWIDTH + left2, 0 + top2);
            points[2] = new System.Drawing.PointF(SQUAREWIDTH + left2, SQUAREHEIGHT + top2);
            points[3] = new System.Drawing.PointF(0 + left2, SQUAREHEIGHT + top2);
            for (int j = 0; j < 3; j++)
            {
                graphPath.AddLine(points[j], points[j + 1]);
            }
            graphPath.CloseFigure();
            System.Drawing.SolidBrush tempBrush3 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(44, 44, 255));
            backBufferGraphics.FillPath(tempBrush3, graphPath);
            // The text box moves right by the gap plus the square's width, placing the second
            // label just after the square.
            rect.X += interval + SQUAREWIDTH;
            sToShow = Application.Current.FindResource("PS_AmplitudeAbnormal").ToString();
            backBufferGraphics.DrawString(sToShow, new System.Drawing.Font(SFONTFAMILY, m_fontSize), new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)), rect, stringFormat);


            //标记异常表示
            float left3 = rectDisplayMsg.X - SQUAREWIDTH / 2 + interval * 2 + PICHEIGHT + SQUAREWIDTH;
            float top3 = rectDisplayMsg.Y - SQUAREHEIGHT / 2;
            System.Drawing.Drawing2D.GraphicsPath graphPath2 = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.PointF[] points2 = new System.Drawing.PointF[3];
            points2[0] = new System.Drawing.PointF(SQUAREWIDTH / 2 + left3, 0 + top3);
            points2[1] = new System.Drawing.PointF(0 + left3, SQUAREHEIGHT + top3);
            points2[2] = new System.Drawing.PointF(SQUAREWIDTH + left3, SQUAREHEIGHT + top3);
            for (int j = 0; j < points2.Length - 1; j++)
            {
                graphPath2.AddLine(points2[j], points2[j + 1]);
            }
            graphPath2.CloseFigure();
            System.Drawing.SolidBrush tempBrush4 = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(197, 90, 17));
            backBufferGraphics.FillPath(tempBrush4, graphPath2);
            rect.X += interval + SQUAREWIDTH;
            sToShow = Application.Current.FindResource("PS_ManualMarkAbnormal").ToString();
            backBufferGraphics.DrawString(sToShow, new System.Drawing.Font(SFONTFAMILY, m_fontSize), new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)), rect, stringFormat);
        }
        /// <summary>
        /// 给控件赋值，确定评判结果后数据准备
        /// </summary>
        public void SetValue(double width, double height)
        {
            // Loads data and selection from shared state as a refresh does, then replaces the
            // size, puts the legend below and clears the selection. Margins are not recomputed;
            // they keep whatever the last refresh or report SetValue left.
            SetValue();
            _DactualHeight = height;
            _DactualWidth = width;
            iExplainlocation = 1;
            _iSelectTestPoint = -1;

        }
        /// <summary>
        /// 绘制问题点分布图
        /// </summary>
        public bool DrawExportBitmap(ref WriteableBitmap _ExportBitmap)
        {
            //部件二维数字图是横条
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)
            {
                // Returns false when the stored size is under 4 pixels wide or 2 high, leaving the
                // caller's reference untouched.
                return false;
            }
            // The caller's reference is cleared before creation. If CreateWriteableBitmap returns
            // null, the caller is left holding null and gets false.
            _ExportBitmap = null;
            _ExportBitmap = DrawImageTool.CreateWriteableBitmap((int)_DactualWidth, (int)_DactualHeight, 96, 96);
            if (_ExportBitmap == null)
            {
                return false;
            }
            // From here the steps match DrawTestPointSketchMap but draw into the caller's bitmap,
            // leaving _SketchBitmap and the on-screen picture unchanged.
            int imageWidth = (int)_DactualWidth;
            int imageHeight = (int)_DactualHeight;
            _ExportBitmap.Lock();
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(imageWidth, imageHeight, _ExportBitmap.BackBufferStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, _ExportBitmap.BackBuffer))
            {
                using (System.Drawing.Graphics backBufferGraphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    backBufferGraphics.SmoothingMode = App.MSMOOTHINGMODE;
                    backBufferGraphics.CompositingQuality = App.MCOMPOSITINGQUALITY;
                    backBufferGraphics.InterpolationMode = App.MINTERPOLATIONMODE;
                    backBufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                    backBufferGraphics.Clear(System.Drawing.Color.White);


                    System.Drawing.Rectangle rectDisplayMsg = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, imageWidth - _Int32LeftMargin - _Int32RightMargin, imageHeight - _Int32UpMargin - _Int32BottomMargin);
                    System.Drawing.Rectangle _rectExplain;
                    System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(210, 210, 210)) { Width = 0.5f };
                    //画二维节点图
                    DrawLine(backBufferGraphics, pen, rectDisplayMsg);
                    //画问题点异常表示
                    DrawTestPointPic(backBufferGraphics, pen, rectDisplayMsg);
                    //画评判表示
                    if (iExplainlocation == 0)//解释在上边
                    {
                        _rectExplain = new System.Drawing.Rectangle(30, 30, imageWidth, 60);
                    }
                    else//解释在下边
                    {
                        _rectExplain = new System.Drawing.Rectangle(_Int32LeftMargin + rectDisplayMsg.Width / 2 - 180, imageHeight - _Int32BottomMargin + 30, imageWidth - _Int32LeftMargin, 60);
                    }
                    DrawExplain(backBufferGraphics, pen, _rectExplain);

                    backBufferGraphics.Flush();
                    backBufferGraphics.Dispose();
                }   //释放掉GDI对象
            }   //释放掉Bitmap对象
            _ExportBitmap.AddDirtyRect(new System.Windows.Int32Rect(0, 0, imageWidth, imageHeight));
            _ExportBitmap.Unlock();
            return true;
        }
        /// <summary>
        /// 绘制问题点分布图矢量图
        /// </summary>
        public bool DrawExportVectorgraph(string strPath)
        {

            // The legend position is forced below before the size check. The field therefore
            // changes even when the call returns false, and later on-screen refreshes also put the
            // legend below.
            iExplainlocation = 1;
            //部件二维数字图是横条
            if ((int)(_DactualHeight - 1) < 1 || (int)(_DactualWidth - 1) < 3)
            {
                return false;
            }
            int imageWidth = (int)_DactualWidth;
            int imageHeight = (int)_DactualHeight;
            // The temporary bitmap only supplies a device context for the metafile; nothing is
            // drawn into it.
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(imageWidth, imageHeight))
            {
                using (System.Drawing.Graphics backgraph = System.Drawing.Graphics.FromImage(bitmap))
                {
                    System.Drawing.Rectangle bitmapsize = new System.Drawing.Rectangle(0, 0, (int)_DactualWidth, (int)_DactualHeight);
                    // The metafile is recorded against the reference DC of a temporary bitmap. Its
                    // frame is measured in pixels at the view's size, and it is written to
                    // strPath; disposing it closes and completes the file.
                    using (System.Drawing.Imaging.Metafile metafile = new System.Drawing.Imaging.Metafile(strPath, backgraph.GetHdc(), bitmapsize, System.Drawing.Imaging.MetafileFrameUnit.Pixel))
                    {
                        // Drawing calls on this Graphics are recorded into the metafile rather
                        // than turned into pixels, so grid, markers and text are kept as vector
                        // records.
                        System.Drawing.Graphics backBufferGraphics = System.Drawing.Graphics.FromImage(metafile);

                        System.Drawing.Rectangle rectDisplayMsg = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, imageWidth - _Int32LeftMargin - _Int32RightMargin, imageHeight - _Int32UpMargin - _Int32BottomMargin);
                        System.Drawing.Rectangle _rectExplain;
                        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(210, 210, 210)) { Width = 0.5f };
                        //画二维节点图
                        DrawLine(backBufferGraphics, pen, rectDisplayMsg);
                        //画问题点异常表示
                        DrawTestPointPic(backBufferGraphics, pen, rectDisplayMsg);
                        //画评判表示
                        if (iExplainlocation == 0)//解释在上边
                        {
                            _rectExplain = new System.Drawing.Rectangle(30, 30, imageWidth, 60);
                        }
                        else//解释在下边
                        {
                            _rectExplain = new System.Drawing.Rectangle(_Int32LeftMargin + rectDisplayMsg.Width / 2 - 180, imageHeight - _Int32BottomMargin + 30, imageWidth - _Int32LeftMargin, 60);
                        }
                        DrawExplain(backBufferGraphics, pen, _rectExplain);

                        backBufferGraphics.Save();
                        backBufferGraphics.Flush();
                        backBufferGraphics.Dispose();
                    }
                }   //释放掉GDI对象
            }   //释放掉Bitmap对象
            // Returns false only from the size check. Other failures surface as exceptions from
            // the GDI+ calls.
            return true;
        }
        /// <summary>
        /// Maps a left click to a point by testing the same square box around each point centre
        /// that DrawTestPointPic uses for the ring, rebuilding the grid from the current size and
        /// margins. A hit writes that point's ParaIndex into
        /// App.CHXWaveParaMsg.Int32CurrentSelectTestPoint. No redraw happens here; the ring moves
        /// on the next RefreshStaff, which reads the selection back. The loop does not stop at the
        /// first hit, so where boxes overlap the last matching point wins. The event is not marked
        /// handled.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // 鼠标位置
            Point p = e.GetPosition(this);
            //加载绘制范围
            System.Drawing.Rectangle rectDisplayMsg = new System.Drawing.Rectangle(_Int32LeftMargin, _Int32UpMargin, (int)_DactualWidth - _Int32LeftMargin - _Int32RightMargin, (int)_DactualHeight - _Int32UpMargin - _Int32BottomMargin);
            // Same spacing formulas as DrawLine and DrawTestPointPic. Any change to the drawing
            // geometry must be made here too, or clicks will miss the markers.
            float rowDistance = (rectDisplayMsg.Height - TEXTHEIGHT) / (_RowCount + 1);
            float columnDistance = (rectDisplayMsg.Width - TEXTWIDTH) / (_ColumnCount + 1);
            for (int i = 0; i < _lstTestPoint.Count; i++)
            {
                int row = _lstTestPoint[i].CurrentRow;
                int column = _lstTestPoint[i].CurrentColumn;
                float dLeft = column * columnDistance + TEXTWIDTH + rectDisplayMsg.X - SELECTWIDTH / 2;
                float dTop = row * rowDistance + TEXTHEIGHT + rectDisplayMsg.Y - SELECTHEIGHT / 2;
                Rect dRect = new Rect(dLeft, dTop, SELECTWIDTH, SELECTHEIGHT);
                // p is in the element's own coordinates, the same space OnRender draws the bitmap
                // in. Rect.Contains counts points on the box edge as inside.
                if (dRect.Contains(p))
                {
                    if (_lstTestPoint[i] != null)
                    {
                        if (App.CHXWaveParaMsg.Int32CurrentSelectTestPoint != _lstTestPoint[i].ParaIndex)
                        {
                            // Writes only when the index differs, so clicking the point that is
                            // already selected leaves the shared value untouched.
                            App.CHXWaveParaMsg.Int32CurrentSelectTestPoint = _lstTestPoint[i].ParaIndex;
                        }
                    }
                }
            }

        }
        #endregion
    }
}
