/*
 * Holds the file-level settings of an open test file: project, save path, file name, save and
 * filling dates, usage rule, and sampling and pulse settings, plus two report fields that have
 * defaults. Each property setter stores a new value and raises PropertyChanged only when that
 * value differs from the current one. Clear and the SetValue overloads write the fields directly
 * and raise no event. The SetValue overloads load from a CHXFile, from an OtherPartFile paired
 * with a CHXFile, or only the project name and design strength from an AnalyseResult.
 */
using System;
using System.ComponentModel;

namespace CALVOZO
{
    public class CAppFileMode
    {
        #region 打开文件字段
        private string m_ProjectName;
        private string m_SavePath;
        private string m_FileName;
        /// <summary>
        /// This field and the report fields below start with non-null values, while the other
        /// string fields stay null until they are set or cleared.
        /// </summary>
        private string m_FileRetentionTime = "";
        #endregion

        #region 报告生成需要的
        /// <summary>
        /// Default design strength, restored by Clear and by SetValue(CHXFile); the other two
        /// SetValue overloads replace it with the analysis result's value.
        /// </summary>
        private string m_DesignStrength = "C30";
        /// <summary>
        /// Fixed test item name; Clear and both file-based SetValue overloads write this same text
        /// back, so only the TestItemName setter can change it between loads.
        /// </summary>
        private string m_TestItemName = "超声不密实区和空洞检测";
        private string m_FillingDate = "";
        #endregion

        /// <summary>
        /// Filled by UsageSpecificationHelper.GetUsageConventionsId from the file's usage
        /// specification text.
        /// </summary>
        private int m_UsageConventions;             //使用规定,我们要求用数字保存
        private float m_SamplingInterval;
        private int m_SamplingLength;
        private int m_PulseWidth;               //发射脉宽度
        private int m_ReflectedVoltage;         //发射反射电压

        /// <summary>
        /// Every setter here follows one rule: assigning a value equal to the current one is
        /// ignored and raises nothing, and strings compare by value, not by reference.
        /// </summary>
        public string ProjectName
        {
            set
            {
                if (value != m_ProjectName)
                {
                    m_ProjectName = value;
                    OnPropertyChanged("ProjectName");
                }
            }
            get { return m_ProjectName; }
        }
        public string SavePath
        {
            set
            {
                if (value != m_SavePath)
                {
                    m_SavePath = value;
                    OnPropertyChanged("SavePath");
                }
            }
            get { return m_SavePath; }
        }
        public string FileName
        {
            set
            {
                if (value != m_FileName)
                {
                    m_FileName = value;
                    OnPropertyChanged("FileName");
                }
            }
            get { return m_FileName; }
        }
        public string FileRetentionTime//文件保存日期
        {
            set
            {
                if (value != m_FileRetentionTime)
                {
                    m_FileRetentionTime = value;
                    OnPropertyChanged("FileRetentionTime");
                }
            }
            get { return m_FileRetentionTime; }
        }
        public string FillingDate//填报日期，，
        {
            set
            {
                if (value != m_FillingDate)
                {
                    m_FillingDate = value;
                    OnPropertyChanged("FillingDate");
                }
            }
            get { return m_FillingDate; }
        }
        public int UsageConventions
        {
            set
            {
                if (value != m_UsageConventions)
                {
                    m_UsageConventions = value;
                    OnPropertyChanged("UsageConventions");
                }
            }
            get { return m_UsageConventions; }
        }
        /// <summary>
        /// The float is compared exactly, so any change in value raises the event; NaN never equals
        /// itself, so assigning NaN raises it every time.
        /// </summary>
        public float SamplingInterval
        {
            set
            {
                if (value != m_SamplingInterval)
                {
                    m_SamplingInterval = value;
                    OnPropertyChanged("SamplingInterval");
                }
            }
            get { return m_SamplingInterval; }
        }
        public int SamplingLength
        {
            set
            {
                if (value != m_SamplingLength)
                {
                    m_SamplingLength = value;
                    OnPropertyChanged("SamplingLength");
                }
            }
            get { return m_SamplingLength; }
        }
        public int PulseWidth
        {
            set
            {
                if (value != m_PulseWidth)
                {
                    m_PulseWidth = value;
                    OnPropertyChanged("PulseWidth");
                }
            }
            get { return m_PulseWidth; }
        }
        public int ReflectedVoltage
        {
            set
            {
                if (value != m_ReflectedVoltage)
                {
                    m_ReflectedVoltage = value;
                    OnPropertyChanged("ReflectedVoltage");
                }
            }
            get { return m_ReflectedVoltage; }
        }
        public string DesignStrength
        {
            set
            {
                if (value != m_DesignStrength)
                {
                    m_DesignStrength = value;
                    OnPropertyChanged("DesignStrength");
                }
            }
            get { return m_DesignStrength; }
        }
        public string TestItemName
        {
            set
            {
                if (value != m_TestItemName)
                {
                    m_TestItemName = value;
                    OnPropertyChanged("TestItemName");
                }
            }
            get { return m_TestItemName; }
        }

        //清空
        public void Clear()
        {
            // Resets every field without going through the setters, so no PropertyChanged fires;
            // strings that started as null become empty strings, and the two report fields return
            // to their defaults.
            m_ProjectName = "";
            m_SavePath = "";
            m_FileName = "";
            m_FileRetentionTime = "";
            m_FillingDate = "";
            m_UsageConventions = 0;
            m_SamplingInterval = 0.0f;
            m_SamplingLength = 0;
            m_PulseWidth = 0;
            m_ReflectedVoltage = 0;
            m_DesignStrength = "C30";
            m_TestItemName = "超声不密实区和空洞检测";
        }

        #region INotifyPropertyChanged接口
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        //设置值
        public void SetValue(CHXFile cCHXFile)
        {
            // Takes everything from the CHXFile except design strength and test item name, which
            // go back to their defaults.
            m_ProjectName = cCHXFile.StrProjectName;
            m_DesignStrength = "C30";
            m_SavePath = cCHXFile.StrSavePath;
            m_FileName = cCHXFile.StrFileName;
            m_FileRetentionTime = cCHXFile.StrFileSaveDate;
            // The save date, written as "yyyy-MM-dd HH:mm:ss", is read and the filling date written
            // the same way in any culture. A missing or unreadable save date gives no filling date.
            DateTime saveDate;
            // The filling date is 30 days before the save date and keeps its time of day; for
            // example, the 31st of a 31-day month at 10:00 becomes the 1st of that month at 10:00.
            m_FillingDate = DateTime.TryParse(m_FileRetentionTime, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out saveDate)
                ? saveDate.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : "";
            m_UsageConventions = UsageSpecificationHelper.GetUsageConventionsId(cCHXFile.StrUsageSpecification);
            m_SamplingInterval = cCHXFile.FSamplingInterval;
            m_SamplingLength = cCHXFile.I32SamplingLength;
            m_PulseWidth = cCHXFile.I32PulseWidth;
            m_ReflectedVoltage = cCHXFile.I32ReflectedVoltage;
            m_TestItemName = "超声不密实区和空洞检测";
        }

        //设置值
        public void SetValue(OtherPartFile otherPartFile, CHXFile cCHXFile)
        {
            // The two arguments are mixed here: project name and design strength come from the
            // OtherPartFile's stored analysis result, while save path and file name come from
            // cCHXFile.
            m_ProjectName = otherPartFile.CHXAnalyseResult.ProjectName;
            m_DesignStrength = otherPartFile.CHXAnalyseResult.DesignStrength;
            m_SavePath = cCHXFile.StrSavePath;
            m_FileName = cCHXFile.StrFileName;
            m_FileRetentionTime = otherPartFile.StrFileSaveDate;
            // Unlike the CHXFile overload, the filling date is the save date itself, with no
            // 30-day shift and no parsing.
            m_FillingDate = otherPartFile.StrFileSaveDate;
            m_UsageConventions = UsageSpecificationHelper.GetUsageConventionsId(otherPartFile.StrUsageSpecification);
            m_SamplingInterval = otherPartFile.FSamplingInterval;
            m_SamplingLength = otherPartFile.I32SamplingLength;
            m_PulseWidth = otherPartFile.I32PulseWidth;
            m_ReflectedVoltage = otherPartFile.I32ReflectedVoltage;
            m_TestItemName = "超声不密实区和空洞检测";
        }

        //设置值
        public void SetValue(AnalyseResult analyseResult)
        {
            // Only these two fields change; every other field keeps its value.
            m_ProjectName = analyseResult.ProjectName;
            m_DesignStrength = analyseResult.DesignStrength;
        }
    }
}
