/*
 * Checks CHXWavePara.CalComprehensive, which recomputes a part's analysis from its stored samples.
 * Each test opens a file with one useful point through OpenOnePoint, changes a setting on the
 * message or on the part, reruns the computation with the current file mode, and checks
 * LAnaParamData, arrival time and speed. The first two tests also check that LShortWaveData keeps
 * the samples as read, because the enhancement and the filters must work on a copy.
 */
using System;
using System.Linq;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>P1-P4: the recomputation of the waves (CHXWavePara.CalComprehensive) and the corrections.</summary>
    public class PreprocessingTests : ProgramTest
    {
        /// <summary>
        /// Amplitude of one sample step. Db in OpenFileTests uses the same factor.
        /// </summary>
        private const double AmplitudePerSample = 4000.0 / 4095 / 0.8702;   // gain 0

        /// <summary>
        /// A 2×1 grid with the second point unused leaves exactly one point to compute.
        /// </summary>
        private static ComponentPart OpenOnePoint(short[] wave)
        {
            var points = Chx.Points(2);
            points[0].Wave = wave;
            points[1].Useful = false;
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B1", 2, 1, points))));
            return App.CHXWaveParaMsg.CurrentComponentPart;
        }

        [Fact]
        public void EnhanceThenAnalyseThenReverseWorkOnACopyOfTheSamples()
        {
            short[] wave = Chx.Burst(Chx.Onset, 800, 40);
            wave[10] = 2348;   // before the first arrival: a third of its offset, 2148
            wave[20] = 2049;   // a third of 1 is 0: 2048
            wave[120] = 4000;  // from the first arrival on: three times, clamped to 4096
            wave[130] = 100;   // clamped to 0
            wave[140] = 2148;  // 2348
            // The copy is taken before opening, so it can later show that the stored samples were
            // left unchanged.
            short[] original = (short[])wave.Clone();
            ComponentPart part = OpenOnePoint(wave);
            CHXWavePara msg = App.CHXWaveParaMsg;
            // Turns on the enhancement and the reversal together, so each expected value below
            // passes through both.
            msg.IsWaveEnhance = 1;
            msg.IsWaveReserve = 1;

            msg.CalComprehensive(part, msg.CurrentFileMode);

            TestPoint tp = part.CTestArea.lstTestpointData[0];
            Assert.Equal(original, tp.LShortWaveData);
            int[] index = { 10, 20, 120, 130, 140 };
            int[] enhanced = { 2148, 2048, 4096, 0, 2348 };
            for (int k = 0; k < index.Length; k++)
            {
                AnaParamData ana = tp.LAnaParamData[index[k]];
                double a = (enhanced[k] - 2048) * AmplitudePerSample;
                // The reversal shows as the sign: for enhanced 2148, a ≈ 100 × 1.1225 = 112.25,
                // and Famplitude is expected to be -112.25.
                Assert.Equal(-a, ana.Famplitude, 1e-3);
                // A sample of exactly 2048 is expected to give 0 dB, not the negative infinity a
                // logarithm of zero would give.
                Assert.Equal(a == 0 ? 0 : 20 * Math.Log10(Math.Abs(a) / 2.5e-5), ana.FVoiceAmplitude, 1e-3);
            }
            // The first arrival time is unchanged, although every sample after the onset has been
            // enhanced.
            Assert.Equal(Chx.OnsetTime, tp.FirstVoiceTime.Value, 1e-4);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DigitalFilterKeepsItsBandAndStopsTheOther(bool highPass)
        {
            // The wave is two tones of 300 steps each, 20 kHz and 400 kHz, at 0.5 µs per sample,
            // centred on 2048.
            short[] wave = new short[Chx.SL];
            for (int j = 0; j < Chx.SL; j++)
                wave[j] = (short)Math.Round(2048 + 300 * Math.Sin(2 * Math.PI * 20e3 * j * 0.5e-6) + 300 * Math.Sin(2 * Math.PI * 400e3 * j * 0.5e-6));
            ComponentPart part = OpenOnePoint(wave);
            CHXWavePara msg = App.CHXWaveParaMsg;
            // Cut-offs are kept in kHz.
            part.CTestArea.IsCalLowFilter = !highPass;
            part.CTestArea.IsCalHighFilter = highPass;
            // Both cut-offs are 100 kHz, but only one filter is switched on, so the same data
            // serves both cases.
            part.CTestArea.LowPassFilter = 100;
            part.CTestArea.HighPassFilter = 100;

            msg.CalComprehensive(part, msg.CurrentFileMode);

            float[] filtered = part.CTestArea.lstTestpointData[0].LAnaParamData.Select(a => a.Famplitude).ToArray();
            double full = 300 * AmplitudePerSample;
            // Each tone is measured against its unfiltered size. The kept tone must stay between
            // 0.8 and 1.1 of it, and the other must fall below 0.15.
            double low = AlgorithmTests.ToneAmplitude(filtered, 100, 20) / full;
            double high = AlgorithmTests.ToneAmplitude(filtered, 100, 400) / full;
            Assert.InRange(highPass ? high : low, 0.8, 1.1);
            Assert.InRange(highPass ? low : high, 0, 0.15);
            Assert.Equal(wave, part.CTestArea.lstTestpointData[0].LShortWaveData);
        }

        [Fact]
        public void ZeroTimeAndSpacingCorrectionsMoveArrivalTimesAndSpeeds()
        {
            ComponentPart part = OpenOnePoint(Chx.Burst(Chx.Onset, 800, 40));
            CHXWavePara msg = App.CHXWaveParaMsg;

            // Every point's spacing becomes 250, and 4 µs is taken off each time.
            part.UpdateAllStationSpacing(250);
            part.FVoiceTimeCorrection = 4;
            msg.CalComprehensive(part, msg.CurrentFileMode);

            TestPoint tp = part.CTestArea.lstTestpointData[0];
            float time = Chx.OnsetTime - 4;
            // The correction moves the time but not the arrival index: time = OnsetTime - 4 and
            // speed = 250 / time.
            Assert.Equal(Chx.Onset, tp.FirstVoiceTimeIndex);
            Assert.Equal(time, tp.FirstVoiceTime.Value, 1e-4);
            Assert.Equal(250, tp.DistanceMeasurement);
            Assert.Equal(250 / time, tp.FirstVoiceSpeed.Value, 1e-4);
            // The correction applies to every sample's time, starting with sample 0 at Delay - 4.
            Assert.Equal(Chx.Delay - 4, tp.LAnaParamData[0].FVoiceTime, 1e-4);
            Assert.Equal(250 / time, tp.LAnaParamData[Chx.Onset].FVoiceSpeed, 1e-4);
            TestPoint unused = part.CTestArea.lstTestpointData[1];
            // The unused point keeps a null distance and speed even after the spacing update.
            Assert.Null(unused.DistanceMeasurement);
            Assert.Null(unused.FirstVoiceSpeed);
        }
    }
}
