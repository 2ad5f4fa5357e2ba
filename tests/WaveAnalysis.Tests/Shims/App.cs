// Test stand-in for the App statics the linked files read. The real App (App.xaml.cs) is a WPF
// Application; its constants are repeated here with the same values.
namespace CALVOZO
{
    public partial class App
    {
        public const int CAD_CHANNAL = 12;
        public static int VOLTAGE_RANGE = 4095;
        public static int VOLTAGE_LOGICAL_MIDDLE = 2048;
        public static float A_ADJUST = 0.8702f;
        public static double A0_CONST = 2.5e-05;
        public static float Vdifferencevalue = 0.8f;
        public static float Adifferencevalue = 6f;
        public static float Fdifferencevalue = 5f;
        public static int TRAINWAVESMAXLINES = 30;
        public static int DATAMAXLINES = 30;

        public static CAppFileController CAppFile { get; set; }
        public static ProjectMessagePara CProjectMessagePara { get; set; }
        public static CustomTableHeaders CCustomTableHeaders { get; set; }
        public static CHXWavePara CHXWaveParaMsg { get; set; }
        public static SystemSetData CSystemSetData { get; set; }
        public static System.Windows.Application Current { get { return System.Windows.Application.Current; } }
    }

    /// <summary>CMyWord's text fitting: a rough count of lines, about one em per character.</summary>
    public static class ShareElement
    {
        public static int MeasureLineCount(string text, double fontsize, string fontFamily, double width)
        {
            return (int)System.Math.Ceiling(text.Length * fontsize / width);
        }
    }

    public static class CustomWait
    {
        public static void Stop() { }
    }
}
