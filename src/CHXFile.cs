/*
 * Holds the contents of one binary measurement file and converts it to and from a byte array. The
 * file has a header of byte indices, then test, instrument and calculation parameters, then
 * per-point records and per-point 16-bit waveform samples. ReadFile parses a whole buffer by
 * seeking to each block at the index its header stores, and checks the indices and block sizes
 * before the point lists grow; ReadFileHead parses only the header. WriteFile lays the same blocks
 * back to back from a start offset, so the stored indices must match that layout for the result to
 * read back. Per-point data lives in parallel lists that share one index per point; ReadFile or
 * GetValue fills them and ClearValue empties them, while the scalar properties raise
 * PropertyChanged when their value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace CALVOZO
{
    /// <summary>
    /// One instance carries one file's state; ReadFile appends to the point lists rather than
    /// replacing them, so reusing an instance for another file needs ClearValue first.
    /// </summary>
    public class CHXFile
    {
        #region 文件头数据
        /// <summary>
        /// ReadFile and ReadFileHead fill these from the start of the buffer. The five indices that
        /// ReadFile checks are byte positions it seeks to, and each is cast to int only after
        /// IsIndexInBuffer has confirmed it lies within the buffer.
        /// </summary>
        private String m_STRFileHead;   //文件头
        private long m_LTestArgsIndex;  //测试参数字段的字节索引(文件起始地址为0)
        private long m_I32InstrumentParaIndex;    //仪器参数字段索引
        private long m_I32CalculateParaIndex;    //计算参数字段索引
        private long m_I32DataMessage1;     //数据字段1索引
        private long m_I32DataMessage2;     //数据字段2索引
        private long m_I32AnalyzeParaIndex;      //Z22和分析图设置参数字段索引
        private long m_I32OtherDataMessageIndex; //备用数据字段索引

        /// <summary>
        /// Filled from the test parameter block. The four names are read as Unicode text, and the
        /// save date and usage note with GetString; WriteFile writes them back with the matching
        /// helpers and the same widths.
        /// </summary>
        private String m_StrProjectName = "";        //工程名称
        private String m_StrComponentName = "";    //构件名称
        private String m_StrSavePath = "";   //保存路径
        private String m_StrFileName = "";       //文件名
        private String m_StrFileSaveDate = "";  //文件保存时间
        private String m_StrUsageSpecification = ""; //简要使用说明

        /// <summary>
        /// Integer test settings, read in this order right after the texts; GetValue overwrites
        /// only the method and sequence among them.
        /// </summary>
        private int m_I32StationSpacing;    //测距前度(mm)
        private int m_I32HeightDifference;  //高层差(mm)
        /// <summary>
        /// Column count times row count is the number of point records that ReadFile reads and
        /// WriteFile writes. The property below still has a public setter, and GetValue leaves both
        /// counts as they were.
        /// </summary>
        private int m_I32ColumnCount;       //列数（只读）
        private int m_I32RowCount;          //行数（只读）
        private int m_I32TestMethod;         //测试方式 (0：脉冲反射法， 1：穿透法)
        private int m_I32TestSequence;       //测试顺序： 0：行序法， 1：列序法

        /// <summary>
        /// The two filter values close the test parameter block; the sampling and channel fields
        /// after them form the instrument block, which is read from its own index.
        /// </summary>
        private float m_FLowPassFilter;     //低通滤波(kHz)
        private float m_FHighPassFilter;    //高通滤波(kHz)
        private float m_FSamplingInterval;  //采样间隔(ps)
        /// <summary>
        /// Number of 16-bit samples per point in data field 2. ReadFile sizes each waveform array
        /// by it, and WriteFile writes that many zeros for a null array.
        /// </summary>
        private int m_I32SamplingLength;    //采样长度
        private int m_I32PulseWidth;        //脉冲宽度(ns)
        private int m_I32ReflectedVoltage;  //发射电压（0:200V； 1:800V；）
        /// <summary>
        /// GetChannelDelay and GetChannelGain use this value to pick a channel: 0 selects channel
        /// 1's fields, 1 channel 2, 2 channel 3 and 3 channel 4, and any other value yields 0.
        /// </summary>
        private int m_I32TransmissionChannel;  //发射通道
        private int m_I32ReceptionChannel;  //接收通道
        private float m_FZeroCalibration;   //零标定(μs)
        /// <summary>
        /// Four delay and gain pairs, stored in the file interleaved as delay then gain for each
        /// channel in turn.
        /// </summary>
        private int m_I32ChannelDelay1;          //通道1延时(μs)
        private int m_I32ChannelGain1;      //通道1增益(dB)
        private int m_I32ChannelDelay2;          //通道2延时(μs)
        private int m_I32ChannelGain2;      //通道2增益(dB)
        private int m_I32ChannelDelay3;          //通道3延时(μs)
        private int m_I32ChannelGain3;      //通道3增益(dB)
        private int m_I32ChannelDelay4;          //通道4延时(μs)
        private int m_I32ChannelGain4;      //通道4增益(dB)

        /// <summary>
        /// Threshold values from the calculation block; within this class they are only read,
        /// stored and written back.
        /// </summary>
        private float m_FWaveSpeedCriticalValue1;     //声时临界值1
        private float m_FWaveSpeedCriticalValue2;     //声时临界值2
        private float m_FAmplitudeCriticalValue1;     //幅值临界值1
        private float m_FAmplitudeCriticalValue2;     //幅值临界值2
        private float m_FBasicFrequencyCriticalValue1;     //基频临界值1
        private float m_FBasicFrequencyCriticalValue2;     //基频临界值2
        private int m_I32DecisionProcedure;      //判定程序 (0:慎判，1：简判）

        #endregion

        #region 数据字段1--一共有2种数据，每行数据如下：
        //当前行、当前列、测点编号、测距(μs)、首波声时、首波声速、首波幅度、基频、增益(dB)、延时(μs)、是否有效(0:No;1:Yes)、是否异常(0:No;1:Yes)
        //（1)检测单元用测距、声速、幅度、基频、有效、异常这5个数据。
        //（2)数据库将存储每条数据全部的12个数据。
        //存储方式固定，所有存储数组大小为固定的

        private List<int> m_LI32CurrentRow = new List<int>();//当前行
        /// <summary>
        /// Together with the row list above, these lists are parallel: the entry at index i in
        /// every list, and in the waveform list, belongs to the same point. Any addition must
        /// therefore keep all of their lengths equal, because WriteFile indexes them all by the
        /// same i.
        /// </summary>
        private List<int> m_LI32CurrentColumn = new List<int>();//当前列
        private List<String> m_LStrTestPointNo = new List<String>();//测点编号

        /// <summary>
        /// Read as an int, or as a rounded float when the stored int falls outside 0..10000; always
        /// written back as an int.
        /// </summary>
        private List<int> m_LI32DistanceMeasurement = new List<int>();//测距(μs)
        private List<float> m_LFFirstVoiceTime = new List<float>();    //首波声时
        private List<float> m_LFFirstVoiceSpeed = new List<float>();   //首波声速
        private List<float> m_LFFirstVoiceAmplitude = new List<float>(); //首波幅度
        private List<float> m_LFBasicFrequency = new List<float>(); //基频
        private List<int> m_LI32Gain = new List<int>(); //增益
        private List<int> m_LI32Delay = new List<int>(); //延时
        /// <summary>
        /// Both flags are stored as 4-byte values. Reading maps 0 to false and any other value,
        /// such as 2, to true, and writing maps true to 1 and false to 0.
        /// </summary>
        private List<bool> m_LIsUseful = new List<bool>();//是否有效
        private List<bool> m_LIsMarkAbnormal = new List<bool>();//是否异常
        #endregion

        #region 数据字段2
        //测点数据
        //存储方式固定，所有存储数组大小为固定的
        private List<short[]> m_LIATestData = new List<short[]>();
        #endregion

        #region 写属性

        /// <summary>
        /// 文件头
        /// </summary>
        public String STRFileHead
        {
            get
            {
                return m_STRFileHead;
            }
            set
            {
                // Raises PropertyChanged only when the new value differs, using string equality
                // for text; every scalar property below follows the same pattern.
                if (value != m_STRFileHead)
                {
                    m_STRFileHead = value;
                    OnPropertyChanged("STRFileHead");
                }
            }
        }

        /// <summary>
        /// Setting an index property changes only the value WriteFile stores in the header, not
        /// where WriteFile places the blocks.
        /// </summary>
        public long LTestArgsIndex
        {
            get
            {
                return m_LTestArgsIndex;
            }
            set
            {
                if (value != m_LTestArgsIndex)
                {
                    m_LTestArgsIndex = value;
                    OnPropertyChanged("LTestArgsIndex");
                }
            }
        }

        public long I32InstrumentParaIndex
        {
            get
            {
                return m_I32InstrumentParaIndex;
            }
            set
            {
                if (value != m_I32InstrumentParaIndex)
                {
                    m_I32InstrumentParaIndex = value;
                    OnPropertyChanged("I32InstrumentParaIndex");
                }
            }
        }

        public long I32CalculateParaIndex
        {
            get
            {
                return m_I32CalculateParaIndex;
            }
            set
            {
                if (value != m_I32CalculateParaIndex)
                {
                    m_I32CalculateParaIndex = value;
                    OnPropertyChanged("I32CalculateParaIndex");
                }
            }
        }

        public long I32DataMessage1
        {
            get
            {
                return m_I32DataMessage1;
            }
            set
            {
                if (value != m_I32DataMessage1)
                {
                    m_I32DataMessage1 = value;
                    OnPropertyChanged("I32DataMessage1");
                }
            }
        }

        public long I32DataMessage2
        {
            get
            {
                return m_I32DataMessage2;
            }
            set
            {
                if (value != m_I32DataMessage2)
                {
                    m_I32DataMessage2 = value;
                    OnPropertyChanged("I32DataMessage2");
                }
            }
        }

        public long I32AnalyzeParaIndex
        {
            get
            {
                return m_I32AnalyzeParaIndex;
            }
            set
            {
                if (value != m_I32AnalyzeParaIndex)
                {
                    m_I32AnalyzeParaIndex = value;
                    OnPropertyChanged("I32AnalyzeParaIndex");
                }
            }
        }

        public long I32OtherDataMessageIndex
        {
            get
            {
                return m_I32OtherDataMessageIndex;
            }
            set
            {
                if (value != m_I32OtherDataMessageIndex)
                {
                    m_I32OtherDataMessageIndex = value;
                    OnPropertyChanged("I32OtherDataMessageIndex");
                }
            }
        }

        /// <summary>
        /// 工程名称
        /// </summary>
        public string StrProjectName
        {
            get
            {
                return m_StrProjectName;
            }
            set
            {
                if (value != m_StrProjectName)
                {
                    m_StrProjectName = value; 
                    OnPropertyChanged("StrProjectName");
                }
            }
        }

        /// <summary>
        /// 构件名称
        /// </summary>
        public string StrComponentName
        {
            get
            {
                return m_StrComponentName;
            }
            set
            {
                if (value != m_StrComponentName)
                {
                    m_StrComponentName = value;
                    OnPropertyChanged("StrComponentName");
                }
            }
        }

        /// <summary>
        /// 保存路径
        /// </summary>
        public string StrSavePath
        {
            get
            {
                return m_StrSavePath;
            }
            set
            {
                if (value != m_StrSavePath)
                {
                    m_StrSavePath = value;
                    OnPropertyChanged("StrSavePath");
                }
            }
        }

        /// <summary>
        /// 文件名
        /// </summary>
        public string StrFileName
        {
            get
            {
                return m_StrFileName;
            }
            set
            {
                if (value != m_StrFileName)
                {
                    m_StrFileName = value;
                    OnPropertyChanged("StrFileName");
                }
            }
        }

        /// <summary>
        /// 文件保存时间
        /// </summary>
        public string StrFileSaveDate
        {
            get
            {
                return m_StrFileSaveDate;
            }
            set
            {
                if (value != m_StrFileSaveDate)
                {
                    m_StrFileSaveDate = value;
                    OnPropertyChanged("StrFileSaveDate");
                }
            }
        }

        /// <summary>
        /// 简要使用说明
        /// </summary>
        public string StrUsageSpecification
        {
            get
            {
                return m_StrUsageSpecification;
            }
            set
            {
                if (value != m_StrUsageSpecification)
                {
                    m_StrUsageSpecification = value;
                    OnPropertyChanged("StrUsageSpecification");
                }
            }
        }

        /// <summary>
        /// 测距前度(mm)
        /// </summary>
        public int I32StationSpacing
        {
            get
            {
                return m_I32StationSpacing;
            }
            set
            {
                if (value != m_I32StationSpacing)
                {
                    m_I32StationSpacing = value;
                    OnPropertyChanged("I32StationSpacing");
                }
            }
        }

        /// <summary>
        /// 高层差(mm)
        /// </summary>
        public int I32HeightDifference
        {
            get
            {
                return m_I32HeightDifference;
            }
            set
            {
                if (value != m_I32HeightDifference)
                {
                    m_I32HeightDifference = value;
                    OnPropertyChanged("I32HeightDifference");
                }
            }
        }

        /// <summary>
        /// 列数(只读)
        /// </summary>
        public int I32ColumnCount
        {
            get
            {
                return m_I32ColumnCount;
            }
            // Setting this changes how many records WriteFile writes; the point lists are not
            // resized to match.
            set
            {
                if (value != m_I32ColumnCount)
                {
                    m_I32ColumnCount = value;
                    OnPropertyChanged("I32ColumnCount");
                }
            }
        }

        /// <summary>
        /// 行数(只读)
        /// </summary>
        public int I32RowCount 
        {
            get
            {
                return m_I32RowCount;
            }
            set
            {
                if (value != m_I32RowCount)
                {
                    m_I32RowCount = value;
                    OnPropertyChanged("I32RowCount");
                }
            }
        }

        /// <summary>
        /// 测试方式 (0：脉冲反射法， 1：穿透法)
        /// </summary>
        public int I32TestMethod
        {
            get
            {
                return m_I32TestMethod;
            }
            set
            {
                if (value != m_I32TestMethod)
                {
                    m_I32TestMethod = value;
                    OnPropertyChanged("I32TestMethod");
                }
            }
        }

        /// <summary>
        /// 测试顺序： 0：行序法， 1：列序法 
        /// </summary>
        public int I32TestSequence
        { 
            get
            {
                return m_I32TestSequence;
            }
            set
            {
                if (value != m_I32TestSequence)
                {
                    m_I32TestSequence = value;
                    OnPropertyChanged("I32TestSequence");
                }
            }
        }

        /// <summary>
        /// 低通滤波(KHz)
        /// </summary>
        public float FLowPassFilter
        {
            get
            {
                return m_FLowPassFilter;
            }
            set
            {
                // A NaN never compares equal to itself, so assigning NaN to a float property
                // raises PropertyChanged on every set.
                if (value != m_FLowPassFilter)
                {
                    m_FLowPassFilter = value;
                    OnPropertyChanged("FLowPassFilter");
                }
            }
        }

        /// <summary>
        /// 高通滤波(KHz)
        /// </summary>
        public float FHighPassFilter
        {
            get
            {
                return m_FHighPassFilter;
            }
            set
            {
                if (value != m_FHighPassFilter)
                {
                    m_FHighPassFilter = value;
                    OnPropertyChanged("FHighPassFilter");
                }
            }
        }

        /// <summary>
        ///采样间隔(ps)
        /// </summary>
        public float FSamplingInterval
        {
            get
            {
                return m_FSamplingInterval;
            }
            set
            {
                if (value != m_FSamplingInterval)
                {
                    m_FSamplingInterval = value;
                    OnPropertyChanged("FSamplingInterval");
                }
            }
        }

        /// <summary>
        /// 采样长度
        /// </summary>
        public int I32SamplingLength
        {
            get
            {
                return m_I32SamplingLength;
            }
            set
            {
                if (value != m_I32SamplingLength)
                {
                    m_I32SamplingLength = value;
                    OnPropertyChanged("I32SamplingLength");
                }
            }
        }

        /// <summary>
        /// 脉冲宽度(ns)
        /// </summary>
        public int I32PulseWidth
        {
            get
            {
                return m_I32PulseWidth;
            }
            set
            {
                if (value != m_I32PulseWidth)
                {
                    m_I32PulseWidth = value;
                    OnPropertyChanged("I32PulseWidth");
                }
            }
        }

        /// <summary>
        /// 发射电压（0:200V； 1:800V；）
        /// </summary>
        public int I32ReflectedVoltage
        {
            get
            {
                return m_I32ReflectedVoltage;
            }
            set
            {
                if (value != m_I32ReflectedVoltage)
                {
                    m_I32ReflectedVoltage = value;
                    OnPropertyChanged("I32ReflectedVoltage");
                }
            }
        }

        /// <summary>
        /// 发射通道
        /// </summary>
        public int I32TransmissionChannel
        {
            get
            {
                return m_I32TransmissionChannel;
            }
            set
            {
                if (value != m_I32TransmissionChannel)
                {
                    m_I32TransmissionChannel = value;
                    OnPropertyChanged("I32TransmissionChannel");
                }
            }
        }

        /// <summary>
        /// 接收通道
        /// </summary>
        public int I32ReceptionChannel
        {
            get
            {
                return m_I32ReceptionChannel;
            }
            set
            {
                if (value != m_I32ReceptionChannel)
                {
                    m_I32ReceptionChannel = value;
                    OnPropertyChanged("I32ReceptionChannel");
                }
            }
        }

        /// <summary>
        ///零标定(μs)
        /// </summary>
        public float FZeroCalibration
        {
            get
            {
                return m_FZeroCalibration;
            }
            set
            {
                if (value != m_FZeroCalibration)
                {
                    m_FZeroCalibration = value;
                    OnPropertyChanged("FZeroCalibration");
                }
            }
        }

        /// <summary>
        /// 通道1延时(μs)
        /// </summary>
        public int I32ChannelDelay1
        {
            get
            {
                return m_I32ChannelDelay1;
            }
            set
            {
                if (value != m_I32ChannelDelay1)
                {
                    m_I32ChannelDelay1 = value;
                    OnPropertyChanged("I32ChannelDelay1");
                }
            }
        }

        /// <summary>
        /// 通道1增益
        /// </summary>
        public int I32ChannelGain1
        {
            get
            {
                return m_I32ChannelGain1;
            }
            set
            {
                if (value != m_I32ChannelGain1)
                {
                    m_I32ChannelGain1 = value;
                    OnPropertyChanged("I32ChannelGain1");
                }
            }
        }

        /// <summary>
        /// 通道2延时(μs)
        /// </summary>
        public int I32ChannelDelay2
        {
            get
            {
                return m_I32ChannelDelay2;
            }
            set
            {
                if (value != m_I32ChannelDelay2)
                {
                    m_I32ChannelDelay2 = value;
                    OnPropertyChanged("I32ChannelDelay2");
                }
            }
        }

        /// <summary>
        /// 通道2增益
        /// </summary>
        public int I32ChannelGain2
        {
            get
            {
                return m_I32ChannelGain2;
            }
            set
            {
                if (value != m_I32ChannelGain2)
                {
                    m_I32ChannelGain2 = value;
                    OnPropertyChanged("I32ChannelGain2");
                }
            }
        }

        /// <summary>
        /// 通道3延时(μs)
        /// </summary>
        public int I32ChannelDelay3
        {
            get
            {
                return m_I32ChannelDelay3;
            }
            set
            {
                if (value != m_I32ChannelDelay3)
                {
                    m_I32ChannelDelay3 = value;
                    OnPropertyChanged("I32ChannelDelay3");
                }
            }
        }

        /// <summary>
        /// 通道3增益
        /// </summary>
        public int I32ChannelGain3
        {
            get
            {
                return m_I32ChannelGain3;
            }
            set
            {
                if (value != m_I32ChannelGain3)
                {
                    m_I32ChannelGain3 = value;
                    OnPropertyChanged("I32ChannelGain3");
                }
            }
        }

        /// <summary>
        /// 通道4延时(μs)
        /// </summary>
        public int I32ChannelDelay4
        {
            get
            {
                return m_I32ChannelDelay4;
            }
            set
            {
                if (value != m_I32ChannelDelay4)
                {
                    m_I32ChannelDelay4 = value;
                    OnPropertyChanged("I32ChannelDelay4");
                }
            }
        }

        /// <summary>
        /// 通道4增益
        /// </summary>
        public int I32ChannelGain4
        {
            get
            {
                return m_I32ChannelGain4;
            }
            set
            {
                if (value != m_I32ChannelGain4)
                {
                    m_I32ChannelGain4 = value;
                    OnPropertyChanged("I32ChannelGain4");
                }
            }
        }

        /// <summary>
        /// 声时临界值1
        /// </summary>
        public float FWaveSpeedCriticalValue1
        {
            get
            {
                return m_FWaveSpeedCriticalValue1;
            }
            set
            {
                if (value != m_FWaveSpeedCriticalValue1)
                {
                    m_FWaveSpeedCriticalValue1 = value;
                    OnPropertyChanged("FWaveSpeedCriticalValue1");
                }
            }
        }

        /// <summary>
        /// 声时临界值2
        /// </summary>
        public float FWaveSpeedCriticalValue2
        {
            get
            {
                return m_FWaveSpeedCriticalValue2;
            }
            set
            {
                if (value != m_FWaveSpeedCriticalValue2)
                {
                    m_FWaveSpeedCriticalValue2 = value;
                    OnPropertyChanged("FWaveSpeedCriticalValue2");
                }
            }
        }

        /// <summary>
        /// 幅值临界值1
        /// </summary>
        public float FAmplitudeCriticalValue1
        {
            get
            {
                return m_FAmplitudeCriticalValue1;
            }
            set
            {
                if (value != m_FAmplitudeCriticalValue1)
                {
                    m_FAmplitudeCriticalValue1 = value;
                    OnPropertyChanged("FAmplitudeCriticalValue1");
                }
            }
        }

        /// <summary>
        /// 幅值临界值2
        /// </summary>
        public float FAmplitudeCriticalValue2
        {
            get
            {
                return m_FAmplitudeCriticalValue2;
            }
            set
            {
                if (value != m_FAmplitudeCriticalValue2)
                {
                    m_FAmplitudeCriticalValue2 = value;
                    OnPropertyChanged("FAmplitudeCriticalValue2");
                }
            }
        }

        /// <summary>
        /// 基频临界值1
        /// </summary>
        public float FBasicFrequencyCriticalValue1
        {
            get
            {
                return m_FBasicFrequencyCriticalValue1;
            }
            set
            {
                if (value != m_FBasicFrequencyCriticalValue1)
                {
                    m_FBasicFrequencyCriticalValue1 = value;
                    OnPropertyChanged("FBasicFrequencyCriticalValue1");
                }
            }
        }

        /// <summary>
        /// 基频临界值2
        /// </summary>
        public float FBasicFrequencyCriticalValue2
        {
            get
            {
                return m_FBasicFrequencyCriticalValue2;
            }
            set
            {
                if (value != m_FBasicFrequencyCriticalValue2)
                {
                    m_FBasicFrequencyCriticalValue2 = value;
                    OnPropertyChanged("FBasicFrequencyCriticalValue2");
                }
            }
        }

        /// <summary>
        /// 判定程序 (0:慎判，1：简判）
        /// </summary>
        public int I32DecisionProcedure
        {
            get
            {
                return m_I32DecisionProcedure;
            }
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
        /// 当前行
        /// </summary>
        public List<int> LI32CurrentRow
        {
            // The list properties return the live list, so callers add and edit points in place.
            // ClearValue and GetValue swap in new lists, which leaves any reference taken earlier
            // pointing at the old list.
            get
            {
                return m_LI32CurrentRow;
            }
        }

        /// <summary>
        /// 当前列
        /// </summary>
        public List<int> LI32CurrentColumn
        {
            get
            {
                return m_LI32CurrentColumn;
            }
        }

        /// <summary>
        /// 测点编号
        /// </summary>
        public List<string> LStrTestPointNo
        {
            get
            {
                return m_LStrTestPointNo;
            }
        }

        /// <summary>
        /// 测距(μs)
        /// </summary>
        public List<int> LI32DistanceMeasurement
        {
            get
            {
                return m_LI32DistanceMeasurement;
            }
        }

        /// <summary>
        /// 首波声时
        /// </summary>
        public List<float> LFFirstVoiceTime
        {
            get
            {
                return m_LFFirstVoiceTime;
            }
        }

        /// <summary>
        /// 首波声速
        /// </summary>
        public List<float> LFFirstVoiceSpeed
        {
            get
            {
                return m_LFFirstVoiceSpeed;
            }
        }

        /// <summary>
        /// 首波幅度
        /// </summary>
        public List<float> LFFirstVoiceAmplitude
        {
            get
            {
                return m_LFFirstVoiceAmplitude;
            }
        }

        /// <summary>
        /// 基频
        /// </summary>
        public List<float> LFBasicFrequency
        {
            get
            {
                return m_LFBasicFrequency;
            }
        }

        /// <summary>
        /// 增益
        /// </summary>
        public List<int> LI32Gain
        {
            get
            {
                return m_LI32Gain;
            }
        }

        /// <summary>
        /// 延时
        /// </summary>
        public List<int> LI32Delay
        {
            get
            {
                return m_LI32Delay;
            }
        }

        /// <summary>
        /// 是否有效
        /// </summary>
        public List<bool> LIsUseful
        {
            get
            {
                return m_LIsUseful;
            }
        }

        /// <summary>
        /// 是否异常
        /// </summary>
        public List<bool> LIsMarkAbnormal
        {
            get
            {
                return m_LIsMarkAbnormal;
            }
        }

        /// <summary>
        /// 声波数据
        /// </summary>
        public List<short[]> LIATestData
        {
            // Holds one short array per point. An entry may be null, and WriteFile writes a null
            // entry as a run of zeros.
            get
            {
                return m_LIATestData;
            }
        }
        #endregion


        #region "PropertyChanged事件"

        /// <summary>
        /// Raised only by the scalar property setters. ReadFile, ReadFileHead, ClearValue and
        /// GetValue assign the fields directly and raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region "ClearValue方法"

        /// <summary>
        /// Replaces every point list, including the waveform list, with a new empty one; scalar
        /// fields such as the row and column counts keep their values.
        /// </summary>
        public void ClearValue()
        {
            m_LI32CurrentRow = new List<int>();//当前行
            m_LI32CurrentColumn = new List<int>();//当前列
            m_LStrTestPointNo = new List<String>();//测点编号

            m_LI32DistanceMeasurement = new List<int>();//测距(μs)
            m_LFFirstVoiceTime = new List<float>();    //首波声时
            m_LFFirstVoiceSpeed = new List<float>();   //首波声速
            m_LFFirstVoiceAmplitude = new List<float>(); //首波幅度
            m_LFBasicFrequency = new List<float>(); //基频
            m_LI32Gain = new List<int>(); //增益
            m_LI32Delay = new List<int>(); //延时
            m_LIsUseful = new List<bool>();//是否有效
            m_LIsMarkAbnormal = new List<bool>();//是否异常

            m_LIATestData = new List<short[]>();
        }

        #endregion

        #region "文件操作"
        /// <summary>
        /// Parses only the header, from offset 0, into the head text and the index fields. It does
        /// no bounds checks of its own and returns true whenever the helper calls complete.
        /// </summary>
        public bool ReadFileHead(byte[] buffer)
        {
            // The header is always read from the start of the buffer, so the buffer must begin at
            // the file's first byte even if WriteFile was given a nonzero start offset.
            int offset = 0; //字节偏移量
            m_STRFileHead = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 40);   //文件头
            m_LTestArgsIndex = BitConverterHelper.Getlong(buffer, ref offset);  //测试参数字段的字节索引(文件起始地址为0)
            m_I32InstrumentParaIndex = BitConverterHelper.Getlong(buffer, ref offset);    //仪器参数字段索引
            m_I32CalculateParaIndex = BitConverterHelper.Getlong(buffer, ref offset);    //计算参数字段索引
            m_I32DataMessage1 = BitConverterHelper.Getlong(buffer, ref offset);     //数据字段1索引
            m_I32DataMessage2 = BitConverterHelper.Getlong(buffer, ref offset);     //数据字段2索引
            m_I32AnalyzeParaIndex = BitConverterHelper.Getlong(buffer, ref offset);      //Z22和分析图设置参数字段索引
            m_I32OtherDataMessageIndex = BitConverterHelper.Getlong(buffer, ref offset); //备用数据字段索引

            return true;
        }
        /// <summary>
        /// 读文件
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public bool ReadFile(byte[] buffer)
        {
            // Parses a whole file image. On a false return, fields and lists already assigned keep
            // their new values, and because the lists are appended to, a second call on the same
            // instance adds its points after the earlier ones.
            int offset = 0; //字节偏移量
            m_STRFileHead = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 40);   //文件头
            m_LTestArgsIndex =BitConverterHelper.Getlong(buffer, ref offset);  //测试参数字段的字节索引(文件起始地址为0)
            m_I32InstrumentParaIndex = BitConverterHelper.Getlong(buffer, ref offset);    //仪器参数字段索引
            m_I32CalculateParaIndex = BitConverterHelper.Getlong(buffer, ref offset);    //计算参数字段索引
            m_I32DataMessage1 = BitConverterHelper.Getlong(buffer, ref offset);     //数据字段1索引
            m_I32DataMessage2 = BitConverterHelper.Getlong(buffer, ref offset);     //数据字段2索引
            m_I32AnalyzeParaIndex = BitConverterHelper.Getlong(buffer, ref offset);      //Z22和分析图设置参数字段索引
            m_I32OtherDataMessageIndex = BitConverterHelper.Getlong(buffer, ref offset); //备用数据字段索引

            // Only the five indices that are sought below are checked; the analyze and spare
            // indices are stored but never used for seeking here.
            if (!IsIndexInBuffer(m_LTestArgsIndex, buffer) || !IsIndexInBuffer(m_I32InstrumentParaIndex, buffer) ||
                !IsIndexInBuffer(m_I32CalculateParaIndex, buffer) || !IsIndexInBuffer(m_I32DataMessage1, buffer) ||
                !IsIndexInBuffer(m_I32DataMessage2, buffer))
            {
                return false;
            }

            //测试参数
            offset = (int)m_LTestArgsIndex;
            // Each block is read from the position its header index gives, not from where the
            // previous block ended, so spare bytes between blocks are skipped unread.
            m_StrProjectName = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 50);  //工程名称
            m_StrComponentName = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 50);    //构件名称
            m_StrSavePath = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 50);   //保存路径
            m_StrFileName = BitConverterHelper.GetStringByUnicode(buffer, ref offset, 50);       //文件名
            m_StrFileSaveDate = BitConverterHelper.GetString(buffer, ref offset, 30);  //文件保存时间
            // Keeps at most the first 19 characters of the date text: a 25-character string from
            // the 30-byte field is cut to 19, and a shorter one is kept whole.
            if (m_StrFileSaveDate.Length > 19)
            {
                m_StrFileSaveDate = m_StrFileSaveDate.Substring(0, 19);
            }
            m_StrUsageSpecification = BitConverterHelper.GetString(buffer, ref offset, 30); //简要使用说明
            // The integer and filter fields follow the texts directly, with no padding, in the
            // same order WriteFile writes them.
            m_I32StationSpacing = BitConverterHelper.GetInt32(buffer, ref offset);    //测距前度(mm)
            m_I32HeightDifference = BitConverterHelper.GetInt32(buffer, ref offset);  //高层差(mm)
            m_I32ColumnCount = BitConverterHelper.GetInt32(buffer, ref offset);       //列数
            m_I32RowCount = BitConverterHelper.GetInt32(buffer, ref offset);          //行数
            m_I32TestMethod = BitConverterHelper.GetInt32(buffer, ref offset);         //测试方式 (0：脉冲反射法， 1：穿透法)
            m_I32TestSequence = BitConverterHelper.GetInt32(buffer, ref offset);       //测试顺序： 0：行序法， 1：列序法 
            m_FLowPassFilter = BitConverterHelper.GetFloat(buffer, ref offset);     //低通滤波(KHz)
            m_FHighPassFilter = BitConverterHelper.GetFloat(buffer, ref offset);    //高通滤波(KHz)

            //仪器参数
            offset = (int)m_I32InstrumentParaIndex;
            // Seeks to the instrument block. The cast to int cannot overflow, because the index
            // was checked to be at most buffer.Length.
            m_FSamplingInterval = BitConverterHelper.GetFloat(buffer, ref offset);  //采样间隔(ps)
            m_I32SamplingLength = BitConverterHelper.GetInt32(buffer, ref offset);    //采样长度
            m_I32PulseWidth = BitConverterHelper.GetInt32(buffer, ref offset);        //脉冲宽度(ns)
            m_I32ReflectedVoltage = BitConverterHelper.GetInt32(buffer, ref offset);  //发射电压（0:200V； 1:800V；）
            m_I32TransmissionChannel = BitConverterHelper.GetInt32(buffer, ref offset);  //发射通道
            m_I32ReceptionChannel = BitConverterHelper.GetInt32(buffer, ref offset);  //接收通道
            m_FZeroCalibration = BitConverterHelper.GetFloat(buffer, ref offset);   //零标定(μs)
            m_I32ChannelDelay1 = BitConverterHelper.GetInt32(buffer, ref offset);          //通道1延时(μs)
            m_I32ChannelGain1 = BitConverterHelper.GetInt32(buffer, ref offset);      //通道1增益(dB)
            m_I32ChannelDelay2 = BitConverterHelper.GetInt32(buffer, ref offset);          //通道2延时(μs)
            m_I32ChannelGain2 = BitConverterHelper.GetInt32(buffer, ref offset);      //通道2增益(dB)
            m_I32ChannelDelay3 = BitConverterHelper.GetInt32(buffer, ref offset);          //通道3延时(μs)
            m_I32ChannelGain3 = BitConverterHelper.GetInt32(buffer, ref offset);      //通道3增益(dB)
            m_I32ChannelDelay4 = BitConverterHelper.GetInt32(buffer, ref offset);          //通道4延时(μs)
            m_I32ChannelGain4 = BitConverterHelper.GetInt32(buffer, ref offset);      //通道4增益(dB)

            //计算参数
            offset = (int)m_I32CalculateParaIndex;
            // Calculation block: six thresholds as floats, then the decision setting as an int.
            m_FWaveSpeedCriticalValue1 = BitConverterHelper.GetFloat(buffer, ref offset);     //声时临界值1
            m_FWaveSpeedCriticalValue2 = BitConverterHelper.GetFloat(buffer, ref offset);     //声时临界值2
            m_FAmplitudeCriticalValue1 = BitConverterHelper.GetFloat(buffer, ref offset);     //幅值临界值1
            m_FAmplitudeCriticalValue2 = BitConverterHelper.GetFloat(buffer, ref offset);     //幅值临界值2
            m_FBasicFrequencyCriticalValue1 = BitConverterHelper.GetFloat(buffer, ref offset);     //基频临界值1
            m_FBasicFrequencyCriticalValue2 = BitConverterHelper.GetFloat(buffer, ref offset);     //基频临界值2
            m_I32DecisionProcedure = BitConverterHelper.GetInt32(buffer, ref offset);      //判定程序 (0:慎判，1：简判）
            
            //数据字段1
            offset = (int)m_I32DataMessage1;
            // The product is taken in long so large counts do not wrap: 50000 columns by 50000
            // rows gives 2,500,000,000, which exceeds int.MaxValue and would turn negative in int
            // arithmetic.
            long recordCount = (long)m_I32ColumnCount * m_I32RowCount;
            // Rejects a point count that cannot fit in the bytes left after the data field 1
            // offset, at the 88 bytes each point record takes, before any list grows. A row or
            // column count read as zero or negative passes here and yields no points.
            if (recordCount > (buffer.Length - offset) / 88)
            {
                return false;
            }
            // After the size check the count is at most buffer.Length / 88, so the cast to int
            // keeps its value; a negative product becomes 0.
            int I32count = recordCount > 0 ? (int)recordCount : 0;
            // Each pass reads one record in the order it was written: row, column, point number,
            // distance, four floats, gain, delay, the two flags and the reserved tail.
            for (int i32i = 0; i32i < I32count; i32i++)
            {
                m_LI32CurrentRow.Add(BitConverterHelper.GetInt32(buffer, ref offset));//当前行
                m_LI32CurrentColumn.Add(BitConverterHelper.GetInt32(buffer, ref offset));//当前列
                // Trim strips '\0' padding from both ends of the fixed-width number, so a short
                // number comes back without its fill characters.
                m_LStrTestPointNo.Add(BitConverterHelper.GetStringByUnicode(buffer, ref offset, 16).Trim(new char[] {'\0'}));//测点编号
                // A distance stored as a float has a bit pattern that, read as an int, usually
                // falls far outside 0..10000. For example, 250.0f reads as 1132068864, so the code
                // steps back the 4 bytes just read and rereads them as 250.0. A stored 0.0f reads
                // as int 0 and is kept as is, which gives the same result.
                int distance=BitConverterHelper.GetInt32(buffer, ref offset);
                if(distance<0||distance>10000)
                {
                    offset -= 4;
                    // Convert.ToInt32 rounds half to even, so a stored 12.5 becomes 12 and 13.5
                    // becomes 14; a float beyond the int range makes it throw OverflowException.
                    distance=Convert.ToInt32(BitConverterHelper.GetFloat(buffer, ref offset));
                }

                m_LI32DistanceMeasurement.Add(distance);//测距(μs) ,兼容存储为浮点数的version

                // These reads continue right after the distance; both paths above leave offset at
                // the same position, whether the distance was read as an int or as a float.
                m_LFFirstVoiceTime.Add(BitConverterHelper.GetFloat(buffer, ref offset));    //首波声时
                m_LFFirstVoiceSpeed.Add(BitConverterHelper.GetFloat(buffer, ref offset));   //首波声速
                m_LFFirstVoiceAmplitude.Add(BitConverterHelper.GetFloat(buffer, ref offset)); //首波幅度
                m_LFBasicFrequency.Add(BitConverterHelper.GetFloat(buffer, ref offset)); //基频
                m_LI32Gain.Add(BitConverterHelper.GetInt32(buffer, ref offset)); //增益
                m_LI32Delay.Add(BitConverterHelper.GetInt32(buffer, ref offset)); //延时
                int usefulFlag = BitConverterHelper.GetInt32(buffer, ref offset);
                bool isUseful = true;
                if (usefulFlag == 0)
                {
                    isUseful = false;
                }
                m_LIsUseful.Add(isUseful);//是否有效
                int abnormalFlag = BitConverterHelper.GetInt32(buffer, ref offset);
                bool isMarkAbnormal = true;
                if (abnormalFlag == 0)
                {
                    isMarkAbnormal = false;
                }
                // Each record ends with 28 reserved bytes, which are skipped after this flag to
                // bring the record to its 88-byte stride.
                m_LIsMarkAbnormal.Add(isMarkAbnormal);//是否异常
                //增加28保留字节
                offset = offset + 28;
            }

            //数据字段2
            offset = (int)m_I32DataMessage2;
            // Each point needs samplingLength × 2 bytes. For example, 1024 samples for 100 points
            // need 204,800 bytes after the data field 2 index. A negative length is refused before
            // any array is sized.
            if (m_I32SamplingLength < 0 ||
                (long)m_I32SamplingLength * 2 * m_LIsUseful.Count > buffer.Length - offset)
            {
                return false;
            }
            // The point count comes from m_LIsUseful, so it includes any entries present before
            // this call; the size check above used the same count.
            for (int i32i = 0; i32i < m_LIsUseful.Count;i32i++)
            {
                // A sampling length of 0 gives an empty array for every point.
                short[] shortArr = new short[m_I32SamplingLength];
                for (int j32j = 0; j32j < m_I32SamplingLength; j32j++)
                {
                    shortArr[j32j] = BitConverterHelper.GetShort(buffer, ref offset);
                }

                // Adds through the property, which returns the same list as m_LIATestData.
                LIATestData.Add(shortArr);
            }


            // True means every block was read; a false return comes only from the index and size
            // checks above.
            return true;
        }

        /// <summary>
        /// Accepts an index equal to buffer.Length, which leaves zero bytes after it. The data
        /// field size checks then reject any nonzero count, and a zero count reads nothing.
        /// </summary>
        private static bool IsIndexInBuffer(long index, byte[] buffer)
        {
            return index >= 0 && index <= buffer.Length;
        }

        /// <summary>
        /// 写CHX文件
        /// </summary>
        /// <returns></returns>
        public bool WriteFile(ref byte[] buffer, int offset)
        {
            //文件头
            BitConverterHelper.WriteBytesByUnicode(m_STRFileHead, buffer, offset, 40); //文件头
            // WriteFile seeks nowhere: it moves offset by fixed widths, so block positions follow
            // from these constants alone. From a start of 0, the header ends at 132, the test
            // block at 444, the instrument block at 516 and the calculation block at 576, where
            // the 88-byte records begin. ReadFile reads the same positions only when the stored
            // index fields equal them, and the caller's buffer must cover every byte written,
            // because it is never replaced here.
            offset = offset + 40;
            BitConverterHelper.WriteBytes(m_LTestArgsIndex, buffer, offset);  //测试参数字段的字节索引(文件起始地址为0)
            // Seven index fields follow the 40-byte head text at 4 bytes each, written from the
            // stored values unchanged.
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32InstrumentParaIndex, buffer, offset);    //仪器参数字段索引
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32CalculateParaIndex, buffer, offset);    //计算参数字段索引
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32DataMessage1, buffer, offset);     //数据字段1索引
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32DataMessage2, buffer, offset);     //数据字段2索引
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32AnalyzeParaIndex, buffer, offset);      //Z22和分析图设置参数字段索引
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32OtherDataMessageIndex, buffer, offset); //备用数据字段索引
            offset = offset + 4;
            // 64 spare bytes complete the header; nothing is written to them, so they keep
            // whatever the buffer already held.
            offset = offset + 64;//备用

            //测试参数
            BitConverterHelper.WriteBytesByUnicode(m_StrProjectName, buffer, offset, 50);  //工程名称
            // Each name takes a fixed 50-byte slot; the helper is given that width, and offset
            // moves by it whatever the length of the text.
            offset = offset + 50;
            BitConverterHelper.WriteBytesByUnicode(m_StrComponentName, buffer, offset, 50);    //构件名称
            offset = offset + 50;
            BitConverterHelper.WriteBytesByUnicode(m_StrSavePath, buffer, offset, 50);   //保存路径
            offset = offset + 50;
            BitConverterHelper.WriteBytesByUnicode(m_StrFileName, buffer, offset, 50);      //文件名
            offset = offset + 50;
            // The date and usage note use the non-Unicode helper with a 30-byte width, matching
            // the GetString reads in ReadFile.
            BitConverterHelper.WriteBytes(m_StrFileSaveDate, buffer, offset, 30);  //文件保存时间
            offset = offset + 30;
            BitConverterHelper.WriteBytes(m_StrUsageSpecification, buffer, offset, 30); //简要使用说明
            offset = offset + 30;
            BitConverterHelper.WriteBytes(m_I32StationSpacing, buffer, offset);    //测距前度(mm)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32HeightDifference, buffer, offset);  //高层差(mm)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ColumnCount, buffer, offset);       //列数
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32RowCount, buffer, offset);          //行数
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32TestMethod, buffer, offset);         //测试方式 (0：脉冲反射法， 1：穿透法)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32TestSequence, buffer, offset);       //测试顺序： 0：行序法， 1：列序法 
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FLowPassFilter, buffer, offset);     //低通滤波(KHz)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FHighPassFilter, buffer, offset);    //高通滤波(KHz)
            offset = offset + 4;
            // 20 spare bytes end the test block, which totals 312 bytes: four 50-byte names, two
            // 30-byte texts, eight 4-byte values and this gap.
            offset = offset + 20; //备用

            //仪器参数
            BitConverterHelper.WriteBytes(m_FSamplingInterval, buffer, offset);  //采样间隔(ps)
            // Instrument block: fifteen 4-byte values, 60 bytes in all, followed by 12 unwritten
            // spare bytes.
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32SamplingLength, buffer, offset);    //采样长度
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32PulseWidth, buffer, offset);        //脉冲宽度(ns)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ReflectedVoltage, buffer, offset);  //发射电压（0:200V； 1:800V；）
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32TransmissionChannel, buffer, offset);  //发射通道
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ReceptionChannel, buffer, offset);  //接收通道
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FZeroCalibration, buffer, offset);   //零标定(μs)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelDelay1, buffer, offset);          //通道1延时(μs)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelGain1, buffer, offset);      //通道1增益(dB)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelDelay2, buffer, offset);          //通道2延时(μs)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelGain2, buffer, offset);      //通道2增益(dB)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelDelay3, buffer, offset);          //通道3延时(μs)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelGain3, buffer, offset);      //通道3增益(dB)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelDelay4, buffer, offset);          //通道4延时(μs)
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32ChannelGain4, buffer, offset);      //通道4增益(dB)
            offset = offset + 4;

            //备用
            offset = offset + 12;
            
            //计算参数
            BitConverterHelper.WriteBytes(m_FWaveSpeedCriticalValue1, buffer, offset); //声时临界值1
            // Calculation block: seven 4-byte values and then 32 spare bytes, 60 bytes in all.
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FWaveSpeedCriticalValue2, buffer, offset); //声时临界值2
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FAmplitudeCriticalValue1, buffer, offset); //幅值临界值1
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FAmplitudeCriticalValue2, buffer, offset); //幅值临界值2
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FBasicFrequencyCriticalValue1, buffer, offset); //基频临界值1
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_FBasicFrequencyCriticalValue2, buffer, offset); //基频临界值2
            offset = offset + 4;
            BitConverterHelper.WriteBytes(m_I32DecisionProcedure, buffer, offset); //判定程序
            offset = offset + 4;
            offset = offset + 32;//备用

            //数据字段1
            int I32count = m_I32ColumnCount * m_I32RowCount;
            // The record count is column × row in int arithmetic, and every point list is indexed
            // up to it. Each list must therefore hold at least that many entries, or the List
            // indexer throws ArgumentOutOfRangeException; entries beyond the count are not
            // written.
            for (int i32i = 0; i32i < I32count; i32i++)
            {
                // Per point: row, column, a 16-byte point number, distance, first-wave time,
                // speed, amplitude, base frequency, gain, delay and the two flags, which is 60
                // bytes of data before the 28 reserved bytes.
                BitConverterHelper.WriteBytes(m_LI32CurrentRow[i32i], buffer, offset);//当前行
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LI32CurrentColumn[i32i], buffer, offset);//当前列
                offset = offset + 4;
                BitConverterHelper.WriteBytesByUnicode(m_LStrTestPointNo[i32i], buffer, offset, 16);//测点编号
                offset = offset + 16;
                BitConverterHelper.WriteBytes(m_LI32DistanceMeasurement[i32i], buffer, offset);//测距(μs)
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LFFirstVoiceTime[i32i], buffer, offset);    //首波声时
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LFFirstVoiceSpeed[i32i], buffer, offset);   //首波声速
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LFFirstVoiceAmplitude[i32i], buffer, offset); //首波幅度
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LFBasicFrequency[i32i], buffer, offset); //基频
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LI32Gain[i32i], buffer, offset); //增益
                offset = offset + 4;
                BitConverterHelper.WriteBytes(m_LI32Delay[i32i], buffer, offset); //延时
                offset = offset + 4;
                int usefulFlag = 0;
                if (m_LIsUseful[i32i] == true)
                {
                    usefulFlag = 1;
                }
                BitConverterHelper.WriteBytes(usefulFlag, buffer, offset);//是否有效
                offset = offset + 4;
                int abnormalFlag = 0;
                if (m_LIsMarkAbnormal[i32i] == true)
                {
                    abnormalFlag = 1;
                }
                BitConverterHelper.WriteBytes(abnormalFlag, buffer, offset);//是否异常
                offset = offset + 4;
                //增加28保留字节
                offset = offset + 28;
            }

            //数据字段2
            foreach (short[] shortArr in LIATestData)
            {
                // Waveforms are written for every entry in the list, whatever the record count
                // above; a null entry becomes m_I32SamplingLength zero samples.
                if(shortArr==null)
                {
                    for (int j32j = 0; j32j < m_I32SamplingLength; j32j++)
                    {
                        BitConverterHelper.WriteBytes((short)0, buffer, offset);
                        offset = offset + 2;
                    }
                }else
                {
                    // A non-null array is written at its own length, so every array should hold
                    // exactly m_I32SamplingLength samples for ReadFile to find each point at the
                    // stride it expects.
                    for (int j32j = 0; j32j < shortArr.Length; j32j++)
                    {
                        BitConverterHelper.WriteBytes(shortArr[j32j], buffer, offset);
                        offset = offset + 2;
                    }
                }
            }

            // Returns true whenever the writes complete; there is no false path.
            return true;
        }
        #endregion


        #region "其他方法"

        /// <summary>
        /// 获得当前通道的延时时间
        /// </summary>
        /// <returns></returns>
        public int GetChannelDelay()
        {
            // Reads through the public properties. A channel outside 0 to 3 leaves Delay at 0, the
            // same result as a selected channel whose delay is 0, so a caller cannot tell the two
            // cases apart.
            int Delay = 0;
            switch (I32TransmissionChannel)
            {
                case 0:
                    {
                        Delay = I32ChannelDelay1;
                        break;
                    }
                case 1:
                    {
                        Delay = I32ChannelDelay2;
                        break;
                    }
                case 2:
                    {
                        Delay = I32ChannelDelay3;
                        break;
                    }
                case 3:
                    {
                        Delay = I32ChannelDelay4;
                        break;
                    }
            }
            return Delay;
        }

        /// <summary>
        /// 获得当前通道的增益
        /// </summary>
        /// <returns></returns>
        public int GetChannelGain()
        {
            // Picks the gain by the transmission channel, not the reception channel, with the same
            // 0-based mapping and the same 0 fallback as GetChannelDelay.
            int Gain = 0;
            switch (I32TransmissionChannel)
            {
                case 0:
                    {
                        Gain = I32ChannelGain1;
                        break;
                    }
                case 1:
                    {
                        Gain = I32ChannelGain2;
                        break;
                    }
                case 2:
                    {
                        Gain = I32ChannelGain3;
                        break;
                    }
                case 3:
                    {
                        Gain = I32ChannelGain4;
                        break;
                    }
            }
            return Gain;
        }

        /// <summary>
        /// Loads the point data from a ComponentPart: it clears the point lists, copies the
        /// component name, test sequence and test method, then appends one entry per test point to
        /// every list. Other scalars, including the row and column counts, keep their previous
        /// values, so WriteFile still uses those counts.
        /// </summary>
        public void GetValue(ComponentPart componentPart)
        {
            // Clearing first keeps the parallel lists aligned with this component's points only.
            this.ClearValue();
            //构件名称
            m_StrComponentName = componentPart.ComponentPartName;
            //测试顺序
            m_I32TestSequence = componentPart.CTestArea.TestSequence;
            //测试方法
            m_I32TestMethod = componentPart.CTestArea.TestMethod;

            // Points are appended in the order of lstTestpointData, which fixes their order in the
            // records WriteFile produces.
            foreach (TestPoint tp in componentPart.CTestArea.lstTestpointData)
            {
                m_LI32CurrentRow.Add(tp.CurrentRow);
                m_LI32CurrentColumn.Add(tp.CurrentColumn);
                m_LStrTestPointNo.Add(tp.TestPointNo);

                // The leading "0" makes an empty or null string parse as 0, while "250" becomes
                // "0250", which is still 250. The amplitude, which may be negative, takes 0 for
                // null directly.
                m_LI32DistanceMeasurement.Add(Convert.ToInt32("0" + tp.DistanceMeasurement));//测距(μs)
                // For these converted values, text with a minus sign such as "-5" becomes "0-5",
                // and for the distance a decimal such as "12.5" becomes "012.5"; neither parses,
                // and Convert throws FormatException.
                m_LFFirstVoiceTime.Add(Convert.ToSingle("0" + tp.FirstVoiceTime));    //首波声时
                m_LFFirstVoiceSpeed.Add(Convert.ToSingle("0" + tp.FirstVoiceSpeed));   //首波声速
                m_LFFirstVoiceAmplitude.Add(tp.FirstVoiceAmplitude ?? 0); //首波幅度
                m_LFBasicFrequency.Add(Convert.ToSingle("0" + tp.BasicFrequency)); //基频
                // Gain, delay and the two flags are copied as they are, with no conversion.
                m_LI32Gain.Add(tp.Gain);
                m_LI32Delay.Add(tp.Delay);
                m_LIsUseful.Add(tp.IsUseful);
                m_LIsMarkAbnormal.Add(tp.IsMarkAbnormal);

                // Stores whatever array the test point holds, which may be null; WriteFile later
                // writes zeros for a null entry.
                m_LIATestData.Add(tp.LShortWaveData);
            }
        }

        #endregion
    }
}
