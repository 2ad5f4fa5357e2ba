/*
 * Checks how measurement files are read. Each test writes a file with the Chx helpers and opens it
 * with CAppFile.OpenFile, which fills only the file controller, or with OpenAsProgram, after which
 * App.CHXWaveParaMsg and App.CProjectMessagePara are also read. Db and Bar recompute the program's
 * sample-to-decibel conversion and its critical-value bar independently, and other test classes
 * reuse them. The failure tests open a good file first, because a refused file must leave the file
 * already open in place. One test swaps the current culture and restores it in finally so later
 * tests are not affected.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>F1: reading .CHX / .CHXJG files and building the parts, points and critical values.</summary>
    public class OpenFileTests : ProgramTest
    {
        /// <summary>
        /// Centres the sample on 2048, scales it, then takes 20·log10 of its magnitude over 2.5e-5.
        /// Because of Abs, 2148 and 1948 give the same result, and 2048 itself gives negative
        /// infinity.
        /// </summary>
        internal static double Db(int sample)
        {
            double a = (sample - 2048) * 4000.0 / 4095 / 0.8702;
            return 20 * Math.Log10(Math.Abs(a) / 2.5e-5);
        }

        /// <summary>Mean minus λ times the sample deviation, the bar the critical values use.</summary>
        internal static double Bar(double[] values, double lambda)
        {
            // The sample deviation divides by n - 1, so at least two values are needed; one value
            // gives 0 / 0, which is NaN.
            double mean = values.Average();
            double dev = Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / (values.Length - 1));
            // Example: {5.0, 4.8, 4.8} with λ 1.65 gives mean 4.867, deviation 0.1155 and bar ≈
            // 4.676.
            return mean - lambda * dev;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void WrittenFileReadsBackAsItsKind(bool resultFile)
        {
            // Four points on a 2×2 grid. Point 1 gets its own distance and wave, and point 3 is
            // marked unused.
            var points = Chx.Points(4);
            points[1].Distance = 230;
            points[1].Wave = Chx.Burst(Chx.Onset, 500, 60);
            points[3].Useful = false;
            // A null analysis writes a plain measurement; an AnalyseResult adds the analysis
            // section.
            AnalyseResult analysis = !resultFile ? null : new AnalyseResult
            {
                ZeroVoiceTime = 3, I32RangeCorrection = 5, IsCalLowFilter = 1, I32LowpassFiltering = 120,
                DesignStrength = "C40", ProjectName = "Bridge", TestingUnit = "Lab"
            };
            // Both kinds get the name wall.CHX, so the kind asserted below must come from the
            // file's contents, not from its extension.
            string path = Chx.Write("wall.CHX", Chx.Make("B1", 2, 2, points), analysis);

            Assert.True(App.CAppFile.OpenFile(path));

            CAppFileController file = App.CAppFile;
            Assert.Equal(resultFile ? OpenFileType.ACHX : OpenFileType.CHX, file.CHXOpenFileType);
            Assert.Equal(resultFile, file.BIsFileAnalyse);
            Assert.True(file.IsOpen);
            Assert.Equal("B1", file.CCHXFile.StrComponentName);
            Assert.Equal("2024-03-31 10:20:30", file.CCHXFile.StrFileSaveDate);
            // Rows are numbered from 1 in point order across the 2×2 grid, and LStrTestPointNo
            // gives row-column, so point 1 is "1-2".
            Assert.Equal(new[] { 1, 1, 2, 2 }, file.CCHXFile.LI32CurrentRow);
            Assert.Equal("1-2", file.CCHXFile.LStrTestPointNo[1]);
            Assert.Equal(230, file.CCHXFile.LI32DistanceMeasurement[1]);
            // The unused flag is read back as written, and point 3's wave is still read.
            Assert.Equal(new[] { true, true, true, false }, file.CCHXFile.LIsUseful);
            Assert.Equal(points[1].Wave, file.CCHXFile.LIATestData[1]);
            if (resultFile)
            {
                Assert.Equal(3, file.CCHXAnalyseResult.ZeroVoiceTime);
                Assert.Equal(5, file.CCHXAnalyseResult.I32RangeCorrection);
                Assert.Equal(1, file.CCHXAnalyseResult.IsCalLowFilter);
                Assert.Equal(120, file.CCHXAnalyseResult.I32LowpassFiltering);
                Assert.Equal("C40", file.CCHXAnalyseResult.DesignStrength);
                Assert.Equal("Lab", file.CCHXAnalyseResult.TestingUnit);
            }
        }

        [Fact]
        public void OpeningBuildsPartsPointsCriticalValuesAndFlags()
        {
            // Eight useful points with speeds d/60 km/s (time 60 µs), point 6 with a weak first
            // wave, point 7 slow, point 8 unused.
            int[] distances = { 276, 273, 270, 267, 264, 261, 258, 192 };
            // The distances over 60 µs give 4.6 down to 4.35 km/s, and 192 gives 3.2. Peak 200 at
            // index 6 makes that point's first wave weak.
            int[] peaks = { 800, 790, 780, 770, 760, 750, 200, 740 };
            var points = Chx.Points(9);
            for (int i = 0; i < 8; i++)
            {
                points[i].Distance = distances[i];
                points[i].Speed = distances[i] / 60f;
                points[i].Wave = Chx.Burst(Chx.Onset, peaks[i], 40);
            }
            points[8].Useful = false;
            string path = Chx.Write("wall.CHX", Chx.Make("B1", 3, 3, points));
            // The open is expected to clear this flag (asserted below).
            App.CHXWaveParaMsg.BIsDeal = true;   // unsaved changes in the file open before

            Assert.True(OpenAsProgram(path));

            // The first window call made by the open must be the switch to the new file.
            Assert.Equal("SwitchOpenFile", Window.Calls[0].Key);
            CHXWavePara msg = App.CHXWaveParaMsg;
            Assert.False(msg.BIsDeal);
            Assert.Single(msg.LstComponentPart);
            Assert.Single(msg.LstCHXAppFileMode);
            ComponentPart part = msg.CurrentComponentPart;
            Assert.Equal("B1", part.ComponentPartName);
            // The list holds nine points, but TestPointAmount counts only the eight useful ones.
            Assert.Equal(8, part.TestPointAmount);
            Assert.Equal(0, msg.CurrentSelectTestPoint.ParaIndex);
            Assert.Equal(Chx.SI, msg.CurrentFileMode.SamplingInterval);
            Assert.Equal(Chx.SL, msg.CurrentFileMode.SamplingLength);
            Assert.Equal("2024-03-01 10:20:30", msg.CurrentFileMode.FillingDate);
            Assert.Equal("Bridge", App.CProjectMessagePara.ProjectName);
            Assert.Equal("2024-03-31 10:20:30", App.CProjectMessagePara.TestDate);

            var tps = part.CTestArea.lstTestpointData;
            for (int i = 0; i < 8; i++)
            {
                TestPoint tp = tps[i];
                Assert.Equal(Chx.Onset, tp.FirstVoiceTimeIndex);
                Assert.Equal(Chx.OnsetTime, tp.FirstVoiceTime.Value, 1e-3);
                Assert.Equal(distances[i] / 60.0, tp.FirstVoiceSpeed.Value, 1e-3);
                // The 40 kHz wave tops out 12.5 samples after the onset; the run turns at 113.
                Assert.Equal(113, tp.FirstVoiceAmplitudeIndex);
                Assert.Equal(Db(points[i].Wave[113]), tp.FirstVoiceAmplitude.Value, 1e-2);
            }
            // The unused point gets no derived values: its nullable fields stay null and its
            // indexes are -1.
            TestPoint unused = tps[8];
            Assert.Null(unused.DistanceMeasurement);
            Assert.Null(unused.FirstVoiceTime);
            Assert.Null(unused.LShortWaveData);
            Assert.Equal(-1, unused.FirstVoiceTimeIndex);
            Assert.Equal(-1, unused.FirstVoiceAmplitudeIndex);

            // Speed: 3.2 (the slow point) falls below the first bar and is dropped; the bars
            // come from the seven left (λ1 1.65, λ2 1.25 for up to 20 points).
            double[] kept = distances.Take(7).Select(d => d / 60.0).ToArray();
            TestArea area = part.CTestArea;
            // The suspicious threshold comes out as 3.2, the slow point's speed.
            Assert.Equal(3.2f, area.VoiceSpeedSuspiciousData, 1e-4);
            Assert.Equal(Bar(kept, 1.65), area.WaveSpeedCriticalValue1, 1e-3);
            Assert.Equal(Bar(kept, 1.25), area.WaveSpeedCriticalValue2, 1e-3);
            // The average, like the bars, uses only the seven values that were kept.
            Assert.Equal(kept.Average(), area.WaveSpeedAvg, 1e-3);
            // Amplitude: the weak point is dropped the same way.
            double[] keptDb = new[] { 0, 1, 2, 3, 4, 5, 7 }.Select(i => (double)tps[i].FirstVoiceAmplitude.Value).ToArray();
            // (The program sums squares in float, so around 150 dB the bar is good to about 0.01.)
            Assert.InRange(area.AmplitudeCriticalValue1 - Bar(keptDb, 1.65), -0.05, 0.05);
            // Every useful point is at 40 kHz, so the frequency bar is 40 and no point can fall
            // below it.
            Assert.Equal(40f, area.BasicFrequencyCriticalValue1);

            Assert.Equal(new[] { 7 }, Enumerable.Range(0, 9).Where(i => tps[i].IsVoiceSpeedAbnormal));
            Assert.Equal(new[] { 6 }, Enumerable.Range(0, 9).Where(i => tps[i].IsVoiceAmplitudeAbnormal));
            Assert.DoesNotContain(tps, tp => tp.IsBasicFrequencyAbnormal);
        }

        [Theory]
        [InlineData("missing")]
        [InlineData("cut in the point records")]
        [InlineData("cut in the waves")]
        public void AFileThatCannotBeReadIsRefusedAndTheOpenFileStaysOpen(string fault)
        {
            // The good file is opened first, so the assertions show that a refused open does not
            // replace it.
            string good = Chx.Write("good.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)));
            Assert.True(App.CAppFile.OpenFile(good));
            byte[] bytes = File.ReadAllBytes(good);
            string bad = "bad.CHX";
            // For "missing" nothing is written, so bad.CHX does not exist. The other two cuts end
            // the file ten bytes short of the point records' end, or of its last wave.
            if (fault == "cut in the point records")
                File.WriteAllBytes(bad, bytes.Take(576 + 88 * 4 - 10).ToArray());
            else if (fault == "cut in the waves")
                File.WriteAllBytes(bad, bytes.Take(bytes.Length - 10).ToArray());

            Assert.False(App.CAppFile.OpenFile(bad));
            // The controller still holds the good file's path, kind, name and all four waves.
            Assert.True(App.CAppFile.IsOpen);
            Assert.Equal(good, App.CAppFile.StrFilePath);
            Assert.Equal(OpenFileType.CHX, App.CAppFile.CHXOpenFileType);
            Assert.Equal("B1", App.CAppFile.CCHXFile.StrComponentName);
            Assert.Equal(4, App.CAppFile.CCHXFile.LIATestData.Count);
        }

        [Fact]
        public void CheckingWhetherAnotherFileIsAnalysedLeavesTheOpenFile()
        {
            Assert.True(App.CAppFile.OpenFile(Chx.Write("wall.CHX", Chx.Make("B1", 2, 2, Chx.Points(4)))));
            CHXFile other = Chx.Make("B2", 1, 3, Chx.Points(3));
            // The head is different from wall.CHX's, so any overwrite of the open file's fields
            // would show.
            other.STRFileHead = "CHX-SY6-5.0.0-E";
            Chx.Write("other.CHXJG", other, new AnalyseResult());

            // IsFileAnalyse is expected to read the other file without touching CCHXFile; the
            // three fields below still hold wall.CHX's values.
            Assert.True(App.CAppFile.IsFileAnalyse("other.CHXJG"));

            Assert.Equal("CHX-SY7-1.0.0-D", App.CAppFile.CCHXFile.STRFileHead);
            Assert.Equal(0, App.CAppFile.CCHXFile.I32AnalyzeParaIndex);
            Assert.Equal(576 + 88 * 4, App.CAppFile.CCHXFile.I32DataMessage2);
        }

        [Theory]
        [InlineData("ar-SA", "2024-03-31 10:20:30", "2024-03-01 10:20:30")]
        [InlineData("zh-CN", "", "")]
        [InlineData("zh-CN", "unknown", "")]
        public void TheSaveDateIsReadInAnyCultureAndAnUnreadableOneGivesNoFillingDate(string culture, string saveDate, string fillingDate)
        {
            CultureInfo oldCulture = CultureInfo.CurrentCulture;
            // The default calendar of ar-SA is not Gregorian, so a save date parsed with the
            // current culture would come out as a different date.
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                CHXFile f = Chx.Make("B1", 2, 2, Chx.Points(4));
                f.StrFileSaveDate = saveDate;

                Assert.True(OpenAsProgram(Chx.Write("wall.CHX", f)));

                // An empty or unreadable save date leaves the filling date empty, while
                // FileRetentionTime keeps the raw string and the file still opens with all four
                // points.
                Assert.Equal(fillingDate, App.CHXWaveParaMsg.CurrentFileMode.FillingDate);
                Assert.Equal(fillingDate, App.CProjectMessagePara.FillingDate);
                Assert.Equal(saveDate, App.CHXWaveParaMsg.CurrentFileMode.FileRetentionTime);
                Assert.Equal(4, App.CHXWaveParaMsg.CurrentComponentPart.TestPointAmount);
            }
            finally
            {
                CultureInfo.CurrentCulture = oldCulture;
            }
        }
    }
}
