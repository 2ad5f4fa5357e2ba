using System;
using System.Linq;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>The CAlgorithm members the spectrum view and the digital filtering call.</summary>
    public class AlgorithmTests
    {
        private const double SiSeconds = 0.5e-6;

        internal static float[] Sine(int n, double kHz, double peak)
        {
            float[] x = new float[n];
            for (int i = 0; i < n; i++)
                x[i] = (float)(peak * Math.Sin(2 * Math.PI * kHz * 1e3 * i * SiSeconds));
            return x;
        }

        /// <summary>Amplitude of one frequency in x[from..], by projection onto it.</summary>
        internal static double ToneAmplitude(float[] x, int from, double kHz)
        {
            double re = 0, im = 0;
            int n = x.Length - from;
            for (int i = from; i < x.Length; i++)
            {
                double w = 2 * Math.PI * kHz * 1e3 * i * SiSeconds;
                re += x[i] * Math.Cos(w);
                im += x[i] * Math.Sin(w);
            }
            return 2 * Math.Sqrt(re * re + im * im) / n;
        }

        [Fact]
        public void SpectrumOfASinePeaksAtItsBinWithItsAmplitude()
        {
            // 512 samples at 0.5 µs: bins are 3906.25 Hz apart, so 39.0625 kHz is bin 10.
            const int n = 512;
            float[] data = Sine(n, 39.0625, 700);

            // In place, as the spectrum view calls it.
            CAlgorithm.Getspectrum(data, n, ref data, n);

            float max = CAlgorithm.GetAbsMaxValue(data, n / 2);
            Assert.Equal(700, max, 1f);
            Assert.Equal(10, Array.IndexOf(data, max));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FiltersPassTheirBandAndStopTheOther(bool highPass)
        {
            // 20 kHz and 400 kHz together; cut-off 100 kHz (in Hz), sampling interval 0.5 (in µs),
            // filtered in place, as the callers pass them.
            float[] low = Sine(1024, 20, 1000);
            float[] high = Sine(1024, 400, 1000);
            float[] data = low.Zip(high, (a, b) => a + b).ToArray();
            if (highPass)
                CAlgorithm.HighpassFilter(data, data, data.Length, 0.5f, 100e3f);
            else
                CAlgorithm.LowpassFilter(data, data, data.Length, 0.5f, 100e3f);

            double lowGain = ToneAmplitude(data, 200, 20) / 1000;
            double highGain = ToneAmplitude(data, 200, 400) / 1000;
            Assert.InRange(highPass ? highGain : lowGain, 0.8, 1.05);
            Assert.InRange(highPass ? lowGain : highGain, 0, 0.1);
        }

        [Theory]
        [InlineData(1024)]
        [InlineData(200)]
        public void DominantFrequencyOfASineIsItsOwn(int n)
        {
            // Raw samples about 2048 at 0.5 µs; 98 kHz lies within one 3.9 kHz bin of the result,
            // which is in kHz. A waveform shorter than the 256-value spectrum is padded.
            short[] raw = Sine(n, 98, 1000).Select(v => (short)(2048 + v)).ToArray();

            Assert.InRange(CAlgorithm.GetFrequence(1, raw, n, 0.5f), 94f, 102f);
        }

        [Fact]
        public void LeastSquaresGivesTheSlopeOfTheFittedRange()
        {
            float[] data = Enumerable.Range(0, 16).Select(i => 3f + 2.5f * i).ToArray();
            data[0] = 100f;   // outside the fitted range

            Assert.Equal(2.5f, CAlgorithm.MinSqrMethod_Sng(data, 4, 11, 0f, 0f), 4);
        }
    }
}
