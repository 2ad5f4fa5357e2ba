/*
 * These tests check that CommandHistoryItem.Undo and Redo pass each kind of recorded edit to the
 * matching method on the main window. The call carries the stored previous or present state and
 * the numbers 1, 2, 3 where that method takes them. Each Edits row pairs an operation type with
 * the call expected after undo and after redo. LastEdit rebuilds the recorded call as its name
 * followed by its arguments, so it compares directly with those rows. Other tests check what a
 * failed edit reports and that it leaves the change flag set, and how points are copied and
 * cloned.
 */
using System.Collections.Generic;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>E1/E2: undo and redo hand each recorded edit to its applier on the main window.</summary>
    public class CommandHistoryTests : ProgramTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test case, so these two parts are added before
        /// every case.
        /// </summary>
        public CommandHistoryTests()
        {
            App.CHXWaveParaMsg.LstComponentPart.Add(new ComponentPart { ComponentPartName = "B1" });
            App.CHXWaveParaMsg.LstComponentPart.Add(new ComponentPart { ComponentPartName = "B2" });
        }

        /// <summary>
        /// The same instances are used as the item's state and as the expected argument, so the
        /// comparison holds whether these types compare by value or by reference.
        /// </summary>
        public static IEnumerable<object[]> Edits()
        {
            var pastedBefore = new List<TestPoint>();
            var pastedAfter = new List<TestPoint>();
            var deleted = new TestPoint();
            var partBefore = new ComponentPart();
            var partAfter = new ComponentPart();
            var amendBefore = new List<Amendment>();
            var amendAfter = new List<Amendment>();
            var filterBefore = new FilterPara();
            var filterAfter = new FilterPara { IsCalLowFilter = true, LowPassFilter = 100 };
            // operation, previous, present, message type, undo call, redo call
            yield return Row(WaveOperationType.Paste, pastedBefore, pastedAfter, MessageType.NULL,
                Call("RecoverPasteTestPoint", 1, pastedBefore), Call("RecoverPasteTestPoint", 1, pastedAfter));
            // A delete keeps only the removed point. Undo restores that point, while redo deletes
            // again from the three numbers alone.
            yield return Row(WaveOperationType.Delete, deleted, null, MessageType.NULL,
                Call("RecoverDeleteTestPoint", 1, 2, 3, deleted), Call("DeleteTestPoint", 1, 2, 3));
            // The outlier edits keep no state, and only the flag changes. Undoing a setting passes
            // false and redoing it passes true, and the two rows for deleting are reversed.
            yield return Row(WaveOperationType.SettingOutliers, null, null, MessageType.NULL,
                Call("SettingOrDeleteOutliers", 1, 2, 3, false), Call("SettingOrDeleteOutliers", 1, 2, 3, true));
            yield return Row(WaveOperationType.DeleteOutliers, null, null, MessageType.NULL,
                Call("SettingOrDeleteOutliers", 1, 2, 3, true), Call("SettingOrDeleteOutliers", 1, 2, 3, false));
            yield return Row(WaveOperationType.SetFirstVoiceTime, 100, 120, MessageType.NULL,
                Call("SettingFirstVoiceTime", 1, 2, 3, 100), Call("SettingFirstVoiceTime", 1, 2, 3, 120));
            yield return Row(WaveOperationType.SetFirstVoiceAmplitude, 113, 130, MessageType.NULL,
                Call("SettingFirstVoiceAmplitudeIndex", 1, 2, 3, 113), Call("SettingFirstVoiceAmplitudeIndex", 1, 2, 3, 130));
            yield return Row(WaveOperationType.ChangeMessage, "C30", "C40", MessageType.MT_DesignStrength,
                Call("SettingProjectMessage", 1, "C30", MessageType.MT_DesignStrength), Call("SettingProjectMessage", 1, "C40", MessageType.MT_DesignStrength));
            yield return Row(WaveOperationType.AutomaticInterpretation, partBefore, partAfter, MessageType.NULL,
                Call("SettingAutomaticInterpretation", 1, partBefore), Call("SettingAutomaticInterpretation", 1, partAfter));
            // The amendment applier gets no numbers, only the list and a flag. The flag is true on
            // undo and false on redo.
            yield return Row(WaveOperationType.Amendment, amendBefore, amendAfter, MessageType.NULL,
                Call("SettingZeroVoiceTime", amendBefore, true), Call("SettingZeroVoiceTime", amendAfter, false));
            yield return Row(WaveOperationType.Digitalfiltering, filterBefore, filterAfter, MessageType.NULL,
                Call("SettingDigitalFilter", 1, filterBefore), Call("SettingDigitalFilter", 1, filterAfter));
            yield return Row(WaveOperationType.SetDistanceMeasurement, 200, 250, MessageType.NULL,
                Call("SettingDistanceMeasurement", 1, 2, 3, 200), Call("SettingDistanceMeasurement", 1, 2, 3, 250));
            yield return Row(WaveOperationType.ChangeSingleOrMulitiPart, true, false, MessageType.NULL,
                Call("SwitchSingleOrMulitiPart", true), Call("SwitchSingleOrMulitiPart", false));
        }

        private static object[] Row(WaveOperationType type, object previous, object present, MessageType messageType, object[] undo, object[] redo)
        {
            return new object[] { type, previous, present, messageType, undo, redo };
        }

        private static object[] Call(params object[] nameAndArgs)
        {
            return nameAndArgs;
        }

        /// <summary>
        /// Calls holds name–argument pairs. For example, after undoing SetFirstVoiceTime the list
        /// ends with SettingFirstVoiceTime and [1, 2, 3, 100], and then a status call whose first
        /// argument is "UndoSuccess". This method therefore returns [SettingFirstVoiceTime, 1, 2,
        /// 3, 100].
        /// </summary>
        private object[] LastEdit()
        {
            // The applier's call comes just before the status message.
            var call = Window.Calls[Window.Calls.Count - 2];
            var made = new List<object> { call.Key };
            made.AddRange(call.Value);
            return made.ToArray();
        }

        [Fact]
        public void PointSnapshotsTakeEveryFlagAndAWatchedPointClones()
        {
            // Paste and its undo copy points with SetValue; a point shown in a view has watchers.
            TestPoint target = new TestPoint { IsVoiceAmplitudeAbnormal = true };
            TestPoint source = new TestPoint();
            source.PropertyChanged += delegate { };

            // The target starts flagged, so this checks that SetValue overwrites the flag with the
            // source's false rather than leaving it. It also checks that the colour comes back as
            // "Black".
            target.SetValue(source);
            Assert.False(target.IsVoiceAmplitudeAbnormal);
            Assert.False(target.IsDataAbnormal);
            Assert.Equal("Black", target.VoiceAmplitudeAbnormalColor);

            source.IsVoiceAmplitudeAbnormal = true;
            // The source now has a handler attached, so this clone must still carry the flag set
            // just before.
            Assert.True(((TestPoint)source.Clone()).IsVoiceAmplitudeAbnormal);
        }

        [Theory]
        [MemberData(nameof(Edits))]
        public void UndoAndRedoReachTheirApplier(WaveOperationType type, object previous, object present, MessageType messageType, object[] undo, object[] redo)
        {
            var item = new CommandHistoryItem(type, 1, 2, 3, false, previous, present, messageType);
            // The flag is set first so that the assertion after Undo shows that a successful undo
            // clears it.
            App.CHXWaveParaMsg.BIsDeal = true;

            item.Undo();
            Assert.Equal(undo, LastEdit());
            Assert.Equal("UndoSuccess", Window.Calls[Window.Calls.Count - 1].Value[0]);
            Assert.False(App.CHXWaveParaMsg.BIsDeal);

            Assert.True(item.Redo());
            Assert.Equal(redo, LastEdit());
        }

        [Fact]
        public void AnEditWithTheWrongStateFailsAndKeepsTheChangeFlag()
        {
            // The times are given as strings here, while the matching row in Edits gives them as
            // whole numbers. This is what makes the undo and redo fail.
            var item = new CommandHistoryItem(WaveOperationType.SetFirstVoiceTime, 1, 2, 3, false, "100", "120", MessageType.NULL);
            App.CHXWaveParaMsg.BIsDeal = true;

            item.Undo();
            Assert.Equal("UndoFail", Window.Calls[Window.Calls.Count - 1].Value[0]);
            // A failed undo reports "UndoFail" and leaves the flag as it was.
            Assert.True(App.CHXWaveParaMsg.BIsDeal);

            // A failed redo returns false and reports "RedoFail".
            Assert.False(item.Redo());
            Assert.Equal("RedoFail", Window.Calls[Window.Calls.Count - 1].Value[0]);
        }
    }
}
