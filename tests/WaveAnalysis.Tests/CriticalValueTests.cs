/*
 * Checks how CHXWavePara computes critical values. Each test builds ComponentPart objects through
 * Part, runs CalculateCriticalValue on one part or on a list of parts, then reads the λ factors,
 * the two speed bars and which points carry IsVoiceSpeedAbnormal. SpeedFlags turns those flags
 * into point indexes, so one assertion covers a whole part. Expected bars come from
 * OpenFileTests.Bar (mean minus λ times the sample deviation), so that helper and the program must
 * agree on the formula. The shared App.CHXWaveParaMsg runs every computation and keeps the λ
 * factors and the part list that the last test reads.
 */
using System;
using System.Linq;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>A1, N9 and every recomputation: the critical values and the flagged points.</summary>
    public class CriticalValueTests : ProgramTest
    {
        /// <summary>A part of useful points with these speeds (amplitude 100 dB, frequency 40 kHz).</summary>
        private static ComponentPart Part(int procedure, float[] speeds, float[] frequencies = null)
        {
            // If frequencies is given it must have at least as many entries as speeds, because it
            // is indexed by the same i. Otherwise every point gets 40.
            ComponentPart part = new ComponentPart { ComponentPartName = "P" };
            // In these tests procedure 0 makes the bars be computed from the points, and procedure
            // 1 keeps the values already set on the area, as the custom-value tests check.
            part.CTestArea.DecisionProcedure = procedure;
            for (int i = 0; i < speeds.Length; i++)
            {
                // Every point is useful and has the same amplitude, so only the speeds (and, when
                // given, the frequencies) differ between points.
                part.CTestArea.lstTestpointData.Add(new TestPoint
                {
                    IsUseful = true, FirstVoiceSpeed = speeds[i], FirstVoiceAmplitude = 100,
                    BasicFrequency = frequencies == null ? 40 : frequencies[i]
                });
            }
            return part;
        }

        /// <summary>
        /// Indexes cover the whole point list in list order, so they match positions in the speeds
        /// array passed to Part.
        /// </summary>
        private static int[] SpeedFlags(ComponentPart part)
        {
            var tps = part.CTestArea.lstTestpointData;
            return Enumerable.Range(0, tps.Count).Where(i => tps[i].IsVoiceSpeedAbnormal).ToArray();
        }

        /// <summary>
        /// Each count lands in a different branch of the λ lookup. The speeds are all equal, so
        /// only the factors are compared.
        /// </summary>
        [Theory]
        [InlineData(1, 1.65, 1.05)]     // one value left: λ3 replaces λ2
        [InlineData(5, 1.65, 1.25)]     // up to 20: the first row
        [InlineData(21, 1.67, 1.26)]    // between keys 20 and 22: their mean
        [InlineData(44, 2.00, 1.43)]    // a key of its own
        [InlineData(200, 2.50, 1.77)]   // from 160 on: the last row
        public void LambdaFollowsThePointCount(int count, double lambda1, double lambda2)
        {
            // Frequencies 41, 40, 41, ... lose no value, so the last bars use all of them.
            float[] frequencies = Enumerable.Range(0, count).Select(i => 41f - i % 2).ToArray();
            // The factors are read from the message object, not from the part, so they hold
            // whatever the last computation set.
            CHXWavePara msg = App.CHXWaveParaMsg;

            // All speeds are 4, so the speed values play no part in the result and only the point
            // count matters.
            msg.CalculateCriticalValue(Part(0, Enumerable.Repeat(4f, count).ToArray(), frequencies));

            Assert.Equal(lambda1, msg.FLambda1, 1e-4);
            Assert.Equal(lambda2, msg.FLambda2, 1e-4);
        }

        [Fact]
        public void AStoredSuspiciousThresholdCutsAfterTheFirstValueAtOrBelowIt()
        {
            // Sorted from the top, the values are 5.0, 4.8, 4.8, 3.0, 2.9. Against 4.9 the first
            // value at or below it is 4.8.
            ComponentPart part = Part(0, new[] { 4.8f, 3.0f, 5.0f, 2.9f, 4.8f });
            part.CTestArea.VoiceSpeedSuspiciousData = 4.9f;

            App.CHXWaveParaMsg.CalculateCriticalValue(part);

            // 5.0, 4.8, 4.8 stay (the tie at 4.8 is not split); 3.0 and 2.9 are cut.
            double[] kept = { 5.0, 4.8, 4.8 };
            // A threshold that is already stored is not overwritten by the computation.
            Assert.Equal(4.9f, part.CTestArea.VoiceSpeedSuspiciousData);
            Assert.Equal(OpenFileTests.Bar(kept, 1.65), part.CTestArea.WaveSpeedCriticalValue1, 1e-3);
            Assert.Equal(OpenFileTests.Bar(kept, 1.25), part.CTestArea.WaveSpeedCriticalValue2, 1e-3);
            // The bar from {5.0, 4.8, 4.8} is 4.867 - 1.65 × 0.1155 ≈ 4.676. Only 3.0 (index 1)
            // and 2.9 (index 3) lie below it.
            Assert.Equal(new[] { 1, 3 }, SpeedFlags(part));
        }

        [Fact]
        public void CustomCriticalValuesAreKeptAndFlagOnlyValuesStrictlyBelow()
        {
            // With procedure 1 the bars set below are used as they are. 4.5 equals bar 1 and so is
            // not flagged; only 4.4 at index 2 is.
            ComponentPart part = Part(1, new[] { 5.0f, 4.5f, 4.4f });
            part.CTestArea.WaveSpeedCriticalValue1 = 4.5f;
            part.CTestArea.WaveSpeedCriticalValue2 = 4.2f;

            App.CHXWaveParaMsg.CalculateCriticalValue(part);

            Assert.Equal(4.5f, part.CTestArea.WaveSpeedCriticalValue1);
            Assert.Equal(4.2f, part.CTestArea.WaveSpeedCriticalValue2);
            Assert.Equal(new[] { 2 }, SpeedFlags(part));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void APartWithoutUsefulPointsThrows(bool pooled)
        {
            // With no useful point left there is nothing to take a mean of, and both overloads are
            // expected to throw.
            ComponentPart part = Part(0, new[] { 4f, 4f });
            foreach (TestPoint tp in part.CTestArea.lstTestpointData)
                tp.IsUseful = false;

            if (pooled)
                Assert.Throws<InvalidOperationException>(() => App.CHXWaveParaMsg.CalculateCriticalValue(new[] { part }.ToList()));
            else
                Assert.Throws<InvalidOperationException>(() => App.CHXWaveParaMsg.CalculateCriticalValue(part));
        }

        [Fact]
        public void PooledValuesAreSharedByTheStatisticalPartsOnly()
        {
            // a and b are pooled; custom uses procedure 1 and keeps its own bar. The pooled
            // maximum is 4.6, so the suspicious threshold is 3.8.
            ComponentPart a = Part(0, new[] { 4.6f, 4.5f, 4.4f });
            ComponentPart b = Part(0, new[] { 4.55f, 4.45f, 3.0f });
            ComponentPart custom = Part(1, new[] { 3.9f, 4.1f });
            custom.CTestArea.WaveSpeedCriticalValue1 = 4.0f;

            App.CHXWaveParaMsg.CalculateCriticalValue(new[] { a, b, custom }.ToList());

            // Suspicious threshold max - 0.8 = 3.8 keeps 3.0; the bar then drops it.
            double bar = OpenFileTests.Bar(new[] { 4.6, 4.55, 4.5, 4.45, 4.4 }, 1.65);
            Assert.Equal(bar, a.CTestArea.WaveSpeedCriticalValue1, 1e-3);
            Assert.Equal(bar, b.CTestArea.WaveSpeedCriticalValue1, 1e-3);
            Assert.Equal(4.0f, custom.CTestArea.WaveSpeedCriticalValue1);
            // a's lowest value, 4.4, is above 4.3695, so a has no flags. b's 3.0 at index 2 is
            // flagged. custom's 3.9 is below its own 4.0, while 4.1 is not.
            Assert.Empty(SpeedFlags(a));
            Assert.Equal(new[] { 2 }, SpeedFlags(b));
            Assert.Equal(new[] { 0 }, SpeedFlags(custom));
        }

        [Fact]
        public void SwitchingToPooledGivesEveryPartTheSelectedPartsProcedure()
        {
            // The parts are added to the message lists because the switch below works on
            // LstComponentPart.
            CHXWavePara msg = App.CHXWaveParaMsg;
            ComponentPart selected = Part(0, new[] { 4.6f, 4.5f, 4.4f });
            ComponentPart custom = Part(1, new[] { 3.9f, 4.1f });
            msg.LstComponentPart.Add(selected);
            msg.LstComponentPart.Add(custom);
            // The selected part must be set before the switch, because its procedure (0) is the
            // one given to every part.
            msg.CurrentComponentPart = selected;

            // The setter itself does the switch and recomputes the pooled values. No separate call
            // is made.
            msg.BIsSinglePartComponent = false;

            Assert.Equal(0, custom.CTestArea.DecisionProcedure);
            // The pool now includes custom's points: mean 4.3, deviation sqrt(0.34 / 4) ≈ 0.2915,
            // bar ≈ 3.819. 3.9 stays above the 3.8 threshold and so is kept.
            double bar = OpenFileTests.Bar(new[] { 4.6, 4.5, 4.4, 4.1, 3.9 }, 1.65);
            Assert.Equal(bar, selected.CTestArea.WaveSpeedCriticalValue1, 1e-3);
            Assert.Equal(bar, custom.CTestArea.WaveSpeedCriticalValue1, 1e-3);
            // The switch is also expected to ask the data form view to refresh.
            Assert.True(Window.dataFormView.IsRefresh);
        }
    }
}
