/*
 * Holds one component part's measurement record and converts it to and from a fixed binary layout.
 * The record holds the acquisition settings, judgement thresholds, per-test-point readings and
 * waveforms, plus an AnalyseResult. GetValue fills the object from a ComponentPart and a
 * CAppFileMode, GetByteLength sizes the record so a buffer can be allocated, and WriteFile then
 * writes it at a running offset; ReadFile parses the same layout back from a byte array. The
 * layout is a 262-byte header with reserved gaps, then one 88-byte record per point for
 * ColumnCount × RowCount points, then SamplingLength 16-bit samples per waveform, followed on the
 * write side by the analyse result. Per-point data lives in parallel lists that share one index,
 * while scalar settings sit behind properties that raise PropertyChanged on change; an empty
 * PrintSetData class is also declared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace CALVOZO
{
    /// <summary>
    /// Declares a PropertyChanged event and raises it from every scalar setter, but GetValue and
    /// ReadFile assign the fields directly, so bulk loads raise no notifications, and changes to
    /// list contents never do.
    /// </summary>
    public class OtherPartFile
    {
        #region 字段

        //保存关键信息的局部变量
        //启动测量时对应的构件部位名称
        private string m_StrComponentName;
        /// <summary>
        /// Written and read as 30 bytes through the plain string helpers, unlike the component
        /// name, which goes through the Unicode helpers with 50 bytes.
        /// </summary>
        private string m_StrFileSaveDate;           //文件保存时间
        private string m_StrUsageSpecification;     //使用规范
        private int m_I32StationSpacing;            //布点间距
        private int m_I32HeightDifference;          //高度差
        /// <summary>
        /// ColumnCount × RowCount decides how many point records WriteFile writes and ReadFile
        /// reads, whatever number of entries the lists actually hold.
        /// </summary>
        private int m_I32ColumnCount;               //列数
        private int m_I32RowCount;                  //行数
        private int m_I32TestMethod;                //测试方式
        private int m_I32TestSequence;              //测试顺序
        private float m_FLowPassFilter;             //低通滤波 kHz
        private float m_FHighPassFilter;            //高通滤波 kHz
        private float m_FSamplingInterval;          //采样间隔
        /// <summary>
        /// Number of 16-bit samples stored for each waveform; a non-null waveform shorter than this
        /// makes WriteFile throw, and a null one still reserves this many samples.
        /// </summary>
        private int m_I32SamplingLength;            //采样长度
        private int m_I32PulseWidth;                //发射脉宽
        private int m_I32ReflectedVoltage;          //发射能量
        private int m_I32ChannelDelay;              //通道延时
        private int m_I32ChannelGain;               //通道增益
        private float m_FZeroCalibration;           //零点校正
        private float m_FWaveSpeedCriticalValue1;   //声速临界值
        private float m_FWaveSpeedCriticalValue2;
        private float m_FAmplitudeCriticalValue1;   //波幅临界值
        private float m_FAmplitudeCriticalValue2;
        private float m_FBasicFrequencyCriticalValue1;  //频率临界值
        private float m_FBasicFrequencyCriticalValue2;
        private int m_I32DecisionProcedure;         //判定方式

        /// <summary>
        /// Parallel per-point lists: index i in every list below belongs to the same test point, so
        /// entries must be added and cleared in all of them together, as GetValue, ReadFile and
        /// ClearValue do.
        /// </summary>
        private List<int> m_LI32CurrentRow = new List<int>();      //当前测点行
        private List<int> m_LI32CurrentColumn = new List<int>();   //当前测点列
        private List<string> m_LStrTestPointNo = new List<string>();    //测点编号
        private List<int> m_LI32DistanceMeasurement = new List<int>();  //测厚值，单位为mm
        private List<float> m_LFFirstVoiceTime = new List<float>();   //声时
        private List<float> m_LFFirstVoiceSpeed = new List<float>();  //声速
        private List<float> m_LFFirstVoiceAmplitude = new List<float>();     //波幅值 单位为dB
        private List<float> m_LFBasicFrequency = new List<float>();         //最大频率；
        private List<int> m_LI32Gain = new List<int>();           //波幅增益，波形的最大波丰处于量化66%--85%
        private List<int> m_LI32Delay = new List<int>();  //声波延时，波形整体向左或向右移动单位为0.1us
        private List<bool> m_LIsUseful = new List<bool>();  //是否有效测点
        private List<bool> m_LIsMarkAbnormal = new List<bool>();  //是否标记为异常点
        /// <summary>
        /// Entries may be null when GetValue is handed no waveform; GetByteLength and WriteFile
        /// still reserve SamplingLength samples for a null entry, while ReadFile creates a new
        /// array for every point. GetValue stores the array it receives rather than a copy, so this
        /// list and the test point share the same samples.
        /// </summary>
        private List<short[]> m_LIATestData = new List<short[]>();  //测点波形数据
        /// <summary>
        /// Created once and never replaced, which is why its property has no setter; WriteFile
        /// writes its bytes right after the waveforms and GetByteLength adds its size.
        /// </summary>
        private AnalyseResult m_CHXAnalyseResult = new AnalyseResult();//动态创建分析结果类用于人工评定后回填

        #endregion

        #region 属性

        /// <summary>
        /// Setter pattern repeated by every scalar property below: compare with the stored value
        /// and raise PropertyChanged with the property's own name only on a real change. Strings
        /// compare by value, so assigning an equal string raises nothing.
        /// </summary>
        public string StrComponentName
        {
            get { return m_StrComponentName; }
            set
            {
                if (value != m_StrComponentName)
                {
                    m_StrComponentName = value;
                    OnPropertyChanged("StrComponentName");
                }
            }
        }

        public string StrFileSaveDate
        {
            get { return m_StrFileSaveDate; }
            set
            {
                if (value != m_StrFileSaveDate)
                {
                    m_StrFileSaveDate = value;
                    OnPropertyChanged("StrFileSaveDate");
                }
            }
        }

        public string StrUsageSpecification
        {
            get { return m_StrUsageSpecification; }
            set
            {
                if (value != m_StrUsageSpecification)
                {
                    m_StrUsageSpecification = value;
                    OnPropertyChanged("StrUsageSpecification");
                }
            }
        }

        public int I32StationSpacing
        {
            get { return m_I32StationSpacing; }
            set
            {
                if (value != m_I32StationSpacing)
                {
                    m_I32StationSpacing = value;
                    OnPropertyChanged("I32StationSpacing");
                }
            }
        }

        public int I32HeightDifference
        {
            get { return m_I32HeightDifference; }
            set
            {
                if (value != m_I32HeightDifference)
                {
                    m_I32HeightDifference = value;
                    OnPropertyChanged("I32HeightDifference");
                }
            }
        }

        public int I32ColumnCount
        {
            get { return m_I32ColumnCount; }
            set
            {
                if (value != m_I32ColumnCount)
                {
                    m_I32ColumnCount = value;
                    OnPropertyChanged("I32ColumnCount");
                }
            }
        }

        public int I32RowCount
        {
            get { return m_I32RowCount; }
            set
            {
                if (value != m_I32RowCount)
                {
                    m_I32RowCount = value;
                    OnPropertyChanged("I32RowCount");
                }
            }
        }

        public int I32TestMethod
        {
            get { return m_I32TestMethod; }
            set
            {
                if (value != m_I32TestMethod)
                {
                    m_I32TestMethod = value;
                    OnPropertyChanged("I32TestMethod");
                }
            }
        }

        public int I32TestSequence
        {
            get { return m_I32TestSequence; }
            set
            {
                if (value != m_I32TestSequence)
                {
                    m_I32TestSequence = value;
                    OnPropertyChanged("I32TestSequence");
                }
            }
        }

        public float FLowPassFilter
        {
            get { return m_FLowPassFilter; }
            set
            {
                if (value != m_FLowPassFilter)
                {
                    m_FLowPassFilter = value;
                    OnPropertyChanged("FLowPassFilter");
                }
            }
        }

        public float FHighPassFilter
        {
            get { return m_FHighPassFilter; }
            set
            {
                if (value != m_FHighPassFilter)
                {
                    m_FHighPassFilter = value;
                    OnPropertyChanged("FHighPassFilter");
                }
            }
        }

        public float FSamplingInterval
        {
            get { return m_FSamplingInterval; }
            set
            {
                if (value != m_FSamplingInterval)
                {
                    m_FSamplingInterval = value;
                    OnPropertyChanged("FSamplingInterval");
                }
            }
        }

        public int I32SamplingLength
        {
            get { return m_I32SamplingLength; }
            set
            {
                if (value != m_I32SamplingLength)
                {
                    m_I32SamplingLength = value;
                    OnPropertyChanged("I32SamplingLength");
                }
            }
        }

        public int I32PulseWidth
        {
            get { return m_I32PulseWidth; }
            set
            {
                if (value != m_I32PulseWidth)
                {
                    m_I32PulseWidth = value;
                    OnPropertyChanged("I32PulseWidth");
                }
            }
        }

        public int I32ReflectedVoltage
        {
            get { return m_I32ReflectedVoltage; }
            set
            {
                if (value != m_I32ReflectedVoltage)
                {
                    m_I32ReflectedVoltage = value;
                    OnPropertyChanged("I32ReflectedVoltage");
                }
            }
        }

        public float FZeroCalibration
        {
            get { return m_FZeroCalibration; }
            set
            {
                if (value != m_FZeroCalibration)
                {
                    m_FZeroCalibration = value;
                    OnPropertyChanged("FZeroCalibration");
                }
            }
        }

        public int I32ChannelDelay
        {
            get { return m_I32ChannelDelay; }
            set
            {
                if (value != m_I32ChannelDelay)
                {
                    m_I32ChannelDelay = value;
                    OnPropertyChanged("I32ChannelDelay");
                }
            }
        }

        public int I32ChannelGain
        {
            get { return m_I32ChannelGain; }
            set
            {
                if (value != m_I32ChannelGain)
                {
                    m_I32ChannelGain = value;
                    OnPropertyChanged("I32ChannelGain");
                }
            }
        }

        public float FWaveSpeedCriticalValue1
        {
            get { return m_FWaveSpeedCriticalValue1; }
            set
            {
                if (value != m_FWaveSpeedCriticalValue1)
                {
                    m_FWaveSpeedCriticalValue1 = value;
                    OnPropertyChanged("FWaveSpeedCriticalValue1");
                }
            }
        }

        public float FWaveSpeedCriticalValue2
        {
            get { return m_FWaveSpeedCriticalValue2; }
            set
            {
                if (value != m_FWaveSpeedCriticalValue2)
                {
                    m_FWaveSpeedCriticalValue2 = value;
                    OnPropertyChanged("FWaveSpeedCriticalValue2");
                }
            }
        }

        public float FAmplitudeCriticalValue1
        {
            get { return m_FAmplitudeCriticalValue1; }
            set
            {
                if (value != m_FAmplitudeCriticalValue1)
                {
                    m_FAmplitudeCriticalValue1 = value;
                    OnPropertyChanged("FAmplitudeCriticalValue1");
                }
            }
        }

        public float FAmplitudeCriticalValue2
        {
            get { return m_FAmplitudeCriticalValue2; }
            set
            {
                if (value != m_FAmplitudeCriticalValue2)
                {
                    m_FAmplitudeCriticalValue2 = value;
                    OnPropertyChanged("FAmplitudeCriticalValue2");
                }
            }
        }

        public float FBasicFrequencyCriticalValue1
        {
            get { return m_FBasicFrequencyCriticalValue1; }
            set
            {
                if (value != m_FBasicFrequencyCriticalValue1)
                {
                    m_FBasicFrequencyCriticalValue1 = value;
                    OnPropertyChanged("FBasicFrequencyCriticalValue1");
                }
            }
        }

        public float FBasicFrequencyCriticalValue2
        {
            get { return m_FBasicFrequencyCriticalValue2; }
            set
            {
                if (value != m_FBasicFrequencyCriticalValue2)
                {
                    m_FBasicFrequencyCriticalValue2 = value;
                    OnPropertyChanged("FBasicFrequencyCriticalValue2");
                }
            }
        }

        public int I32DecisionProcedure
        {
            get { return m_I32DecisionProcedure; }
            set
            {
                if (value != m_I32DecisionProcedure)
                {
                    m_I32DecisionProcedure = value;
                    OnPropertyChanged("I32DecisionProcedure");
                }
            }
        }

        /// <summary>
        /// The list properties have no setters but return the live list, so callers can add, remove
        /// or clear entries directly; the parallel lists stay aligned only if a caller changes all
        /// of them the same way.
        /// </summary>
        public System.Collections.Generic.List<int> LI32CurrentRow
        {
            get { return m_LI32CurrentRow; }
        }

        public System.Collections.Generic.List<int> LI32CurrentColumn
        {
            get { return m_LI32CurrentColumn; }
        }

        public System.Collections.Generic.List<string> LStrTestPointNo
        {
            get { return m_LStrTestPointNo; }
        }

        public System.Collections.Generic.List<int> LI32DistanceMeasurement
        {
            get { return m_LI32DistanceMeasurement; }
        }

        public System.Collections.Generic.List<float> LFFirstVoiceTime
        {
            get { return m_LFFirstVoiceTime; }
        }

        public System.Collections.Generic.List<float> LFFirstVoiceSpeed
        {
            get { return m_LFFirstVoiceSpeed; }
        }

        public System.Collections.Generic.List<float> LFFirstVoiceAmplitude
        {
            get { return m_LFFirstVoiceAmplitude; }
        }

        public System.Collections.Generic.List<float> LFBasicFrequency
        {
            get { return m_LFBasicFrequency; }
        }

        public System.Collections.Generic.List<int> LI32Gain
        {
            get { return m_LI32Gain; }
        }

        public System.Collections.Generic.List<int> LI32Delay
        {
            get { return m_LI32Delay; }
        }

        public System.Collections.Generic.List<bool> LIsUseful
        {
            get { return m_LIsUseful; }
        }

        public System.Collections.Generic.List<bool> LIsMarkAbnormal
        {
            get { return m_LIsMarkAbnormal; }
        }

        public System.Collections.Generic.List<Int16[]> LIATestData
        {
            get { return m_LIATestData; }
        }

        public AnalyseResult CHXAnalyseResult
        {
            get { return m_CHXAnalyseResult; }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public OtherPartFile()
        {
        }

        #endregion

        #region 方法

        /// <summary>
        /// 返回长度信息
        /// </summary>
        /// <returns></returns>
        public int GetByteLength(CHXWavePara cHXWaveParaMsg)
        {
            // Sums the same layout WriteFile produces. The fixed header totals 262 bytes: 110 for
            // the three strings, 32 for six ints and two filters, 20 reserved, 28 for the
            // acquisition block, 12 reserved, 24 for six thresholds, 4 for the decision mode and
            // 32 reserved. A field change here must be made at the same position in WriteFile and
            // ReadFile.
            int i32Length = 0;

            //构件部位名称
            i32Length += 50;
            //文件保存时间
            i32Length += 30;
            //使用规范
            i32Length += 30;
            //布点间距
            i32Length += sizeof(int);
            //高度差
            i32Length += sizeof(int);
            //列数
            i32Length += sizeof(int);
            //行数
            i32Length += sizeof(int);
            //测试方式
            i32Length += sizeof(int);
            //测试顺序
            i32Length += sizeof(int);
            //低通滤波 kHz
            i32Length += sizeof(float);
            //高通滤波 kHz
            i32Length += sizeof(float);
            //备用
            i32Length += 20;
            //采样间隔
            i32Length += sizeof(float);
            //采样长度
            i32Length += sizeof(int);
            //发射脉宽
            i32Length += sizeof(int);
            //发射能量
            i32Length += sizeof(int);
            //通道延时
            i32Length += sizeof(int);
            //通道增益
            i32Length += sizeof(int);
            //零点校正
            i32Length += sizeof(float);
            //备用
            i32Length += 12;
            //声速临界值
            i32Length += sizeof(float);
            // Each threshold pair takes 8 bytes, value 1 then value 2, the same order the read and
            // write code uses.
            i32Length += sizeof(float);
            //波幅临界值
            i32Length += sizeof(float);
            i32Length += sizeof(float);
            //频率临界值
            i32Length += sizeof(float);
            i32Length += sizeof(float);
            //判定方式
            i32Length += sizeof(int);
            //备用
            i32Length += 32;

            //剩余的数据大小与测点数量有关系
            int i32TotalCount = m_I32ColumnCount * m_I32RowCount;
            // Each point adds 88 bytes: row, column, 16-byte number, thickness, four floats, gain,
            // delay, two flags and 28 reserved. This is the constant ReadFile checks against, so a
            // 4 × 5 grid gives 20 × 88 = 1760 bytes.
            for (int i = 0; i < i32TotalCount; i++)
            {
                //当前行
                i32Length += sizeof(int);
                //当前列
                i32Length += sizeof(int);
                //测点编号
                i32Length += 16;
                //测厚值
                i32Length += sizeof(int);
                //声时
                i32Length += sizeof(float);
                //声速
                i32Length += sizeof(float);
                //波幅
                i32Length += sizeof(float);
                //频率
                i32Length += sizeof(float);
                //增益
                i32Length += sizeof(int);
                //延时
                i32Length += sizeof(int);
                //是否有效点
                i32Length += sizeof(int);
                //是否异常点
                i32Length += sizeof(int);
                //备用
                i32Length += 28;
            }

            //测点波形数据，测点波形数据，当测点不会时是没有波形数据的
            foreach (short[] waveData in LIATestData)
            {
                // Waveform bytes are counted per entry of LIATestData, not per grid point, so 20
                // entries with SamplingLength 1024 add 40960 bytes. The written file reads back
                // correctly only when this entry count equals ColumnCount × RowCount, because
                // ReadFile reads exactly one waveform per point.
                if (null != waveData)
                {
                    for (int i = 0; i < this.m_I32SamplingLength; i++ )
                    {
                        i32Length += sizeof(Int16);
                    }
                }
                else
                {
                    // A null entry for a point without a waveform still reserves the full block,
                    // so the waveforms of later points keep the offsets ReadFile expects.
                    i32Length += sizeof(Int16) * this.m_I32SamplingLength;
                }
                
            }

            //分析结果数据
            i32Length += this.m_CHXAnalyseResult.GetByteLength(cHXWaveParaMsg);

            // WriteFile's buffer must have at least this many bytes free from its starting offset,
            // since this total includes the AnalyseResult size computed from the passed wave
            // parameters.
            return i32Length;
        }

        /// <summary>
        /// 成批的取值构件属性，全部重置
        /// </summary>
        /// <param name="componentPart"></param>
        /// <param name="cAppFileMode"></param>
        public void GetValue(ComponentPart componentPart, CAppFileMode cAppFileMode, ProjectMessagePara cProjectMessagePara)
        {
            // Clearing first makes the parallel lists hold only this part's points; without it
            // GetValue would append after whatever an earlier load left.
            ClearValue();

            // Fields are set directly rather than through the properties, so this bulk load raises
            // no PropertyChanged events.
            m_StrComponentName = componentPart.ComponentPartName;
            m_StrFileSaveDate = cAppFileMode.FileRetentionTime;
            // The stored specification is a name looked up from the mode's UsageConventions value,
            // and it is later written as a 30-byte string.
            m_StrUsageSpecification = UsageSpecificationHelper.GetGetUsageConventionsName(cAppFileMode.UsageConventions);
            m_I32StationSpacing = componentPart.CTestArea.TestPointinterVal;
            m_I32HeightDifference = componentPart.CTestArea.AltitudeIntercept;
            // ColumnCount and RowCount come from the test area, while the point lists below are
            // filled from lstTestpointData. WriteFile therefore needs that list to hold at least
            // ColumnCount × RowCount points.
            m_I32ColumnCount = componentPart.CTestArea.ColumnCount;
            m_I32RowCount = componentPart.CTestArea.RowCount;
            m_I32TestSequence = componentPart.CTestArea.TestSequence;
            m_I32TestMethod = componentPart.CTestArea.TestMethod;
            m_FLowPassFilter = componentPart.CTestArea.LowPassFilter;
            m_FHighPassFilter = componentPart.CTestArea.HighPassFilter;
            // The sampling and emission settings come from the application mode, unlike the
            // neighbouring filter, channel and threshold values, which come from the test area.
            m_FSamplingInterval = cAppFileMode.SamplingInterval; ;
            m_I32SamplingLength = cAppFileMode.SamplingLength; ;
            m_I32PulseWidth = cAppFileMode.PulseWidth; ;
            m_I32ReflectedVoltage = cAppFileMode.ReflectedVoltage; ;
            m_I32ChannelDelay = componentPart.CTestArea.ChannelDelay;
            m_I32ChannelGain = componentPart.CTestArea.ChannelGain;
            m_FZeroCalibration = componentPart.CTestArea.ZeroCalibration;
            m_FWaveSpeedCriticalValue1 = componentPart.CTestArea.WaveSpeedCriticalValue1;
            m_FWaveSpeedCriticalValue2 = componentPart.CTestArea.WaveSpeedCriticalValue2;
            m_FAmplitudeCriticalValue1 = componentPart.CTestArea.AmplitudeCriticalValue1;
            m_FAmplitudeCriticalValue2 = componentPart.CTestArea.AmplitudeCriticalValue2;
            m_FBasicFrequencyCriticalValue1 = componentPart.CTestArea.BasicFrequencyCriticalValue1;
            m_FBasicFrequencyCriticalValue2 = componentPart.CTestArea.BasicFrequencyCriticalValue2;
            m_I32DecisionProcedure = componentPart.CTestArea.DecisionProcedure;

            //先对测点信息进行扩容
            //保存关键信息的局部变量
            foreach (TestPoint tp in componentPart.CTestArea.lstTestpointData)
            {
                // One entry per test point is appended to every parallel list in the same pass, so
                // all lists end with the same count as lstTestpointData.
                m_LI32CurrentRow.Add(tp.CurrentRow);
                m_LI32CurrentColumn.Add(tp.CurrentColumn);
                m_LStrTestPointNo.Add(tp.TestPointNo);
                // Prefixing "0" makes an empty or null reading convert to 0 instead of throwing.
                // For example, "" becomes "0" → 0, and "35" becomes "035" → 35. Text that is not a
                // number still throws a FormatException. The amplitude, which may be negative,
                // takes 0 for null directly.
                m_LI32DistanceMeasurement.Add(System.Convert.ToInt32("0" + tp.DistanceMeasurement));
                m_LFFirstVoiceTime.Add(System.Convert.ToSingle("0" + tp.FirstVoiceTime) );
                m_LFFirstVoiceSpeed.Add(System.Convert.ToSingle("0" + tp.FirstVoiceSpeed) );
                m_LFFirstVoiceAmplitude.Add(tp.FirstVoiceAmplitude ?? 0);
                m_LFBasicFrequency.Add(System.Convert.ToSingle("0" + tp.BasicFrequency));
                m_LI32Gain.Add(tp.Gain);
                m_LI32Delay.Add(tp.Delay);
                // Flags stay bool in memory and become the ints 0 or 1 only when WriteFile stores
                // them.
                m_LIsUseful.Add(tp.IsUseful);
                m_LIsMarkAbnormal.Add(tp.IsMarkAbnormal);
                //这是比较特殊的一个数据，在调用该类之前，以及经过了实时数据的检测，所以该数据长度肯定等于采样长度
                m_LIATestData.Add(tp.LShortWaveData);
            }
        }

        /// <summary>
        /// 从文件中读取信息
        /// </summary>
        /// <param name="buffer">文件数据</param>
        /// <param name="offset">下次读取开始的位置</param>
        /// <returns>读取成功返回true</returns>
        public bool ReadFile(byte[] buffer, ref int offset)
        {
            //构件部位名称
            m_StrComponentName = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 50);
            //文件保存时间
            m_StrFileSaveDate = BitConverterHelper.GetString(buffer, ref offset, 30); ;
            //使用规范
            m_StrUsageSpecification = BitConverterHelper.GetString(buffer, ref offset, 30); ;
            //布点间距
            m_I32StationSpacing = BitConverterHelper.GetInt32(buffer, ref offset);
            //高度差
            m_I32HeightDifference = BitConverterHelper.GetInt32(buffer, ref offset);
            //列数
            m_I32ColumnCount = BitConverterHelper.GetInt32(buffer, ref offset);
            //行数
            m_I32RowCount = BitConverterHelper.GetInt32(buffer, ref offset);
            //测试方式
            m_I32TestMethod = BitConverterHelper.GetInt32(buffer, ref offset);
            //测试顺序
            m_I32TestSequence = BitConverterHelper.GetInt32(buffer, ref offset);
            //低通滤波 kHz
            m_FLowPassFilter = BitConverterHelper.GetFloat(buffer, ref offset);
            //高通滤波 kHz
            m_FHighPassFilter = BitConverterHelper.GetFloat(buffer, ref offset);
            //备用
            offset = offset + 20;
            //采样间隔
            m_FSamplingInterval = BitConverterHelper.GetFloat(buffer, ref offset);
            //采样长度
            m_I32SamplingLength = BitConverterHelper.GetInt32(buffer, ref offset);
            //发射脉宽
            m_I32PulseWidth = BitConverterHelper.GetInt32(buffer, ref offset);
            //发射能量
            m_I32ReflectedVoltage = BitConverterHelper.GetInt32(buffer, ref offset);
            //通道延时
            m_I32ChannelDelay = BitConverterHelper.GetInt32(buffer, ref offset);
            //通道增益
            m_I32ChannelGain = BitConverterHelper.GetInt32(buffer, ref offset);
            //零点校正
            m_FZeroCalibration = BitConverterHelper.GetFloat(buffer, ref offset);
            //备用
            offset = offset + 12;
            //声速临界值
            m_FWaveSpeedCriticalValue1 = BitConverterHelper.GetFloat(buffer, ref offset);
            // The second value of each threshold pair follows the first directly, matching the
            // order WriteFile uses.
            m_FWaveSpeedCriticalValue2 = BitConverterHelper.GetFloat(buffer, ref offset);
            //波幅临界值
            m_FAmplitudeCriticalValue1 = BitConverterHelper.GetFloat(buffer, ref offset);
            m_FAmplitudeCriticalValue2 = BitConverterHelper.GetFloat(buffer, ref offset);
            //频率临界值
            m_FBasicFrequencyCriticalValue1 = BitConverterHelper.GetFloat(buffer, ref offset);
            m_FBasicFrequencyCriticalValue2 = BitConverterHelper.GetFloat(buffer, ref offset);
            //判定方式
            m_I32DecisionProcedure = BitConverterHelper.GetInt32(buffer, ref offset);
            //备用
            offset = offset + 32;


            //先对测点信息进行扩容
            //剩余的数据大小与测点数量有关系
            if (m_I32ColumnCount < 0 || m_I32RowCount < 0 || m_I32SamplingLength < 0)
            {
                // Negative counts or a negative sampling length are rejected before any list is
                // touched. The header fields read above remain overwritten, and offset stays just
                // past the header.
                return false;
            }

            //每个测点的记录长度
            const int i32PointRecordLength = 88;
            // Size arithmetic is done in long so that point count × SamplingLength × 2 cannot
            // overflow int; a 1000 × 1000 grid alone would need 88,000,000 record bytes.
            long i64Remaining = (long)buffer.Length - offset;
            long i64TotalCount = (long)m_I32ColumnCount * m_I32RowCount;
            // With zero points both checks are skipped, and the loops below read nothing.
            if (i64TotalCount > 0)
            {
                // Dividing the remaining bytes by 88 bounds the point count before any
                // multiplication, which keeps the next product within long. For example, 10 × 10
                // points need 8800 record bytes, so 8000 remaining bytes fail here.
                if (i64TotalCount > i64Remaining / i32PointRecordLength)
                {
                    return false;
                }

                // The waveforms must fit in what is left after the point records. With 100 points
                // and SamplingLength 512, they need 102400 bytes beyond the 8800, so 111200 bytes
                // must remain in total; the analyse-result bytes are not part of this check.
                if (i64TotalCount * m_I32SamplingLength * sizeof(Int16) > i64Remaining - i64TotalCount * i32PointRecordLength)
                {
                    return false;
                }
            }

            // The cast is exact because the point count is either zero or limited above to at most
            // the buffer length divided by 88.
            int i32TotalCount = (int)i64TotalCount;
            // ReadFile appends to the per-point lists without clearing them, so it expects a fresh
            // instance or one emptied by ClearValue. Otherwise older points would come first and
            // the indexes would no longer line up with ColumnCount × RowCount.
            for (int i = 0; i < i32TotalCount; i++)
            {
                //当前行
                m_LI32CurrentRow.Add(BitConverterHelper.GetInt32(buffer, ref offset));
                //当前列
                m_LI32CurrentColumn.Add(BitConverterHelper.GetInt32(buffer, ref offset));
                //测点编号
                m_LStrTestPointNo.Add(BitConverterHelper.GetStringByUnicode(buffer, ref offset, 16));

                //测厚值
                int i32Data = BitConverterHelper.GetInt32(buffer, ref offset);
                // A thickness outside 0 to 10000 is treated as a float stored in the same four
                // bytes, so the offset steps back and those bytes are re-read as float. For
                // example, 35.0f has the bits 0x420C0000, which read as int gives 1108082688; it
                // is re-read as 35.0 and stored as 35.
                if (i32Data < 0 || i32Data > 10000)
                {
                    // Stepping back four bytes re-reads the same field; without it the float read
                    // would consume the sound-time field that follows.
                    offset = offset - sizeof(int);

                    // Convert.ToInt32 rounds to the nearest integer with halves going to the even
                    // one, so 2.5 gives 2. It throws OverflowException for NaN, infinity or values
                    // outside the int range.
                    i32Data = System.Convert.ToInt32(BitConverterHelper.GetFloat(buffer, ref offset));
                }
                m_LI32DistanceMeasurement.Add(i32Data);
                //声时
                m_LFFirstVoiceTime.Add(BitConverterHelper.GetFloat(buffer, ref offset));
                //声速
                m_LFFirstVoiceSpeed.Add(BitConverterHelper.GetFloat(buffer, ref offset));
                //波幅
                m_LFFirstVoiceAmplitude.Add(BitConverterHelper.GetFloat(buffer, ref offset));
                //频率
                m_LFBasicFrequency.Add(BitConverterHelper.GetFloat(buffer, ref offset));
                //增益
                m_LI32Gain.Add(BitConverterHelper.GetInt32(buffer, ref offset));
                //延时
                m_LI32Delay.Add(BitConverterHelper.GetInt32(buffer, ref offset));

                // Any non-zero value counts as true, so only 0 marks a point as not useful; the
                // abnormal flag below follows the same rule.
                int i32IsUseful = BitConverterHelper.GetInt32(buffer, ref offset);
                bool bIsUseful = true;
                if (i32IsUseful == 0)
                {
                    bIsUseful = false;
                }

                //判断该测点是否为有效测点
                m_LIsUseful.Add(bIsUseful);

                int i32IsMarkAbnormal = BitConverterHelper.GetInt32(buffer, ref offset);
                bool bIsMarkAbnormal = true;
                if (i32IsMarkAbnormal == 0)
                {
                    bIsMarkAbnormal = false;
                }

                //判断该测点是否为异常点
                m_LIsMarkAbnormal.Add(bIsMarkAbnormal);

                //备用
                offset = offset + 28;
            }

            //测点波形数据
            foreach (bool bb in m_LIsUseful)
            {
                //增加短波的计数
                Int16[] waveData = new Int16[m_I32SamplingLength];

                // The outer loop runs once per point read above, whatever its useful flag, so
                // every point gets a fresh array of SamplingLength samples. With SamplingLength 0
                // the arrays are empty and no bytes are read.
                for (int j = 0; j < m_I32SamplingLength; j++)
                {
                    waveData[j] = BitConverterHelper.GetShort(buffer, ref offset);
                }

                m_LIATestData.Add(waveData);
            }

            // Reading stops after the waveforms, so the AnalyseResult bytes that WriteFile appends
            // are not read here and offset ends where they begin.
            return true;
        }

        /// <summary>
        /// 将构件信息写入文件
        /// </summary>
        /// <param name="buffer">待写入的缓存，该缓存长度肯定大于GetByteLength的返回值</param>
        /// <param name="offset">下次写入开始的位置</param>
        public void WriteFile(ref byte[] buffer, ref int offset)
        {
            //构件部位名称
            BitConverterHelper.WriteBytesByUnicode(m_StrComponentName, buffer, offset, 50);
            // After each helper call, offset is advanced by the field's size in the layout; the
            // helpers receive offset without ref and therefore cannot move it.
            offset = offset + 50;
            //文件保存时间
            BitConverterHelper.WriteBytes(m_StrFileSaveDate, buffer, offset, 30);
            offset = offset + 30;
            //使用规范
            BitConverterHelper.WriteBytes(m_StrUsageSpecification, buffer, offset, 30);
            offset = offset + 30;
            //布点间距
            BitConverterHelper.WriteBytes(m_I32StationSpacing, buffer, offset);
            offset = offset + sizeof(int);
            //高度差
            BitConverterHelper.WriteBytes(m_I32HeightDifference, buffer, offset);
            offset = offset + sizeof(int);
            //列数
            BitConverterHelper.WriteBytes(m_I32ColumnCount, buffer, offset);
            offset = offset + sizeof(int);
            //行数
            BitConverterHelper.WriteBytes(m_I32RowCount, buffer, offset);
            offset = offset + sizeof(int);
            //测试方式
            BitConverterHelper.WriteBytes(m_I32TestMethod, buffer, offset);
            offset = offset + sizeof(int);
            //测试顺序
            BitConverterHelper.WriteBytes(m_I32TestSequence, buffer, offset);
            offset = offset + sizeof(int);
            //低通滤波 kHz
            BitConverterHelper.WriteBytes(m_FLowPassFilter, buffer, offset);
            // Float fields advance by sizeof(int), which is 4 bytes like sizeof(float), so the
            // positions match GetByteLength and ReadFile.
            offset = offset + sizeof(int);
            //高通滤波 kHz
            BitConverterHelper.WriteBytes(m_FHighPassFilter, buffer, offset);
            // Next come 20 reserved bytes, which are skipped without writing and keep whatever the
            // buffer already held; the 12-byte and 32-byte gaps below behave the same way.
            offset = offset + sizeof(int);
            //备用
            offset = offset + 20;
            //采样间隔
            BitConverterHelper.WriteBytes(m_FSamplingInterval, buffer, offset);
            offset = offset + sizeof(int);
            //采样长度
            BitConverterHelper.WriteBytes(m_I32SamplingLength, buffer, offset);
            offset = offset + sizeof(int);
            //发射脉宽
            BitConverterHelper.WriteBytes(m_I32PulseWidth, buffer, offset);
            offset = offset + sizeof(int);
            //发射能量
            BitConverterHelper.WriteBytes(m_I32ReflectedVoltage, buffer, offset);
            offset = offset + sizeof(int);
            //通道延时
            BitConverterHelper.WriteBytes(m_I32ChannelDelay, buffer, offset);
            offset = offset + sizeof(int);
            //通道增益
            BitConverterHelper.WriteBytes(m_I32ChannelGain, buffer, offset);
            offset = offset + sizeof(int);
            //零点校正
            BitConverterHelper.WriteBytes(m_FZeroCalibration, buffer, offset);
            offset = offset + sizeof(int);
            //备用
            offset = offset + 12;
            //声速临界值
            BitConverterHelper.WriteBytes(m_FWaveSpeedCriticalValue1, buffer, offset);
            offset = offset + sizeof(int);
            BitConverterHelper.WriteBytes(m_FWaveSpeedCriticalValue2, buffer, offset);
            offset = offset + sizeof(int);
            //波幅临界值
            BitConverterHelper.WriteBytes(m_FAmplitudeCriticalValue1, buffer, offset);
            offset = offset + sizeof(int);
            BitConverterHelper.WriteBytes(m_FAmplitudeCriticalValue2, buffer, offset);
            offset = offset + sizeof(int);
            //频率临界值
            BitConverterHelper.WriteBytes(m_FBasicFrequencyCriticalValue1, buffer, offset);
            offset = offset + sizeof(int);
            BitConverterHelper.WriteBytes(m_FBasicFrequencyCriticalValue2, buffer, offset);
            offset = offset + sizeof(int);
            //判定方式
            BitConverterHelper.WriteBytes(m_I32DecisionProcedure, buffer, offset);
            offset = offset + sizeof(int);
            //备用
            offset = offset + 32;
            
            //剩余的数据大小与测点数量有关系
            int i32TotalCount = m_I32ColumnCount * m_I32RowCount;
            // Indexes every parallel list from 0 to ColumnCount × RowCount − 1, so each list must
            // hold at least that many entries or ArgumentOutOfRangeException is thrown; extra
            // entries are not written.
            for (int i = 0; i < i32TotalCount; i++)
            {
                //当前行
                BitConverterHelper.WriteBytes(m_LI32CurrentRow[i], buffer, offset);
                offset = offset + sizeof(int);
                //当前列
                BitConverterHelper.WriteBytes(m_LI32CurrentColumn[i], buffer, offset);
                offset = offset + sizeof(int);
                //测点编号
                BitConverterHelper.WriteBytesByUnicode(m_LStrTestPointNo[i], buffer, offset, 16);
                offset = offset + 16;

                //测厚值
                BitConverterHelper.WriteBytes(m_LI32DistanceMeasurement[i], buffer, offset);
                offset = offset + sizeof(int);
                //声时
                BitConverterHelper.WriteBytes(m_LFFirstVoiceTime[i], buffer, offset);
                offset = offset + sizeof(int);
                //声速
                BitConverterHelper.WriteBytes(m_LFFirstVoiceSpeed[i], buffer, offset);
                offset = offset + sizeof(int);
                //波幅
                BitConverterHelper.WriteBytes(m_LFFirstVoiceAmplitude[i], buffer, offset);
                offset = offset + sizeof(int);
                //频率
                BitConverterHelper.WriteBytes(m_LFBasicFrequency[i], buffer, offset);
                offset = offset + sizeof(int);
                //增益
                BitConverterHelper.WriteBytes(m_LI32Gain[i], buffer, offset);
                offset = offset + sizeof(int);
                //延时
                BitConverterHelper.WriteBytes(m_LI32Delay[i], buffer, offset);
                offset = offset + sizeof(int);
                //是否有效测点
                int i32IsUseful = 0;
                // Flags are stored as 4-byte ints, 1 for true and 0 for false, which ReadFile
                // turns back into bool by testing for non-zero.
                if (m_LIsUseful[i])
                {
                    i32IsUseful = 1;
                }

                //判断该测点是否为有效测点
                BitConverterHelper.WriteBytes(i32IsUseful, buffer, offset);
                offset = offset + sizeof(int);
                //是否异常测点
                //判断该测点是否为异常点
                int i32IsMarkAbnormal = 0;
                if (m_LIsMarkAbnormal[i])
                {
                    i32IsMarkAbnormal = 1;
                }

                //判断该测点是否为异常点
                BitConverterHelper.WriteBytes(i32IsMarkAbnormal, buffer, offset);
                offset = offset + sizeof(int);

                //备用
                offset = offset + 28;
            }

            //测点波形数据，测点波形数据，当测点不会时是没有波形数据的
            foreach (Int16[] waveData in LIATestData)
            {
                // A non-null waveform must have at least SamplingLength samples, or waveData[i] throws.
                // Any samples beyond that are not written.
                if (null != waveData)
                {
                    for (int i = 0; i < this.m_I32SamplingLength; i++)
                    {
                        BitConverterHelper.WriteBytes(waveData[i], buffer, offset);
                        offset = offset + sizeof(Int16);
                    }
                }
                else
                {
                    // A null waveform advances offset by the same 2 × SamplingLength bytes without
                    // writing, so later waveforms and the analyse result stay where ReadFile and
                    // GetByteLength place them.
                    offset = offset + sizeof(Int16) * this.m_I32SamplingLength;
                }

            }

            //分析结果数据
            this.m_CHXAnalyseResult.WriteFile(ref buffer, ref offset);
        }
       
        /// <summary>
        /// 释放数据记录，非必须项
        /// </summary>
        public void ClearValue()
        {
            // Empties all per-point lists together, waveforms included, but leaves the scalar
            // settings and the AnalyseResult as they are.
            m_LI32CurrentRow.Clear();
            m_LI32CurrentColumn.Clear();
            m_LStrTestPointNo.Clear();
            m_LI32DistanceMeasurement.Clear();
            m_LFFirstVoiceTime.Clear();
            m_LFFirstVoiceSpeed.Clear();
            m_LFFirstVoiceAmplitude.Clear();
            m_LFBasicFrequency.Clear();
            m_LI32Gain.Clear();
            m_LI32Delay.Clear();
            m_LIsUseful.Clear();
            m_LIsMarkAbnormal.Clear();
            m_LIATestData.Clear();
        }

        #endregion

        #region 通知改变接口

        /// <summary>
        /// Raised only by the scalar setters, with the property name as argument; list changes and
        /// the loads in GetValue and ReadFile do not raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means that if another thread unsubscribes
            // between the null test and the call, the call still has a handler and not null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// 打印参数设置
    /// </summary>
    public class PrintSetData
    {
        /// <summary>
        /// The class has no fields or other members besides this empty constructor.
        /// </summary>
        public PrintSetData()
        {
        }
    }
}
