/*
 * Holds one measurement point's waveform, the values picked from it, its grid position and its
 * abnormal flags. The scalar setters raise PropertyChanged when a value really changes. Clone
 * makes a full independent copy by a DataContractSerializer round trip in memory. SetValue and
 * GetBackUp write groups of fields from another point straight into this one, bypassing the
 * setters so no events fire. SetValue copies the two arrays by reference, so afterwards both
 * points share them.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.IO;
namespace CALVOZO
{
    /// <summary>
    /// With no DataContract attribute, DataContractSerializer in Clone serializes every field,
    /// private ones included, except the change event's subscribers. A new field is therefore
    /// part of the copy.
    /// </summary>
    [Serializable]
    public class TestPoint : INotifyPropertyChanged
    {
        /// <summary>
        /// Without this, the serializer would also try to write every subscriber object; a clone
        /// therefore starts with no listeners.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 属性

        private int m_ParaIndex;
        public int ParaIndex
        {
            get { return m_ParaIndex; }
            set { if (value != m_ParaIndex) { m_ParaIndex = value; OnPropertyChanged("ParaIndex"); } }
        }

        /// <summary>
        /// Raw waveform samples; the property wrapping it raises no event and stores the array it
        /// is given, not a copy.
        /// </summary>
        private short[] m_LShortWaveData;

        private AnaParamData[] m_AnaParamData;

        /// <summary>
        /// 检测点所在的行数，方便排序用
        /// </summary>
        private int m_CurrentRow;
        public int CurrentRow
        {
            get { return m_CurrentRow; }
            set { if (value != m_CurrentRow) { m_CurrentRow = value; OnPropertyChanged("CurrentRow"); } }
        }

        /// <summary>
        /// 检测点所在的列数，方便排序用
        /// </summary>
        private int m_CurrentColumn;
        public int CurrentColumn
        {
            get { return m_CurrentColumn; }
            set { if (value != m_CurrentColumn) { m_CurrentColumn = value; OnPropertyChanged("CurrentColumn"); } }
        }
        /// <summary>
        /// 测点标记
        /// </summary>
        private string m_TestPointNo;

        public string TestPointNo
        {
            get { return m_TestPointNo; }
            set { if (value != m_TestPointNo) { m_TestPointNo = value; OnPropertyChanged("TestPointNo"); } }
        }

        /// <summary>
        /// 金相距离
        /// </summary>
        private int? m_DistanceMeasurement;
        public int? DistanceMeasurement
        {
            get { return m_DistanceMeasurement; }
            // Nullable values compare with lifted !=: null against null counts as equal and raises
            // nothing, while null against a number counts as different and raises.
            set { if (value != m_DistanceMeasurement) { m_DistanceMeasurement = value; OnPropertyChanged("DistanceMeasurement"); } }
        }

        /// <summary>
        /// 时间TOFD1
        /// </summary>
        private float? m_FirstVoiceTime;
        public float? FirstVoiceTime
        {
            get { return m_FirstVoiceTime; }
            set { if (value != m_FirstVoiceTime) { m_FirstVoiceTime = value; OnPropertyChanged("FirstVoiceTime"); } }
        }
        /// <summary>
        /// 预分析声速
        /// </summary>
        private float? m_FirstVoiceSpeed;
        public float? FirstVoiceSpeed
        {
            get { return m_FirstVoiceSpeed; }
            set { if (value != m_FirstVoiceSpeed) { m_FirstVoiceSpeed = value; OnPropertyChanged("FirstVoiceSpeed"); } }
        }

        /// <summary>
        /// 预分析幅度
        /// </summary>
         private float? m_FirstVoiceAmplitude;
        public float? FirstVoiceAmplitude
        {
            get { return m_FirstVoiceAmplitude; }
            set { if (value != m_FirstVoiceAmplitude) { m_FirstVoiceAmplitude = value; OnPropertyChanged("FirstVoiceAmplitude"); } }
        }

        /// <summary>
        /// 预分析频率
        /// </summary>
        private float? m_BasicFrequency;
        public float? BasicFrequency
        {
            get { return m_BasicFrequency; }
            set { if (value != m_BasicFrequency) { m_BasicFrequency = value; OnPropertyChanged("BasicFrequency"); } }
        }

        private int m_Delay;
        public int Delay
        {
            get { return m_Delay; }
            set { if (value != m_Delay) { m_Delay = value; OnPropertyChanged("Delay"); } }
        }
        private int m_Gain;
        public int Gain
        {
            get { return m_Gain; }
            set { if (value != m_Gain) { m_Gain = value; OnPropertyChanged("Gain"); } }
        }

        /// <summary>
        /// Starts false for a new point, so TestArea's usable count includes a point only after
        /// this is set.
        /// </summary>
        private bool m_isUseful;
        public bool IsUseful
        {
            get { return m_isUseful; }
            set { if (value != m_isUseful) { m_isUseful = value; OnPropertyChanged("IsUseful"); } }
        }

        private bool m_isDataAbnormal;
        public bool IsDataAbnormal
        {
            // Derived on read: true when any of the speed, amplitude or frequency flags is set, so
            // only amplitude abnormal already gives true.
            get { return m_isVoiceSpeedAbnormal || m_isVoiceAmplitudeAbnormal || m_isBasicFrequencyAbnormal; }
            set { if (value != m_isDataAbnormal) { m_isDataAbnormal = value; OnPropertyChanged("IsDataAbnormal"); } }
        }

        private bool m_isVoiceSpeedAbnormal;
        public bool IsVoiceSpeedAbnormal
        {
            get { return m_isVoiceSpeedAbnormal; }
            set { if (value != m_isVoiceSpeedAbnormal) { m_isVoiceSpeedAbnormal = value; OnPropertyChanged("IsVoiceSpeedAbnormal"); } }
        }

        private bool m_isVoiceAmplitudeAbnormal;
        public bool IsVoiceAmplitudeAbnormal
        {
            get { return m_isVoiceAmplitudeAbnormal; }
            set { if (value != m_isVoiceAmplitudeAbnormal) { m_isVoiceAmplitudeAbnormal = value; OnPropertyChanged("IsVoiceAmplitudeAbnormal"); } }
        }

        /// <summary>
        /// Computed from IsVoiceAmplitudeAbnormal on each read, with no change event of its own, so
        /// a listener sees the colour change only by watching IsVoiceAmplitudeAbnormal.
        /// </summary>
        public string VoiceAmplitudeAbnormalColor
        {
            get
            {
                if (IsVoiceAmplitudeAbnormal)
                {
                    return "Blue";
                }
                else
                {
                    return "Black";
                }
            }
        }

        private bool m_isBasicFrequencyAbnormal;
        public bool IsBasicFrequencyAbnormal
        {
            get { return m_isBasicFrequencyAbnormal; }
            set { if (value != m_isBasicFrequencyAbnormal) { m_isBasicFrequencyAbnormal = value; OnPropertyChanged("IsBasicFrequencyAbnormal"); } }
        }

        private bool m_isMarkAbnormal;
        /// <summary>
        /// A manual mark, separate from the three computed flags and not part of IsDataAbnormal.
        /// </summary>
        public bool IsMarkAbnormal
        {
            get { return m_isMarkAbnormal; }
            set { if (value != m_isMarkAbnormal) { m_isMarkAbnormal = value; OnPropertyChanged("IsMarkAbnormal"); } }
        }

        public short[] LShortWaveData
        {
            get
            {
                return m_LShortWaveData;
            }
            set
            {
                m_LShortWaveData = value;
            }
        }

        /// <summary>
        /// Like LShortWaveData, exposed and replaced by reference with no change event, so editing
        /// the array in place goes unnoticed by listeners.
        /// </summary>
        public AnaParamData[] LAnaParamData
        {
            get
            {
                return m_AnaParamData;
            }
            set
            {
                m_AnaParamData = value;
            }
        }

        /// <summary>
        /// 时间TOFD1的下标
        /// </summary>
        private int m_FirstVoiceTimeIndex;
        /// <summary>
        /// A sample index stored next to the value it locates; nothing here keeps it in step with
        /// FirstVoiceTime or the waveform length.
        /// </summary>
        public int FirstVoiceTimeIndex
        {
            get { return m_FirstVoiceTimeIndex; }
            set { if (value != m_FirstVoiceTimeIndex) { m_FirstVoiceTimeIndex = value; OnPropertyChanged("FirstVoiceTimeIndex"); } }
        }

        /// <summary>
        /// 预分析幅度的下标
        /// </summary>
        private int m_FirstVoiceAmplitudeIndex;
        public int FirstVoiceAmplitudeIndex
        {
            get { return m_FirstVoiceAmplitudeIndex; }
            set { if (value != m_FirstVoiceAmplitudeIndex) { m_FirstVoiceAmplitudeIndex = value; OnPropertyChanged("FirstVoiceAmplitudeIndex"); } }
        }

        #endregion 属性

        /// <summary>
        /// 拷贝一个新的TestPoint对象(非浅拷贝，完全拷贝)
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy shares no array with the source, so changing its samples leaves this point
            // untouched.
            DataContractSerializer DCS = new DataContractSerializer(typeof(TestPoint));
            MemoryStream memStream = new MemoryStream();
            DCS.WriteObject(memStream, this);
            // Rewinds the stream; WriteObject leaves the position at the end, where ReadObject
            // would find nothing to read.
            memStream.Position = 0;
            // ReadObject returns object, so callers cast the result to TestPoint.
            return DCS.ReadObject(memStream);
        }

        /// <summary>
        /// 重设值
        /// </summary>
        /// <param name="ts"></param>
        public void SetValue(TestPoint ts)
        {
            // Fields are written directly, not through the setters, so no PropertyChanged fires.
            // The arrays are assigned by reference, so after this call both points hold the same
            // sample and parameter arrays, and editing one changes the other.
            this.m_LShortWaveData = ts.LShortWaveData;
            this.m_AnaParamData = ts.LAnaParamData;
            // ParaIndex, CurrentRow, CurrentColumn and TestPointNo are not copied, so the point
            // keeps its place while taking the other's data.
            this.m_DistanceMeasurement = ts.DistanceMeasurement;
            this.m_FirstVoiceTime = ts.FirstVoiceTime;
            this.m_FirstVoiceSpeed = ts.FirstVoiceSpeed;
            this.m_FirstVoiceAmplitude = ts.FirstVoiceAmplitude;
            this.m_BasicFrequency = ts.BasicFrequency;
            this.m_Delay = ts.Delay;
            this.m_Gain = ts.Gain;
            this.m_isUseful = ts.IsUseful;
            this.m_isDataAbnormal = ts.IsDataAbnormal;
            this.m_isVoiceSpeedAbnormal = ts.IsVoiceSpeedAbnormal;
            this.m_isVoiceAmplitudeAbnormal = ts.IsVoiceAmplitudeAbnormal;
            this.m_isBasicFrequencyAbnormal = ts.IsBasicFrequencyAbnormal;
            this.m_isMarkAbnormal = ts.IsMarkAbnormal;
            this.m_FirstVoiceTimeIndex = ts.FirstVoiceTimeIndex;
            this.m_FirstVoiceAmplitudeIndex = ts.FirstVoiceAmplitudeIndex;
        }

        /// <summary>
        /// Restores only position, usability, manual mark and the five measured values, all without
        /// events. The waveform, computed abnormal flags, delay, gain and indices keep their
        /// current values.
        /// </summary>
        public void GetBackUp(TestPoint ts)
        {
            this.m_CurrentRow = ts.CurrentRow;
            this.m_CurrentColumn = ts.CurrentColumn;
            this.m_isUseful = ts.IsUseful;
            this.m_isMarkAbnormal = ts.IsMarkAbnormal;
            this.m_DistanceMeasurement = ts.DistanceMeasurement;
            this.m_FirstVoiceTime = ts.FirstVoiceTime;
            this.m_FirstVoiceSpeed = ts.FirstVoiceSpeed;
            this.m_FirstVoiceAmplitude = ts.FirstVoiceAmplitude;
            this.m_BasicFrequency = ts.BasicFrequency;
        }
    }
}
