/*
 * One entry of an undo/redo history for waveform editing. It records the operation kind, the
 * selected part, row and column, a processed flag, and before and after state objects. Undo hands
 * PreviousState and Redo hands PresentState to the matching MainWindow method, cast to the type
 * that operation stores. Both build a localized position text and operation name and report
 * success or failure on the status bar, catching exceptions thrown inside their switch. Undo also
 * restores App.CHXWaveParaMsg.BIsDeal to the recorded flag, while Redo instead returns whether it
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace CALVOZO
{
    public class CommandHistoryItem
    {
        /// <summary>
        /// 操作类型
        /// </summary>
        public WaveOperationType WOperationType { get; set; }

        /// <summary>
        /// 操作时选择的构件Index
        /// </summary>
        public int Int32CurrentSelectPart { get; set; }

        /// <summary>
        /// 操作时选择的行Index
        /// </summary>
        public int Int32CurrentSelectRowNum { get; set; }

        /// <summary>
        /// 操作时选择的列Index
        /// </summary>
        public int Int32CurrentSelectColumnNum { get; set; }

        /// <summary>
        /// Bid状态
        /// </summary>
        public bool BIsDeal { get; set; }

        /// <summary>
        /// 操作之前的状态
        /// </summary>
        public object PreviousState { get; set; }

        /// <summary>
        /// 操作之后的状态
        /// </summary>
        public object PresentState { get; set; }

        /// <summary>
        /// 消息操作类型
        /// </summary>
        public MessageType CMessageType { get; set; }

        /// <summary>
        /// previousState and presentState must hold the type each case casts to. That is
        /// List&lt;TestPoint&gt; for Paste, a TestPoint before a Delete, a boxed int for
        /// first-voice time, amplitude index and distance, and ComponentPart,
        /// List&lt;Amendment&gt;, FilterPara or bool for the remaining kinds. A mismatch throws
        /// inside the switch and is reported as a failed undo or redo.
        /// </summary>
        public CommandHistoryItem(WaveOperationType wOperationType, int i32CurrentSelectPart, int i32CurrentSelectRowNum, int i32CurrentSelectColumnNum, bool oldIsDeal, object previousState, object presentState, MessageType messageType)
        {
            WOperationType = wOperationType;
            Int32CurrentSelectPart = i32CurrentSelectPart;
            Int32CurrentSelectRowNum = i32CurrentSelectRowNum;
            Int32CurrentSelectColumnNum = i32CurrentSelectColumnNum;
            BIsDeal = oldIsDeal;
            PreviousState = previousState;
            PresentState = presentState;
            CMessageType = messageType;
        }

        #region Undo

        /// <summary>
        /// 是否可撤销
        /// </summary>
        public bool CanUndo
        {
            get
            {
                // Only NONE is refused; every other kind counts as undoable, including one that
                // has no case in the switch below.
                if (WOperationType == WaveOperationType.NONE)
                    return false;
                else
                    return true;
            }
        }
        //<summary>
        //撤销操作
        //</summary>
        public void Undo()
        {
            // The position text is the part name looked up by Int32CurrentSelectPart in
            // LstComponentPart. Row and column are added only when both are above 0, so 0 marks an
            // operation on the whole part.
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            string strPosition = Application.Current.FindResource("ComponentPart").ToString();
            strPosition = strPosition + "[" + App.CHXWaveParaMsg.LstComponentPart[this.Int32CurrentSelectPart].ComponentPartName + "]";
            if (this.Int32CurrentSelectRowNum > 0 && this.Int32CurrentSelectColumnNum > 0)
            {
                // The RowColumn resource is a format string that receives the row as {0} and the
                // column as {1}.
                strPosition += string.Format(Application.Current.FindResource("RowColumn").ToString(), this.Int32CurrentSelectRowNum.ToString(), this.Int32CurrentSelectColumnNum);
            }

            string oStr = GetStringByOperationType();

            try
            {
                // Each case replays the stored before-state. Paired opposite operations are undone
                // by calling the other direction: SettingOutliers is undone with false and
                // DeleteOutliers with true.
                switch (this.WOperationType)
                {
                    case WaveOperationType.Paste:
                        // Paste is undone by restoring the point list captured before the paste.
                        mainWindow.RecoverPasteTestPoint(this.Int32CurrentSelectPart, (List<TestPoint>)PreviousState);
                        break;
                    case WaveOperationType.Delete:
                        // The deleted TestPoint saved in PreviousState is put back at its recorded
                        // row and column.
                        mainWindow.RecoverDeleteTestPoint(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (TestPoint)this.PreviousState);
                        break;
                    case WaveOperationType.SettingOutliers:
                        mainWindow.SettingOrDeleteOutliers(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, false);
                        break;
                    case WaveOperationType.DeleteOutliers:
                        mainWindow.SettingOrDeleteOutliers(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, true);
                        break;
                    case WaveOperationType.SetFirstVoiceTime:
                        mainWindow.SettingFirstVoiceTime(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (int)this.PreviousState);
                        break;
                    case WaveOperationType.SetFirstVoiceAmplitude:
                        mainWindow.SettingFirstVoiceAmplitudeIndex(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (int)this.PreviousState);
                        break;
                    case WaveOperationType.ChangeMessage:
                        // The state is passed uncast together with CMessageType, which tells
                        // SettingProjectMessage which project field the value belongs to.
                        mainWindow.SettingProjectMessage(this.Int32CurrentSelectPart, this.PreviousState, this.CMessageType);
                        break;
                    case WaveOperationType.AutomaticInterpretation:
                        mainWindow.SettingAutomaticInterpretation(this.Int32CurrentSelectPart, (ComponentPart)this.PreviousState);
                        break;
                    case WaveOperationType.Amendment:
                        // The flag is true on undo and false on redo.
                        mainWindow.SettingZeroVoiceTime((List<Amendment>)this.PreviousState, true);
                        break;
                    case WaveOperationType.Digitalfiltering:
                        mainWindow.SettingDigitalFilter(this.Int32CurrentSelectPart, (FilterPara)this.PreviousState);
                        break;
                    case WaveOperationType.SetDistanceMeasurement:
                        mainWindow.SettingDistanceMeasurement(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (int)this.PreviousState);
                        break;
                    case WaveOperationType.ChangeSingleOrMulitiPart:
                        mainWindow.SwitchSingleOrMulitiPart((bool)this.PreviousState);
                        break;
                }

                // The processed flag is restored only after the switch completes; an exception
                // skips it, and the failure text is shown instead.
                mainWindow.UpdateStatusInfo(string.Format(Application.Current.FindResource("UndoSuccess").ToString(), strPosition, oStr));
                App.CHXWaveParaMsg.BIsDeal = this.BIsDeal;
            }
            catch (Exception)
            {
                mainWindow.UpdateStatusInfo(string.Format(Application.Current.FindResource("UndoFail").ToString(), strPosition, oStr));
            }

        }

        /// <summary>
        /// Builds the bracketed, localized operation name shown in status messages. ChangeMessage
        /// adds the changed field after a colon, and any operation or message kind without a case
        /// yields an empty string.
        /// </summary>
        private string GetStringByOperationType()
        {
            string oStr = "";
            switch (this.WOperationType)
            {
                case WaveOperationType.Paste:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("Paste").ToString());
                    break;
                case WaveOperationType.Delete:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("Delete").ToString());
                    break;
                case WaveOperationType.SettingOutliers:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("SettingOutliers").ToString());
                    break;
                case WaveOperationType.DeleteOutliers:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("DeletingOutliers").ToString());
                    break;
                case WaveOperationType.SetFirstVoiceTime:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("SetFirstVoiceTime").ToString());
                    break;
                case WaveOperationType.SetFirstVoiceAmplitude:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("SetFirstVoiceAmplitude").ToString());
                    break;
                case WaveOperationType.ChangeMessage:
                    // Critical-value kinds combine two resources, the measured quantity and the
                    // first or second limit; MT_VCriticalValue2, for example, joins sound velocity
                    // with the second limit.
                    switch (CMessageType)
                    {
                        case MessageType.MT_ComponentPartName:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_ComponentPartName").ToString());
                            break;
                        case MessageType.MT_TestSequence:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_TestMethod").ToString());
                            break;
                        case MessageType.MT_DesignStrength:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_DesignStrength").ToString());
                            break;
                        case MessageType.MT_CastInPlaceDate:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_CastInPlaceDate").ToString());
                            break;
                        case MessageType.MT_TestDate:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_TestDate").ToString());
                            break;
                        case MessageType.MT_TestSpecification:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_TestSpecification").ToString());
                            break;
                        case MessageType.MT_PrintMode:
                            oStr = string.Format("[{0}:{1}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_PrintMode").ToString());
                            break;
                        case MessageType.MT_VCriticalValue1:
                            oStr = string.Format("[{0}:{1}{2}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_SoundVelocity").ToString(), Application.Current.FindResource("MC_CriticalValue").ToString());
                            break;
                        case MessageType.MT_VCriticalValue2:
                            oStr = string.Format("[{0}:{1}{2}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_SoundVelocity").ToString(), Application.Current.FindResource("MC_CriticalValue2").ToString());
                            break;
                        case MessageType.MT_ACriticalValue1:
                            oStr = string.Format("[{0}:{1}{2}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_SoundAmplitude").ToString(), Application.Current.FindResource("MC_CriticalValue").ToString());
                            break;
                        case MessageType.MT_ACriticalValue2:
                            oStr = string.Format("[{0}:{1}{2}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_SoundAmplitude").ToString(), Application.Current.FindResource("MC_CriticalValue2").ToString());
                            break;
                        case MessageType.MT_FCriticalValue1:
                            oStr = string.Format("[{0}:{1}{2}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_Frequency").ToString(), Application.Current.FindResource("MC_CriticalValue").ToString());
                            break;
                        case MessageType.MT_FCriticalValue2:
                            oStr = string.Format("[{0}:{1}{2}]", Application.Current.FindResource("ChangeMessage").ToString(), Application.Current.FindResource("MC_Frequency").ToString(), Application.Current.FindResource("MC_CriticalValue2").ToString());
                            break;
                    }
                    break;
                case WaveOperationType.AutomaticInterpretation:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("AutomaticInterpretation").ToString());
                    break;
                case WaveOperationType.Amendment:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("Amendment").ToString());
                    break;
                case WaveOperationType.Digitalfiltering:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("Digitalfiltering").ToString());
                    break;
                case WaveOperationType.SetDistanceMeasurement:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("SetDistanceMeasurement").ToString());
                    break;
                case WaveOperationType.ChangeSingleOrMulitiPart:
                    oStr = string.Format("[{0}]", Application.Current.FindResource("ChangeSingleOrMulitiPart").ToString());
                    break;

            }

            return oStr;
        }

        #endregion

        #region Redo
        /// <summary>
        /// 是否可重做
        /// </summary>
        public bool CanRedo
        {
            get
            {
                // Same rule as CanUndo: only NONE is refused.
                if (WOperationType == WaveOperationType.NONE)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 重做操作
        /// </summary>
        public bool Redo()
        {
            // Redo mirrors Undo but uses PresentState, and for Delete it repeats the deletion
            // instead of restoring a value. Unlike Undo, it leaves App.CHXWaveParaMsg.BIsDeal
            // unchanged and returns false when the switch throws.
            bool isSucceed = true;
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            string strPosition = Application.Current.FindResource("ComponentPart").ToString();
            strPosition = strPosition + "[" + App.CHXWaveParaMsg.LstComponentPart[this.Int32CurrentSelectPart].ComponentPartName + "]";
            if (this.Int32CurrentSelectRowNum > 0 && this.Int32CurrentSelectColumnNum > 0)
            {
                strPosition += string.Format(Application.Current.FindResource("RowColumn").ToString(), this.Int32CurrentSelectRowNum.ToString(), this.Int32CurrentSelectColumnNum);
            }

            string oStr = GetStringByOperationType();
            try
            {
                switch (this.WOperationType)
                {
                    case WaveOperationType.Paste:
                        // Redo of Paste reapplies the point list captured after the paste, through
                        // the same restore method Undo uses.
                        mainWindow.RecoverPasteTestPoint(this.Int32CurrentSelectPart, (List<TestPoint>)this.PresentState);
                        break;
                    case WaveOperationType.Delete:
                        // Delete needs no stored state on redo; the point at the recorded row and
                        // column is deleted again.
                        mainWindow.DeleteTestPoint(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum);
                        break;
                    case WaveOperationType.SettingOutliers:
                        // The direction flags are the reverse of Undo's: SettingOutliers redoes
                        // with true and DeleteOutliers with false.
                        mainWindow.SettingOrDeleteOutliers(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, true);
                        break;
                    case WaveOperationType.DeleteOutliers:
                        mainWindow.SettingOrDeleteOutliers(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, false);
                        break;
                    case WaveOperationType.SetFirstVoiceTime:
                        mainWindow.SettingFirstVoiceTime(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (int)this.PresentState);
                        break;
                    case WaveOperationType.SetFirstVoiceAmplitude:
                        mainWindow.SettingFirstVoiceAmplitudeIndex(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (int)this.PresentState);
                        break;
                    case WaveOperationType.ChangeMessage:
                        mainWindow.SettingProjectMessage(this.Int32CurrentSelectPart, this.PresentState, this.CMessageType);
                        break;
                    case WaveOperationType.AutomaticInterpretation:
                        mainWindow.SettingAutomaticInterpretation(this.Int32CurrentSelectPart, (ComponentPart)this.PresentState);
                        break;
                    case WaveOperationType.Amendment:
                        // false selects the redo direction, matching the true that Undo passes.
                        mainWindow.SettingZeroVoiceTime((List<Amendment>)this.PresentState, false);
                        break;
                    case WaveOperationType.Digitalfiltering:
                        mainWindow.SettingDigitalFilter(this.Int32CurrentSelectPart, (FilterPara)this.PresentState);
                        break;
                    case WaveOperationType.SetDistanceMeasurement:
                        mainWindow.SettingDistanceMeasurement(this.Int32CurrentSelectPart, this.Int32CurrentSelectRowNum, this.Int32CurrentSelectColumnNum, (int)this.PresentState);
                        break;
                    case WaveOperationType.ChangeSingleOrMulitiPart:
                        mainWindow.SwitchSingleOrMulitiPart((bool)this.PresentState);
                        break;
                }

                mainWindow.UpdateStatusInfo(string.Format(Application.Current.FindResource("RedoSuccess").ToString(), strPosition, oStr));
            }
            catch (Exception)
            {
                isSucceed = false;
                mainWindow.UpdateStatusInfo(string.Format(Application.Current.FindResource("RedoFail").ToString(), strPosition, oStr));
            }
            return isSucceed;
        }
        #endregion
    }
}
