/*
 * Holds one test area's settings, its per-parameter judgement values and its list of TestPoint
 * objects, and counts points from that list. Every notifying setter stores a value only when it
 * differs and then raises PropertyChanged with the property name. The two filter flags raise
 * nothing, and the point list has no setter. Each counting method walks the list once, classifying
 * a point by how many of its speed, frequency and amplitude abnormal flags are set, or by its
 * usable or manual mark.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CALVOZO
{
    public class TestArea : INotifyPropertyChanged
    {
        /// <summary>
        /// Null until a listener subscribes; OnPropertyChanged checks for that, so changes made
        /// before any subscription are not reported.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with a literal name string, so a renamed property needs its string updated too,
        /// or listeners matching on the name will miss it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 属性

        private string m_TestAreaNo;
        public string TestAreaNo
        {
            get { return m_TestAreaNo; }
            // string != compares contents, so assigning an equal string raises no event. The same
            // check guards every notifying setter below, so writing an unchanged value is silent.
            set { if (value != m_TestAreaNo) { m_TestAreaNo = value; OnPropertyChanged("TestAreaNo"); } }
        }

        private int m_RowCount;
        public int RowCount
        {
            get { return m_RowCount; }
            // Stored independently of lstTestpointData; nothing here checks that the list holds
            // RowCount × ColumnCount points.
            set { if (value != m_RowCount) { m_RowCount = value; OnPropertyChanged("RowCount"); } }
        }

        private int m_ColumnCount;
        public int ColumnCount
        {
            get { return m_ColumnCount; }
            set { if (value != m_ColumnCount) { m_ColumnCount = value; OnPropertyChanged("ColumnCount"); } }
        }

        private int m_TestMethod;
        /// <summary>
        /// Plain integer codes, like TestSequence and DecisionProcedure; the class gives them no
        /// meaning or range and accepts any int.
        /// </summary>
        public int TestMethod
        {
            get { return m_TestMethod; }
            set { if (value != m_TestMethod) { m_TestMethod = value; OnPropertyChanged("TestMethod"); } }
        }

        private int m_TestSequence;
        public int TestSequence
        {
            get { return m_TestSequence; }
            set { if (value != m_TestSequence) { m_TestSequence = value; OnPropertyChanged("TestSequence"); } }
        }

        private int m_DecisionProcedure;
        public int DecisionProcedure
        {
            get { return m_DecisionProcedure; }
            set { if (value != m_DecisionProcedure) { m_DecisionProcedure = value; OnPropertyChanged("DecisionProcedure"); } }
        }

        /// <summary>
        /// The only flag here that starts true; its property is declared further down among the
        /// judgement values.
        /// </summary>
        private bool m_IsSystemCalculate = true;

        private int m_TestPointinterVal;
        public int TestPointinterVal
        {
            get { return m_TestPointinterVal; }
            set { if (value != m_TestPointinterVal) { m_TestPointinterVal = value; OnPropertyChanged("TestPointinterVal"); } }
        }

        private int m_AltitudeIntercept;
        public int AltitudeIntercept
        {
            get { return m_AltitudeIntercept; }
            set { if (value != m_AltitudeIntercept) { m_AltitudeIntercept = value; OnPropertyChanged("AltitudeIntercept"); } }
        }

        /// <summary>
        /// 高通滤波
        /// </summary>
        private float m_HighPassFilter;
        /// <summary>
        /// HighPassFilter and LowPassFilter are independent values. No check keeps one above the
        /// other, and setting them does not change IsCalHighFilter or IsCalLowFilter.
        /// </summary>
        public float HighPassFilter
        {
            get { return m_HighPassFilter; }
            // Float comparison is exact, so any change however small raises the event, and
            // assigning NaN raises it every time because NaN never equals itself.
            set { if (value != m_HighPassFilter) { m_HighPassFilter = value; OnPropertyChanged("HighPassFilter"); } }
        }

        /// <summary>
        /// 低通滤波
        /// </summary>
        private float m_LowPassFilter;
        public float LowPassFilter
        {
            get { return m_LowPassFilter; }
            set { if (value != m_LowPassFilter) { m_LowPassFilter = value; OnPropertyChanged("LowPassFilter"); } }
        }

        /// <summary>
        /// 零飘纠正
        /// </summary>
        private float m_ZeroCalibration;
        public float ZeroCalibration
        {
            get { return m_ZeroCalibration; }
            set { if (value != m_ZeroCalibration) { m_ZeroCalibration = value; OnPropertyChanged("ZeroCalibration"); } }
        }

        /// <summary>
        /// ChannelDelay and ChannelGain are area-wide ints; TestPoint carries its own Delay and
        /// Gain, and nothing here copies between them.
        /// </summary>
        private int m_ChannelDelay;
        /// <summary>
        /// 通道延随
        /// </summary>
        public int ChannelDelay
        {
            get { return m_ChannelDelay; }
            set { if (value != m_ChannelDelay) { m_ChannelDelay = value; OnPropertyChanged("ChannelDelay"); } }
        }

        private int m_ChannelGain;
        /// <summary>
        /// 通道增益
        /// </summary>
        public int ChannelGain
        {
            get { return m_ChannelGain; }
            set { if (value != m_ChannelGain) { m_ChannelGain = value; OnPropertyChanged("ChannelGain"); } }
        }

        #region 判据

        /// <summary>
        /// Each of speed, amplitude and frequency has two critical values plus an average and a
        /// deviation; all twelve are independent floats, each with its own change event.
        /// </summary>
        private float m_WaveSpeedCriticalValue1;
        /// <summary>
        /// 声速判据1
        /// </summary>
        public float WaveSpeedCriticalValue1
        {
            get { return m_WaveSpeedCriticalValue1; }
            set { if (value != m_WaveSpeedCriticalValue1) { m_WaveSpeedCriticalValue1 = value; OnPropertyChanged("WaveSpeedCriticalValue1"); } }
        }

        private float m_WaveSpeedCriticalValue2;
        /// <summary>
        /// 声速判据2
        /// </summary>
        public float WaveSpeedCriticalValue2
        {
            get { return m_WaveSpeedCriticalValue2; }
            set { if (value != m_WaveSpeedCriticalValue2) { m_WaveSpeedCriticalValue2 = value; OnPropertyChanged("WaveSpeedCriticalValue2"); } }
        }

        private float m_WaveSpeedAvg;

        /// <summary>
        /// 声速判据：平均值
        /// </summary>
        public float WaveSpeedAvg
        {
            get { return m_WaveSpeedAvg; }
            set { if (value != m_WaveSpeedAvg) { m_WaveSpeedAvg = value; OnPropertyChanged("WaveSpeedAvg"); } }
        }

        private float m_WaveSpeedDev;

        /// <summary>
        /// 声速判据：平均偏差
        /// </summary>
        public float WaveSpeedDev
        {
            get { return m_WaveSpeedDev; }
            set { if (value != m_WaveSpeedDev) { m_WaveSpeedDev = value; OnPropertyChanged("WaveSpeedDev"); } }
        }

        private float m_AmplitudeCriticalValue1;
        /// <summary>
        /// 幅度判据1
        /// </summary>
        public float AmplitudeCriticalValue1
        {
            get { return m_AmplitudeCriticalValue1; }
            set { if (value != m_AmplitudeCriticalValue1) { m_AmplitudeCriticalValue1 = value; OnPropertyChanged("AmplitudeCriticalValue1"); } }
        }

        private float m_AmplitudeCriticalValue2;
        /// <summary>
        /// 幅度判据2
        /// </summary>
        public float AmplitudeCriticalValue2
        {
            get { return m_AmplitudeCriticalValue2; }
            set { if (value != m_AmplitudeCriticalValue2) { m_AmplitudeCriticalValue2 = value; OnPropertyChanged("AmplitudeCriticalValue2"); } }
        }

        private float m_AmplitudeCriticalAvg;
        /// <summary>
        /// 幅度判据：平均值
        /// </summary>
        public float AmplitudeCriticalAvg
        {
            get { return m_AmplitudeCriticalAvg; }
            set { if (value != m_AmplitudeCriticalAvg) { m_AmplitudeCriticalAvg = value; OnPropertyChanged("AmplitudeCriticalAvg"); } }
        }

        private float m_AmplitudeCriticalDev;
        /// <summary>
        /// 幅度判据：平均偏差
        /// </summary>
        public float AmplitudeCriticalDev
        {
            get { return m_AmplitudeCriticalDev; }
            set { if (value != m_AmplitudeCriticalDev) { m_AmplitudeCriticalDev = value; OnPropertyChanged("AmplitudeCriticalDev"); } }
        }


        private float m_BasicFrequencyCriticalValue1;
        /// <summary>
        /// 主频判据1
        /// </summary>
        public float BasicFrequencyCriticalValue1
        {
            get { return m_BasicFrequencyCriticalValue1; }
            set { if (value != m_BasicFrequencyCriticalValue1) { m_BasicFrequencyCriticalValue1 = value; OnPropertyChanged("BasicFrequencyCriticalValue1"); } }
        }

        private float m_BasicFrequencyCriticalValue2;
        /// <summary>
        /// 主频判据2
        /// </summary>
        public float BasicFrequencyCriticalValue2
        {
            get { return m_BasicFrequencyCriticalValue2; }
            set { if (value != m_BasicFrequencyCriticalValue2) { m_BasicFrequencyCriticalValue2 = value; OnPropertyChanged("BasicFrequencyCriticalValue2"); } }
        }

        private float m_BasicFrequencyCriticalAvg;
        /// <summary>
        /// 主频判据：平均值
        /// </summary>
        public float BasicFrequencyCriticalAvg
        {
            get { return m_BasicFrequencyCriticalAvg; }
            set { if (value != m_BasicFrequencyCriticalAvg) { m_BasicFrequencyCriticalAvg = value; OnPropertyChanged("BasicFrequencyCriticalAvg"); } }
        }

        private float m_BasicFrequencyCriticalDev;
        /// <summary>
        /// 主频判据：平均偏差
        /// </summary>
        public float BasicFrequencyCriticalDev
        {
            get { return m_BasicFrequencyCriticalDev; }
            set { if (value != m_BasicFrequencyCriticalDev) { m_BasicFrequencyCriticalDev = value; OnPropertyChanged("BasicFrequencyCriticalDev"); } }
        }

        /// <summary>
        /// 是否系统自动计算判据
        /// </summary>
        public bool IsSystemCalculate
        {
            // Only a stored flag; changing it triggers no recomputation of the criteria in this
            // class, which only stores and announces them.
            get { return m_IsSystemCalculate; }
            set { if (value != m_IsSystemCalculate) { m_IsSystemCalculate = value; OnPropertyChanged("IsSystemCalculate"); } }
        }

        /// <summary>
        /// 声速疑误数据
        /// </summary>
        private float m_VoiceSpeedSuspiciousData;

        /// <summary>
        /// The three suspicious-data values are single floats per area, stored and announced like
        /// the criteria, while the per-point abnormal flags live on each TestPoint.
        /// </summary>
        public float VoiceSpeedSuspiciousData
        {
            get { return m_VoiceSpeedSuspiciousData; }
            set { if (value != m_VoiceSpeedSuspiciousData) { m_VoiceSpeedSuspiciousData = value; OnPropertyChanged("VoiceSpeedSuspiciousData"); } }
        }
        /// <summary>
        /// 幅度疑误数据
        /// </summary>
        private float m_AmplitudeSuspiciousData;

        public float AmplitudeSuspiciousData
        {
            get { return m_AmplitudeSuspiciousData; }
            set { if (value != m_AmplitudeSuspiciousData) { m_AmplitudeSuspiciousData = value; OnPropertyChanged("AmplitudeSuspiciousData"); } }
        }
        /// <summary>
        /// 频率疑误数据
        /// </summary>
        private float m_BasicFrequencySuspiciousData;

        public float BasicFrequencySuspiciousData
        {
            get { return m_BasicFrequencySuspiciousData; }
            set { if (value != m_BasicFrequencySuspiciousData) { m_BasicFrequencySuspiciousData = value; OnPropertyChanged("BasicFrequencySuspiciousData"); } }
        }

        #endregion 判据

        /// <summary>
        /// 测试点
        /// </summary>
        private List<TestPoint> m_lstTestpointData = new List<TestPoint>();

        /// <summary>
        /// Getter only, so the list instance is fixed for the object's life while callers change
        /// its contents in place. Adding or removing points raises no PropertyChanged from this
        /// class.
        /// </summary>
        public List<TestPoint> lstTestpointData
        {
            get { return m_lstTestpointData; }
        }
        #endregion 属性

        private bool _IsCalLowFilter;
        /// <summary>
        /// 是否进行了弱反射信号滤除的操作
        /// </summary>
        public bool IsCalLowFilter
        {
            get { return _IsCalLowFilter; }
            // Unlike the other properties, this setter and the one for IsCalHighFilter raise no
            // PropertyChanged, so a listener will not see these flags change.
            set
            {
                if (_IsCalLowFilter != value)
                {
                    _IsCalLowFilter = value;
                    
                }
            }
        }

        private bool _IsCalHighFilter;
        /// <summary>
        /// 是否进行了强耦合信号滤除的操作
        /// </summary>
        public bool IsCalHighFilter
        {
            get { return _IsCalHighFilter; }
            set
            {
                if (_IsCalHighFilter != value)
                {
                    _IsCalHighFilter = value;
                   
                }
            }
        }


        /// <summary>
        /// 获取检测点总数
        /// </summary>
        /// <returns></returns>
        public int GetAllTestPointAmount()
        {
            int count = 0;
            // Counts only points marked usable: 10 points with 2 of them having IsUseful false
            // gives 8. The Count > 0 test only skips the loop, since an empty list already yields
            // 0.
            if (lstTestpointData.Count > 0)
            {
                foreach (TestPoint tp in lstTestpointData)
                {
                    if (tp.IsUseful)
                        count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// 获取单参数异常的检测点总数
        /// </summary>
        /// <returns></returns>
        public int GetOneParaAbnormalNum()
        {
            int count = 0;
            if (lstTestpointData.Count > 0)
            {
                foreach (TestPoint tp in lstTestpointData)
                {
                    // A point counts here when exactly one of its three abnormal flags is set.
                    // IsUseful is not checked, so unusable points are counted as well.
                    if (GetTrueNum(tp.IsVoiceSpeedAbnormal, tp.IsBasicFrequencyAbnormal, tp.IsVoiceAmplitudeAbnormal) == 1)
                        count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// 获取双参数异常的检测点总数
        /// </summary>
        /// <returns></returns>
        public int GetTwoParaAbnormalNum()
        {
            int count = 0;
            if (lstTestpointData.Count > 0)
            {
                foreach (TestPoint tp in lstTestpointData)
                {
                    // Exactly two flags set: speed and amplitude abnormal with frequency normal
                    // makes GetTrueNum return 2. The one-, two- and three-flag counts never
                    // overlap, and points with no flag set fall in none of them.
                    if (GetTrueNum(tp.IsVoiceSpeedAbnormal, tp.IsBasicFrequencyAbnormal, tp.IsVoiceAmplitudeAbnormal) == 2)
                        count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// 获取3参数异常的检测点总数
        /// </summary>
        /// <returns></returns>
        public int GetThreeParaAbnormalNum()
        {
            int count = 0;
            if (lstTestpointData.Count > 0)
            {
                foreach (TestPoint tp in lstTestpointData)
                {
                    // All three flags set; a point counted here also has IsDataAbnormal true,
                    // since that getter ORs the same three flags.
                    if (GetTrueNum(tp.IsVoiceSpeedAbnormal, tp.IsBasicFrequencyAbnormal, tp.IsVoiceAmplitudeAbnormal) == 3)
                        count += 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Only counts true values, so argument order does not matter and the result is 0 to 3;
        /// (true, false, true) returns 2.
        /// </summary>
        private int GetTrueNum(bool data1, bool data2, bool data3)
        {
            int count = 0;
            if (data1)
                count += 1;
            if (data2)
                count += 1;
            if (data3)
                count += 1;
            return count;
        }

        /// <summary>
        /// 获取人工设置异常的检测点总数
        /// </summary>
        /// <returns></returns>
        public int GetManualSettingAbnormalNum()
        {
            int count = 0;
            if (lstTestpointData.Count > 0)
            {
                foreach (TestPoint tp in lstTestpointData)
                {
                    // Counts the manual mark alone, independent of the three computed flags, so a
                    // point can be in this count and in one of the flag counts at once.
                    if (tp.IsMarkAbnormal)
                        count += 1;
                }
            }
            return count;
        }

    }
}
