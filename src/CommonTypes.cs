/*
 * Shared enumerations, delegate signatures and two small parameter classes used across the
 * program. WaveOperationType and MessageType values tag each undo record built by
 * MainWindow.SaveRedoHistoryItem, and FilterPara instances hold the before and after state of a
 * digital filtering record. WaveMove values are assigned to a view's EWaveMove before its
 * BWaveMove flag is raised.
 */
using System;

namespace CALVOZO
{
    /// <summary>
    /// 报告打印模式(命令行 -report / -projectreport / -unitreport)
    /// </summary>
    public enum EReportType
    {
        NoReprot,
        SingleReprot,
        ProjectReport,
        UnitStaticReport
    }

    /// <summary>
    /// 文件类型: CHX 原始文件, ACHX 结果文件(AnalyzeParaIndex > 0)
    /// </summary>
    public enum OpenFileType
    {
        Error,
        CHX,
        ACHX
    }

    /// <summary>
    /// 可撤销操作类型, NONE 表示不可撤销
    /// </summary>
    public enum WaveOperationType
    {
        NONE,
        /// <summary>
        /// Each member names the kind of change a history record holds, and the stored state
        /// differs per kind: FilterPara for Digitalfiltering, a list of Amendment for Amendment,
        /// and bool values for ChangeSingleOrMulitiPart.
        /// </summary>
        Paste,
        Delete,
        SettingOutliers,
        DeleteOutliers,
        SetFirstVoiceTime,
        SetFirstVoiceAmplitude,
        ChangeMessage,
        AutomaticInterpretation,
        Amendment,
        Digitalfiltering,
        SetDistanceMeasurement,
        ChangeSingleOrMulitiPart
    }

    /// <summary>
    /// 侧栏修改的信息项
    /// </summary>
    public enum MessageType
    {
        NULL,
        MT_ComponentPartName,
        MT_TestSequence,
        MT_DesignStrength,
        MT_CastInPlaceDate,
        MT_TestDate,
        MT_TestSpecification,
        MT_PrintMode,
        /// <summary>
        /// MainWindow.SettingProjectMessage treats every value from here on as a critical value by
        /// testing &gt;= MT_VCriticalValue1, so these six must stay last. A member added after them
        /// would also trigger the critical value recalculation.
        /// </summary>
        MT_VCriticalValue1,
        MT_VCriticalValue2,
        MT_ACriticalValue1,
        MT_ACriticalValue2,
        MT_FCriticalValue1,
        MT_FCriticalValue2
    }

    /// <summary>
    /// 视图的一次性波形操作
    /// </summary>
    public enum WaveMove
    {
        Enhance,
        Reverse,
        CopyMany,
        Copy,
        Plaster,
        Extend,
        Compress
    }

    /// <summary>
    /// 波形处理方式
    /// </summary>
    public enum WaveDeal
    {
        Translation,
        Amendment
    }

    /// <summary>
    /// 页眉页脚标题位置
    /// </summary>
    public enum ETitleLocation
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// 测点示意图的测点异常分类
    /// </summary>
    public enum ExceptionType
    {
        Normal,
        Empty,
        MarkException,
        BothException,
        VoiceSpeedException,
        VoiceAmplitudeException
    }

    /// <summary>
    /// 数据表类型: 全部测点或异常测点
    /// </summary>
    public enum DataFormType
    {
        Normal,
        Abnormal
    }

    /// <summary>
    /// 状态栏信息类型
    /// </summary>
    public enum CHXMessageTypes
    {
        Normal
    }

    /// <summary>
    /// Values can be combined bitwise. None is 0, so an empty combination has no bit set.
    /// </summary>
    [Flags]
    public enum SampleMetadataOptions
    {
        None = 0,
        SampleOption = 1
    }

    public delegate void SampleOptionChangedDelegate();

    public delegate void MainDisplaySizeChange();

    public delegate void MainDisplayViewchange();

    public delegate void WaveDealChange();

    public delegate void WaveMoveReversechange();

    /// <summary>
    /// 按测点数取的 λ 系数
    /// </summary>
    public class LamdaMap
    {
        public float Lambda1 { get; set; }
        public float Lambda2 { get; set; }
        public float Lambda3 { get; set; }
    }

    /// <summary>
    /// 测区的数字滤波参数(低通、高通截止频率及是否启用), 用于撤销和重做
    /// </summary>
    public class FilterPara
    {
        public float LowPassFilter { get; set; }
        public float HighPassFilter { get; set; }
        public bool IsCalLowFilter { get; set; }
        public bool IsCalHighFilter { get; set; }
    }
}
