/*
 * Holds the project header of a test record as ten change-notifying properties, so a bound view
 * refreshes when any of them gets a new value. SetValue fills them from an opened file in two
 * steps. First, GetProjectMessage copies the project name and save date from the file header.
 * Then, only for the ACHX open type, UpdateProjectMessage overwrites fields with the analysis
 * result. Both steps leave a field untouched when their source value is empty, so values from an
 * earlier load survive unless Clear is called first.
 */
using System;
using System.ComponentModel;

namespace CALVOZO
{
    /// <summary>
    /// 工程信息参数
    /// </summary>
    public class ProjectMessagePara:INotifyPropertyChanged
    {
        /// <summary>
        /// The text fields start as empty strings, not null. A reader of a fresh instance therefore
        /// never sees null, and Clear restores exactly this starting state.
        /// </summary>
        private string m_ProjectName = "";
        /// <summary>
        /// 工程名称
        /// </summary>
        public string ProjectName
        {
            get { return m_ProjectName; }
            set
            {
                // This equality guard means assigning the current value raises no event, so a
                // binding that writes back an unchanged value does not trigger another
                // notification. Every setter in this class uses the same pattern.
                if (value != m_ProjectName)
                {
                    m_ProjectName = value;
                    OnPropertyChanged("ProjectName");
                }
            }
        }
        /// <summary>
        /// 检测单位
        /// </summary>
        private string m_TestingUnit = "";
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
        /// <summary>
        /// 测试人员
        /// </summary>
        private string m_TestMember = "";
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
        /// <summary>
        /// 委托单位
        /// </summary>
        private string m_EntrustingParty = "";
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
        /// <summary>
        /// 监督单位
        /// </summary>
        private string m_SupervisingUnit = "";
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
        /// <summary>
        /// 设计单位
        /// </summary>
        private string m_DesignOrganization = "";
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
        /// <summary>
        /// 仪器型号
        /// </summary>
        private int m_InstrumentModel = 0;
        /// <summary>
        /// The instrument model is stored as an integer code, and GetInstrumentModel turns it into
        /// display text. Zero is both the default and the only code that has text.
        /// </summary>
        public int InstrumentModel
        {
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
        /// <summary>
        /// 根据InstrumentModel标识的仪器型号获取实际型号字符串
        /// </summary>
        /// <returns></returns>
        public string GetInstrumentModel()
        {
            // Only code 0 is mapped. Any other value, including negatives, falls through the
            // switch and returns the empty string.
            string sInstrumentModel = "";
            switch (m_InstrumentModel)
            {
                case 0:
                    sInstrumentModel = "IXREMEX-SY7";
                    break;
            }
            return sInstrumentModel;
            
        }
        /// <summary>
        /// 结构类型
        /// </summary>
        private string m_StructureType = "";
        public string StructureType
        {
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
        /// <summary>
        /// 灌注日期
        /// </summary>
        private string m_FillingDate = "";
        public string FillingDate
        {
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
        /// <summary>
        /// 测试日期
        /// </summary>
        private string m_TestDate = "";
        public string TestDate
        {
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

        /// <summary>
        /// OnPropertyChanged raises this event with the property name passed as a string literal.
        /// If a property is renamed, its string must be changed too, or bound views stop updating
        /// for it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null and nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // Resetting goes through the properties rather than the fields. As a result, every
            // value that was not already empty or zero raises its own change notification.
            ProjectName = "";
            TestingUnit = "";
            TestMember = "";
            EntrustingParty = "";
            SupervisingUnit = "";
            DesignOrganization = "";
            InstrumentModel = 0;
            StructureType = "";
            FillingDate = "";
            TestDate = "";
        }

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="cAppFile"></param>
        public void SetValue(CAppFileController cAppFile)
        {
            // The file header is read first so that, for ACHX files, the analysis result can
            // override it. Reversing the two calls would let the header's project name and dates
            // win over the result.
            GetProjectMessage(cAppFile.CCHXFile);
            //如果是打开的是.ach文件，需刷新数据
            if (cAppFile.CHXOpenFileType == OpenFileType.ACHX)
            {
                //通过解析cHX文件后，重新刷新数据并绑定数据      
                UpdateProjectMessage(cAppFile.CCHXAnalyseResult);
            }
        }

        /// <summary>
        /// 读取工程相关信息
        /// </summary>
        /// <param name="cCHXFile"></param>
        private void GetProjectMessage(CHXFile cCHXFile)
        {
            // An empty name in the file leaves the current ProjectName as it was.
            if (!string.IsNullOrEmpty(cCHXFile.StrProjectName))
            {
                ProjectName = cCHXFile.StrProjectName;
            }
            // An empty save date leaves both TestDate and FillingDate untouched. A non-empty one
            // is stored as the test date word for word, even when it cannot be parsed below.
            if(!string.IsNullOrEmpty(cCHXFile.StrFileSaveDate))
            {
                TestDate = cCHXFile.StrFileSaveDate;
                // The save date, written as "yyyy-MM-dd HH:mm:ss", is read and the filling date
                // written the same way in any culture. A save date that cannot be read gives no
                // filling date.
                DateTime dateTime;
                if (DateTime.TryParse(cCHXFile.StrFileSaveDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateTime))
                {
                    // The filling date is set to exactly 30 days before the save date, keeping the
                    // time of day. AddDays rolls back across month and year ends as needed.
                    dateTime = dateTime.AddDays(-30.0);
                    FillingDate = dateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                    FillingDate = "";
            }
        }

        /// <summary>
        /// 更新工程相关信息
        /// </summary>
        /// <param name="analyseResult"></param>
        public void UpdateProjectMessage(AnalyseResult analyseResult)
        {
            //工程信息
            if (!string.IsNullOrEmpty(analyseResult.ProjectName))
            {
                // Each text field is overwritten only by a non-empty value. A result with blank
                // fields therefore keeps what the file header or an earlier call supplied.
                ProjectName = analyseResult.ProjectName;
            }
            if (!string.IsNullOrEmpty(analyseResult.TestingUnit))
            {
                TestingUnit = analyseResult.TestingUnit;
            }
            if (!string.IsNullOrEmpty(analyseResult.TestMember))
            {
                TestMember = analyseResult.TestMember;
            }
            if (!string.IsNullOrEmpty(analyseResult.EntrustingParty))
            {
                EntrustingParty = analyseResult.EntrustingParty;
            }
            if (!string.IsNullOrEmpty(analyseResult.SupervisingUnit))
            {
                SupervisingUnit = analyseResult.SupervisingUnit;
            }
            if (!string.IsNullOrEmpty(analyseResult.DesignOrganization))
            {
                DesignOrganization = analyseResult.DesignOrganization;
            }
            // Zero passes this test, so a result carrying 0 resets the model to the default code.
            // Only negative values keep the current one.
            if (analyseResult.InstrumentModel >= 0)
            {
                InstrumentModel = analyseResult.InstrumentModel;
            }
            if (!string.IsNullOrEmpty(analyseResult.StructureType))
            {
                StructureType = analyseResult.StructureType;
            }
            if (!string.IsNullOrEmpty(analyseResult.FillingDate))
            {
                // These values replace the FillingDate and TestDate derived from the file header
                // in GetProjectMessage, and they are stored as given without any parsing.
                FillingDate = analyseResult.FillingDate;
            }
            if (!string.IsNullOrEmpty(analyseResult.TestDate))
            {
                TestDate = analyseResult.TestDate;
            }
        }

    }
}
