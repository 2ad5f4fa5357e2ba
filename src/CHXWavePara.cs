/*
 * Keeps the state behind the waveform views: parallel lists of parts and file modes, the selected
 * part and test point, and display options whose setters flag MainWindow views for refresh.
 * SetValue rebuilds the lists from a CAppFileController and derives critical values per part or
 * pooled across parts. CalComprehensive then turns each useful point's raw samples into analysis
 * data through optional enhancement, digital filtering, CAlgorithm.GetAnaParamData and optional
 * inversion. Critical values come from point metrics sorted descending and trimmed first by a
 * suspicious threshold, then by avg − λ·dev, with λ taken from a count-keyed table. Export methods
 * draw views into files under m_strDocFilePath, which one of the dialog methods must set first.
 */
using System.Windows;
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.IO;
using System.Diagnostics;

namespace CALVOZO
{
    /*界面所有用到的变量，函数*/

    public class CHXWavePara
    {
        /// <summary>
        /// Stavg and StDev skip any value whose magnitude is at or below this, so exact or near
        /// zeros do not count toward the mean or the deviation.
        /// </summary>
        public const float PRECISION = 1E-06f;//精度
        /// <summary>
        /// Lambda table keyed by point count, filled once by InitLambadaMap. The interpolation
        /// loops walk Keys in enumeration order and need it to be ascending; entries are added here
        /// in ascending key order.
        /// </summary>
        private Dictionary<int, LamdaMap> m_dlamdaMaps;

        /// <summary>
        /// Target of every export: a folder after DoExportMuliPic, or a single file after
        /// DoExportSourceData. ExportMuliPic, the vector exports and OpenCurPic all read it.
        /// </summary>
        private string m_strDocFilePath = string.Empty;//导图的文件名
        /// <summary>
        /// Raised by the TestSequence setter and lowered at the end of SetValue; nothing else in
        /// this class reads it.
        /// </summary>
        private Boolean m_isDeal = false;

        private ObservableCollection<ColorItem> m_RecentColors = new ObservableCollection<ColorItem>();//波形图样式：保存颜色类表

        //界面属性设置
        //波形图样式：屏显点数【20，100】
        private int _nPos = 20;
        /// <summary>
        /// Only stored and returned by I32PrintMode; no calculation here depends on it.
        /// </summary>
        private int m_I32PrintMode=0;
        //公共成员参数区
        public float FLambda1 = 0;
        /// <summary>
        /// FLambda1 and FLambda2 hold the lambda used by the most recent GetCriticalValue and
        /// GetCriticalValue2 call. Each call overwrites them, so after a full critical-value pass
        /// they reflect only the last metric processed.
        /// </summary>
        public float FLambda2 = 0;

        /// <summary>
        /// Position of the selected part, used to index both m_lstComponentPart and
        /// m_lstCAppFileMode at once.
        /// </summary>
        private int _Int32CurrentSelectPart = 0;


        /*当前ComponentPart组件数据成员*/
        private ComponentPart m_CurrentComponentPart;
        /*当前CAppFileMode数据成员*/
        private CAppFileMode m_CurrentFileMode;

        /// <summary>
        /// Parallel to m_lstComponentPart: index i of both lists describes the same part. Index 0
        /// is the main file and later indices follow LstOtherPartFile order, as SetParaValue builds
        /// them.
        /// </summary>
        List<CAppFileMode> m_lstCAppFileMode;
        List<ComponentPart> m_lstComponentPart;

        /*判伤程序1，2*/
        private Boolean bIsSinglePartComponent = true;

        //复制信息到集合存储当前波形信息
        private List<TestPoint> m_lstCopyTestPoints = new List<TestPoint>();

        /// <summary>
        /// Exposed only through LstPasteBakTestPoints; no method in this class fills or reads it.
        /// </summary>
        private List<TestPoint> m_lstPasteBakTestPoints = new List<TestPoint>();

        /*得到界面信息*/
        //测长序列
        private int m_TestSequence = -1;
        //波形反相
        private int _IsWaveReserve = 0;

        /// <summary>
        /// When this is 1, CalComprehensive runs CQXWaveEnhance on the raw samples before
        /// filtering.
        /// </summary>
        private int _IsWaveEnhance = 0;

        /// <summary>
        /// Exponent for the train-wave row height; see I32WaveExtendTimes.
        /// </summary>
        private int _I32WaveExtendTimes = 0;


        /// <summary>
        /// Holds a TestPoint.ParaIndex value, not a list position, so its meaning changes when
        /// UpdateTestSequence renumbers the points. It starts at -1, which matches no point until a
        /// selection is made.
        /// </summary>
        private int _Int32CurrentSelectTestPoint = -1;


        //构造函数
        public CHXWavePara()
        {
            // The lists start empty, and the current part and file mode start as blank objects
            // until SetValue selects real entries. The lambda table must exist before any
            // critical-value calculation.
            m_lstCAppFileMode = new List<CAppFileMode>();
            m_lstComponentPart = new List<ComponentPart>();
            m_CurrentComponentPart = new ComponentPart();
            m_CurrentFileMode = new CAppFileMode();
            m_dlamdaMaps = new Dictionary<int, LamdaMap>();
            //初始化Lambada表
            InitLambadaMap();
        }

        
        /// <summary>
        /// Returns the live list, so callers see every change SetValue makes, and their edits reach
        /// this object.
        /// </summary>
        public List<CAppFileMode> LstCHXAppFileMode
        {
            get { return m_lstCAppFileMode; }
        }

        public CAppFileMode CurrentFileMode
        {
            get { return m_CurrentFileMode; }
            set { m_CurrentFileMode = value; }
            
        }

        public List<ComponentPart> LstComponentPart
        {
            get { return m_lstComponentPart; }
        }

        public ComponentPart CurrentComponentPart
        {
            get { return m_CurrentComponentPart; }
            set { m_CurrentComponentPart = value; }
        }


        /*选择工件ListBox数据响应*/
        public int Int32CurrentSelectPart
        {
            set
            {
                // Acts only when the index actually changes. Assigning the current index again
                // does nothing, which is why SetValue reassigns the current part and mode itself
                // afterwards.
                if (_Int32CurrentSelectPart != value)
                {
                    _Int32CurrentSelectPart = value;

                    // Both lists are indexed with the same value; an index beyond either list
                    // throws ArgumentOutOfRangeException before any state is refreshed.
                    m_CurrentComponentPart = m_lstComponentPart[_Int32CurrentSelectPart];
                    m_CurrentFileMode = m_lstCAppFileMode[_Int32CurrentSelectPart];
                    // Writes the backing field directly, so the test-point setter's view refresh
                    // is skipped here; SelectPartChange below is left to update the views.
                    _Int32CurrentSelectTestPoint = 0;
                    // Must run after m_CurrentComponentPart is replaced. When the new sequence
                    // differs from the current one, the setter's UpdateTestSequence renumbers this
                    // part and reads CurrentSelectTestPoint, which looks up ParaIndex 0 in the new
                    // part.
                    TestSequence = m_lstComponentPart[Int32CurrentSelectPart].CTestArea.TestSequence;//更新选择测长序列
                    // Only the newly selected part is recomputed here; other parts keep whatever
                    // analysis data they already had.
                    CalComprehensive(m_CurrentComponentPart, m_CurrentFileMode);
                    (Application.Current.MainWindow as MainWindow).SelectPartChange();
                }
            }
            get { return _Int32CurrentSelectPart; }
        }

        public int Int32CurrentSelectTestPoint
        {
            set
            {
                // Ignored when unchanged. Otherwise the new value must match some point's
                // ParaIndex in the current part, because CurrentSelectTestPoint is dereferenced
                // right after.
                if (_Int32CurrentSelectTestPoint != value)
                {
                    _Int32CurrentSelectTestPoint = value;
                    MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                    // CurrentSelectTestPoint looks the point up by the new ParaIndex, so the field
                    // must be updated first or the previous point's number would be shown.
                    mainWindow.curveStaff.waveCurveMessage.SetTestPointSerialNum(CurrentSelectTestPoint.TestPointNo);
                    mainWindow.curveStaff.IsRefresh = true;
                    mainWindow.testPointView.IsRefresh = true;
                    mainWindow.dataFormView.SelectTestPointChanged(_Int32CurrentSelectTestPoint);
                }
            }
            get { return _Int32CurrentSelectTestPoint; }
        }

        public int TestSequence
        {
            set
            {
                // Runs only on a real change. The same sequence value set twice renumbers nothing
                // and leaves the copy buffer intact.
                if (m_TestSequence != value)
                {
                    m_TestSequence = value;
                    // Renumbers every point of the current part and moves the selected index along
                    // with the selected row and column, so the selection stays on the same
                    // physical point.
                    UpdateTestSequence(m_TestSequence);
                    // Any copied test points are discarded whenever the numbering changes.
                    App.CHXWaveParaMsg.LstCopyTestPoints.Clear();
                    MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                    mainWindow.curveStaff.IsRefresh = true;
                    mainWindow.testPointView.IsRefresh = true;
                    mainWindow.dataFormView.IsRefresh = true;
                    // Flags that the numbering changed; SetValue lowers this flag again once its
                    // load completes.
                    App.CHXWaveParaMsg.BIsDeal = true;
                }
            }
            get { return m_TestSequence; }
        }

        public int I32NPos
        {
            set
            {
                // A new value only triggers a redraw of the single-wave curve; Fmagnify reads
                // _nPos on demand.
                if (_nPos != value)
                {
                    _nPos = value;
                    (Application.Current.MainWindow as MainWindow).curveStaff.singleWaveCurve.IsReDraw = true;
                }
            }
            get { return _nPos; }
        }

        public TestPoint CurrentSelectTestPoint
        {
            get
            {
                // Matches on ParaIndex, not list position, and returns null when no point carries
                // the selected index, for example while it is still -1.
                return m_CurrentComponentPart.CTestArea.lstTestpointData.Find(data => data.ParaIndex == Int32CurrentSelectTestPoint);
            }
        }

        public float Fmagnify
        {
            get
            {
                // The scale is _nPos divided by a step divisor: 20 when tmp is 70..99, 15 for
                // 40..69, 12 for 10..39, 10 for 5..9 and 8 for 0..4. For example, _nPos 20 gives
                // tmp 80 and 20/20 = 1.0, _nPos 50 gives 50/15 ≈ 3.33, and _nPos 100 gives 100/8 =
                // 12.5.
                float tmpMagnify = 1.0f;
                int tmp = 100 - _nPos;
                // _nPos 0 gives tmp 100 and a fixed 0.01. A negative tmp, meaning _nPos above 100,
                // matches no branch and returns the default 1.0.
                if (tmp == 100)
                {
                    tmpMagnify = 0.01f;
                }
                else if (tmp < 100 && tmp >= 90)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 20);
                }
                else if (tmp < 90 && tmp >= 80)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 20);
                }
                else if (tmp < 80 && tmp >= 70)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 20);
                }
                else if (tmp < 70 && tmp >= 60)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 15);
                }
                else if (tmp < 60 && tmp >= 50)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 15);
                }
                else if (tmp < 50 && tmp >= 40)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 15);
                }
                else if (tmp < 40 && tmp >= 30)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 12);
                }
                else if (tmp < 30 && tmp >= 20)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 12);
                }
                else if (tmp < 20 && tmp >= 10)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 12);
                }
                else if (tmp < 10 && tmp >= 5)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 10);
                }
                else if (tmp < 5 && tmp >= 0)
                {
                    tmpMagnify = (float)(1.0d * (100 - tmp) / 8);
                }
                else if (tmp == 0)
                {
                    tmpMagnify = 12.5f;
                }
                return tmpMagnify;
            }
        }

        public bool BIsSinglePartComponent
        {
            get
            {
                return bIsSinglePartComponent;
            }

            set
            {
                // Critical values are recalculated only when the mode actually flips.
                if (bIsSinglePartComponent!=value)
                {
                    bIsSinglePartComponent = value;
                    // Single mode: each part gets thresholds from its own points alone.
                    if (bIsSinglePartComponent)
                    {
                        foreach (ComponentPart cmpPart in App.CHXWaveParaMsg.LstComponentPart)
                        {
                            App.CHXWaveParaMsg.CalculateCriticalValue(cmpPart);
                        }
                    }
                    else
                    {
                        // Pooled mode: every other part first inherits the selected part's
                        // decision procedure and all six critical values.
                        for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count; i++)
                        {
                            if (i != App.CHXWaveParaMsg.Int32CurrentSelectPart)
                            {
                                // The pooled call below overwrites thresholds only for parts whose
                                // DecisionProcedure is 0. For any other procedure, the values
                                // copied here are what CalculateAbnormalData compares against.
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.DecisionProcedure = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.DecisionProcedure;
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.WaveSpeedCriticalValue1 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue1;
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.WaveSpeedCriticalValue2 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.WaveSpeedCriticalValue2;
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.AmplitudeCriticalValue1 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue1;
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.AmplitudeCriticalValue2 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.AmplitudeCriticalValue2;
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.BasicFrequencyCriticalValue1 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue1;
                                App.CHXWaveParaMsg.LstComponentPart[i].CTestArea.BasicFrequencyCriticalValue2 = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.BasicFrequencyCriticalValue2;
                            }
                        }
                        // All parts are recomputed here, including the selected one.
                        App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
                    }

                    // Both branches change thresholds and abnormal flags, so all four views are
                    // marked for refresh. MainWindow must be a MainWindow instance, or this line
                    // throws.
                    MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                    mainWindow.testPointView.IsRefresh = true;
                    mainWindow.dataFormView.IsRefresh = true;
                    mainWindow.curveStaff.IsRefresh = true;
                    mainWindow.messageControl.IsRefresh = true;
                }
            }
        }

        /*波形板形变量*/
        public int IsWaveReserve
        {
            // When this is 1, CalComprehensive negates each sample's Famplitude after analysis.
            // The setter only stores the value; it takes effect at the next CalComprehensive run.
            get
            {
                return _IsWaveReserve;
            }

            set
            {
                if (_IsWaveReserve!=value)
                {
                    _IsWaveReserve = value;
                }
            }
        }

        /// <summary>
        /// Stored without any recalculation; CalComprehensive reads it on its next run.
        /// </summary>
        public int IsWaveEnhance
        {
            get
            {
                return _IsWaveEnhance;
            }

            set
            {
                _IsWaveEnhance = value;
            }
        }


        /// <summary>
        /// Train-wave row height is 25 × 2^n, so n = 2 gives 100. Total height is 28 plus the row
        /// height times the point count of the current part. It is never less than the visible form height.
        /// </summary>
        public int I32WaveExtendTimes
        {
            set
            {
                if(_I32WaveExtendTimes!=value)
                {
                    _I32WaveExtendTimes = value;
                    MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                    // Because Math.Pow accepts negatives, values below zero shrink rows; for
                    // example, -1 gives 12.5.
                    mainWindow.dataFormView.trainWavesCurve.CellHeight =
                    25f * (float)Math.Pow(2, _I32WaveExtendTimes);
                double tmpHeight = 28 +
                    mainWindow.dataFormView.trainWavesCurve.CellHeight *
                    CurrentComponentPart.CTestArea.lstTestpointData.Count;
                if (tmpHeight < mainWindow.dataFormView.TestPointDataForm.ActualHeight)
                {
                    tmpHeight = mainWindow.dataFormView.TestPointDataForm.ActualHeight;
                }
                mainWindow.dataFormView.trainWavesCurve.Height = tmpHeight;
                // The layout work above runs only when the exponent changes; re-setting the same
                // value does not recompute the height.
                mainWindow.dataFormView.IsRefresh = true;
            }
        }

            get
            {
                return _I32WaveExtendTimes;
            }
        }
        //界面成员变量及数据接口
        public ObservableCollection<ColorItem> RecentColors
        {
            get
            {
                return m_RecentColors;
            }
            set
            {
                // Swaps the collection only when a different instance is supplied; the old
                // collection is dropped, not merged.
                if (value != m_RecentColors)
                {
                    m_RecentColors = value;
                }
            }
        }


        public List<TestPoint> LstCopyTestPoints
        {
            get
            {
                // Live list; the TestSequence setter clears it whenever the numbering changes.
                return m_lstCopyTestPoints;
            }
        }

        public List<TestPoint> LstPasteBakTestPoints
        {
            get
            {
                return m_lstPasteBakTestPoints;
            }
        }

        public bool BIsDeal
        {
            get
            {
                return m_isDeal;
            }
            set
            {
                // Plain flag with no side effects.
                m_isDeal = value;
            }
        }

        //初始化lamada表
        private void InitLambadaMap()
        {
            // Each entry holds three coefficients: Lambda1 is used for the first critical value,
            // and Lambda2 or Lambda3 for the second. Keys run in steps of 2 from 20 to 100. Counts
            // at or below 20 use key 20 and counts at or above 160 use key 160, so those two keys
            // must exist. A repeated key makes Dictionary.Add throw ArgumentException.
            LamdaMap map = new LamdaMap() {Lambda1 = 1.65f, Lambda2 = 1.25f, Lambda3 = 1.05f };
            m_dlamdaMaps.Add(20,map);
            map = new LamdaMap() { Lambda1 = 1.69f, Lambda2 = 1.27f, Lambda3 = 1.07f };
            m_dlamdaMaps.Add(22, map);
            map = new LamdaMap() { Lambda1 = 1.73f, Lambda2 = 1.29f, Lambda3 = 1.09f };
            m_dlamdaMaps.Add(24, map);
            map = new LamdaMap() { Lambda1 = 1.77f, Lambda2 = 1.31f, Lambda3 = 1.11f };
            m_dlamdaMaps.Add(26, map);
            map = new LamdaMap() { Lambda1 = 1.80f, Lambda2 = 1.33f, Lambda3 = 1.12f };
            m_dlamdaMaps.Add(28, map);
            map = new LamdaMap() { Lambda1 = 1.83f, Lambda2 = 1.34f, Lambda3 = 1.14f };
            m_dlamdaMaps.Add(30, map);
            map = new LamdaMap() { Lambda1 = 1.86f, Lambda2 = 1.36f, Lambda3 = 1.16f };
            m_dlamdaMaps.Add(32, map);
            map = new LamdaMap() { Lambda1 = 1.89f, Lambda2 = 1.37f, Lambda3 = 1.17f };
            m_dlamdaMaps.Add(34, map);

            map = new LamdaMap() { Lambda1 = 1.92f, Lambda2 = 1.38f, Lambda3 = 1.18f };
            m_dlamdaMaps.Add(36, map);
            map = new LamdaMap() { Lambda1 = 1.94f, Lambda2 = 1.39f, Lambda3 = 1.19f };
            m_dlamdaMaps.Add(38, map);
            map = new LamdaMap() { Lambda1 = 1.96f, Lambda2 = 1.41f, Lambda3 = 1.20f };
            m_dlamdaMaps.Add(40, map);
            map = new LamdaMap() { Lambda1 = 1.98f, Lambda2 = 1.42f, Lambda3 = 1.22f };
            m_dlamdaMaps.Add(42, map);
            map = new LamdaMap() { Lambda1 = 2.00f, Lambda2 = 1.43f, Lambda3 = 1.23f };
            m_dlamdaMaps.Add(44, map);
            map = new LamdaMap() { Lambda1 = 2.02f, Lambda2 = 1.44f, Lambda3 = 1.25f };
            m_dlamdaMaps.Add(46, map);
            map = new LamdaMap() { Lambda1 = 2.04f, Lambda2 = 1.45f, Lambda3 = 1.26f };
            m_dlamdaMaps.Add(48, map);
            map = new LamdaMap() { Lambda1 = 2.05f, Lambda2 = 1.46f, Lambda3 = 1.27f };
            m_dlamdaMaps.Add(50, map);

            map = new LamdaMap() { Lambda1 = 2.07f, Lambda2 = 1.47f, Lambda3 = 1.28f };
            m_dlamdaMaps.Add(52, map);
            map = new LamdaMap() { Lambda1 = 2.09f, Lambda2 = 1.48f, Lambda3 = 1.29f };
            m_dlamdaMaps.Add(54, map);
            map = new LamdaMap() { Lambda1 = 2.10f, Lambda2 = 1.49f, Lambda3 = 1.30f };
            m_dlamdaMaps.Add(56, map);
            map = new LamdaMap() { Lambda1 = 2.12f, Lambda2 = 1.49f, Lambda3 = 1.31f };
            m_dlamdaMaps.Add(58, map);
            map = new LamdaMap() { Lambda1 = 2.13f, Lambda2 = 1.50f, Lambda3 = 1.31f };
            m_dlamdaMaps.Add(60, map);
            map = new LamdaMap() { Lambda1 = 2.14f, Lambda2 = 1.51f, Lambda3 = 1.32f };
            m_dlamdaMaps.Add(62, map);
            map = new LamdaMap() { Lambda1 = 2.15f, Lambda2 = 1.52f, Lambda3 = 1.33f };
            m_dlamdaMaps.Add(64, map);
            map = new LamdaMap() { Lambda1 = 2.17f, Lambda2 = 1.53f, Lambda3 = 1.34f };
            m_dlamdaMaps.Add(66, map);
            map = new LamdaMap() { Lambda1 = 2.18f, Lambda2 = 1.53f, Lambda3 = 1.35f };
            m_dlamdaMaps.Add(68, map);
            map = new LamdaMap() { Lambda1 = 2.19f, Lambda2 = 1.54f, Lambda3 = 1.36f };
            m_dlamdaMaps.Add(70, map);

            map = new LamdaMap() { Lambda1 = 2.20f, Lambda2 = 1.55f, Lambda3 = 1.36f };
            m_dlamdaMaps.Add(72, map);
            map = new LamdaMap() { Lambda1 = 2.21f, Lambda2 = 1.56f, Lambda3 = 1.37f };
            m_dlamdaMaps.Add(74, map);
            map = new LamdaMap() { Lambda1 = 2.22f, Lambda2 = 1.56f, Lambda3 = 1.38f };
            m_dlamdaMaps.Add(76, map);
            map = new LamdaMap() { Lambda1 = 2.23f, Lambda2 = 1.57f, Lambda3 = 1.39f };
            m_dlamdaMaps.Add(78, map);
            map = new LamdaMap() { Lambda1 = 2.24f, Lambda2 = 1.58f, Lambda3 = 1.39f };
            m_dlamdaMaps.Add(80, map);
            map = new LamdaMap() { Lambda1 = 2.25f, Lambda2 = 1.58f, Lambda3 = 1.40f };
            m_dlamdaMaps.Add(82, map);
            map = new LamdaMap() { Lambda1 = 2.26f, Lambda2 = 1.59f, Lambda3 = 1.41f };
            m_dlamdaMaps.Add(84, map);
            map = new LamdaMap() { Lambda1 = 2.27f, Lambda2 = 1.60f, Lambda3 = 1.42f };
            m_dlamdaMaps.Add(86, map);
            map = new LamdaMap() { Lambda1 = 2.28f, Lambda2 = 1.61f, Lambda3 = 1.42f };
            m_dlamdaMaps.Add(88, map);
            map = new LamdaMap() { Lambda1 = 2.29f, Lambda2 = 1.61f, Lambda3 = 1.43f };
            m_dlamdaMaps.Add(90, map);

            map = new LamdaMap() { Lambda1 = 2.30f, Lambda2 = 1.62f, Lambda3 = 1.44f };
            m_dlamdaMaps.Add(92, map);
            map = new LamdaMap() { Lambda1 = 2.30f, Lambda2 = 1.62f, Lambda3 = 1.45f };
            m_dlamdaMaps.Add(94, map);
            map = new LamdaMap() { Lambda1 = 2.31f, Lambda2 = 1.63f, Lambda3 = 1.45f };
            m_dlamdaMaps.Add(96, map);
            map = new LamdaMap() { Lambda1 = 2.31f, Lambda2 = 1.63f, Lambda3 = 1.45f };
            m_dlamdaMaps.Add(98, map);
            map = new LamdaMap() { Lambda1 = 2.32f, Lambda2 = 1.64f, Lambda3 = 1.46f };
            m_dlamdaMaps.Add(100, map);
            map = new LamdaMap() { Lambda1 = 2.35f, Lambda2 = 1.65f, Lambda3 = 1.47f };
            // From here the keys step by 5 up to 130; counts in between are handled by midpoint
            // interpolation, not stored here.
            m_dlamdaMaps.Add(105, map);
            map = new LamdaMap() { Lambda1 = 2.36f, Lambda2 = 1.66f, Lambda3 = 1.48f };
            m_dlamdaMaps.Add(110, map);
            map = new LamdaMap() { Lambda1 = 2.38f, Lambda2 = 1.67f, Lambda3 = 1.49f };
            m_dlamdaMaps.Add(115, map);
            map = new LamdaMap() { Lambda1 = 2.40f, Lambda2 = 1.68f, Lambda3 = 1.51f };
            m_dlamdaMaps.Add(120, map);

            map = new LamdaMap() { Lambda1 = 2.41f, Lambda2 = 1.69f, Lambda3 = 1.53f };
            m_dlamdaMaps.Add(125, map);
            map = new LamdaMap() { Lambda1 = 2.43f, Lambda2 = 1.71f, Lambda3 = 1.54f };
            m_dlamdaMaps.Add(130, map);

            map = new LamdaMap() { Lambda1 = 2.45f, Lambda2 = 1.73f, Lambda3 = 1.56f };
            // Keys now step by 10 with no 135 entry, so a count of 135 averages the 130 and 140
            // rows: Lambda1 becomes (2.43 + 2.45) / 2 = 2.44.
            m_dlamdaMaps.Add(140, map);
            map = new LamdaMap() { Lambda1 = 2.48f, Lambda2 = 1.75f, Lambda3 = 1.58f };
            m_dlamdaMaps.Add(150, map);
            map = new LamdaMap() { Lambda1 = 2.50f, Lambda2 = 1.77f, Lambda3 = 1.59f };
            m_dlamdaMaps.Add(160, map);
        }

        /*数据接口，计算界面上的所有参数*/
        public void CalComprehensive(List<ComponentPart> lstComponentPart, List<CAppFileMode> lstCAppFileMode)
        {
            // Walks the parts by index, so lstCAppFileMode needs at least as many entries as
            // lstComponentPart, paired by position.
            for (int i = 0; i < lstComponentPart.Count; i++)
            {
                CalComprehensive(lstComponentPart[i], lstCAppFileMode[i]);
            }
        }

        public void CalComprehensive(ComponentPart componentPart, CAppFileMode cAppFileMode)
        {
            // Test points that are not useful are skipped and keep their previous LAnaParamData.
            for (int m = 0; m < componentPart.CTestArea.lstTestpointData.Count; m++)
            {
                TestPoint tmpTestPointData = componentPart.CTestArea.lstTestpointData[m];
                if (tmpTestPointData.IsUseful)
                {
                    // Sampling interval and length come from the part's file mode. The time offset
                    // tmpTM is the point's delay minus the part's zero-time correction.
                    float tmpST = cAppFileMode.SamplingInterval;
                    int tmpNst = cAppFileMode.SamplingLength;
                    int tmpPST = componentPart.CTestArea.TestPointinterVal;
                    float tmpTM = (tmpTestPointData.Delay - componentPart.FVoiceTimeCorrection); //测点延迟-零声时修正
                    int tmpGn = tmpTestPointData.Gain;
                    // A new array on every run discards earlier results, so repeated runs do not
                    // stack processing.
                    tmpTestPointData.LAnaParamData = new AnaParamData[tmpNst];



                    // Works on a copy, so LShortWaveData stays raw and every recalculation starts
                    // from the same input. It needs at least SamplingLength raw samples, or the
                    // copy throws IndexOutOfRangeException.
                    int[] mbwTemp = new int[tmpNst];
                    for (int g = 0; g < tmpNst; g++)
                    {
                        mbwTemp[g] = tmpTestPointData.LShortWaveData[g];

                    }

                    // Enhancement runs before filtering, so the filter sees the rescaled samples.
                    if (IsWaveEnhance == 1)
                    {
                        CQXWaveEnhance(ref mbwTemp, tmpNst, tmpTestPointData.FirstVoiceTimeIndex);
                    }

                    //数字波形滤波，
                    bool bLowPass = componentPart.CTestArea.IsCalLowFilter;
                    bool bHighPass = componentPart.CTestArea.IsCalHighFilter;
                    if (bLowPass || bHighPass)
                    {
                        float nLowPass = componentPart.CTestArea.LowPassFilter;
                        float nHighPass = componentPart.CTestArea.HighPassFilter;
                        // Both cut-off values are multiplied by 1000 before DigitalFilter uses
                        // them. DigitalFilter rewrites mbwTemp in place.
                        DigitalFilter(mbwTemp, tmpST, nLowPass * 1000, bLowPass, nHighPass * 1000, bHighPass, tmpNst);
                    }
                    for (int j = 0; j < tmpNst; j++)
                    {
                        // Each processed sample is analysed with its index and the shared timing
                        // and gain values.
                        tmpTestPointData.LAnaParamData[j] = CAlgorithm.GetAnaParamData(j, mbwTemp[j], tmpST, tmpTM, tmpGn, tmpPST, tmpNst);
                    }
                    // First-arrival time is the arrival index times the sampling interval plus the
                    // corrected delay; for example, index 100, interval 0.5 and offset 2 give 52.
                    // Speed is the measured distance divided by that time.
                    tmpTestPointData.FirstVoiceTime = tmpTestPointData.FirstVoiceTimeIndex * tmpST + tmpTM;
                    //重新计算初波速度
                    tmpTestPointData.FirstVoiceSpeed = tmpTestPointData.DistanceMeasurement / tmpTestPointData.FirstVoiceTime;
                    // Inversion is applied only to Famplitude, after GetAnaParamData, so the other
                    // analysed fields and the first-arrival values above are unaffected.
                    float[] tmpWaveData = new float[tmpNst];
                    for (int k = 0; k < tmpNst; k++)
                    {
                        tmpWaveData[k] = componentPart.CTestArea.lstTestpointData[m].LAnaParamData[k].Famplitude;
                    }
                    if (IsWaveReserve == 1)
                    {
                        CQXWaveReserve(tmpWaveData, tmpNst);

                    }
                    for (int k = 0; k < tmpNst; k++)
                    {
                        // Writes the possibly negated amplitudes back into the same point's
                        // analysis array.
                        componentPart.CTestArea.lstTestpointData[m].LAnaParamData[k].Famplitude = tmpWaveData[k];
                    }
                }
            }
        }

        /*计算当前界面上的参数*/
        private void CalComprehensiveData(int iSelectTestPoint)
        {

            // Runs the same pipeline as CalComprehensive for one point of the current part. The
            // argument is a list position, not a ParaIndex.
            TestPoint tmpTestPointData = m_CurrentComponentPart.CTestArea.lstTestpointData[iSelectTestPoint];
            if (tmpTestPointData.IsUseful)
            {
                float tmpST = CurrentFileMode.SamplingInterval;
                int tmpNst = CurrentFileMode.SamplingLength;
                int tmpPST = m_CurrentComponentPart.CTestArea.TestPointinterVal;
                float tmpTM = (tmpTestPointData.Delay - m_CurrentComponentPart.FVoiceTimeCorrection); //测点延迟-零声时修正
                int tmpGn = tmpTestPointData.Gain;
                tmpTestPointData.LAnaParamData = new AnaParamData[tmpNst];



                int[] mbwTemp = new int[tmpNst];
                for (int g = 0; g < tmpNst; g++)
                {
                    mbwTemp[g] = tmpTestPointData.LShortWaveData[g];

                }

                if (IsWaveEnhance == 1)
                {
                    CQXWaveEnhance(ref mbwTemp, tmpNst, tmpTestPointData.FirstVoiceTimeIndex);
                }

                //数字波形滤波，
                bool bLowPass = m_CurrentComponentPart.CTestArea.IsCalLowFilter;
                bool bHighPass = m_CurrentComponentPart.CTestArea.IsCalHighFilter;
                if (bLowPass || bHighPass)
                {
                    float nLowPass = m_CurrentComponentPart.CTestArea.LowPassFilter;
                    float nHighPass = m_CurrentComponentPart.CTestArea.HighPassFilter;
                    DigitalFilter(mbwTemp, tmpST, nLowPass * 1000, bLowPass, nHighPass * 1000, bHighPass, tmpNst);
                }
                for (int j = 0; j < tmpNst; j++)
                {
                    tmpTestPointData.LAnaParamData[j] = CAlgorithm.GetAnaParamData(j, mbwTemp[j], tmpST, tmpTM, tmpGn, tmpPST, tmpNst);
                }
                // Same arrival-time and speed rule as in CalComprehensive.
                tmpTestPointData.FirstVoiceTime = tmpTestPointData.FirstVoiceTimeIndex * tmpST + tmpTM;
                //重新计算初波速度
                tmpTestPointData.FirstVoiceSpeed = tmpTestPointData.DistanceMeasurement / tmpTestPointData.FirstVoiceTime;
                float[] tmpWaveData = new float[tmpNst];
                for (int k = 0; k < tmpNst; k++)
                {
                    tmpWaveData[k] = m_CurrentComponentPart.CTestArea.lstTestpointData[iSelectTestPoint].LAnaParamData[k].Famplitude;
                }
                if (IsWaveReserve == 1)
                {
                    CQXWaveReserve(tmpWaveData, tmpNst);

                }
                for (int k = 0; k < tmpNst; k++)
                {
                    m_CurrentComponentPart.CTestArea.lstTestpointData[iSelectTestPoint].LAnaParamData[k].Famplitude = tmpWaveData[k];
                }
            }
        }
        /*以下为：在波形显示中的修改工件波形算法*/
        private void CQXWaveEnhance(ref int[] sourceData, int i32SamplingLength, int firstVoiceTimeIndex)
        {
            // Samples are treated as unsigned values centred on 2048, half of 4096.
            int i32BaseLineValue = 4096;
            for (int i = 0; i < i32SamplingLength; i++)
            {
                int currentValue = sourceData[i];
                // Before the first arrival, the distance from 2048 is divided by 3; from the
                // arrival on, it is tripled. For example, 2348 becomes 2148 before the arrival and
                // 2948 after it.
                if (i < firstVoiceTimeIndex)
                {
                    // Integer division truncates toward zero, so small offsets collapse to the
                    // centre; for example, 2049 gives 1 / 3 = 0 and stays at 2048.
                    currentValue = (currentValue - i32BaseLineValue / 2) / 3 + i32BaseLineValue / 2;
                }
                else
                {
                    currentValue = (currentValue - i32BaseLineValue / 2) * 3 + i32BaseLineValue / 2;
                }

                // Results are clamped to 0..4096; for example, 2900 after the arrival gives 852 ×
                // 3 + 2048 = 4604, which is cut to 4096.
                if (currentValue < 0) currentValue = 0;
                if (currentValue > i32BaseLineValue) currentValue = i32BaseLineValue;
                sourceData[i] = currentValue;
            }
        }


        /*画图：波形反相*/
        private void CQXWaveReserve(float[] SourceData, int i32SamplingLength)
        {
            // Negates the first i32SamplingLength entries in place; entries beyond that count are
            // untouched.
            for (int i = 0; i < i32SamplingLength; i++)
            {
                SourceData[i] = -1 * SourceData[i];
            }
        }



        /********************从单板程序移植过来的导出图片函数********************/
        public int I32PrintMode
        {
            set
            {
                // Only stored; nothing in this class changes its behaviour on this value.
                if (m_I32PrintMode!=value)
                {
                    m_I32PrintMode = value;
                }
            }
            get
            {
                return m_I32PrintMode;
            }
        }
        /*根据当前工件更新测点序列*/
        private void UpdateTestSequence(int testSequence)
        {
            //组件行
            int I32RowCount = CurrentComponentPart.CTestArea.RowCount;
            //组件列
            int I32ColumnCount = CurrentComponentPart.CTestArea.ColumnCount;
            //当前选中解析行
            int curTestPointRow = CurrentSelectTestPoint.CurrentRow;
            //当前选中解析列
            int curTestPointCol = CurrentSelectTestPoint.CurrentColumn;

            // The selected point's row and column are read before this loop because
            // CurrentSelectTestPoint is a ParaIndex lookup whose answer changes as points are
            // renumbered. The selected point must exist, or the reads above throw.
            foreach (TestPoint testPoint in m_CurrentComponentPart.CTestArea.lstTestpointData)
            {
                testPoint.ParaIndex = GetIndexByRowAndColum(testPoint.CurrentRow, testPoint.CurrentColumn, I32RowCount, I32ColumnCount, testSequence);
                if (testPoint.CurrentRow == curTestPointRow && testPoint.CurrentColumn == curTestPointCol)
                {
                    // Writes the backing field to follow the same row and column without
                    // triggering the test-point setter's view updates.
                    this._Int32CurrentSelectTestPoint = testPoint.ParaIndex;
                }
            }
            // Stored on the part so that reselecting it later restores this numbering through the
            // TestSequence setter.
            CurrentComponentPart.CTestArea.TestSequence = testSequence;
        }
        /// <summary>
        /// 获取当前行列，属于实际行列的第几行第几列
        /// </summary>
        /// <param name="iCurrentRow">当前行</param>
        /// <param name="iCurrentColumn">当前列</param>
        /// <param name="iRowCount">行总数</param>
        /// <param name="iColumnCount">列总数</param>
        /// <param name="testSequence">测长序列</param>
        /// <returns>当前点的测点序号</returns>
        private int GetIndexByRowAndColum(int iCurrentRow, int iCurrentColumn, int iRowCount, int iColumnCount, int testSequence)
        {
            // Rows and columns are 1-based and the result is 0-based. The scan counts cells in the
            // chosen order until it reaches the given row and column.
            int index = 0;
            switch (testSequence)
            {
                case 0:
                // Sequence 0 and any unknown value use row-major order; for example, row 2, column
                // 3 of a 3×4 grid gives 4 + 2 = 6.
                default:
                    //一字排序
                    for (int i = 1; i <= iRowCount; i++)
                    {

                        for (int j = 1; j <= iColumnCount; j++)
                        {

                            if (i == iCurrentRow && iCurrentColumn == j)
                            {
                                return index;
                            }
                            index++;
                        }
                    }
                    break;
                // Snake order: odd rows run left to right and even rows right to left. Row 2,
                // column 3 of a 3×4 grid is reached after columns 4 and 3 of that row, giving 4 +
                // 1 = 5.
                case 1:
                    //S型排序

                    for (int i = 1; i <= iRowCount; i++)
                    {
                        if (i % 2 == 1)
                        {
                            for (int j = 1; j <= iColumnCount; j++)
                            {
                                if (i == iCurrentRow && iCurrentColumn == j)
                                {
                                    return index;
                                }
                                index++;
                            }
                        }
                        else
                        {
                            for (int j = iColumnCount; j >= 1; j--)
                            {
                                if (i == iCurrentRow && iCurrentColumn == j)
                                {
                                    return index;
                                }
                                index++;
                            }
                        }
                    }
                    break;
                // Column-major order: for example, row 1, column 2 of a 3×4 grid gives 3 + 0 = 3.
                case 2:
                    //↑型排序

                    for (int i = 1; i <= iColumnCount; i++)
                    {

                        for (int j = 1; j <= iRowCount; j++)
                        {
                            if (j == iCurrentRow && iCurrentColumn == i)
                            {
                                return index;
                            }
                            index++;
                        }
                    }
                    break;
                // Column snake: odd columns run top to bottom and even columns bottom to top. Row
                // 1, column 2 of a 3×4 grid comes last in column 2, giving 3 + 2 = 5.
                case 3:
                    //Z型排序

                    for (int i = 1; i <= iColumnCount; i++)
                    {
                        if (i % 2 == 1)
                        {
                            for (int j = 1; j <= iRowCount; j++)
                            {
                                if (j == iCurrentRow && iCurrentColumn == i)
                                {
                                    return index;
                                }
                                index++;
                            }
                        }
                        else
                        {
                            for (int j = iRowCount; j >= 1; j--)
                            {
                                if (j == iCurrentRow && iCurrentColumn == i)
                                {
                                    return index;
                                }
                                index++;
                            }
                        }
                    }
                    break;
            }
            // Reached only when the row or column is outside the grid; the result is then the full
            // cell count, such as 12 for 3×4.
            return index;
        }


        public void SetValue(CAppFileController cAppFile, bool IsUpdateSelectCurve = true)
        {

            // Both lists are cleared and rebuilt together so that their indices stay paired.
            m_lstCAppFileMode.Clear();
            m_lstComponentPart.Clear();
            SetParaValue(cAppFile);

            // When IsUpdateSelectCurve is false, the current part, file mode and selection indices
            // keep their previous objects and values.
            if (IsUpdateSelectCurve && m_lstComponentPart.Count > 0)
            {
                // The setter does nothing if the selection is already 0, so the next lines assign
                // the current part and mode explicitly either way.
                Int32CurrentSelectPart = 0;
                m_CurrentComponentPart = m_lstComponentPart[Int32CurrentSelectPart];
                m_CurrentFileMode = m_lstCAppFileMode[Int32CurrentSelectPart];
                Int32CurrentSelectTestPoint = 0;
                // Renumbering happens only if part 0's stored sequence differs from the current
                // one, and it needs a point with ParaIndex 0 in part 0.
                TestSequence = m_lstComponentPart[Int32CurrentSelectPart].CTestArea.TestSequence;//更新选择测长序列
            }

            // Thresholds are derived from each point's stored speed, amplitude and frequency
            // before the CalComprehensive call below recalculates first-arrival time and speed.
            if (BIsSinglePartComponent)
            {
                foreach (ComponentPart componentPart in LstComponentPart)
                {
                    CalculateCriticalValue(componentPart);
                }
            }
            else
            {
                CalculateCriticalValue(LstComponentPart);
            }

            // With IsUpdateSelectCurve, only the selected part gets fresh analysis data; otherwise
            // all parts are processed.
            if (IsUpdateSelectCurve)
            {
                CalComprehensive(m_CurrentComponentPart, m_CurrentFileMode);
            }
            else
            {
                CalComprehensive(m_lstComponentPart, m_lstCAppFileMode);
            }
            // Clears the flag that the TestSequence setter may have raised during this load.
            BIsDeal = false;
        }

        private void SetParaValue(CAppFileController cAppFile)
        {
            // For an ACHX file, the file mode takes CCHXFile and then the analysis result. The
            // part below takes them in the opposite order, so wherever both overloads write the
            // same member, the later call wins.
            CAppFileMode cchxAppFileMode = new CAppFileMode();
            cchxAppFileMode.SetValue(cAppFile.CCHXFile);
            if (cAppFile.CHXOpenFileType == OpenFileType.ACHX)
            {
                cchxAppFileMode.SetValue(cAppFile.CCHXAnalyseResult);
            }
            m_lstCAppFileMode.Add(cchxAppFileMode);

            ComponentPart cchxComponentPart = new ComponentPart();
            if (cAppFile.CHXOpenFileType == OpenFileType.ACHX)
            {
                cchxComponentPart.SetValue(cAppFile.CCHXAnalyseResult);
            }
            cchxComponentPart.SetValue(cAppFile.CCHXFile);
            m_lstComponentPart.Add(cchxComponentPart);

            // Extra parts are appended in LstOtherPartFile order, which is what lets the loop
            // below map list index i > 0 to LstOtherPartFile[i - 1].
            foreach (OtherPartFile otherPartFile in cAppFile.LstOtherPartFile)
            {
                CAppFileMode OtherCAppFileMode = new CAppFileMode();
                ComponentPart OtherCcomponentPart = new ComponentPart();

                OtherCAppFileMode.SetValue(otherPartFile, cAppFile.CCHXFile);
                OtherCcomponentPart.SetValue(otherPartFile);

                m_lstCAppFileMode.Add(OtherCAppFileMode);
                m_lstComponentPart.Add(OtherCcomponentPart);
            }
            for (int i = 0; i < m_lstComponentPart.Count; i++)
            {
                AnalyseResult analyseResult;
                if (i != 0)
                {
                    analyseResult = cAppFile.LstOtherPartFile[i - 1].CHXAnalyseResult;
                }
                else
                {
                    analyseResult = cAppFile.CCHXAnalyseResult;
                }
                // Only ACHX files copy analysis settings; other file types keep the values set
                // above.
                switch (cAppFile.CHXOpenFileType)
                {
                    case OpenFileType.ACHX:
                        // Settings are written into m_lstComponentPart[i] and m_lstCAppFileMode[i]
                        // by index.
                        SetFileMessageForAnalyze(analyseResult, cchxComponentPart, i);
                        break;
                }
            }
            // Numbers the parts held by App.CHXWaveParaMsg by their list position, starting at 0.
            for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count; i++)
            {
                App.CHXWaveParaMsg.LstComponentPart[i].ParaIndex = i;
            }
        }


        private void SetFileMessageForAnalyze(AnalyseResult analyseResult, ComponentPart m_componentPartTemp, int iSelectPartIndex)
        {
            // Copies the zero-time correction, which CalComprehensive subtracts from every point's
            // delay, and the range correction.
            m_lstComponentPart[iSelectPartIndex].FVoiceTimeCorrection = analyseResult.ZeroVoiceTime;
            m_lstComponentPart[iSelectPartIndex].I32StationSpacingCorrection = analyseResult.I32RangeCorrection;
            // Only the value 1 turns a filter on; any other stored value leaves it off.
            m_lstComponentPart[iSelectPartIndex].CTestArea.IsCalLowFilter = (analyseResult.IsCalLowFilter == 1) ? true : false;
            m_lstComponentPart[iSelectPartIndex].CTestArea.IsCalHighFilter = (analyseResult.IsCalHighFilter == 1) ? true : false;
            // Cut-offs are stored unscaled here; CalComprehensive multiplies them by 1000 before
            // filtering.
            m_lstComponentPart[iSelectPartIndex].CTestArea.LowPassFilter = analyseResult.I32LowpassFiltering;
            m_lstComponentPart[iSelectPartIndex].CTestArea.HighPassFilter = analyseResult.I32HighpassFiltering;
            // The analysed project name replaces the one read from the file.
            m_lstCAppFileMode[iSelectPartIndex].ProjectName = analyseResult.ProjectName;
        }


        public void CalculateCriticalValue(ComponentPart componentPart)
        {
            // Builds three metric lists from useful points only. When DecisionProcedure is 0, it
            // derives two thresholds for each metric, then re-flags every point.
            TestArea tmpTestArea = componentPart.CTestArea;
            int iDecisionProcedure = tmpTestArea.DecisionProcedure;
            List<float> lstFVoiceAmplitude = new List<float>();
            List<float> lstVoiceSpeed = new List<float>();
            List<float> lstBasicFrequency = new List<float>();
            foreach (TestPoint testPointData in tmpTestArea.lstTestpointData)
            {
                if (testPointData.IsUseful)
                {
                    lstFVoiceAmplitude.Add((float)testPointData.FirstVoiceAmplitude);
                    lstVoiceSpeed.Add((float)testPointData.FirstVoiceSpeed);
                    lstBasicFrequency.Add((float)testPointData.BasicFrequency);
                }
            }
            // Sort followed by Reverse leaves each list in descending order. JudgeValue relies on
            // this, because trimming from the end removes the smallest values first.
            lstFVoiceAmplitude.Sort();
            lstFVoiceAmplitude.Reverse();
            lstVoiceSpeed.Sort();
            lstVoiceSpeed.Reverse();
            lstBasicFrequency.Sort();
            lstBasicFrequency.Reverse();

            /*初波速度界限值*/
            float wavespeedcriticalValue1 = 0;
            float wavespeedcriticalValue2 = 0;
            /*初波幅度界限值*/
            float amplitudecriticalValue1 = 0;
            float amplitudecriticalValue2 = 0;
            /*基频界线值*/
            float basicfrequencycriticalValue1 = 0;
            float basicfrequencycriticalValue2 = 0;

            // A suspicious threshold is derived only when the stored one is zero or negative, so a
            // positive value survives later recalculations.
            if (tmpTestArea.VoiceSpeedSuspiciousData <= 0)
            {
                tmpTestArea.VoiceSpeedSuspiciousData = Utils.GetObviousSmallBylist(lstVoiceSpeed, App.Vdifferencevalue);
            }
            if (tmpTestArea.AmplitudeSuspiciousData <= 0)
            {
                tmpTestArea.AmplitudeSuspiciousData = Utils.GetObviousSmallBylist(lstFVoiceAmplitude, App.Adifferencevalue);
            }
            if (tmpTestArea.BasicFrequencySuspiciousData <= 0)
            {
                tmpTestArea.BasicFrequencySuspiciousData = Utils.GetObviousSmallBylist(lstBasicFrequency, App.Fdifferencevalue);
            }

            /*筛选判别模式 0:统计学 1：按照界线值判伤 2：按照绝对值判伤*/
            if (iDecisionProcedure == 0)
            {
                // Mean and deviation of the trimmed data are returned through these and stored on
                // the test area beside the thresholds.
                float tmpvoicespeedavg = 0f;
                float tmpvoicespeeddev = 0f;
                float tmpvoiceamplitudeavg = 0f;
                float tmpvoiceamplitudedev = 0f;
                float tmpbasicfrequencyavg = 0f;
                float tmpbasicfrequencydev = 0f;

                // JudgeValue trims the lists it is given, so each list is used once and then
                // discarded.
                JudgeValue(lstVoiceSpeed, ref wavespeedcriticalValue1, ref wavespeedcriticalValue2, tmpTestArea.VoiceSpeedSuspiciousData, ref tmpvoicespeedavg, ref tmpvoicespeeddev);
                JudgeValue(lstFVoiceAmplitude, ref amplitudecriticalValue1, ref amplitudecriticalValue2, tmpTestArea.AmplitudeSuspiciousData, ref tmpvoiceamplitudeavg, ref tmpvoiceamplitudedev);
                JudgeValue(lstBasicFrequency, ref basicfrequencycriticalValue1, ref basicfrequencycriticalValue2, tmpTestArea.BasicFrequencySuspiciousData, ref tmpbasicfrequencyavg, ref tmpbasicfrequencydev);

                tmpTestArea.WaveSpeedAvg = tmpvoicespeedavg;
                tmpTestArea.WaveSpeedDev = tmpvoicespeeddev;
                tmpTestArea.AmplitudeCriticalAvg = tmpvoiceamplitudeavg;
                tmpTestArea.AmplitudeCriticalDev = tmpvoiceamplitudedev;
                tmpTestArea.BasicFrequencyCriticalAvg = tmpbasicfrequencyavg;
                tmpTestArea.BasicFrequencyCriticalDev = tmpbasicfrequencydev;

                // Only procedure 0 writes thresholds; procedures 1 and 2 keep whatever values the
                // test area already holds.
                tmpTestArea.WaveSpeedCriticalValue1 = wavespeedcriticalValue1;
                tmpTestArea.WaveSpeedCriticalValue2 = wavespeedcriticalValue2;
                tmpTestArea.AmplitudeCriticalValue1 = amplitudecriticalValue1;
                tmpTestArea.AmplitudeCriticalValue2 = amplitudecriticalValue2;
                tmpTestArea.BasicFrequencyCriticalValue1 = basicfrequencycriticalValue1;
                tmpTestArea.BasicFrequencyCriticalValue2 = basicfrequencycriticalValue2;

            }
            // Abnormal flags are refreshed for every procedure, and for all points, useful or not.
            CalculateAbnormalData(componentPart);
        }

        public void CalculateCriticalValue(List<ComponentPart> lstComponentPart)
        {
            List<float> lstFVoiceAmplitude = new List<float>();
            List<float> lstVoiceSpeed = new List<float>();
            List<float> lstBasicFrequency = new List<float>();
            // Stays true when no part uses the statistical procedure 0.
            bool bNoProcedureIsZero=true;/*是否没有采用统计方法判别的部件*/

            foreach (ComponentPart componentPart in lstComponentPart)
            {
                if (componentPart.CTestArea.DecisionProcedure == 0)
                {
                    bNoProcedureIsZero = false;
                    break;
                }
            }


            // With no procedure-0 part, thresholds are left alone and only the flags are
            // recomputed.
            if (bNoProcedureIsZero)
            {
                foreach (ComponentPart componentPart in lstComponentPart)
                {
                    CalculateAbnormalData(componentPart);
                }
                return;
            }

            // Only useful points from procedure-0 parts are pooled; other parts neither contribute
            // to nor receive the shared thresholds.
            foreach (ComponentPart componentPart in lstComponentPart)
            {
                TestArea tmpTestArea = componentPart.CTestArea;
                if (tmpTestArea.DecisionProcedure == 0)
                {
                    foreach (TestPoint testPointData in tmpTestArea.lstTestpointData)
                    {
                        if (testPointData.IsUseful)
                        {
                            lstFVoiceAmplitude.Add((float)testPointData.FirstVoiceAmplitude);
                            lstVoiceSpeed.Add((float)testPointData.FirstVoiceSpeed);
                            lstBasicFrequency.Add((float)testPointData.BasicFrequency);
                        }
                    }
                }
            }

            lstFVoiceAmplitude.Sort();
            lstFVoiceAmplitude.Reverse();
            lstVoiceSpeed.Sort();
            lstVoiceSpeed.Reverse();
            lstBasicFrequency.Sort();
            lstBasicFrequency.Reverse();

            /*初波速度界限值*/
            float wavespeedcriticalValue1 = 0;
            float wavespeedcriticalValue2 = 0;
            /*初波幅度界限值*/
            float amplitudecriticalValue1 = 0;
            float amplitudecriticalValue2 = 0;
            /*基频界线值*/
            float basicfrequencycriticalValue1 = 0;
            float basicfrequencycriticalValue2 = 0;

            // Unlike the single-part version, the suspicious threshold is the pooled maximum minus
            // the App difference value, and it is not stored; for example, maximum 4.5 and
            // difference 0.3 give 4.2. Max throws InvalidOperationException if no useful point was
            // pooled.
            float tmpVoiceSpeedSuspiciousData = lstVoiceSpeed.Max() - App.Vdifferencevalue;
            float tmpVoiceAmplitudeSuspiciousData = lstFVoiceAmplitude.Max() - App.Adifferencevalue;
            float tmpBasicFrequencySuspiciousData = lstBasicFrequency.Max() - App.Fdifferencevalue;



            float tmpvoicespeedavg = 0f;
            float tmpvoicespeeddev = 0f;
            float tmpvoiceamplitudeavg = 0f;
            float tmpvoiceamplitudedev = 0f;
            float tmpbasicfrequencyavg = 0f;
            float tmpbasicfrequencydev = 0f;

            JudgeValue(lstVoiceSpeed, ref wavespeedcriticalValue1, ref wavespeedcriticalValue2, tmpVoiceSpeedSuspiciousData, ref tmpvoicespeedavg, ref tmpvoicespeeddev);
            JudgeValue(lstFVoiceAmplitude, ref amplitudecriticalValue1, ref amplitudecriticalValue2, tmpVoiceAmplitudeSuspiciousData, ref tmpvoiceamplitudeavg, ref tmpvoiceamplitudedev);
            JudgeValue(lstBasicFrequency, ref basicfrequencycriticalValue1, ref basicfrequencycriticalValue2, tmpBasicFrequencySuspiciousData, ref tmpbasicfrequencyavg, ref tmpbasicfrequencydev);

            // Every procedure-0 part receives the same pooled thresholds, mean and deviation.
            foreach (ComponentPart componentPart in lstComponentPart)
            {
                TestArea tmpTestArea = componentPart.CTestArea;

                if (tmpTestArea.DecisionProcedure == 0)
                {



                    tmpTestArea.WaveSpeedAvg = tmpvoicespeedavg;
                    tmpTestArea.WaveSpeedDev = tmpvoicespeeddev;
                    tmpTestArea.AmplitudeCriticalAvg = tmpvoiceamplitudeavg;
                    tmpTestArea.AmplitudeCriticalDev = tmpvoiceamplitudedev;
                    tmpTestArea.BasicFrequencyCriticalAvg = tmpbasicfrequencyavg;
                    tmpTestArea.BasicFrequencyCriticalDev = tmpbasicfrequencydev;

                    tmpTestArea.WaveSpeedCriticalValue1 = wavespeedcriticalValue1;
                    tmpTestArea.WaveSpeedCriticalValue2 = wavespeedcriticalValue2;
                    tmpTestArea.AmplitudeCriticalValue1 = amplitudecriticalValue1;
                    tmpTestArea.AmplitudeCriticalValue2 = amplitudecriticalValue2;
                    tmpTestArea.BasicFrequencyCriticalValue1 = basicfrequencycriticalValue1;
                    tmpTestArea.BasicFrequencyCriticalValue2 = basicfrequencycriticalValue2;
                }
            }

            // Flags are recomputed for all parts, including those that kept their own thresholds.
            foreach (ComponentPart componentPart in lstComponentPart)
            {
                CalculateAbnormalData(componentPart);
            }

        }

        private void JudgeValue(List<float> anaParam, ref float avalue1, ref float avalue2, float fSuspiciousData, ref float fAvg, ref float fDev)
        {
            // Expects anaParam sorted descending. Values past the first distinct one at or below
            // fSuspiciousData are dropped first.
            RemoveSuspiciousData(anaParam, fSuspiciousData);
            float tmpcriticalvalue1 = 0;
            bool isSingle;
            // Works up from the smallest value. Each pass recomputes mean, deviation and λ for the
            // current count, removes the value if it is below avg − λ·dev, and stops at the first
            // value that holds. For example, with [10, 10, 10, 10, 4] the threshold is 8.8 − 1.65
            // × 2.683 ≈ 4.37, so 4 is removed; then [10, 10, 10, 10] gives 10 − 1.65 × 0 = 10, and
            // 10 is kept as the first limit.
            for (int i = anaParam.Count - 1; i >= 0; i--)
            {
                // fAvg and fDev end up describing the list at the moment the loop stops.
                tmpcriticalvalue1 = GetCriticalValue(anaParam, ref fAvg, ref fDev);
                if (anaParam[i] < tmpcriticalvalue1)
                {
                    // Removing the smallest value lowers the deviation, so later passes can cut
                    // further.
                    anaParam.RemoveAt(i);
                }
                else//第一个超过界限值的点
                {
                    // An empty list never enters the loop, so avalue1 keeps whatever the caller
                    // passed in, which is 0 in this file.
                    avalue1 = tmpcriticalvalue1;
                    break;
                }
            }
            isSingle = false;
            // With one value left the deviation is 0, so the second limit equals that value
            // whichever λ is chosen.
            if (anaParam.Count <= 1)
            {
                isSingle = true;
            }
            /*计算第二界限值*/
            avalue2 = GetCriticalValue2(anaParam, isSingle);
        }

        /// <summary>
        /// 获取第一个不大于阈值且与后一个数据不同的数据的下标
        /// </summary>
        /// <returns>数据下标，未找到时为最后一个数据的下标</returns>
        private int GetIndex(List<float> anaParam, float fSuspiciousData)
        {
            // For example, [9, 8, 8, 7, 3] with threshold 8: index 1 is skipped because it equals
            // the next value, and index 2 is returned.
            int index = anaParam.Count - 1;
            for (int i = 0; i < anaParam.Count - 1; i++)
            {
                if ((anaParam[i] <= fSuspiciousData) && (anaParam[i] != anaParam[i + 1]))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        private void RemoveSuspiciousData(List<float> anaParam, float fSuspiciousData)
        {

            // Everything after the returned index goes, so [9, 8, 8, 7, 3] with threshold 8 keeps
            // 9, 8 and 8. When no index qualifies, the last index is returned and nothing is
            // removed.
            int i32FrstData = GetIndex(anaParam, fSuspiciousData);
            for (int i = anaParam.Count - 1; i >= 0; i--)
            {
                if (i > i32FrstData)
                {
                    anaParam.RemoveAt(i);
                }
            }
        }

        private float GetCriticalValue(List<float> lstAnaParam, ref float fAvg, ref float fDev)
        {
            int arrayLength = lstAnaParam.Count;
            // λ follows the current list length, so it changes as JudgeValue shrinks the list.
            float lambda = GetLambadaValue1(arrayLength);
            FLambda1 = lambda;
            fAvg = Stavg(lstAnaParam.ToArray());
            fDev = StDev(lstAnaParam.ToArray());
            // A larger λ or a wider spread pushes the limit lower, so fewer points fall below it.
            return fAvg - lambda * fDev;

        }

        private float GetCriticalValue2(List<float> lstAnaParam, bool isSingle)
        {
            int arrayLength = lstAnaParam.Count;
            // Uses Lambda3 when only one value remains and Lambda2 otherwise, on the list left
            // after JudgeValue's trimming.
            float lambda = GetLambadaValue2or3(arrayLength, isSingle);
            FLambda2 = lambda;
            float fAvg = Stavg(lstAnaParam.ToArray());
            float fDev = StDev(lstAnaParam.ToArray());
            // On an empty list, Stavg divides zero by zero and gives NaN, so this limit is NaN as
            // well.
            return fAvg - lambda * fDev;
        }

        /*获取lambda值*/
        private float GetLambadaValue1(int pointnum)
        {
            float tmpLamda1 = 0;
            // Counts at or below 20 use the smallest table row; counts at or above 160 use the
            // largest.
            if (pointnum <= 20)
            {
                tmpLamda1 = m_dlamdaMaps[20].Lambda1;
            }
            else if (pointnum >= 160)
            {
                tmpLamda1 = m_dlamdaMaps[160].Lambda1;
            }
            else if (m_dlamdaMaps.ContainsKey(pointnum))
            {
                tmpLamda1 = m_dlamdaMaps[pointnum].Lambda1;
            }
            else
            {
                // For a count between keys, the result is the plain midpoint of the two
                // neighbouring rows, not weighted by distance. For example, 21 gives (1.65 + 1.69)
                // / 2 = 1.67, and 107 gives (2.35 + 2.36) / 2 = 2.355.
                int prekey = m_dlamdaMaps.Keys.First();
                int nextkey = 0;
                foreach (int key in m_dlamdaMaps.Keys)
                {
                    if (key != prekey)
                    {
                        nextkey = key;
                        if (prekey < pointnum && pointnum < nextkey)
                        {
                            tmpLamda1 = (m_dlamdaMaps[prekey].Lambda1 + m_dlamdaMaps[nextkey].Lambda1) / 2;
                            break;
                        }
                        else
                        {
                            prekey = key;
                        }
                    }
                }
            }
            return tmpLamda1;
        }

        /// <summary>
        /// Same lookup and interpolation as GetLambadaValue1. It returns Lambda3 when isSingle is
        /// true and Lambda2 otherwise.
        /// </summary>
        private float GetLambadaValue2or3(int pointnum, bool isSingle)
        {
            float tmpLamda2 = 0;
            if (pointnum <= 20)
            {
                if (isSingle)
                {
                    tmpLamda2 = m_dlamdaMaps[20].Lambda3;
                }
                else
                {
                    tmpLamda2 = m_dlamdaMaps[20].Lambda2;
                }
            }
            else if (pointnum >= 160)
            {
                if (isSingle)
                {
                    tmpLamda2 = m_dlamdaMaps[160].Lambda3;
                }
                else
                {
                    tmpLamda2 = m_dlamdaMaps[160].Lambda2;
                }
            }
            else if (m_dlamdaMaps.ContainsKey(pointnum))
            {
                if (isSingle)
                {
                    tmpLamda2 = m_dlamdaMaps[pointnum].Lambda3;
                }
                else
                {
                    tmpLamda2 = m_dlamdaMaps[pointnum].Lambda2;
                }
                
            }
            else {
                // For example, 135 gives (1.54 + 1.56) / 2 = 1.55 when isSingle is true, and (1.71
                // + 1.73) / 2 = 1.72 otherwise.
                int prekey = m_dlamdaMaps.Keys.First();
                int nextkey = 0;
                foreach (int key in m_dlamdaMaps.Keys)
                {
                    if (key != prekey)
                    {
                        nextkey = key;
                        if (prekey < pointnum && pointnum < nextkey)
                        {
                            if (isSingle)
                            {
                                tmpLamda2 = (m_dlamdaMaps[prekey].Lambda3 + m_dlamdaMaps[nextkey].Lambda3) / 2;
                            }
                            else
                            {
                                tmpLamda2 = (m_dlamdaMaps[prekey].Lambda2 + m_dlamdaMaps[nextkey].Lambda2) / 2;
                            }
                            break;
                        }
                        else
                        {
                            prekey = key;
                        }
                    }
                }
            }
            return tmpLamda2;
        }



        public int GetPartNumWithCompactAreas()
        {
            // Counts parts with at least one point whose IsDataAbnormal is set; for example, three
            // parts with abnormal points in two of them give 2.
            int num = 0;
            foreach (ComponentPart oneComponentPart in m_lstComponentPart)
            {
                bool bExsitAbnormalDate = false;
                foreach (TestPoint testPoint in oneComponentPart.CTestArea.lstTestpointData)
                {
                    if (testPoint.IsDataAbnormal)
                    {
                        bExsitAbnormalDate = true;
                    }
                }
                if (bExsitAbnormalDate)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// 求平均值（忽略零值）
        /// </summary>
        /// <param name="arrData">数组</param>
        /// <returns>平均值</returns>
        public static float Stavg(float[] arrData)
        {
            float Stavg;
            float fAccumulator = 0;
            int num = 0;
            for (int i = 0; i < arrData.Length; i++)
            {
                // Only values with a magnitude above PRECISION are averaged; for example, [2, 0,
                // 4] gives 6 / 2 = 3.
                if (Math.Abs(arrData[i]) > PRECISION)
                {
                    fAccumulator += arrData[i];
                    num++;
                }
            }
            // An empty or all-zero array makes num 0, and the float division then yields NaN.
            Stavg = fAccumulator / num;
            return Stavg;
        }

        /// <summary>
        /// 求标准差（忽略零值）
        /// </summary>
        /// <param name="arrData">数组</param>
        /// <returns>标准差</returns>
        public static float StDev(float[] arrData)
        {
            float StavgValue;
            float fAccumulator = 0;
            float fAccumulator1 = 0;
            float Stavgcal = 0;
            float StDevValue = 0;
            int num = 0;
            // Sample deviation with n − 1, computed in one pass from the sum and the sum of
            // squares; zeros are skipped as in Stavg.
            for (int i = 0; i < arrData.Length; i++)
            {
                if (Math.Abs(arrData[i]) > PRECISION)
                {
                    fAccumulator += arrData[i];
                    fAccumulator1 += arrData[i] * arrData[i];
                    num++;
                }
            }
            // Fewer than two nonzero values give 0. For example, [2, 0, 4] gives sqrt((20 − 2 × 9)
            // / 1) ≈ 1.414.
            if (num > 1)
            {
                StavgValue = fAccumulator / num;
                StDevValue = (float)Math.Sqrt((fAccumulator1 - num * StavgValue * StavgValue) / (num - 1));
            }
            return StDevValue;
        }


        public void CalculateAbnormalData()
        {
            // Uses the selected part's thresholds, just as the overload below does for any part
            // passed in.
            foreach (TestPoint testPoint in LstComponentPart[_Int32CurrentSelectPart].CTestArea.lstTestpointData)
            {
                // A value flags only when strictly below the first limit; equality counts as
                // normal.
                if (testPoint.FirstVoiceSpeed < LstComponentPart[_Int32CurrentSelectPart].CTestArea.WaveSpeedCriticalValue1)
                {
                    testPoint.IsVoiceSpeedAbnormal = true;
                }
                else
                {
                    testPoint.IsVoiceSpeedAbnormal = false;
                }

                if (testPoint.FirstVoiceAmplitude < LstComponentPart[_Int32CurrentSelectPart].CTestArea.AmplitudeCriticalValue1)
                {
                    testPoint.IsVoiceAmplitudeAbnormal = true;
                }
                else
                {
                    testPoint.IsVoiceAmplitudeAbnormal = false;

                }

                if (testPoint.BasicFrequency < LstComponentPart[_Int32CurrentSelectPart].CTestArea.BasicFrequencyCriticalValue1)
                {
                    testPoint.IsBasicFrequencyAbnormal = true;

                }
                else
                {
                    testPoint.IsBasicFrequencyAbnormal = false;
                }
            }
        }
        public void CalculateAbnormalData(ComponentPart componentPart)
        {
            // All points are flagged, useful or not, against the test area's first limits only;
            // the second limits play no part here.
            TestArea tmpTestArea = componentPart.CTestArea;
            foreach (TestPoint testPoint in tmpTestArea.lstTestpointData)
            {
                if (testPoint.FirstVoiceSpeed < tmpTestArea.WaveSpeedCriticalValue1)
                {
                    testPoint.IsVoiceSpeedAbnormal = true;
                }
                else
                {
                    testPoint.IsVoiceSpeedAbnormal = false;
                }

                if (testPoint.FirstVoiceAmplitude < tmpTestArea.AmplitudeCriticalValue1)
                {
                    testPoint.IsVoiceAmplitudeAbnormal = true;
                }
                else
                {
                    testPoint.IsVoiceAmplitudeAbnormal = false;

                }

                if (testPoint.BasicFrequency < tmpTestArea.BasicFrequencyCriticalValue1)
                {
                    testPoint.IsBasicFrequencyAbnormal = true;

                }
                else
                {
                    testPoint.IsBasicFrequencyAbnormal = false;
                }
            }
        }
        //数字滤波
        private void DigitalFilter(int[] SourceData, float tmpST, float m_nLowPass, bool bLowPass, float m_nHighPass, bool bHighPass, int datlen)
        {
            // Samples are shifted to signed values, a sloped lead-in is prepended, the low-pass
            // and then high-pass filters run over the extended buffer, and the wave part is
            // shifted back into SourceData in place.
            if (SourceData == null || SourceData.Length == 0 || datlen < 1)
                return;
            float[] lena;//lena为需要滤波的波形
            int Vboffset = 0;
            float adat1 = 0.0f;//拟和的第一个参数
            float adat2 = 0.0f;//拟和的第二个参数
            int n1 = 0;

            float[] tmpaa = new float[datlen];
            float[] tmpbb = new float[datlen];
            if (bLowPass || bHighPass)
            {
                // The lead-in length is 10 divided by the scaled low-pass cut-off, truncated and
                // clamped to 8..32. The low-pass value is used even when only the high-pass filter
                // is enabled. A scaled cut-off of 200 gives 0.05 → 0, which clamps to 8.
                Vboffset = (int)(10 / m_nLowPass);
                if (Vboffset > 32) Vboffset = 32;
                else if (Vboffset < 8) Vboffset = 8;
            }

            for (int dawb_i = 0; dawb_i < datlen; ++dawb_i)
            {
                // Subtracts half the converter range, 2^(CAD_CHANNAL − 1), so the values are
                // centred on zero; with CAD_CHANNAL = 12 this would be 2048.
                tmpbb[dawb_i] = SourceData[dawb_i] * 1.0f - (1 << (App.CAD_CHANNAL - 1));
            }

            for (int j = 0; j < Vboffset; ++j)
                tmpaa[j] = tmpbb[j];

            // The value from CAlgorithm.MinSqrMethod_Sng over the first Vboffset samples becomes
            // adat1, which is then used as a per-sample step for the lead-in.
            adat1 = CAlgorithm.MinSqrMethod_Sng(tmpaa, 0, Vboffset - 1, adat1, adat2);
            // The lead-in is four times the fit window, so 32 to 128 samples.
            int Veboffset = (Vboffset << 2);
            lena = new float[datlen + Veboffset];

            n1 = CAlgorithm.VBint(tmpbb[0]);
            // If stepping back Veboffset samples from the first value would leave the signed range
            // −2^(c−1)..2^(c−1)−1, the step is reduced so the earliest lead-in sample lands on
            // that limit.
            if (n1 - Veboffset * adat1 > ((1 << (App.CAD_CHANNAL - 1)) - 1))
            {
                adat1 = (n1 - ((1 << (App.CAD_CHANNAL - 1)) - 1)) / CAlgorithm.COMPARE_ZERO(Veboffset);
            }
            else if (n1 - Veboffset * adat1 < -(1 << (App.CAD_CHANNAL - 1)))
            {
                adat1 = (n1 + (1 << (App.CAD_CHANNAL - 1))) / CAlgorithm.COMPARE_ZERO(Veboffset);
            }

            // Builds a ramp that ends next to the first sample; for example, Veboffset 32, n1 100
            // and step 2 give lena[0] = 36 and lena[31] = 98.
            for (int j = 0; j < Veboffset; ++j)
                lena[j] = CAlgorithm.VBint(n1 - (Veboffset - j) * adat1);

            for (int m = 0; m < datlen; ++m)
                lena[m + Veboffset] = tmpbb[m];

            // Both filters read and write lena in place, low-pass first. The lead-in is filtered
            // with the wave and then dropped, so only the last datlen outputs are kept.
            if (bLowPass)
            {
                CAlgorithm.LowpassFilter(lena, lena, datlen + Veboffset, tmpST, m_nLowPass);
            }
            if (bHighPass)
            {
                CAlgorithm.HighpassFilter(lena, lena, datlen + Veboffset, tmpST, m_nHighPass);
            }
            // Only the lower bound is clamped here; values above the signed maximum pass through.
            for (int Vmvi = 0; Vmvi < datlen; ++Vmvi)
            {
                if (lena[Vmvi + Veboffset] < -(1 << (App.CAD_CHANNAL - 1)))
                    lena[Vmvi + Veboffset] = -(1 << (App.CAD_CHANNAL - 1));
            }
            for (int Vmvi = 0; Vmvi < datlen; ++Vmvi)
            {
                // Shifting back by 2^(c−1) restores the unsigned scale, and the cast truncates
                // toward zero.
                SourceData[Vmvi] = (int)(lena[Vmvi + Veboffset] + (1 << (App.CAD_CHANNAL - 1)));
            }
        }

        //滤波修正
        private void FilterAmend(Boolean bLowFilter, float[] tempSourceData, int m_nLowPass, int m_nHighPass, int waveDataNumber, int samplingInterval)
        {
            int i, point, range;
            int point1, point2;
            int from = 0;
            // The first peak is searched only in the first 255/1024 of the wave, for example 255
            // samples of a 1024-sample wave.
            int fromkey = 255 * waveDataNumber / 1024;
            float[] tempWaveData = new float[waveDataNumber * 2];
            float[] tempData = new float[waveDataNumber * 2];
            int point3 = 0, point4 = 0;


            tempWaveData[0] = Math.Abs(tempSourceData[0]);
            for (i = from; i < from + fromkey; i++)
            {
                if (Math.Abs(tempSourceData[i]) > tempWaveData[0])
                {
                    tempWaveData[0] = Math.Abs(tempSourceData[i]);
                    point3 = i;
                }
            }

            if (bLowFilter && m_nLowPass < 1)
            {
                m_nLowPass = 1;
            }
            // The filter buffer is twice the wave length: half a length of copies of the first
            // sample, then the wave, then zeros. For N = 1024, this is 512 copies, samples
            // 512..1535 hold the wave, and 1536..2047 hold zeros.
            for (i = 0; i < waveDataNumber / 2; i++)
            {
                tempWaveData[i] = tempSourceData[0];
            }

            for (i = waveDataNumber / 2; i < waveDataNumber * 1.5; i++)
            {
                tempWaveData[i] = tempSourceData[i - waveDataNumber / 2];
            }

            for (i = (int)(waveDataNumber * 1.5); i < waveDataNumber * 2; i++)
            {
                tempWaveData[i] = 0;
            }

            for (i = 0; i < waveDataNumber * 2; i++)
            {
                tempData[i] = 0;
            }
            if (bLowFilter)
            {
                CAlgorithm.LowpassFilter(tempWaveData, tempData, waveDataNumber * 2, samplingInterval, m_nLowPass);
            }
            else
            {
                CAlgorithm.HighpassFilter(tempWaveData, tempData, waveDataNumber * 2, samplingInterval, m_nHighPass);
            }
            // Only the middle section, where the original wave sits, is copied back.
            for (i = (int)(waveDataNumber * 0.5); i < waveDataNumber * 3 / 2; i++)
            {
                tempSourceData[i - waveDataNumber / 2] = tempData[i];
            }
            // The filtered peak is looked for within 200 samples of the original peak, clipped to
            // the wave bounds.
            point1 = point3 - 200;
            point2 = point3 + 200;
            if (point1 < 0)
            {
                point1 = 0;
            }
            if (point2 >= waveDataNumber)
            {
                point2 = waveDataNumber - 1;
            }

            // The filtered sign at the original peak decides whether the search looks for a
            // maximum or a minimum. point4 stays 0 if no sample beats the starting value.
            if (tempSourceData[point3] >= 0)
            {
                tempWaveData[0] = tempSourceData[0];
                for (range = point1; range < point2; range++)
                {
                    if (tempSourceData[range] > tempWaveData[0])
                    {
                        tempWaveData[0] = tempSourceData[range];
                        point4 = range;
                    }
                }
            }
            else
            {
                tempWaveData[0] = tempSourceData[0];
                for (range = point1; range < point2; range++)
                {
                    if (tempSourceData[range] < tempWaveData[0])
                    {
                        tempWaveData[0] = tempSourceData[range];
                        point4 = range;
                    }
                }
            }

            point = point3 - point4;

            // FilterRevise shifts the filtered data so that its peak lines up with the peak found
            // before filtering.
            FilterRevise(tempSourceData, waveDataNumber, point3, point4);
        }

        private void FilterRevise(float[] data, int dataLen, int MaxPoint1, int MaxPoint2)
        {
            // Shifts of more than 200 samples are ignored, leaving the data as it is.
            if (Math.Abs(MaxPoint1 - MaxPoint2) > 200)
                return;
            int position = 0;
            position = MaxPoint2 - MaxPoint1;
            int i32Pos;
            // A positive shift moves data left and repeats the last sample at the tail; for
            // example, a peak that moved from 100 to 105 gives data[i] = data[i + 5], which puts
            // it back at 100.
            if (position > 0)
            {
                for (i32Pos = 0; i32Pos < dataLen - position; i32Pos++)
                {
                    data[i32Pos] = data[i32Pos + position];
                }
                for (i32Pos = dataLen - position; i32Pos < dataLen; i32Pos++)
                {
                    data[i32Pos] = data[dataLen - 1];
                }
            }
            else if (position < 0)
            {
                // A negative shift moves data right and fills indices 0..position with the first
                // sample.
                position = -position;
                for (i32Pos = dataLen - 1; i32Pos > position; i32Pos--)
                {
                    data[i32Pos] = data[i32Pos - position];
                }
                for (i32Pos = position; i32Pos >= 0; i32Pos--)
                {
                    data[i32Pos] = data[0];
                }
            }
        }

        public bool DoExportMuliPic(string title)
        {
            bool bRet = false;
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Stores a folder; ExportMuliPic then writes its PNG files inside it.
                m_strDocFilePath = dlg.SelectedPath;
                bRet = true;
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }


        public bool DoExportSourceData(string title, string filename, string transFromEMFOrBMPImage = "")
        {
            bool bRet = false;
            // Any mode other than the two handled here returns false and leaves m_strDocFilePath
            // unchanged.
            if (transFromEMFOrBMPImage == "FileFormat")
            {
                string tmpTempFileName = System.IO.Path.GetTempFileName();
                System.IO.File.Delete(tmpTempFileName);
                string tmpFileTempPath = System.IO.Path.GetTempPath();
                // Builds a file name from the temp folder, the given name and a new GUID with a
                // .dot extension, retries while a file with that name exists, then creates it
                // empty.
                m_strDocFilePath = tmpFileTempPath + filename + System.Guid.NewGuid().ToString() + ".dot";
                while (System.IO.File.Exists(m_strDocFilePath))
                {
                    m_strDocFilePath = tmpFileTempPath + filename + System.Guid.NewGuid().ToString() + ".dot";
                }
                System.IO.File.Create(m_strDocFilePath).Close();
                bRet = true;
            }
            else if (transFromEMFOrBMPImage == "ImageType")
            {
                // Removes everything up to the last backslash; for example, "dir\\a.chx" becomes
                // "a.chx". A path without a backslash is kept whole, because Remove(0, 0) removes
                // nothing.
                string tmpFile = App.CAppFile.StrFilePath.Remove(0, App.CAppFile.StrFilePath.LastIndexOf('\\') + 1);
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
                {
                    Title = title,
                    FileName = System.IO.Path.GetFileNameWithoutExtension(tmpFile) + filename,
                    ValidateNames = true,
                    Filter = "BMP|*.bmp",
                    DefaultExt = "bmp",
                    AddExtension = true,
                    CheckFileExists = false,
                    CheckPathExists = false,
                    CreatePrompt = false,
                    OverwritePrompt = true
                };
                dlg.ValidateNames = true;

                if (dlg.ShowDialog() == true)
                {
                    // The path chosen in the dialog becomes the export target; cancelling returns
                    // false and keeps the previous path.
                    filename = dlg.FileName;
                    m_strDocFilePath = filename;
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        public bool ExportMuliPic()
        {
            // bRet is never set to false, so the target folder is opened once the method reaches
            // its end.
            bool bRet = true;
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;

            WriteableBitmap img = null;
            //WaveCurve伤波图显示
            if (App.CSystemSetData.IsCheckWaveMap)
            {
                bool isCheckAllComponentPart = App.CSystemSetData.IsCheckAllComponentPart;
                int currenttestpoint = App.CSystemSetData.ICurrentTestPoint;

                double wavecurveh = mainWindow.curveStaff.singleWaveCurve.ActualHeight;
                double wavecurvew = mainWindow.curveStaff.singleWaveCurve.ActualWidth;
                // One curve object of each kind is reused and reset through SetValue for every
                // point, and each is drawn at the size of the on-screen single-wave view.
                SingleWaveCurve singleWaveCurve = new SingleWaveCurve();
                SpectrumWaveCurve spectrumWaveCurve = new SpectrumWaveCurve();

                string singlewave = Application.Current.FindResource("DV_SingleWave").ToString();
                string spectrum = Application.Current.FindResource("DV_Spectrum").ToString();
                for (int m = 0; m < App.CHXWaveParaMsg.LstComponentPart.Count; m++)
                {
                    ComponentPart tmpComponentPart = App.CHXWaveParaMsg.LstComponentPart[m];
                    // Exports every part when IsCheckAllComponentPart is set, otherwise only the
                    // selected one.
                    if (isCheckAllComponentPart|| m== App.CHXWaveParaMsg.Int32CurrentSelectPart)
                    {
                        for (int n = 0; n < tmpComponentPart.CTestArea.lstTestpointData.Count; n++)
                        {
                            TestPoint currTestPoint = tmpComponentPart.CTestArea.lstTestpointData[n];
                            // A nonzero ICurrentTestPoint exports every point. Otherwise only
                            // points whose ParaIndex equals the selected index are exported, and
                            // that comparison is applied in each exported part.
                            if (currenttestpoint!=0|| currTestPoint.ParaIndex== App.CHXWaveParaMsg.Int32CurrentSelectTestPoint)
                            {
                                //单通道伤波图
                                try
                                {
                                    if (App.CSystemSetData.IsCheckWave)
                                    {
                                        // The file name is folder\part_pointNo_<DV_SingleWave
                                        // resource>.png; FileMode.Create overwrites an existing
                                        // file.
                                        string strFilePathTmp = m_strDocFilePath + "\\" + tmpComponentPart.ComponentPartName + "_" + currTestPoint.TestPointNo + "_" + singlewave + ".png";
                                        singleWaveCurve.SetValue(wavecurvew, wavecurveh,
                                        App.CHXWaveParaMsg.LstCHXAppFileMode[m], tmpComponentPart, currTestPoint);
                                        img = null;
                                        singleWaveCurve.DrawExportBitmap(ref img);
                                        // The image is encoded to PNG in memory and then written
                                        // out in one call.
                                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(img));
                                        MemoryStream ms = new MemoryStream();
                                        encoder.Save(ms);
                                        FileStream fileStream = new FileStream(strFilePathTmp, FileMode.Create, FileAccess.Write);
                                        fileStream.Write(ms.ToArray(), 0, (int)ms.Length);
                                        fileStream.Flush();
                                        fileStream.Close();
                                    }
                                    //频谱函数
                                    if (App.CSystemSetData.IsCheckSpectrumDraw)
                                    {
                                        // Same pattern, named with the DV_Spectrum resource
                                        // string.
                                        string strFilePathTmp = m_strDocFilePath + "\\" + tmpComponentPart.ComponentPartName + "_" + currTestPoint.TestPointNo + "_" + spectrum + ".png";
                                        spectrumWaveCurve.SetValue(wavecurvew, wavecurveh,
                                        App.CHXWaveParaMsg.LstCHXAppFileMode[m], currTestPoint);
                                        img = null;
                                        spectrumWaveCurve.DrawExportBitmap(ref img);
                                        PngBitmapEncoder encoder = new PngBitmapEncoder();
                                        encoder.Frames.Add(BitmapFrame.Create(img));
                                        MemoryStream ms = new MemoryStream();
                                        encoder.Save(ms);
                                        FileStream fileStream = new FileStream(strFilePathTmp, FileMode.Create, FileAccess.Write);
                                        fileStream.Write(ms.ToArray(), 0, (int)ms.Length);
                                        fileStream.Flush();
                                        fileStream.Close();
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                }
            }
            //TestPointSketchMap缺陷示意图
            if (App.CSystemSetData.IsCheckDefectDiagram)
            {
                double tmpw = mainWindow.testPointView.testPointSketchMap.ActualWidth;
                double tmph = mainWindow.testPointView.testPointSketchMap.ActualHeight;
                TestPointSketchMap testPointSketchMap = new TestPointSketchMap();
                int leftMargin = 0;
                int rightMargin = 0;
                int bottomMargin = 80;
                int upMargin = 10;
                // Exports only the selected part, named part_DefectDiagramPic.png.
                string strFilePathTmp = m_strDocFilePath + "\\" + App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName + "_DefectDiagramPic.png";
                testPointSketchMap.SetValue(tmpw, tmph, leftMargin,
                rightMargin, bottomMargin, upMargin, App.CHXWaveParaMsg.CurrentComponentPart);
                testPointSketchMap.IExplainlocation = 1;
                img = null;
                testPointSketchMap.DrawExportBitmap(ref img);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(img));
                MemoryStream ms = new MemoryStream();
                encoder.Save(ms);
                FileStream fileStream = new FileStream(strFilePathTmp, FileMode.Create, FileAccess.Write);
                fileStream.Write(ms.ToArray(), 0, (int)ms.Length);
                fileStream.Flush();
                fileStream.Close();
            }
            //TrainWavesCurve图
            if (App.CSystemSetData.IsCheckTrainWaves)
            {
                double tmpw = mainWindow.dataFormView.TestPointDataForm.ActualWidth;
                double tmph = mainWindow.dataFormView.TestPointDataForm.ActualHeight;
                int leftMargin = 50;
                int rightMargin = 10;
                int bottomMargin = 30;
                int upMargin = 5;
                // Each image holds pagenum × TRAINWAVESMAXLINES points. With TRAINWAVESMAXLINES at
                // 10, pagenum 2 and 45 points, that is 20 per image: 45 / 20 = 2 with a remainder,
                // so 3 images holding points 0–19, 20–39 and 40–44.
                int pagenum = App.CSystemSetData.IsCheckTrainWavesPageNum + 1;
                int iCurrTestPointNum = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData.Count;
                int ipagecount = iCurrTestPointNum / (pagenum*App.TRAINWAVESMAXLINES);//画几页
                if (iCurrTestPointNum % (pagenum * App.TRAINWAVESMAXLINES) != 0)
                {
                    ipagecount++;
                }
                for (int i1 = 0; i1 < ipagecount; i1++)
                {
                    List<TestPoint> lstTp = new List<TestPoint>();
                    for (int pagei= 0; pagei< pagenum;pagei++) { 
                        // Start of each sub-page inside the image; points past the end of the list
                        // are skipped, so the last image can be partial.
                        int itestpoint = i1 * (App.TRAINWAVESMAXLINES* pagenum) + pagei* App.TRAINWAVESMAXLINES;
                        for (int i2 = itestpoint; i2 < itestpoint + App.TRAINWAVESMAXLINES; i2++)
                        {
                            if (iCurrTestPointNum > i2)
                            {
                                // Points are taken by list position, not by ParaIndex.
                                lstTp.Add(App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData[i2]);
                            }
                        }
                    }
                    string strFilePathTmp = m_strDocFilePath + "\\" + App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName + "_TrainWavesPic_" + i1.ToString() + ".png";
                    TrainWavesCurve trainWavesCurve = new TrainWavesCurve();
                    // The file mode comes from the selected index, paired with
                    // CurrentComponentPart.
                    trainWavesCurve.SetValue(tmpw, tmph, leftMargin, rightMargin, bottomMargin, upMargin,
                        App.CHXWaveParaMsg.LstCHXAppFileMode[App.CHXWaveParaMsg.Int32CurrentSelectPart], App.CHXWaveParaMsg.CurrentComponentPart, lstTp);
                    img = null;
                    trainWavesCurve.DrawExportBitmap(ref img);
                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(img));
                    MemoryStream ms = new MemoryStream();
                    encoder.Save(ms);
                    FileStream fileStream = new FileStream(strFilePathTmp, FileMode.Create, FileAccess.Write);
                    fileStream.Write(ms.ToArray(), 0, (int)ms.Length);
                    fileStream.Flush();
                    fileStream.Close();
                }
            }
            if(bRet)
               OpenCurPic(m_strDocFilePath);
            return bRet;
        }

        public bool ExportSingleWaveCurve()
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            double h = mainWindow.curveStaff.singleWaveCurve.ActualHeight;
            double w = mainWindow.curveStaff.singleWaveCurve.ActualWidth;
            SingleWaveCurve singleWaveCurve = new SingleWaveCurve();
            singleWaveCurve.SetValue(w, h, App.CHXWaveParaMsg.CurrentFileMode, App.CHXWaveParaMsg.CurrentComponentPart,
                App.CHXWaveParaMsg.CurrentSelectTestPoint);

            // Draws a vector file at m_strDocFilePath for the current file mode, part and selected
            // point, sized like the on-screen single-wave view; the file is opened only if drawing
            // succeeds.
            bool bRet = singleWaveCurve.DrawExportVectorgraph(m_strDocFilePath);
            if (bRet)
                OpenCurPic(m_strDocFilePath);
            return bRet;
        }

        public bool ExportSpectrumWaveCurve()
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            // The spectrum is sized from the single-wave view, not from a spectrum control.
            double w = mainWindow.curveStaff.singleWaveCurve.ActualWidth;
            double h = mainWindow.curveStaff.singleWaveCurve.ActualHeight;
            SpectrumWaveCurve spectrumWaveCurve = new SpectrumWaveCurve();
            spectrumWaveCurve.SetValue(w, h, App.CHXWaveParaMsg.CurrentFileMode,
                App.CHXWaveParaMsg.CurrentSelectTestPoint);

            bool bRet = spectrumWaveCurve.DrawExportVectorgraph(m_strDocFilePath);
            if (bRet)
                OpenCurPic(m_strDocFilePath);
            return bRet;
        }

        public bool ExportTrainWaves()
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            double w = mainWindow.dataFormView.TestPointDataForm.ActualWidth;
            double h = mainWindow.dataFormView.TestPointDataForm.ActualHeight;
            int leftMargin = 50;
            int rightMargin = 10;
            int bottomMargin = 30;
            int iSelectPart = App.CHXWaveParaMsg.Int32CurrentSelectPart;
            int upMargin = 5;

            TrainWavesCurve trainWavesCurve = new TrainWavesCurve();
            // Passes null as the point list where ExportMuliPic passes a page of points.
            trainWavesCurve.SetValue(w, h, leftMargin, rightMargin, bottomMargin, upMargin, App.CHXWaveParaMsg.LstCHXAppFileMode[iSelectPart],
                App.CHXWaveParaMsg.CurrentComponentPart, null);

            bool bRet = trainWavesCurve.DrawExportVectorgraph(m_strDocFilePath);
            if (bRet)
                OpenCurPic(m_strDocFilePath);
            return bRet;

        }



        private void OpenCurPic(string strFilePath)
        {
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = strFilePath;
            
            process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
            try
            {
                // Start failures are logged through LogHelper and not rethrown, so callers still
                // report success.
                process.Start();
            }
            catch (System.Exception ex)
            {
                LogHelper.WriteLog(string.Format("打开文件{0}失败", strFilePath), ex);
            }
        }

        public bool ExportTestPointSketchMap()
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            double w = mainWindow.testPointView.testPointSketchMap.ActualWidth;
            double h = mainWindow.testPointView.testPointSketchMap.ActualHeight;
            TestPointSketchMap testPointSketchMap = new TestPointSketchMap();
            int leftMargin = 0;
            int rightMargin = 0;
            int bottomMargin = 80;
            int upMargin = 10;
            // Uses the same margins as the defect-diagram export in ExportMuliPic, but writes a
            // vector file to m_strDocFilePath.
            testPointSketchMap.SetValue(w, h, leftMargin,
            rightMargin, bottomMargin, upMargin, App.CHXWaveParaMsg.CurrentComponentPart);
            bool bRet = testPointSketchMap.DrawExportVectorgraph(m_strDocFilePath);
            if (bRet)
                OpenCurPic(m_strDocFilePath);
            return bRet;
        }

    }




}
