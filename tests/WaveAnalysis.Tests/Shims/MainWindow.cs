// Test stand-in for the main window and the views CHXWavePara, CAppFileController,
// CommandHistoryItem, CMyExcel and CMyWord reach through Application.Current.MainWindow. The window
// records every method call made on it.
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace CALVOZO
{
    /// <summary>
    /// Deriving from Window lets ProgramTest put a new instance into Application.Current.MainWindow
    /// for each test, so Calls starts empty in every test.
    /// </summary>
    public class MainWindow : System.Windows.Window
    {
        /// <summary>Method name and arguments of each call, in order.</summary>
        public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>>();

        /// <summary>
        /// The view objects are built with the window, so chains such as
        /// curveStaff.waveCurveMessage or dataFormView.trainWavesCurve never meet a null.
        /// </summary>
        internal CurveStaffView curveStaff = new CurveStaffView();
        internal DataFormView dataFormView = new DataFormView();
        internal TestPointView testPointView = new TestPointView();
        internal MessageControl messageControl = new MessageControl();

        /// <summary>
        /// The getter returns the same RecentFileList for the window's whole life, so its Removed
        /// list collects across calls.
        /// </summary>
        public RecentFileList RecentFileList { get; } = new RecentFileList();

        /// <summary>
        /// With params, a call that gives no arguments records an empty array, not null. For
        /// example, SwitchOpenFile stores ("SwitchOpenFile", {}).
        /// </summary>
        private void Record(string name, params object[] args)
        {
            Calls.Add(new KeyValuePair<string, object[]>(name, args));
        }

        public void SwitchOpenFile() { Record("SwitchOpenFile"); }
        public void SelectPartChange() { Record("SelectPartChange"); }
        /// <summary>
        /// Only the message is recorded; the type argument is dropped, so a test cannot tell Normal
        /// messages from other types.
        /// </summary>
        public void UpdateStatusInfo(string message, CHXMessageTypes type = CHXMessageTypes.Normal) { Record("UpdateStatusInfo", message); }

        public void RecoverPasteTestPoint(int part, List<TestPoint> points) { Record("RecoverPasteTestPoint", part, points); }
        /// <summary>
        /// Value-type arguments such as part, row and column are boxed into the object array;
        /// compare them with Equals, not by reference.
        /// </summary>
        public void RecoverDeleteTestPoint(int part, int row, int column, TestPoint point) { Record("RecoverDeleteTestPoint", part, row, column, point); }
        public void DeleteTestPoint(int part, int row, int column) { Record("DeleteTestPoint", part, row, column); }
        public void SettingOrDeleteOutliers(int part, int row, int column, bool set) { Record("SettingOrDeleteOutliers", part, row, column, set); }
        public void SettingFirstVoiceTime(int part, int row, int column, int index) { Record("SettingFirstVoiceTime", part, row, column, index); }
        public void SettingFirstVoiceAmplitudeIndex(int part, int row, int column, int index) { Record("SettingFirstVoiceAmplitudeIndex", part, row, column, index); }
        public void SettingDistanceMeasurement(int part, int row, int column, int distance) { Record("SettingDistanceMeasurement", part, row, column, distance); }
        public void SettingProjectMessage(int part, object value, MessageType type) { Record("SettingProjectMessage", part, value, type); }
        public void SettingAutomaticInterpretation(int part, ComponentPart snapshot) { Record("SettingAutomaticInterpretation", part, snapshot); }
        /// <summary>
        /// This call carries no part number, only the amendment list and the undo flag, in that
        /// order.
        /// </summary>
        public void SettingZeroVoiceTime(List<Amendment> amendments, bool isUndo) { Record("SettingZeroVoiceTime", amendments, isUndo); }
        public void SettingDigitalFilter(int part, FilterPara filter) { Record("SettingDigitalFilter", part, filter); }
        public void SwitchSingleOrMulitiPart(bool single) { Record("SwitchSingleOrMulitiPart", single); }
    }

    public class RecentFileList
    {
        /// <summary>
        /// Paths are appended in call order and duplicates are kept, so removing the same file
        /// twice gives two entries.
        /// </summary>
        public readonly List<string> Removed = new List<string>();

        public void RemoveFile(string path) { Removed.Add(path); }
    }

    public class CurveStaffView
    {
        internal WaveCurveMessage waveCurveMessage = new WaveCurveMessage();
        internal SingleWaveCurve singleWaveCurve = new SingleWaveCurve();
        /// <summary>
        /// IsRefresh is a plain auto-property, like those of the other three views: it starts false
        /// and only changes when code under test sets it.
        /// </summary>
        public bool IsRefresh { get; set; }
    }

    public class WaveCurveMessage
    {
        public void SetTestPointSerialNum(string testPointNo) { }
    }

    public class DataFormView
    {
        internal TrainWavesCurve trainWavesCurve = new TrainWavesCurve();
        internal ExportCurve TestPointDataForm = new ExportCurve();
        public bool IsRefresh { get; set; }

        public void SelectTestPointChanged(int index) { }
    }

    public class TestPointView
    {
        internal TestPointSketchMap testPointSketchMap = new TestPointSketchMap();
        public bool IsRefresh { get; set; }
    }

    public class MessageControl
    {
        public bool IsRefresh { get; set; }
    }

    /// <summary>What the export code reads and calls on the drawing controls.</summary>
    public class ExportCurve
    {
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
        public double Height { get; set; }
        public bool IsReDraw { get; set; }

        /// <summary>
        /// The bitmap reference is left untouched and false is returned, so callers always take
        /// their failed-bitmap path.
        /// </summary>
        public bool DrawExportBitmap(ref WriteableBitmap bitmap) { return false; }
        /// <summary>Writes a 1x1 PNG, as the report pages only need an image file.</summary>
        public bool DrawExportVectorgraph(string path)
        {
            // WriteAllBytes creates or overwrites the file at path; if the folder does not exist
            // it throws, so true comes back only after a write.
            System.IO.File.WriteAllBytes(path, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            return true;
        }
    }

    public class SingleWaveCurve : ExportCurve
    {
        /// <summary>
        /// The SetValue overloads ignore every argument, so sizes and data passed in have no effect
        /// on what later export calls produce.
        /// </summary>
        public void SetValue(double width, double height, CAppFileMode mode, ComponentPart part, TestPoint point) { }
    }

    public class SpectrumWaveCurve : ExportCurve
    {
        public void SetValue(double width, double height, CAppFileMode mode, TestPoint point) { }
    }

    public class TestPointSketchMap : ExportCurve
    {
        /// <summary>
        /// IExplainlocation and CellHeight start at zero and keep whatever the code under test
        /// assigns.
        /// </summary>
        public int IExplainlocation { get; set; }

        public void SetValue(double width, double height, int a, int b, int c, int d, ComponentPart part) { }
    }

    public class TrainWavesCurve : ExportCurve
    {
        public float CellHeight { get; set; }

        public void SetValue(double width, double height, int a, int b, int c, int d, CAppFileMode mode, ComponentPart part, List<TestPoint> points) { }
    }
}
