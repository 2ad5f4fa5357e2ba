/*
 * Holds a set of labelled text values, each paired with a bool flag, and raises PropertyChanged
 * when either member is changed through its setter. Every text value starts as an empty string and
 * every flag starts as true. SetValue fills all the text values at once from a project-message
 * object, a component part and a file-mode object. It writes the backing fields directly, so it
 * raises no change events and leaves the flags as they were.
 */
namespace CALVOZO
{
    public class CustomTableHeaders : System.ComponentModel.INotifyPropertyChanged
    {
        #region 工程标段名称
        /// <summary>
        /// 工程标段名称
        /// </summary>
        private string m_ProjectName = "";

        /// <summary>
        /// 工程标段名称
        /// </summary>
        public string ProjectName
        {
            get { return m_ProjectName; }
            set
            {
                // Notifies only when the text differs. Because the field starts as "", setting ""
                // on a new instance raises nothing.
                if (value != m_ProjectName)
                {
                    m_ProjectName = value;
                    OnPropertyChanged("ProjectName");
                }
            }
        }

        /// <summary>
        /// 工程标段名称
        /// </summary>
        private bool m_BIsProjectNameChange = true;

        /// <summary>
        /// 工程标段名称
        /// </summary>
        public bool BIsProjectNameChange
        {
            // Each text value here has a companion flag like this one, initialised to true.
            // SetValue never touches the flags, so they change only through their own setters.
            get { return m_BIsProjectNameChange; }
            set
            {
                // As with the text values, a flag raises PropertyChanged only when it actually
                // flips.
                if (value != m_BIsProjectNameChange)
                {
                    m_BIsProjectNameChange = value;
                    OnPropertyChanged("BIsProjectNameChange");
                }
            }
        }
        #endregion

        #region 构件名称
        /// <summary>
        /// 构件名称
        /// </summary>
        private string m_ComponentName = "";

        /// <summary>
        /// 构件名称
        /// </summary>
        public string ComponentName
        {
            // SetValue fills this from the component part's ComponentPartName.
            get { return m_ComponentName; }
            set
            {
                if (value != m_ComponentName)
                {
                    m_ComponentName = value;
                    OnPropertyChanged("ComponentName");
                }
            }
        }

        /// <summary>
        /// 构件名称
        /// </summary>
        private bool m_BIsComponentNameChange = true;

        /// <summary>
        /// 构件名称
        /// </summary>
        public bool BIsComponentNameChange
        {
            get { return m_BIsComponentNameChange; }
            set
            {
                if (value != m_BIsComponentNameChange)
                {
                    m_BIsComponentNameChange = value;
                    OnPropertyChanged("BIsComponentNameChange");
                }
            }
        }
        #endregion

        #region 检测项目
        /// <summary>
        /// 检测项目
        /// </summary>
        private string m_TestItem = "";

        /// <summary>
        /// 检测项目
        /// </summary>
        public string TestItem
        {
            // SetValue fills this from the file mode's TestItemName.
            get { return m_TestItem; }
            set
            {
                if (value != m_TestItem)
                {
                    m_TestItem = value;
                    OnPropertyChanged("TestItem");
                }
            }
        }

        /// <summary>
        /// 检测项目
        /// </summary>
        private bool m_BIsTestItemChange = true;

        /// <summary>
        /// 检测项目
        /// </summary>
        public bool BIsTestItemChange
        {
            get { return m_BIsTestItemChange; }
            set
            {
                if (value != m_BIsTestItemChange)
                {
                    m_BIsTestItemChange = value;
                    OnPropertyChanged("BIsTestItemChange");
                }
            }
        }
        #endregion

        #region 检测点总数
        /// <summary>
        /// 检测点总数
        /// </summary>
        private string m_TotalPointNum = "";

        /// <summary>
        /// 检测点总数
        /// </summary>
        public string TotalPointNum
        {
            // Held as text: SetValue stores TestPointAmount through ToString, so a count of 12
            // becomes "12".
            get { return m_TotalPointNum; }
            set
            {
                if (value != m_TotalPointNum)
                {
                    m_TotalPointNum = value;
                    OnPropertyChanged("TotalPointNum");
                }
            }
        }

        /// <summary>
        /// 检测点总数
        /// </summary>
        private bool m_BIsTotalPointNumChange = true;

        /// <summary>
        /// 检测点总数
        /// </summary>
        public bool BIsTotalPointNumChange
        {
            // Like the other flags, this one starts true and is independent of whether its text
            // value has been filled.
            get { return m_BIsTotalPointNumChange; }
            set
            {
                if (value != m_BIsTotalPointNumChange)
                {
                    m_BIsTotalPointNumChange = value;
                    OnPropertyChanged("BIsTotalPointNumChange");
                }
            }
        }
        #endregion

        #region 设计强度
        /// <summary>
        /// 设计强度
        /// </summary>
        private string m_DesignStrength = "";

        /// <summary>
        /// 设计强度
        /// </summary>
        public string DesignStrength
        {
            // Comes from the file mode object, not from the project message object.
            get { return m_DesignStrength; }
            set
            {
                if (value != m_DesignStrength)
                {
                    m_DesignStrength = value;
                    OnPropertyChanged("DesignStrength");
                }
            }
        }

        /// <summary>
        /// 设计强度
        /// </summary>
        private bool m_BIsDesignStrengthChange = true;

        /// <summary>
        /// 设计强度
        /// </summary>
        public bool BIsDesignStrengthChange
        {
            get { return m_BIsDesignStrengthChange; }
            set
            {
                if (value != m_BIsDesignStrengthChange)
                {
                    m_BIsDesignStrengthChange = value;
                    OnPropertyChanged("BIsDesignStrengthChange");
                }
            }
        }
        #endregion

        #region 检测日期
        /// <summary>
        /// 检测日期
        /// </summary>
        private string m_TestDate = "";

        /// <summary>
        /// 检测日期
        /// </summary>
        public string TestDate
        {
            // SetValue takes the test date from the file mode's FileRetentionTime, as text with no
            // parsing or formatting.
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
        /// 检测日期
        /// </summary>
        private bool m_BIsTestDateChange = true;

        /// <summary>
        /// 检测日期
        /// </summary>
        public bool BIsTestDateChange
        {
            get { return m_BIsTestDateChange; }
            set
            {
                if (value != m_BIsTestDateChange)
                {
                    m_BIsTestDateChange = value;
                    OnPropertyChanged("BIsTestDateChange");
                }
            }
        }
        #endregion

        #region 成孔日期
        /// <summary>
        /// 成孔日期
        /// </summary>
        private string m_FillingDate = "";

        /// <summary>
        /// 成孔日期
        /// </summary>
        public string FillingDate
        {
            // SetValue copies this from the file mode's FillingDate unchanged.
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
        /// 成孔日期
        /// </summary>
        private bool m_BIsFillingDateChange = true;

        /// <summary>
        /// 成孔日期
        /// </summary>
        public bool BIsFillingDateChange
        {
            get { return m_BIsFillingDateChange; }
            set
            {
                if (value != m_BIsFillingDateChange)
                {
                    m_BIsFillingDateChange = value;
                    OnPropertyChanged("BIsFillingDateChange");
                }
            }
        }
        #endregion

        #region 仪器型号
        /// <summary>
        /// 仪器型号
        /// </summary>
        private string m_InstrumentModel = "";

        /// <summary>
        /// 仪器型号
        /// </summary>
        public string InstrumentModel
        {
            // This is a string here, obtained from GetInstrumentModel on the project message
            // object, whereas AnalyseResult keeps the instrument model as an int.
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
        /// 仪器型号
        /// </summary>
        private bool m_BIsInstrumentModelChange = true;

        /// <summary>
        /// 仪器型号
        /// </summary>
        public bool BIsInstrumentModelChange
        {
            get { return m_BIsInstrumentModelChange; }
            set
            {
                if (value != m_BIsInstrumentModelChange)
                {
                    m_BIsInstrumentModelChange = value;
                    OnPropertyChanged("BIsInstrumentModelChange");
                }
            }
        }
        #endregion

        #region 仪器编号
        /// <summary>
        /// 仪器编号
        /// </summary>
        private string m_InstrumentNum = "";

        /// <summary>
        /// 仪器编号
        /// </summary>
        public string InstrumentNum
        {
            // SetValue resets this to an empty string on every call, discarding anything set
            // earlier through the property.
            get { return m_InstrumentNum; }
            set
            {
                if (value != m_InstrumentNum)
                {
                    m_InstrumentNum = value;
                    OnPropertyChanged("InstrumentNum");
                }
            }
        }

        /// <summary>
        /// 仪器编号
        /// </summary>
        private bool m_BIsInstrumentNumChange = true;

        /// <summary>
        /// 仪器编号
        /// </summary>
        public bool BIsInstrumentNumChange
        {
            get { return m_BIsInstrumentNumChange; }
            set
            {
                if (value != m_BIsInstrumentNumChange)
                {
                    m_BIsInstrumentNumChange = value;
                    OnPropertyChanged("BIsInstrumentNumChange");
                }
            }
        }
        #endregion

        #region 结算复核人
        /// <summary>
        /// 结算复核人
        /// </summary>
        private string m_Tester = "";

        /// <summary>
        /// 结算复核人
        /// </summary>
        public string Tester
        {
            // SetValue fills this from the project's TestMember field.
            get { return m_Tester; }
            set
            {
                if (value != m_Tester)
                {
                    m_Tester = value;
                    OnPropertyChanged("Tester");
                }
            }
        }

        /// <summary>
        /// 结算复核人
        /// </summary>
        private bool m_BIsTesterChange = true;

        /// <summary>
        /// 结算复核人
        /// </summary>
        public bool BIsTesterChange
        {
            get { return m_BIsTesterChange; }
            set
            {
                if (value != m_BIsTesterChange)
                {
                    m_BIsTesterChange = value;
                    OnPropertyChanged("BIsTesterChange");
                }
            }
        }
        #endregion

        #region 检测单位
        /// <summary>
        /// 检测单位
        /// </summary>
        private string m_TestUnit = "";

        /// <summary>
        /// 检测单位
        /// </summary>
        public string TestUnit
        {
            // SetValue fills this from the project's TestingUnit field.
            get { return m_TestUnit; }
            set
            {
                if (value != m_TestUnit)
                {
                    m_TestUnit = value;
                    OnPropertyChanged("TestUnit");
                }
            }
        }

        /// <summary>
        /// 检测单位
        /// </summary>
        private bool m_BIsTestUnitChange = true;

        /// <summary>
        /// 检测单位
        /// </summary>
        public bool BIsTestUnitChange
        {
            get { return m_BIsTestUnitChange; }
            set
            {
                if (value != m_BIsTestUnitChange)
                {
                    m_BIsTestUnitChange = value;
                    OnPropertyChanged("BIsTestUnitChange");
                }
            }
        }
        #endregion

        #region 检测规范
        /// <summary>
        /// 检测规范
        /// </summary>
        private string m_TestSpecification = "";

        /// <summary>
        /// 检测规范
        /// </summary>
        public string TestSpecification
        {
            // Holds the name that UsageSpecificationHelper returns for the file mode's
            // UsageConventions value.
            get { return m_TestSpecification; }
            set
            {
                if (value != m_TestSpecification)
                {
                    m_TestSpecification = value;
                    OnPropertyChanged("TestSpecification");
                }
            }
        }

        /// <summary>
        /// 检测规范
        /// </summary>
        private bool m_BIsTestSpecificationChange = true;

        /// <summary>
        /// 检测规范
        /// </summary>
        public bool BIsTestSpecificationChange
        {
            get { return m_BIsTestSpecificationChange; }
            set
            {
                if (value != m_BIsTestSpecificationChange)
                {
                    m_BIsTestSpecificationChange = value;
                    OnPropertyChanged("BIsTestSpecificationChange");
                }
            }
        }
        #endregion

        #region 事件

        /// <summary>
        /// This event is raised only by the property setters; SetValue does not raise it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            //实现propertyChanged
            //判断PropertyChanged是否为空，如果不为NULL，那么执行事件
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            // Reading the event into a local first keeps the null check and the invocation on the
            // same delegate.
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Does no work. All state comes from the field initialisers, so a new instance has empty
        /// strings and every flag set to true.
        /// </summary>
        public CustomTableHeaders()
        {

        }

        /// <summary>
        /// Copies values from three sources into the text fields. None of the arguments may be
        /// null, because each one is dereferenced.
        /// </summary>
        public void SetValue(ProjectMessagePara cProjectMessagePara, ComponentPart currentComponentPart, CAppFileMode cAppFileMode)
        {
            // Assignments go straight to the backing fields, so none raises PropertyChanged, and
            // listeners that already read the old values are not notified of these.
            m_ProjectName = cProjectMessagePara.ProjectName;
            m_ComponentName = currentComponentPart.ComponentPartName;
            m_TestItem = cAppFileMode.TestItemName;
            // TestPointAmount is turned into text with ToString to fit the string field.
            m_TotalPointNum = currentComponentPart.TestPointAmount.ToString();
            m_DesignStrength = cAppFileMode.DesignStrength;
            m_TestDate = cAppFileMode.FileRetentionTime;
            m_FillingDate = cAppFileMode.FillingDate;
            // The model string comes from a method call rather than a field, unlike the other
            // project values.
            m_InstrumentModel = cProjectMessagePara.GetInstrumentModel();
            // This is the one field not taken from any argument; it is always set to empty here.
            m_InstrumentNum = "";
            m_Tester = cProjectMessagePara.TestMember;
            m_TestUnit = cProjectMessagePara.TestingUnit;
            // The usage-conventions value is turned into a display name through the helper, not
            // copied directly.
            m_TestSpecification = UsageSpecificationHelper.GetGetUsageConventionsName(cAppFileMode.UsageConventions);
        }
    }
}
