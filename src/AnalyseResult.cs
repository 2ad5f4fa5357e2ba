/*
 * Holds one fixed-size binary record of analysis settings and project labels, and moves it between
 * a byte buffer and the object. GetValue fills the fields from a wave-parameter object and a
 * project-message object for one selected part. WriteFile lays the fields out in a fixed order,
 * ReadFile reads them back in that same order, and GetByteLength reports the record's total of 456
 * bytes. Both ReadFile and WriteFile leave the shared offset just past the record, so the caller
 * can carry on with whatever follows. Only the property setters raise PropertyChanged; the bulk
 * loaders write the backing fields directly and raise nothing.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace CALVOZO
{
    /// <summary>
    /// 数据分析参数
    /// </summary>  
    public class AnalyseResult : INotifyPropertyChanged
    {
        #region 零声时校正时间
        /// <summary>
        /// 零声时校正时间
        /// </summary>
        private int m_ZeroVoiceTime;
        /// <summary>
        /// 零声时校正时间
        /// </summary>
        public int ZeroVoiceTime
        {
            get { return m_ZeroVoiceTime; }
            set
            {
                // PropertyChanged is raised only when the value differs, so assigning the current
                // value again notifies no one; every property here follows this pattern.
                if (m_ZeroVoiceTime != value)
                {
                    m_ZeroVoiceTime = value;
                    OnPropertyChanged("ZeroVoiceTime");
                }
            }
        }
        #endregion

        #region 测距校正值
        /// <summary>
        /// 测距校正值
        /// </summary>
        private int m_I32RangeCorrection;
        /// <summary>
        /// 测距校正值
        /// </summary>
        public int I32RangeCorrection
        {
            // This value takes the second 4-byte slot of the record, at bytes 4 to 7.
            get { return m_I32RangeCorrection; }
            set
            {
                if (m_I32RangeCorrection != value)
                {
                    m_I32RangeCorrection = value;
                    OnPropertyChanged("I32RangeCorrection");
                }
            }
        }
        #endregion

        #region 校正低通滤波
        /// <summary>
        /// 校正低通滤波
        /// </summary>
        private short m_IsCalLowFilter;
        /// <summary>
        /// 校正低通滤波
        /// </summary>
        public short IsCalLowFilter
        {
            // Stored as a short flag that occupies 2 bytes at byte 8; GetValue writes 1 when the
            // source filter is switched on and 0 otherwise.
            get { return m_IsCalLowFilter; }
            set
            {
                if (m_IsCalLowFilter != value)
                {
                    m_IsCalLowFilter = value;
                    OnPropertyChanged("IsCalLowFilter");
                }
            }
        }
        #endregion

        #region 校正高通滤波
        /// <summary>
        /// 校正高通滤波
        /// </summary>
        private short m_IsCalHighFilter;
        /// <summary>
        /// 校正高通滤波
        /// </summary>
        public short IsCalHighFilter
        {
            // This is the companion 2-byte flag at byte 10, filled by the same true-to-1 and
            // false-to-0 mapping.
            get { return m_IsCalHighFilter; }
            set
            {
                if (m_IsCalHighFilter != value)
                {
                    m_IsCalHighFilter = value;
                    OnPropertyChanged("IsCalHighFilter");
                }
            }
        }
        #endregion

        #region 低通滤波高频截止
        /// <summary>
        /// 低通滤波高频截止
        /// </summary>
        private int m_i32LowpassFiltering;
        /// <summary>
        /// 低通滤波高频截止
        /// </summary>
        public int I32LowpassFiltering
        {
            // This is a 4-byte integer at byte 12; GetValue fills it by casting the source
            // LowPassFilter to int.
            get { return m_i32LowpassFiltering; }
            set
            {
                if (m_i32LowpassFiltering != value)
                {
                    m_i32LowpassFiltering = value;
                    OnPropertyChanged("I32LowpassFiltering");
                }
            }
        }
        #endregion

        #region 高通滤波低频截止
        /// <summary>
        /// 高通滤波低频截止
        /// </summary>
        private int m_i32HighpassFiltering;
        /// <summary>
        /// 高通滤波低频截止
        /// </summary>
        public int I32HighpassFiltering
        {
            // This is a 4-byte integer at byte 16, the last of the 20 bytes of numeric settings
            // that open the record.
            get { return m_i32HighpassFiltering; }
            set
            {
                if (m_i32HighpassFiltering != value)
                {
                    m_i32HighpassFiltering = value;
                    OnPropertyChanged("I32HighpassFiltering");
                }
            }
        }
        #endregion

        #region 设计强度
        /// <summary>
        /// 设计强度
        /// </summary>
        private string m_DesignStrength;
        /// <summary>
        /// 设计强度
        /// </summary>
        public string DesignStrength
        {
            // Stored in a 4-byte text slot at byte 20, so a longer value is limited to the 4-byte
            // width that WriteFile passes, and ReadFile trims NUL padding from what it reads.
            get { return m_DesignStrength; }
            set
            {
                // For strings, != compares content, so an equal string held in a different
                // instance does not raise a notification.
                if (m_DesignStrength != value)
                {
                    m_DesignStrength = value;
                    OnPropertyChanged("DesignStrength");
                }
            }
        }
        #endregion

        #region 工程标段
        /// <summary>
        /// 工程标段
        /// </summary>
        private string m_ProjectName;
        /// <summary>
        /// 工程标段
        /// </summary>
        public string ProjectName
        {
            // This is the first of six text fields that take 50 bytes each, covering bytes 24 to
            // 323 of the record.
            get { return m_ProjectName; }
            set
            {
                if (value != m_ProjectName)
                {
                    m_ProjectName = value;
                    OnPropertyChanged("ProjectName");
                }
            }
        }
        #endregion

        #region 检测单位
        /// <summary>
        /// 检测单位
        /// </summary>
        private string m_TestingUnit;
        /// <summary>
        /// 检测单位
        /// </summary>
        public string TestingUnit
        {
            get { return m_TestingUnit; }
            set
            {
                if (value != m_TestingUnit)
                {
                    m_TestingUnit = value;
                    OnPropertyChanged("TestingUnit");
                }
            }
        }
        #endregion

        #region 检测人员
        /// <summary>
        /// 检测人员
        /// </summary>
        private string m_TestMember;
        /// <summary>
        /// 检测人员
        /// </summary>
        public string TestMember
        {
            get { return m_TestMember; }
            set
            {
                if (value != m_TestMember)
                {
                    m_TestMember = value;
                    OnPropertyChanged("TestMember");
                }
            }
        }
        #endregion

        #region 委托方
        /// <summary>
        /// 委托方
        /// </summary>
        private string m_EntrustingParty;
        /// <summary>
        /// 委托方
        /// </summary>
        public string EntrustingParty
        {
            get { return m_EntrustingParty; }
            set
            {
                if (value != m_EntrustingParty)
                {
                    m_EntrustingParty = value;
                    OnPropertyChanged("EntrustingParty");
                }
            }
        }
        #endregion

        #region 监管单位
        /// <summary>
        /// 监管单位
        /// </summary>
        private string m_SupervisingUnit;
        /// <summary>
        /// 监管单位
        /// </summary>
        public string SupervisingUnit
        {
            get { return m_SupervisingUnit; }
            set
            {
                if (value != m_SupervisingUnit)
                {
                    m_SupervisingUnit = value;
                    OnPropertyChanged("SupervisingUnit");
                }
            }
        }
        #endregion

        #region 设计单位
        /// <summary>
        /// 设计单位
        /// </summary>
        private string m_DesignOrganization;
        /// <summary>
        /// 设计单位
        /// </summary>
        public string DesignOrganization
        {
            get { return m_DesignOrganization; }
            set
            {
                if (value != m_DesignOrganization)
                {
                    m_DesignOrganization = value;
                    OnPropertyChanged("DesignOrganization");
                }
            }
        }
        #endregion

        #region 仪器型号
        /// <summary>
        /// 仪器型号
        /// </summary>
        private int m_InstrumentModel;
        /// <summary>
        /// 仪器型号
        /// </summary>
        public int InstrumentModel
        {
            // This stays an int in the record, a 4-byte slot at byte 324 between the two runs of
            // text fields.
            get { return m_InstrumentModel; }
            set
            {
                if (value != m_InstrumentModel)
                {
                    m_InstrumentModel = value;
                    OnPropertyChanged("InstrumentModel");
                }
            }
        }
        #endregion

        #region 结构类型
        /// <summary>
        /// 结构类型
        /// </summary>
        private string m_StructureType;
        /// <summary>
        /// 结构类型
        /// </summary>
        public string StructureType
        {
            // This is a 20-byte text slot at bytes 328 to 347.
            get { return m_StructureType; }
            set
            {
                if (value != m_StructureType)
                {
                    m_StructureType = value;
                    OnPropertyChanged("StructureType");
                }
            }
        }
        #endregion

        #region 成孔日期
        /// <summary>
        /// 成孔日期
        /// </summary>
        private string m_FillingDate;
        /// <summary>
        /// 成孔日期
        /// </summary>
        public string FillingDate
        {
            // This is a 30-byte text slot at bytes 348 to 377, kept as text rather than as a
            // parsed date.
            get { return m_FillingDate; }
            set
            {
                if (value != m_FillingDate)
                {
                    m_FillingDate = value;
                    OnPropertyChanged("FillingDate");
                }
            }
        }
        #endregion

        #region 检测日期
        /// <summary>
        /// 检测日期
        /// </summary>
        private string m_TestDate;
        /// <summary>
        /// 检测日期
        /// </summary>
        public string TestDate
        {
            // This is the last data field, a 30-byte text slot at bytes 378 to 407; 48 reserved
            // bytes follow it.
            get { return m_TestDate; }
            set
            {
                if (value != m_TestDate)
                {
                    m_TestDate = value;
                    OnPropertyChanged("TestDate");
                }
            }
        }
        #endregion

        #region 通用方法
        /// <summary>
        /// 从文件中读取数据
        /// </summary>
        /// <param name="buffer">二进制流</param>
        /// <param name="offset">偏移量</param>
        /// <returns>返回结果【成功/失败】</returns>
        public bool ReadFile(byte[] buffer, ref int offset)
        {
            // Fields are read in exactly the order and widths WriteFile writes them. The offset is
            // passed by ref to each helper, so each read can start where the previous one ended.
            // Changing the order or a width in one method without the other misaligns every later
            // field.
            m_ZeroVoiceTime = BitConverterHelper.GetInt32(buffer, ref offset);
            m_I32RangeCorrection = BitConverterHelper.GetInt32(buffer, ref offset);
            // The two filter flags are 2-byte shorts, unlike the 4-byte integers around them.
            m_IsCalLowFilter = BitConverterHelper.GetShort(buffer, ref offset);
            m_IsCalHighFilter = BitConverterHelper.GetShort(buffer, ref offset);
            m_i32LowpassFiltering = BitConverterHelper.GetInt32(buffer, ref offset);
            m_i32HighpassFiltering = BitConverterHelper.GetInt32(buffer, ref offset);

            // Text fields are fixed-width, and Trim('\0') strips NUL padding from both ends. A
            // name shorter than its 50-byte slot therefore comes back without the padding.
            m_DesignStrength = BitConverterHelper.GetString(buffer, ref offset, 4).Trim('\0');
            m_ProjectName = BitConverterHelper.GetString(buffer, ref offset, 50).Trim('\0');
            m_TestingUnit = BitConverterHelper.GetString(buffer, ref offset, 50).Trim('\0');
            m_TestMember = BitConverterHelper.GetString(buffer, ref offset, 50).Trim('\0');
            m_EntrustingParty = BitConverterHelper.GetString(buffer, ref offset, 50).Trim('\0');
            m_SupervisingUnit = BitConverterHelper.GetString(buffer, ref offset, 50).Trim('\0');
            m_DesignOrganization = BitConverterHelper.GetString(buffer, ref offset, 50).Trim('\0');
            // The instrument model sits between the text blocks as an integer at byte 324 of the
            // record (20 numeric bytes + 4 + 6 × 50).
            m_InstrumentModel = BitConverterHelper.GetInt32(buffer, ref offset);
            m_StructureType = BitConverterHelper.GetString(buffer, ref offset, 20).Trim('\0');
            m_FillingDate = BitConverterHelper.GetString(buffer, ref offset, 30).Trim('\0');
            m_TestDate = BitConverterHelper.GetString(buffer, ref offset, 30).Trim('\0');
            // The 48 reserved bytes are skipped without being read, so the offset ends 456 bytes
            // past where the record started.
            offset = offset + 48;
            // Returns true on every path that reaches this point; the return value says nothing
            // about the bytes read.
            return true;
        }

        /// <summary>
        /// 向文件中写入数据
        /// </summary>
        /// <param name="buffer">二进制流</param>
        /// <param name="offset">偏移量</param>
        /// <returns>返回结果【成功/失败】</returns>
        public bool WriteFile(ref byte[] buffer, ref int offset)
        {
            //零声时校正时间
            BitConverterHelper.WriteBytes(m_ZeroVoiceTime, buffer, offset);
            // WriteBytes takes the offset by value, so each call is followed by an explicit
            // advance equal to that field's width. Any mismatch here shifts every later field
            // relative to ReadFile.
            offset = offset + 4;

            //测距校正值
            BitConverterHelper.WriteBytes(m_I32RangeCorrection, buffer, offset);
            offset = offset + 4;

            //校正低通滤波
            BitConverterHelper.WriteBytes(m_IsCalLowFilter, buffer, offset);
            // The filter flags are shorts, hence the 2-byte step.
            offset = offset + 2;

            //校正高通滤波
            BitConverterHelper.WriteBytes(m_IsCalHighFilter, buffer, offset);
            offset = offset + 2;

            //低通滤波高
            BitConverterHelper.WriteBytes(m_i32LowpassFiltering, buffer, offset);
            offset = offset + 4;

            //高通滤波低
            BitConverterHelper.WriteBytes(m_i32HighpassFiltering, buffer, offset);
            offset = offset + 4;

            //设计强度	
            BitConverterHelper.WriteBytes(m_DesignStrength, buffer, offset, 4);
            // Each text field is written with its slot width (4 here, 50 for the six that follow).
            // The offset then moves by that full width, whatever the string's length.
            offset = offset + 4;

            //工程标段名称
            BitConverterHelper.WriteBytes(m_ProjectName, buffer, offset, 50);
            offset = offset + 50;

            //检测单位	
            BitConverterHelper.WriteBytes(m_TestingUnit, buffer, offset, 50);
            offset = offset + 50;

            //检测人员
            BitConverterHelper.WriteBytes(m_TestMember, buffer, offset, 50);
            offset = offset + 50;

            //委托方
            BitConverterHelper.WriteBytes(m_EntrustingParty, buffer, offset, 50);
            offset = offset + 50;

            //监管单位
            BitConverterHelper.WriteBytes(m_SupervisingUnit, buffer, offset, 50);
            offset = offset + 50;

            //设计单位
            BitConverterHelper.WriteBytes(m_DesignOrganization, buffer, offset, 50);
            offset = offset + 50;

            //仪器型号	
            BitConverterHelper.WriteBytes(m_InstrumentModel, buffer, offset);
            // The instrument model is advanced as a 4-byte integer, matching the GetInt32 read in
            // ReadFile.
            offset = offset + 4;

            //结构类型
            BitConverterHelper.WriteBytes(m_StructureType, buffer, offset, 20);
            offset = offset + 20;

            //成孔日期
            BitConverterHelper.WriteBytes(m_FillingDate, buffer, offset, 30);
            offset = offset + 30;

            //检测日期
            BitConverterHelper.WriteBytes(m_TestDate, buffer, offset, 30);
            offset = offset + 30;

            // The 48 trailing bytes are skipped, not written, so they keep whatever the buffer
            // already held there; the offset ends 456 bytes past its start.
            offset = offset + 48;
            // Returns true once every field has been placed.
            return true;
        }

        /// <summary>
        /// 获得要存储到文件中的字节长度
        /// </summary>
        /// <param name="cHXWaveParaMsg">波形数据</param>
        /// <returns>返回字节长度</returns>
        public int GetByteLength(CHXWavePara cHXWaveParaMsg)
        {
            // Returns a fixed 456. That is 20 bytes of numeric settings, 4 for design strength,
            // 300 for six 50-byte text fields, 4 for the instrument model, 80 for structure type
            // and the two dates, and 48 reserved. It must equal the total advance made by ReadFile
            // and WriteFile when a buffer is sized from it.
            return 0
                  + 4// 零声时校正时间
                  + 4// 测距校正值
                  + 2// 校正低通滤波
                  + 2// 校正高通滤波
                  + 4// 低通滤波高频截止
                  + 4// 高通滤波低频截止
                  + 4// 设计强度
                  + 50// 工程标段
                  + 50// 检测单位
                  + 50// 检测人员
                  + 50// 委托方
                  + 50// 监管单位
                  + 50// 设计单位
                  + 4// 仪器型号
                  + 20// 结构类型
                  + 30// 成孔日期
                  + 30// 检测日期
                  + 48;//保留字节
        }

        /// <summary>
        /// 获得数据
        /// </summary>
        /// <param name="cHXWaveParaMsg">波形数据</param>
        /// <param name="cProjectMessagePara">工程标段信息</param>
        /// <param name="iSelectPart">构件索引</param>
        public void GetValue(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara, int iSelectPart = 0)
        {
            ClearValue();

            // LstComponentPart and LstCHXAppFileMode are both indexed with the same iSelectPart,
            // so each must hold an entry at that index; the default of 0 takes the first.
            m_ZeroVoiceTime = cHXWaveParaMsg.LstComponentPart[iSelectPart].FVoiceTimeCorrection;
            m_I32RangeCorrection = cHXWaveParaMsg.LstComponentPart[iSelectPart].I32StationSpacingCorrection;
            // Bools become shorts here: true gives 1 and false gives 0, matching the 2-byte flag
            // slots.
            m_IsCalLowFilter = cHXWaveParaMsg.LstComponentPart[iSelectPart].CTestArea.IsCalLowFilter == true ? (short)1 : (short)0;
            m_IsCalHighFilter = cHXWaveParaMsg.LstComponentPart[iSelectPart].CTestArea.IsCalHighFilter == true ? (short)1 : (short)0;
            // The filter cut-offs are cast to int so they fit the 4-byte record fields.
            m_i32LowpassFiltering = (int)cHXWaveParaMsg.LstComponentPart[iSelectPart].CTestArea.LowPassFilter;
            m_i32HighpassFiltering = (int)cHXWaveParaMsg.LstComponentPart[iSelectPart].CTestArea.HighPassFilter;

            // Design strength comes from the file-mode list, not from the component part.
            m_DesignStrength = cHXWaveParaMsg.LstCHXAppFileMode[iSelectPart].DesignStrength;
            // The remaining labels come from the project message object and do not depend on
            // iSelectPart. Because they are assigned to backing fields, no PropertyChanged fires,
            // and bound listeners are not told of the new values.
            m_ProjectName = cProjectMessagePara.ProjectName;
            m_TestingUnit = cProjectMessagePara.TestingUnit;
            m_TestMember = cProjectMessagePara.TestMember;
            m_EntrustingParty = cProjectMessagePara.EntrustingParty;
            m_SupervisingUnit = cProjectMessagePara.SupervisingUnit;
            m_DesignOrganization = cProjectMessagePara.DesignOrganization;
            m_InstrumentModel = cProjectMessagePara.InstrumentModel;
            m_StructureType = cProjectMessagePara.StructureType;
            m_FillingDate = cProjectMessagePara.FillingDate;
            m_TestDate = cProjectMessagePara.TestDate;
        }

        /// <summary>
        /// 清除值
        /// </summary>
        public void ClearValue()
        {

        }
        #endregion

        #region 事件

        /// <summary>
        /// Only the property setters raise this event; ReadFile and GetValue bypass them.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            //实现propertyChanged
            //判断PropertyChanged是否为空，如果不为NULL，那么执行事件
            PropertyChangedEventHandler handler = PropertyChanged;
            // The handler is copied to a local before the null check. A subscriber removed between
            // the check and the call then cannot leave the call on a null delegate.
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
