/*
 * Checks how result (.CHXJG) and raw (.CHX) files are written, how parts are added from a second
 * file, the text export, the settings file and the file record. Most tests open a file with
 * OpenAsProgram, change values on App.CHXWaveParaMsg and App.CProjectMessagePara, save through
 * CAppFile, then call Restart and reopen, so only what was written to disk can reach the
 * assertions. The save dialog's answer is set through SaveFileDialog.NextResult and NextFileName
 * before the save. AddPartFrom and TwoPartFile build a two-part state by appending a file mode and
 * a part to the message lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>F2/F3 saving result and raw files, F5 an added part, F4 the text export.</summary>
    public class SaveFileTests : ProgramTest
    {
        /// <summary>Adds the parts of another file, as MergeComponentPartDialog does.</summary>
        internal static void AddPartFrom(string path)
        {
            // A separate controller reads the file, so App.CAppFile and the file it holds are left
            // alone.
            CAppFileController other = new CAppFileController();
            Assert.True(other.OpenFile(path, false));
            CAppFileMode mode = new CAppFileMode();
            ComponentPart part = new ComponentPart();
            // The mode and the part are filled from the same read and added at the same index, so
            // both lists stay paired. ParaIndex records that index.
            mode.SetValue(other.CCHXFile);
            part.SetValue(other.CCHXFile);
            App.CHXWaveParaMsg.LstCHXAppFileMode.Add(mode);
            App.CHXWaveParaMsg.LstComponentPart.Add(part);
            part.ParaIndex = App.CHXWaveParaMsg.LstComponentPart.Count - 1;
        }

        /// <summary>Forgets the open file, as a fresh start of the program would.</summary>
        private static void Restart()
        {
            // Replaces the three shared objects. Other App state, such as the system settings,
            // carries over.
            App.CHXWaveParaMsg = new CHXWavePara();
            App.CAppFile = new CAppFileController();
            App.CProjectMessagePara = new ProjectMessagePara();
        }

        /// <summary>Opens a 2×2 part B1 and adds a 1×3 part B2.</summary>
        private static void TwoPartFile()
        {
            // B2's three points have distances 210 to 212 and peaks 600, 550 and 500, so each
            // point can be told apart after reloading.
            var other = Chx.Points(3);
            for (int i = 0; i < 3; i++)
            {
                other[i].Distance = 210 + i;
                other[i].Wave = Chx.Burst(Chx.Onset, 600 - 50 * i, 50);
            }
            Chx.Write("b.CHX", Chx.Make("B2", 1, 3, other));
            // a.CHX is opened as the program would open it; b.CHX is only added as a second part.
            Assert.True(OpenAsProgram(Chx.Write("a.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)))));
            AddPartFrom("b.CHX");
        }

        [Fact]
        public void SavedResultFileReopensWithItsValues()
        {
            var points = Chx.Points(4);
            points[1].Wave = Chx.Burst(Chx.Onset, 500, 60);
            points[3].Useful = false;
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B1", 2, 2, points))));
            CHXWavePara msg = App.CHXWaveParaMsg;
            ComponentPart part = msg.CurrentComponentPart;
            var tps = part.CTestArea.lstTestpointData;
            // Corrections, a high-pass filter, project text, a mark and a distance are changed
            // before saving, so each must survive the round trip.
            part.FVoiceTimeCorrection = 4;
            part.I32StationSpacingCorrection = 6;
            part.CTestArea.IsCalHighFilter = true;
            part.CTestArea.HighPassFilter = 20;
            part.CTestArea.LowPassFilter = 300;
            msg.CurrentFileMode.DesignStrength = "C40";
            App.CProjectMessagePara.TestingUnit = "Lab";
            App.CProjectMessagePara.TestMember = "Wang";
            tps[1].IsMarkAbnormal = true;
            tps[2].DistanceMeasurement = 250;
            // Recomputes first, so the times and speeds taken next already include the
            // corrections.
            msg.CalComprehensive(part, msg.CurrentFileMode);
            float?[] times = tps.Select(tp => tp.FirstVoiceTime).ToArray();
            float?[] speeds = tps.Select(tp => tp.FirstVoiceSpeed).ToArray();
            Microsoft.Win32.SaveFileDialog.NextResult = true;
            Microsoft.Win32.SaveFileDialog.NextFileName = "wall.CHXJG";

            Assert.True(App.CAppFile.SaveFile(msg, App.CProjectMessagePara));
            // A result save makes the controller point at the new file and ask to reopen it.
            Assert.True(App.CAppFile.INeedReOpenFile);
            Assert.Equal("wall.CHXJG", App.CAppFile.StrFilePath);

            Restart();
            Assert.True(OpenAsProgram("wall.CHXJG"));
            Assert.Equal(OpenFileType.ACHX, App.CAppFile.CHXOpenFileType);
            Assert.Equal("CHX-SY7-5.0.0-D", App.CAppFile.CCHXFile.STRFileHead);
            part = App.CHXWaveParaMsg.CurrentComponentPart;
            tps = part.CTestArea.lstTestpointData;
            Assert.Equal("B1", part.ComponentPartName);
            Assert.Equal(4, part.FVoiceTimeCorrection);
            Assert.Equal(6, part.I32StationSpacingCorrection);
            Assert.True(part.CTestArea.IsCalHighFilter);
            // Only the high-pass filter was switched on, and the low-pass one must read back off.
            Assert.False(part.CTestArea.IsCalLowFilter);
            Assert.Equal(20f, part.CTestArea.HighPassFilter);
            Assert.Equal(300f, part.CTestArea.LowPassFilter);
            Assert.Equal("C40", App.CHXWaveParaMsg.CurrentFileMode.DesignStrength);
            Assert.Equal("Lab", App.CProjectMessagePara.TestingUnit);
            Assert.Equal("Wang", App.CProjectMessagePara.TestMember);
            Assert.Equal(new[] { false, true, false, false }, tps.Select(tp => tp.IsMarkAbnormal));
            Assert.Equal(250, tps[2].DistanceMeasurement);
            Assert.False(tps[3].IsUseful);
            Assert.Equal(points[1].Wave, tps[1].LShortWaveData);
            // The reopened times and speeds must equal the saved ones exactly, since Equal on
            // float? is not tolerant.
            Assert.Equal(times, tps.Select(tp => tp.FirstVoiceTime));
            Assert.Equal(speeds, tps.Select(tp => tp.FirstVoiceSpeed));
        }

        [Fact]
        public void SaveAsRawWritesTheEditedMeasurementWithoutTheAnalysis()
        {
            // Kind 2 writes a raw file from a result file, so the analysis values must not carry
            // over.
            AnalyseResult analysis = new AnalyseResult { ZeroVoiceTime = 3, DesignStrength = "C40" };
            var points = Chx.Points(4);
            points[2].Wave = Chx.Burst(Chx.Onset, 450, 80);
            Assert.True(OpenAsProgram(Chx.Write("wall.CHXJG", Chx.Make("B1", 2, 2, points), analysis)));
            App.CHXWaveParaMsg.CurrentComponentPart.CTestArea.lstTestpointData[0].DistanceMeasurement = 250;

            Assert.True(App.CAppFile.SaveAsFile(App.CHXWaveParaMsg, App.CProjectMessagePara, "copy.CHX", 2));

            Restart();
            // OpenFile alone is enough here, because only the controller's raw fields are read.
            Assert.True(App.CAppFile.OpenFile("copy.CHX"));
            Assert.Equal(OpenFileType.CHX, App.CAppFile.CHXOpenFileType);
            Assert.Equal("CHX-SY7-2.0.0-D", App.CAppFile.CCHXFile.STRFileHead);
            // An index of 0 here goes with the file having no analysis section.
            Assert.Equal(0, App.CAppFile.CCHXFile.I32OtherDataMessageIndex);
            // The distance edited before saving is written into the raw file.
            Assert.Equal(250, App.CAppFile.CCHXFile.LI32DistanceMeasurement[0]);
            Assert.Equal(points[2].Wave, App.CAppFile.CCHXFile.LIATestData[2]);
        }

        [Fact]
        public void TextLongerThanItsFieldIsCutThereAndTheNextFieldKeepsItsValue()
        {
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)))));
            // The part name goes into a 50-byte UTF-16 field (25 characters), the testing unit
            // into a 50-byte GB2312 field (25 Chinese characters).
            App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName = new string('W', 30);
            // Chinese characters take two bytes in GB2312, so 30 of them overflow a 50-byte field
            // by 5.
            App.CProjectMessagePara.TestingUnit = new string('检', 30);
            App.CProjectMessagePara.TestMember = "王工";
            Microsoft.Win32.SaveFileDialog.NextResult = true;
            Microsoft.Win32.SaveFileDialog.NextFileName = "wall.CHXJG";
            Assert.True(App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara));

            Restart();
            Assert.True(OpenAsProgram("wall.CHXJG"));
            // The name is cut at 25 characters, and the field written after it still reads back
            // with its own value.
            Assert.Equal(new string('W', 25), App.CHXWaveParaMsg.CurrentComponentPart.ComponentPartName);
            Assert.Equal("D", App.CAppFile.CCHXFile.StrSavePath);
            Assert.Equal(new string('检', 25), App.CProjectMessagePara.TestingUnit);
            // The member field, written after the overlong testing unit, keeps its value.
            Assert.Equal("王工", App.CProjectMessagePara.TestMember);
        }

        [Fact]
        public void SaveAsResultRecordsTheFileWritten()
        {
            string records = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Record.xml";
            // The record file is deleted first, so [0] below is this save's entry.
            File.Delete(records);
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)))));

            // Kind 1 writes a result copy and records which file it came from.
            Assert.True(App.CAppFile.SaveAsFile(App.CHXWaveParaMsg, App.CProjectMessagePara, "copy.CHXJG", 1));

            Record record = XMLHelper.DecodeXML<List<Record>>(records)[0];
            File.Delete(records);
            Assert.True(File.Exists("copy.CHXJG"));
            Assert.Equal("wall.CHX", record.OriginalFile);
            Assert.Equal("copy.CHXJG", record.AnalysisFile);
        }

        [Fact]
        public void AnEmptySettingsFileReadsAsTheDefaults()
        {
            // A save writes the settings file after the data; one cut short there is empty.
            string settings = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "//SettingConfig.xml";
            // An empty file stands for one whose write stopped before any settings were saved.
            File.WriteAllText(settings, "");
            try
            {
                Assert.NotNull(SystemSetData.ReadPrintConfig());
            }
            finally
            {
                File.Delete(settings);
            }
        }

        [Fact]
        public void MultiPartResultFileKeepsEveryPart()
        {
            TwoPartFile();
            // Only the second part's mode is changed, to show that each mode is saved on its own.
            App.CHXWaveParaMsg.LstCHXAppFileMode[1].DesignStrength = "C50";
            Microsoft.Win32.SaveFileDialog.NextResult = true;
            Microsoft.Win32.SaveFileDialog.NextFileName = "a.CHXJG";
            Assert.True(App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara));

            Restart();
            Assert.True(OpenAsProgram("a.CHXJG"));
            CHXWavePara msg = App.CHXWaveParaMsg;
            Assert.Equal(new[] { "B1", "B2" }, msg.LstComponentPart.Select(p => p.ComponentPartName));
            // The parts come back in their saved order, with ParaIndex matching their positions.
            Assert.Equal(new[] { 0, 1 }, msg.LstComponentPart.Select(p => p.ParaIndex));
            Assert.Equal(2, msg.LstCHXAppFileMode.Count);
            ComponentPart second = msg.LstComponentPart[1];
            Assert.Equal(1, second.CTestArea.RowCount);
            Assert.Equal(3, second.CTestArea.ColumnCount);
            Assert.Equal(new int?[] { 210, 211, 212 }, second.CTestArea.lstTestpointData.Select(tp => tp.DistanceMeasurement));
            // Index 2 is the point with peak 600 - 50 × 2 = 500.
            Assert.Equal(Chx.Burst(Chx.Onset, 500, 50), second.CTestArea.lstTestpointData[2].LShortWaveData);
            Assert.Equal(Chx.OnsetTime, second.CTestArea.lstTestpointData[2].FirstVoiceTime);
            Assert.Equal("C50", msg.LstCHXAppFileMode[1].DesignStrength);
            Assert.Equal(4, msg.LstComponentPart[0].CTestArea.lstTestpointData.Count);
        }

        [Fact]
        public void RawSaveRefusesMoreThanOnePart()
        {
            TwoPartFile();

            // A raw file holds only one part, so the save stops before writing anything and shows
            // one message.
            Assert.False(App.CAppFile.SaveSourceFile(App.CHXWaveParaMsg, App.CProjectMessagePara, "copy.CHX"));
            Assert.Single(System.Windows.MessageBox.Shown);
            Assert.False(File.Exists("copy.CHX"));
        }

        [Fact]
        public void SaveCancelledInTheDialogWritesNothing()
        {
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)))));
            Microsoft.Win32.SaveFileDialog.NextResult = false;

            Assert.False(App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara));
            Assert.False(App.CAppFile.INeedReOpenFile);
            // The directory listing shows that nothing was written beside the opened file.
            Assert.Equal(new[] { "wall.CHX" }, Directory.GetFiles(".").Select(Path.GetFileName));
        }

        [Fact]
        public void ResultFileUnderARawNameIsSavedUnderTheResultName()
        {
            // A file with an analysis section but a raw name.
            AnalyseResult analysis = new AnalyseResult { DesignStrength = "C40" };
            Assert.True(OpenAsProgram(Chx.Write("old.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)), analysis)));

            // No dialog answer is set; the result name is built from the raw name.
            Assert.True(App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara));

            // old.CHX is no longer in the directory, and the recent-file list drops it.
            Assert.Equal(new[] { "old.CHXJG" }, Directory.GetFiles(".").Select(Path.GetFileName));
            Assert.Equal(new[] { "old.CHX" }, Window.RecentFileList.Removed);
            Assert.Equal("old.CHXJG", App.CAppFile.StrFilePath);
            Assert.True(App.CAppFile.INeedReOpenFile);
        }

        [Fact]
        public void LowercaseRawNameSavedTwiceKeepsOneResultFile()
        {
            Assert.True(OpenAsProgram(Chx.Write("point.chx", Chx.Make("B1", 2, 2, Chx.Points(4)))));
            Microsoft.Win32.SaveFileDialog.NextResult = true;
            Microsoft.Win32.SaveFileDialog.NextFileName = "point.chxJG";
            Assert.True(App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara));
            // Reopening the result file makes the second save target it directly.
            Assert.True(OpenAsProgram(App.CAppFile.StrFilePath));

            // The second save reuses point.chxJG instead of adding a new name, so only two files
            // remain.
            Assert.True(App.CAppFile.SaveFile(App.CHXWaveParaMsg, App.CProjectMessagePara));

            Assert.Equal(new[] { "point.chx", "point.chxJG" }, Directory.GetFiles(".").Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("point.chxJG", App.CAppFile.StrFilePath);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void TextExportWritesEachPartsValues(int parts)
        {
            var points = Chx.Points(4);
            points[3].Useful = false;
            Assert.True(OpenAsProgram(Chx.Write("a.CHX", Chx.Make("B1", 2, 2, points))));
            // With two parts, the export writes one file per part, named after the part.
            if (parts == 2)
                AddPartFrom(Chx.Write("b.CHX", Chx.Make("B2", 1, 3, Chx.Points(3))));
            CMyExcel excel = new CMyExcel();
            Microsoft.Win32.SaveFileDialog.NextResult = true;
            Microsoft.Win32.SaveFileDialog.NextFileName = "out.txt";
            // The dialog answer gives the base name out.txt.
            Assert.True(excel.ShowExportTxtDialog("title", "a"));

            try
            {
                excel.DoExportTxt(App.CHXWaveParaMsg, App.CProjectMessagePara);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // A single file is then opened with its program, which Linux has not.
            }

            string[] files = parts == 1 ? new[] { "out.txt" } : new[] { "out.B1.Txt", "out.B2.Txt" };
            for (int i = 0; i < parts; i++)
            {
                ComponentPart part = App.CHXWaveParaMsg.LstComponentPart[i];
                string[] lines = File.ReadAllLines(files[i]);
                Assert.Equal("构件总数:" + parts, lines[2]);
                Assert.Equal("构件编号:" + i, lines[3]);
                Assert.Equal("构件名称:" + part.ComponentPartName, lines[4]);
                Assert.Contains("声时临界值1:" + part.CTestArea.WaveSpeedCriticalValue1.ToString("f3"), lines);
                Assert.Contains("波幅平均值:" + part.CTestArea.AmplitudeCriticalAvg.ToString("f3"), lines);
                // Data rows start after the line beginning with the point-number heading, one row
                // per point.
                string[] rows = lines.SkipWhile(l => !l.StartsWith("测点序号")).Skip(1).Take(part.CTestArea.lstTestpointData.Count).ToArray();
                TestPoint first = part.CTestArea.lstTestpointData[0];
                // Default points give distance 200, time 60.00, speed 200 / 60 = 3.333 and
                // frequency 40.00, joined by fixed spacing.
                Assert.Equal("1-1       200       60.00       3.333       " + first.FirstVoiceAmplitude.Value.ToString("F2") + "       40.00", rows[0]);
                if (i == 0)
                    Assert.Equal("2-2       ", rows[3]);
            }
        }
    }
}
