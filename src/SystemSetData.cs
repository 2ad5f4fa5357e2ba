/*
 * Holds the application's settings in one object that a settings view binds to and that is saved
 * to and loaded from an XML file beside the application. The settings cover language, page
 * margins, page numbers, header and footer, waveform and axis styles, print choices, project-field
 * lists and a few other values. Most setters raise PropertyChanged only on change, while
 * SLanguage, I32BasicFrequency and SLastExpansionPath never raise it. ReadPrintConfig builds an
 * instance from the file, falling back to defaults, and also appends up to ten saved recent
 * colours to App.CHXWaveParaMsg.RecentColors. WriteOptionConfig writes an instance back over the
 * same file.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit;

namespace CALVOZO
{
    /// <summary>
    /// 选项配置，绑定设置界面，ADBoundData,如果要在运行时刷新UI
    /// 需在此实现INotifyPropertyChanged
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class SystemSetData : INotifyPropertyChanged
    {
        #region 语言设置
        /// <summary>
        /// This culture name is used until the file supplies another. The setter raises no change
        /// notification, so a bound view does not refresh when it is assigned in code.
        /// </summary>
        private string _sLanguage = "zh-CN";
        /// <summary>
        /// 语言设置
        /// </summary>
        public string SLanguage
        {
            get { return _sLanguage; }
            set
            {
                _sLanguage = value;
            }
        }
        #endregion

        #region 页面设置
        /// <summary>
        /// 左边页边距
        /// </summary>
        private int _PageleftMargin = 20;
        /// <summary>
        /// The margins are subtracted from the millimetre page size to give UsedPageWidth and
        /// UsedPageHeight. Changing a margin notifies only its own name, not those two derived
        /// properties, so a view bound to them must re-read them itself.
        /// </summary>
        public int PageLeftMargin
        {
            get { return _PageleftMargin; }
            set
            {
                if (value != _PageleftMargin)
                {
                    _PageleftMargin = value;
                    OnPropertyChanged("PageLeftMargin");
                }
            }
        }
        /// <summary>
        /// 顶部页边距
        /// </summary>
        private int _PageUpMargin = 20;
        /// <summary>
        /// The property is spelled PageUpmargin, and its notification string uses the same
        /// spelling. The two must be kept identical for bindings to update.
        /// </summary>
        public int PageUpmargin
        {
            get { return _PageUpMargin; }
            set
            {
                if (value != _PageUpMargin)
                {
                    _PageUpMargin = value;
                    OnPropertyChanged("PageUpmargin");
                }
            }
        }
        /// <summary>
        /// 右边页边距
        /// </summary>
        private int _PageRightMargin = 15;
        public int PageRightMargin
        {
            get { return _PageRightMargin; }
            set
            {
                if (value != _PageRightMargin)
                {
                    _PageRightMargin = value;
                    OnPropertyChanged("PageRightMargin");
                }
            }
        }
        /// <summary>
        /// 下边页边距
        /// </summary>
        private int _PageDownMargin = 15;
        public int PageDownMargin
        {
            get { return _PageDownMargin; }
            set
            {
                if (value != _PageDownMargin)
                {
                    _PageDownMargin = value;
                    OnPropertyChanged("PageDownMargin");
                }
            }
        }

        /// <summary>
        /// 纸张的宽度,设置为210（毫米）
        /// </summary>
        public int PageWidth
        {
            // This is a get-only constant, so the page size cannot be changed by assignment or by
            // loading settings.
            get { return 210; }
        }
        /// <summary>
        /// 纸张的高度,设置为297（毫米）
        /// </summary>
        public int PageHeight
        {
            get { return 297; }
        }
        /// <summary>
        /// Printable width is the millimetre width between the margins, divided by 25.4, multiplied
        /// by 96, scaled by 0.8 and truncated to an int. With the default margins: 210−20−15 = 175
        /// mm → 6.89 → 661.4 → 529.1 → 529.
        /// </summary>
        public int UsedPageWidth
        {
            get { return (int)((PageWidth - PageLeftMargin - PageRightMargin) / 25.4 * 96.0 * 0.8); }
        }

        /// <summary>
        /// Height uses the same conversion, but 100 is subtracted after multiplying by 96 and
        /// before the 0.8 scale, and the division is done in float. With the defaults: 297−20−15 =
        /// 262 mm → 10.31 → 990.2 → 890.2 → 712.2 → 712. Very large margins make the result
        /// negative.
        /// </summary>
        public int UsedPageHeight
        {
            get { return (int)(((PageHeight - PageUpmargin - PageDownMargin) / 25.4f * 96.0f - 100) * 0.8); }
        }
        #endregion

        #region 打印页码选项
        /// <summary>
        /// When nothing is loaded from the file, page numbers are printed by default, starting at
        /// 1.
        /// </summary>
        private bool _IsPrintPageNumber = true;
        /// <summary>
        /// 是否开启打印页码
        /// </summary>
        public bool IsPrintPageNumber
        {
            get { return _IsPrintPageNumber; }
            set
            {
                if (value != _IsPrintPageNumber)
                {
                    _IsPrintPageNumber = value;
                    OnPropertyChanged("IsPrintPageNumber");
                }
            }
        }
        /// <summary>
        /// This is a bare int code with default 0. No range is checked, so any integer is kept and
        /// saved as it is.
        /// </summary>
        private int _PageStyle;
        /// <summary>
        /// 页码格式
        /// </summary>
        public int PageStyle
        {
            get { return _PageStyle; }
            set
            {
                if (value != _PageStyle)
                {
                    _PageStyle = value;
                    OnPropertyChanged("PageStyle");
                }
            }
        }
        private int _StartPageNumber = 1;
        /// <summary>
        /// 起始页码
        /// </summary>
        public int StartPageNumber
        {
            get { return _StartPageNumber; }
            set
            {
                if (value != _StartPageNumber)
                {
                    _StartPageNumber = value;
                    OnPropertyChanged("StartPageNumber");
                }
            }
        }
        /// <summary>
        /// Like PageStyle, this is an unchecked int code that defaults to 0.
        /// </summary>
        private int _PageLocation;
        /// <summary>
        /// 页码位置
        /// </summary>
        public int PageLocation
        {
            get { return _PageLocation; }
            set
            {
                if (value != _PageLocation)
                {
                    _PageLocation = value;
                    OnPropertyChanged("PageLocation");
                }
            }
        }
        /// <summary>
        /// The default of 5 is independent of StartPageNumber. Nothing here keeps the two
        /// consistent.
        /// </summary>
        private int _TotalPageNumber = 5;
        /// <summary>
        /// 总页码
        /// </summary>
        public int TotalPageNumber
        {
            get { return _TotalPageNumber; }
            set
            {
                if (value != _TotalPageNumber)
                {
                    _TotalPageNumber = value;
                    OnPropertyChanged("TotalPageNumber");
                }
            }
        }

        private bool _IsPrintPageHeader;
        /// <summary>
        /// 是否打印页眉
        /// </summary>
        public bool IsPrintPageHeader
        {
            get { return _IsPrintPageHeader; }
            set
            {
                if (value != _IsPrintPageHeader)
                {
                    _IsPrintPageHeader = value;
                    OnPropertyChanged("IsPrintPageHeader");
                }
            }
        }
        private string _PageHeaderTitle = "示例公司";
        /// <summary>
        /// 页眉标题
        /// </summary>
        public string PageHeaderTitle
        {
            get { return _PageHeaderTitle; }
            set
            {
                if (value != _PageHeaderTitle)
                {
                    _PageHeaderTitle = value;
                    OnPropertyChanged("PageHeaderTitle");
                }
            }
        }
        /// <summary>
        /// The font is stored as a family name string. Nothing here checks that such a font exists
        /// before it is used.
        /// </summary>
        private string _PageHeaderFont = "宋体";
        /// <summary>
        /// 页眉字体
        /// </summary>
        public string PageHeaderFont
        {
            get { return _PageHeaderFont; }
            set
            {
                if (value != _PageHeaderFont)
                {
                    _PageHeaderFont = value;
                    OnPropertyChanged("PageHeaderFont");
                }
            }
        }
        private int _PageHeaderFontSize = 8;
        /// <summary>
        /// 页眉字体大小
        /// </summary>
        public int PageHeaderFontSize
        {
            get { return _PageHeaderFontSize; }
            set
            {
                if (value != _PageHeaderFontSize)
                {
                    _PageHeaderFontSize = value;
                    OnPropertyChanged("PageHeaderFontSize");
                }
            }
        }
        /// <summary>
        /// When no value is loaded, this holds the enum's zero value. The footer location below
        /// behaves the same way.
        /// </summary>
        private ETitleLocation _PageHeaderTitleLocation;
        /// <summary>
        /// 页眉定位方式
        /// </summary>
        public ETitleLocation PageHeaderTitleLocation
        {
            get { return _PageHeaderTitleLocation; }
            set
            {
                if (value != _PageHeaderTitleLocation)
                {
                    _PageHeaderTitleLocation = value;
                    OnPropertyChanged("PageHeaderTitleLocation");
                }
            }
        }
        private bool _IsPrintPageFooter;
        /// <summary>
        /// 是否打印页脚
        /// </summary>
        public bool IsPrintPageFooter
        {
            get { return _IsPrintPageFooter; }
            set
            {
                if (value != _IsPrintPageFooter)
                {
                    _IsPrintPageFooter = value;
                    OnPropertyChanged("IsPrintPageFooter");
                }
            }
        }
        private string _PageFooterTitle = "示例公司";
        /// <summary>
        /// 页脚名称
        /// </summary>
        public string PageFooterTitle
        {
            get { return _PageFooterTitle; }
            set
            {
                if (value != _PageFooterTitle)
                {
                    _PageFooterTitle = value;
                    OnPropertyChanged("PageFooterTitle");
                }
            }
        }
        private string _PageFooterFont = "宋体";
        /// <summary>
        /// 页脚字体
        /// </summary>
        public string PageFooterFont
        {
            get { return _PageFooterFont; }
            set
            {
                if (value != _PageFooterFont)
                {
                    _PageFooterFont = value;
                    OnPropertyChanged("PageFooterFont");
                }
            }
        }
        private int _PageFooterFontSize = 8;
        /// <summary>
        /// 页脚字体大小
        /// </summary>
        public int PageFooterFontSize
        {
            get { return _PageFooterFontSize; }
            set
            {
                if (value != _PageFooterFontSize)
                {
                    _PageFooterFontSize = value;
                    OnPropertyChanged("PageFooterFontSize");
                }
            }
        }
        private ETitleLocation _PageFooterTitleLocation;
        /// <summary>
        /// 页脚定位方式
        /// </summary>
        public ETitleLocation PageFooterTitleLocation
        {
            get { return _PageFooterTitleLocation; }
            set
            {
                if (value != _PageFooterTitleLocation)
                {
                    _PageFooterTitleLocation = value;
                    OnPropertyChanged("PageFooterTitleLocation");
                }
            }
        }

        #endregion

        #region 波形设置
        /// <summary>
        /// Colours are stored as text rather than Color values. The default is the text form of WPF
        /// black, "#FF000000", which is the same #AARRGGBB form that ReadPrintConfig parses for
        /// recent colours.
        /// </summary>
        private string m_WaveColor = System.Windows.Media.Colors.Black.ToString();
        /// <summary>
        /// 波形颜色
        /// </summary>
        public string WaveColor
        {
            get { return m_WaveColor; }
            set
            {
                if (value != m_WaveColor)
                {
                    m_WaveColor = value;
                    OnPropertyChanged("WaveColor");
                }
            }
        }

        /// <summary>
        /// Line style and thickness default to 0 and are plain ints with no range check. The axis
        /// and zero-line settings below follow the same rule.
        /// </summary>
        private int m_Int32WaveLineStyle;
        /// <summary>
        /// 波形边样式
        /// </summary>
        public int Int32WaveLineStyle
        {
            get { return m_Int32WaveLineStyle; }
            set
            {
                if (value != m_Int32WaveLineStyle)
                {
                    m_Int32WaveLineStyle = value;
                    OnPropertyChanged("Int32WaveLineStyle");
                }
            }
        }

        private int m_Int32WaveLineThickness;
        /// <summary>
        /// 波形线条粗细
        /// </summary>
        public int Int32WaveLineThickness
        {
            get { return m_Int32WaveLineThickness; }
            set
            {
                if (value != m_Int32WaveLineThickness)
                {
                    m_Int32WaveLineThickness = value;
                    OnPropertyChanged("Int32WaveLineThickness");
                }
            }
        }
        private string m_XColor = System.Windows.Media.Colors.Black.ToString();
        /// <summary>
        /// X轴颜色
        /// </summary>
        public string XColor
        {
            get { return m_XColor; }
            set
            {
                if (value != m_XColor)
                {
                    m_XColor = value;
                    OnPropertyChanged("XColor");
                }
            }
        }

        private int m_Int32XLineStyle;
        /// <summary>
        /// X轴线样式
        /// </summary>
        public int Int32XLineStyle
        {
            get { return m_Int32XLineStyle; }
            set
            {
                if (value != m_Int32XLineStyle)
                {
                    m_Int32XLineStyle = value;
                    OnPropertyChanged("Int32XLineStyle");
                }
            }
        }

        private int m_Int32XLineThickness;
        /// <summary>
        /// X轴线条粗细
        /// </summary>
        public int Int32XLineThickness
        {
            get { return m_Int32XLineThickness; }
            set
            {
                if (value != m_Int32XLineThickness)
                {
                    m_Int32XLineThickness = value;
                    OnPropertyChanged("Int32XLineThickness");
                }
            }
        }
        private string m_YColor = System.Windows.Media.Colors.Black.ToString();
        /// <summary>
        /// Y轴颜色
        /// </summary>
        public string YColor
        {
            get { return m_YColor; }
            set
            {
                if (value != m_YColor)
                {
                    m_YColor = value;
                    OnPropertyChanged("YColor");
                }
            }
        }

        private int m_Int32YLineStyle;
        /// <summary>
        /// Y轴线样式
        /// </summary>
        public int Int32YLineStyle
        {
            get { return m_Int32YLineStyle; }
            set
            {
                if (value != m_Int32YLineStyle)
                {
                    m_Int32YLineStyle = value;
                    OnPropertyChanged("Int32YLineStyle");
                }
            }
        }

        private int m_Int32YLineThickness;
        /// <summary>
        /// Y轴线条粗细
        /// </summary>
        public int Int32YLineThickness
        {
            get { return m_Int32YLineThickness; }
            set
            {
                if (value != m_Int32YLineThickness)
                {
                    m_Int32YLineThickness = value;
                    OnPropertyChanged("Int32YLineThickness");
                }
            }
        }
        private string m_ZeroColor = System.Windows.Media.Colors.Black.ToString();
        /// <summary>
        /// 0值线颜色
        /// </summary>
        public string ZeroColor
        {
            get { return m_ZeroColor; }
            set
            {
                if (value != m_ZeroColor)
                {
                    m_ZeroColor = value;
                    OnPropertyChanged("ZeroColor");
                }
            }
        }
        private int m_Int32ZeroLineStyle;
        /// <summary>
        /// 0值线样式
        /// </summary>
        public int Int32ZeroLineStyle
        {
            get { return m_Int32ZeroLineStyle; }
            set
            {
                if (value != m_Int32ZeroLineStyle)
                {
                    m_Int32ZeroLineStyle = value;
                    OnPropertyChanged("Int32ZeroLineStyle");
                }
            }
        }

        private int m_Int32ZeroLineThickness;
        /// <summary>
        /// 0值线条粗细
        /// </summary>
        public int Int32ZeroLineThickness
        {
            get { return m_Int32ZeroLineThickness; }
            set
            {
                if (value != m_Int32ZeroLineThickness)
                {
                    m_Int32ZeroLineThickness = value;
                    OnPropertyChanged("Int32ZeroLineThickness");
                }
            }
        }

        /// <summary>
        /// This defaults to false until the file or the view sets it.
        /// </summary>
        private bool m_Int32AllowSmoothWaveform;
        /// <summary>
        /// 是否允许平滑波形
        /// </summary>
        public bool Int32AllowSmoothWaveform
        {
            get { return m_Int32AllowSmoothWaveform; }
            set
            {
                if (value != m_Int32AllowSmoothWaveform)
                {
                    m_Int32AllowSmoothWaveform = value;
                    OnPropertyChanged("Int32AllowSmoothWaveform");
                }
            }
        }
        /// <summary>
        /// The setter compares list references, so calling Add or Remove on the existing list
        /// raises no notification; only assigning a different list does. The file may hold more
        /// than ten entries, but ReadPrintConfig loads only the last ten.
        /// </summary>
        private List<string> m_LstRecentColors = new List<string>();
        /// <summary>
        /// 最近使用的颜色
        /// </summary>
        public List<string> LstRecentColors
        {
            get { return m_LstRecentColors; }
            set
            {
                if (value != m_LstRecentColors)
                {
                    m_LstRecentColors = value;
                    OnPropertyChanged("LstRecentColors");
                }
            }
        }
        /// <summary>
        /// 最近使用的颜色名称
        /// </summary>
        private List<string> m_LstRecentColorNames = new List<string>();
        /// <summary>
        /// This list is paired with LstRecentColors by index, so entry i names colour i. A shorter
        /// list is tolerated on load, and the missing names become empty.
        /// </summary>
        public List<string> LstRecentColorNames
        {
            get { return m_LstRecentColorNames; }
            set
            {
                if (value != m_LstRecentColorNames)
                {
                    m_LstRecentColorNames = value;
                    OnPropertyChanged("LstRecentColorNames");
                }
            }
        }



        #endregion

        #region 文件设置

        /// <summary>
        /// By default the data, frequency, defect marking, wave train and defect diagram flags are
        /// on, and the remaining print flags in this region are off.
        /// </summary>
        private bool m_isCheckData = true;
        /// <summary>
        /// 是否打印数据
        /// </summary>
        public bool IsCheckData
        {
            get { return m_isCheckData; }
            set
            {
                if (value != m_isCheckData)
                {
                    m_isCheckData = value;
                    OnPropertyChanged("IsCheckData");
                }
            }
        }
        /// <summary>
        /// The default is 0, and the value is kept with no lower or upper bound. The wave-train
        /// page count below behaves the same way.
        /// </summary>
        private int m_isCheckDataPageNum;
        /// <summary>
        /// 数据打印的页码
        /// </summary>
        public int IsCheckDataPageNum
        {
            get { return m_isCheckDataPageNum; }
            set
            {
                if (value != m_isCheckDataPageNum)
                {
                    m_isCheckDataPageNum = value;
                    OnPropertyChanged("IsCheckDataPageNum");
                }
            }
        }

        private bool m_isCheckFrequency = true;
        /// <summary>
        /// 是否打印频率
        /// </summary>
        public bool IsCheckFrequency
        {
            get { return m_isCheckFrequency; }
            set
            {
                if (value != m_isCheckFrequency)
                {
                    m_isCheckFrequency = value;
                    OnPropertyChanged("IsCheckFrequency");
                }
            }
        }
        private bool m_isCheckDefectMarking = true;
        /// <summary>
        /// 是否打印缺陷标注
        /// </summary>
        public bool IsCheckDefectMarking
        {
            get { return m_isCheckDefectMarking; }
            set
            {
                if (value != m_isCheckDefectMarking)
                {
                    m_isCheckDefectMarking = value;
                    OnPropertyChanged("IsCheckDefectMarking");
                }
            }
        }
        private bool m_isCheckTrainWaves = true;
        /// <summary>
        /// 全波列的图形打印
        /// </summary>
        public bool IsCheckTrainWaves
        {
            get { return m_isCheckTrainWaves; }
            set
            {
                if (value != m_isCheckTrainWaves)
                {
                    m_isCheckTrainWaves = value;
                    OnPropertyChanged("IsCheckTrainWaves");
                }
            }
        }
        private bool m_isCheckDefectDiagram = true;
        /// <summary>
        /// 缺陷图形打印
        /// </summary>
        public bool IsCheckDefectDiagram
        {
            get { return m_isCheckDefectDiagram; }
            set
            {
                if (value != m_isCheckDefectDiagram)
                {
                    m_isCheckDefectDiagram = value;
                    OnPropertyChanged("IsCheckDefectDiagram");
                }
            }
        }
        //选择全波列打印的页码数量
        private int m_isCheckTrainWavesPageNum;
        /// <summary>
        /// 全波列打印的页码
        /// </summary>
        public int IsCheckTrainWavesPageNum
        {
            get { return m_isCheckTrainWavesPageNum; }
            set
            {
                if (value != m_isCheckTrainWavesPageNum)
                {
                    m_isCheckTrainWavesPageNum = value;
                    OnPropertyChanged("IsCheckTrainWavesPageNum");
                }
            }
        }
        private bool m_isCheckWaveMap;
        /// <summary>
        /// 是否打印波形图
        /// </summary>
        public bool IsCheckWaveMap
        {
            get { return m_isCheckWaveMap; }
            set
            {
                if (value != m_isCheckWaveMap)
                {
                    m_isCheckWaveMap = value;
                    OnPropertyChanged("IsCheckWaveMap");
                }
            }
        }
        private bool m_isCheckAllComponentPart;
        /// <summary>
        /// 是否打印全部构件
        /// </summary>
        public bool IsCheckAllComponentPart
        {
            get { return m_isCheckAllComponentPart; }
            set
            {
                if (value != m_isCheckAllComponentPart)
                {
                    m_isCheckAllComponentPart = value;
                    OnPropertyChanged("IsCheckAllComponentPart");
                }
            }
        }
        /// <summary>
        /// This is saved with the print settings, so the value set last is restored on the next
        /// load.
        /// </summary>
        private int m_iCurrentTestPoint;
        /// <summary>
        /// 当前测点
        /// </summary>
        public int ICurrentTestPoint
        {
            get { return m_iCurrentTestPoint; }
            set
            {
                if (value != m_iCurrentTestPoint)
                {
                    m_iCurrentTestPoint = value;
                    OnPropertyChanged("ICurrentTestPoint");
                }
            }
        }
        private bool m_isCheckWave;
        /// <summary>
        /// 选择打印界面波形
        /// </summary>
        public bool IsCheckWave
        {
            get { return m_isCheckWave; }
            set
            {
                if (value != m_isCheckWave)
                {
                    m_isCheckWave = value;
                    OnPropertyChanged("IsCheckWave");
                }
            }
        }
        private bool m_isCheckSpectrumDraw;
        /// <summary>
        /// 选择打印频谱图
        /// </summary>
        public bool IsCheckSpectrumDraw
        {
            get { return m_isCheckSpectrumDraw; }
            set
            {
                if (value != m_isCheckSpectrumDraw)
                {
                    m_isCheckSpectrumDraw = value;
                    OnPropertyChanged("IsCheckSpectrumDraw");
                }
            }
        }
       

        #endregion

        #region  工程信息
        /// <summary>
        /// These lists match, by their comments, the fields of ProjectMessagePara. They use the
        /// same reference-only change check, so adding to a list raises nothing. A new instance
        /// starts each list empty.
        /// </summary>
        private List<string> m_lstProjectName = new List<string>();
        /// <summary>
        /// 工程名称
        /// </summary>
        public List<string> LstProjectName
        {
            get { return m_lstProjectName; }
            set
            {
                if (value != m_lstProjectName)
                {
                    m_lstProjectName = value;
                    OnPropertyChanged("LstProjectName");
                }
            }
        }
        private List<string> m_lstTestingUnit = new List<string>();
        /// <summary>
        /// 检测单位
        /// </summary>
        public List<string> LstTestingUnit
        {
            get { return m_lstTestingUnit; }
            set
            {
                if (value != m_lstTestingUnit)
                {
                    m_lstTestingUnit = value;
                    OnPropertyChanged("LstTestingUnit");
                }
            }
        }
        private List<string> m_lstTestMember = new List<string>();
        /// <summary>
        /// 测试人员
        /// </summary>
        public List<string> LstTestMember
        {
            get { return m_lstTestMember; }
            set
            {
                if (value != m_lstTestMember)
                {
                    m_lstTestMember = value;
                    OnPropertyChanged("LstTestMember");
                }
            }
        }
        private List<string> m_lstEntrustingParty = new List<string>();
        /// <summary>
        /// 委托单位
        /// </summary>
        public List<string> LstEntrustingParty
        {
            get { return m_lstEntrustingParty; }
            set
            {
                if (value != m_lstEntrustingParty)
                {
                    m_lstEntrustingParty = value;
                    OnPropertyChanged("LstEntrustingParty");
                }
            }
        }
        private List<string> m_lstSupervisingUnit = new List<string>();
        /// <summary>
        /// 监督单位
        /// </summary>
        public List<string> LstSupervisingUnit
        {
            get { return m_lstSupervisingUnit; }
            set
            {
                if (value != m_lstSupervisingUnit)
                {
                    m_lstSupervisingUnit = value;
                    OnPropertyChanged("LstSupervisingUnit");
                }
            }
        }
        private List<string> m_lstDesignOrganization = new List<string>();
        /// <summary>
        /// 设计单位
        /// </summary>
        public List<string> LstDesignOrganization
        {
            get { return m_lstDesignOrganization; }
            set
            {
                if (value != m_lstDesignOrganization)
                {
                    m_lstDesignOrganization = value;
                    OnPropertyChanged("LstDesignOrganization");
                }
            }
        }
        /// <summary>
        /// Unlike ProjectMessagePara.InstrumentModel, which is an int code, this list holds
        /// strings.
        /// </summary>
        private List<string> m_lstInstrumentModel = new List<string>();
        /// <summary>
        /// 仪器型号
        /// </summary>
        public List<string> LstInstrumentModel
        {
            get { return m_lstInstrumentModel; }
            set
            {
                if (value != m_lstInstrumentModel)
                {
                    m_lstInstrumentModel = value;
                    OnPropertyChanged("LstInstrumentModel");
                }
            }
        }
        private List<string> m_lstStructureType = new List<string>();
        /// <summary>
        /// 结构类型
        /// </summary>
        public List<string> LstStructureType
        {
            get { return m_lstStructureType; }
            set
            {
                if (value != m_lstStructureType)
                {
                    m_lstStructureType = value;
                    OnPropertyChanged("LstStructureType");
                }
            }
        }
        private List<string> m_lstFillingDate = new List<string>();
        /// <summary>
        /// 灌注日期
        /// </summary>
        public List<string> LstFillingDate
        {
            get { return m_lstFillingDate; }
            set
            {
                if (value != m_lstFillingDate)
                {
                    m_lstFillingDate = value;
                    OnPropertyChanged("LstFillingDate");
                }
            }
        }
        private List<string> m_lstTestDate = new List<string>();
        /// <summary>
        /// 测试日期
        /// </summary>
        public List<string> LstTestDate
        {
            get { return m_lstTestDate; }
            set
            {
                if (value != m_lstTestDate)
                {
                    m_lstTestDate = value;
                    OnPropertyChanged("LstTestDate");
                }
            }
        }

        #endregion

        #region  其他设置
        /// <summary>
        /// 默认采样频率
        /// </summary>
        private int _BasicFrequency = 45;
        /// <summary>
        /// The setter raises no notification, so a bound view does not see changes made in code.
        /// The default is 45.
        /// </summary>
        public int I32BasicFrequency
        {
            get { return _BasicFrequency; }
            set { _BasicFrequency = value; }
        }
        /// <summary>
        /// 最近扩展名路径
        /// </summary>
        private string _SLastExpansionPath = "";
        /// <summary>
        /// This setter also raises no notification, and the value starts empty.
        /// </summary>
        public string SLastExpansionPath
        {
            get { return _SLastExpansionPath; }
            set { _SLastExpansionPath = value; }
        }
        #endregion

        #region 文件读写
        /// <summary>
        /// 配置文件的路径
        /// </summary>
        private static string sXmlOptionConfigFilePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "//SettingConfig.xml";

        /// <summary>
        /// Runs the static load only for its side effects. The instance it returns is not assigned
        /// here, so this object's own properties keep their values, while the recent colours are
        /// appended to App.CHXWaveParaMsg again.
        /// </summary>
        public void InitData()
        {
            ReadPrintConfig();
        }
        /// <summary>
        /// 返回系统参数
        /// </summary>
        /// <returns></returns>
        public static SystemSetData ReadPrintConfig()
        {
            // Starting from a default instance means the field-initialiser values are returned
            // when the file is missing or cannot be deserialised.
            SystemSetData systemSetData = new SystemSetData();
            try
            {
                // The path is fixed once, as SettingConfig.xml in the application base directory.
                // When that file does not exist, nothing is read and no recent colours are added.
                if (File.Exists(sXmlOptionConfigFilePath))
                {
                    // Deserialising replaces the whole object, so any setting missing from the
                    // file keeps its field initialiser value. A file that does not deserialise
                    // leaves the default. The file is read whole and closed.
                    systemSetData = XMLHelper.DESerializer<SystemSetData>(File.ReadAllText(sXmlOptionConfigFilePath)) ?? systemSetData;
                    // Only the last ten recent colours are loaded. With 13 saved entries, iStart
                    // is 3 and indexes 3 to 12 are used; with ten or fewer entries, all of them
                    // are used.
                    int iStart = 0;
                    if (systemSetData.LstRecentColors.Count > 10)
                    {
                        iStart = systemSetData.LstRecentColors.Count - 10;
                    }
                    for (int i = iStart; i < systemSetData.LstRecentColors.Count; i++)
                    {
                        string sCurRGB = systemSetData.LstRecentColors[i];
                        // A leading # is dropped so the rest parses as base 16; for example,
                        // "#FF000000" becomes "FF000000".
                        if (sCurRGB.StartsWith("#"))
                        {
                            sCurRGB = sCurRGB.Substring(1, sCurRGB.Length - 1);
                        }
                        // The hex text is read as an ARGB int. FF000000 becomes a negative int,
                        // which FromArgb still splits into its A, R, G and B bytes. Six digits
                        // such as "112233" give alpha 0. Text that is not hex throws, and the
                        // catch below then skips this and all later colours, while the settings
                        // already read are still returned.
                        System.Drawing.Color drawingColor = System.Drawing.Color.FromArgb(System.Convert.ToInt32(sCurRGB, 16));
                        // The colour is converted to the WPF Color type because ColorItem is built
                        // from a System.Windows.Media.Color.
                        System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
                        string sColorName = "";
                        // When the name list is shorter than the colour list, indexing throws
                        // here. The empty catch leaves the name as an empty string instead of
                        // stopping the load.
                        try
                        {
                            sColorName = systemSetData.LstRecentColorNames[i];
                        }
                        catch
                        {

                        }
                        ColorItem item = new ColorItem(mediaColor, sColorName);
                        if (item != null)
                        {
                            // Each item is appended to whatever App.CHXWaveParaMsg.RecentColors
                            // already holds; nothing here clears it first. If App.CHXWaveParaMsg
                            // is null, the exception is caught below and loading stops.
                            App.CHXWaveParaMsg.RecentColors.Add(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed. The method then returns whatever
                // systemSetData held at that point: either the defaults or the settings already
                // deserialised.
                LogHelper.WriteLog("读取设置信息时异常", e);
                // This also makes sure App.CSystemSetData is not left null, by assigning a fresh
                // default instance that is separate from the one returned.
                if (App.CSystemSetData == null)
                {
                    App.CSystemSetData = new SystemSetData();
                }
            }
            return systemSetData;
        }

        /// <summary>
        /// 将界面的各种页眉页脚，定位方式，波形参数，最近颜色等写出到对应的配置文件。
        /// </summary>
        /// <returns></returns>
        public static bool WriteOptionConfig(SystemSetData cSystemSetData)
        {
            // The result becomes true only after serialising and writing both complete.
            bool bReturn = false;
            try
            {
                string sXmlSerialize = XMLHelper.XmlSerialize(cSystemSetData);
                // Passing false for append truncates the file, so the whole previous configuration
                // is replaced by this instance's serialised text.
                StreamWriter streamWriter = new StreamWriter(sXmlOptionConfigFilePath, false);
                streamWriter.Write(sXmlSerialize);
                streamWriter.Close();
                bReturn = true;
            }
            catch (Exception e)
            {
                // Failures are logged and reported through the false result; they are not thrown
                // to the caller.
                LogHelper.WriteLog("WriteOptionConfig时异常", e);
                bReturn = false;
            }
            return bReturn;
        }
        #endregion

        #region 通用属性事件
        /// <summary>
        /// The setters raise this event with the property name as a string, so each string must
        /// match its property's name exactly for bindings to update.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
