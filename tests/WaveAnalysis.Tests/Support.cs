using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;

// The code under test works on process-wide statics (App.*, Application.Current, the current
// directory), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALVOZO.Tests
{
    internal static class Startup
    {
        /// <summary>GB2312 (the .CHX text fields) is a code-page encoding on .NET 10.</summary>
        [ModuleInitializer]
        internal static void RegisterCodePages()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }

    /// <summary>
    /// Fresh program state for each test, as the program sets it up at start, and a temporary
    /// current directory: CAppFileController saves under the part of the path after the last '/'.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        private readonly string m_oldDirectory;
        protected readonly string Dir;
        protected readonly MainWindow Window;

        protected ProgramTest()
        {
            m_oldDirectory = Directory.GetCurrentDirectory();
            Dir = Path.Combine(Path.GetTempPath(), "wave-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Directory.SetCurrentDirectory(Dir);

            Window = new MainWindow();
            System.Windows.Application.Current.MainWindow = Window;
            System.Windows.MessageBox.Shown.Clear();
            Microsoft.Win32.SaveFileDialog.NextResult = null;
            App.CHXWaveParaMsg = new CHXWavePara();
            App.CAppFile = new CAppFileController();
            App.CProjectMessagePara = new ProjectMessagePara();
            App.CCustomTableHeaders = new CustomTableHeaders();
            App.CSystemSetData = new SystemSetData();
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(m_oldDirectory);
            Directory.Delete(Dir, true);
        }

        /// <summary>Opens a file as the open job does: the controller, then the wave and project data.</summary>
        protected static bool OpenAsProgram(string path)
        {
            if (!App.CAppFile.OpenFile(path))
                return false;
            App.CHXWaveParaMsg.SetValue(App.CAppFile);
            App.CProjectMessagePara.SetValue(App.CAppFile);
            return true;
        }
    }

    /// <summary>One measured point of a test file.</summary>
    internal sealed class PointSpec
    {
        public bool Useful = true;
        public int Distance = 200;
        public float Time = Chx.OnsetTime;
        public float Speed = 200 / Chx.OnsetTime;
        public float Frequency = 40f;
        public short[] Wave = Chx.Burst(Chx.Onset, 800, 40);
    }

    /// <summary>Builds .CHX files with CHXFile.WriteFile, as the instrument writes them.</summary>
    internal static class Chx
    {
        public const float SI = 0.5f;        // µs
        public const int SL = 512;
        public const int Delay = 10;         // µs, channel 1 and every point
        public const int Onset = 100;        // first-arrival sample
        public const float OnsetTime = Onset * SI + Delay;

        /// <summary>Baseline 2048, then a sine of the given peak and frequency from the onset on.</summary>
        public static short[] Burst(int onset, double peak, double kHz)
        {
            short[] wave = new short[SL];
            for (int j = 0; j < SL; j++)
            {
                double t = (j - onset) * SI * 1e-6;
                wave[j] = (short)(2048 + (j < onset ? 0 : Math.Round(peak * Math.Sin(2 * Math.PI * kHz * 1e3 * t))));
            }
            return wave;
        }

        public static CHXFile Make(string component, int rows, int cols, IList<PointSpec> points)
        {
            CHXFile f = new CHXFile();
            f.ClearValue();
            f.STRFileHead = "CHX-SY7-1.0.0-D";
            f.StrProjectName = "Bridge";
            f.StrComponentName = component;
            f.StrSavePath = "D";
            f.StrFileName = component;
            f.StrFileSaveDate = "2024-03-31 10:20:30";
            f.StrUsageSpecification = "CECS 21:2000";
            f.I32StationSpacing = 200;
            f.I32RowCount = rows;
            f.I32ColumnCount = cols;
            f.I32TestMethod = 1;
            f.FSamplingInterval = SI;
            f.I32SamplingLength = SL;
            f.I32PulseWidth = 10;
            f.I32ChannelDelay1 = Delay;
            for (int i = 0; i < rows * cols; i++)
            {
                PointSpec p = points[i];
                f.LI32CurrentRow.Add(i / cols + 1);
                f.LI32CurrentColumn.Add(i % cols + 1);
                f.LStrTestPointNo.Add((i / cols + 1) + "-" + (i % cols + 1));
                f.LI32DistanceMeasurement.Add(p.Distance);
                f.LFFirstVoiceTime.Add(p.Time);
                f.LFFirstVoiceSpeed.Add(p.Speed);
                f.LFFirstVoiceAmplitude.Add(0);
                f.LFBasicFrequency.Add(p.Frequency);
                f.LI32Gain.Add(0);
                f.LI32Delay.Add(Delay);
                f.LIsUseful.Add(p.Useful);
                f.LIsMarkAbnormal.Add(false);
                f.LIATestData.Add(p.Wave);
            }
            return f;
        }

        public static List<PointSpec> Points(int count)
        {
            List<PointSpec> points = new List<PointSpec>();
            for (int i = 0; i < count; i++)
                points.Add(new PointSpec());
            return points;
        }

        /// <summary>Writes a raw file; with an analysis result it is written as a result file.</summary>
        public static string Write(string path, CHXFile f, AnalyseResult analysis = null)
        {
            int n = f.I32RowCount * f.I32ColumnCount;
            f.LTestArgsIndex = 132;
            f.I32InstrumentParaIndex = 444;
            f.I32CalculateParaIndex = 516;
            f.I32DataMessage1 = 576;
            f.I32DataMessage2 = 576 + 88 * n;
            int end = 576 + 88 * n + 2 * f.I32SamplingLength * n;
            f.I32AnalyzeParaIndex = analysis == null ? 0 : end;
            f.I32OtherDataMessageIndex = 0;
            byte[] buffer = new byte[end + (analysis == null ? 0 : 456)];
            f.WriteFile(ref buffer, 0);
            if (analysis != null)
                analysis.WriteFile(ref buffer, ref end);
            File.WriteAllBytes(path, buffer);
            return path;
        }
    }
}
