/*
 * Implements the main window's editing, filtering, correction and automatic interpretation
 * commands, with an undo/redo history kept in two App-level lists. A user change first captures
 * the previous state, then applies the change, then calls SaveRedoHistoryItem, which appends the
 * record, clears the redo list and marks the data as modified. Several public methods, per their
 * own comments, serve undo and redo by reapplying a stored state. After test points change, a part
 * is recomputed with CalComprehensive. Its critical values are then rebuilt either for that part
 * alone or for all parts pooled, depending on BIsSinglePartComponent, and all views are flagged
 * for refresh. Parts are addressed by index, and LstComponentPart[i] and LstCHXAppFileMode[i]
 * belong together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace CALVOZO
{
    /// <summary>
    /// 主窗口: 编辑、撤销/重做、数据预处理和自动判读
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// 声时测距校正对话框, 预览时 ApplyZeroVoiceTime 从这里读当前/全部构件的选择
        /// </summary>
        private TimeStadiometryAmendment m_AmendmentDialog;

        /// <summary>
        /// 打开校正对话框前的各构件校正状态, 用于取消预览的恢复和撤销记录
        /// </summary>
        private List<Amendment> m_LstAmendmentBackup;

        /// <summary>
        /// 打开校正对话框前的 BIsDeal
        /// </summary>
        private bool m_bAmendmentIsDeal;

        #region 撤销/重做

        /// <summary>
        /// 保存一条可撤销的操作记录, 新的操作使重做列表失效
        /// </summary>
        public void SaveRedoHistoryItem(WaveOperationType wOperationType, int part, int row, int column, bool oldIsDeal, object previousState = null, object presentState = null, MessageType messageType = MessageType.NULL)
        {
            // The new record goes at the end of the list, which is where Reform_Executed takes the
            // next undo from. Clearing the redo list drops any undone steps, since they no longer
            // follow the current state.
            App.CommandHistoryItemList.Add(new CommandHistoryItem(wOperationType, part, row, column, oldIsDeal, previousState, presentState, messageType));
            App.CommandRedoHistoryItemList.Clear();
            App.CHXWaveParaMsg.BIsDeal = true;
        }

        private void Reform_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Reform undoes the newest record and moves it to the redo list, whether or not
            // CanUndo is true. Reform_CanExecute guarantees the list is not empty, so indexing the
            // last element is valid.
            CommandHistoryItem item = App.CommandHistoryItemList[App.CommandHistoryItemList.Count - 1];
            App.CommandHistoryItemList.RemoveAt(App.CommandHistoryItemList.Count - 1);
            if (item.CanUndo)
            {
                item.Undo();
            }

            App.CommandRedoHistoryItemList.Add(item);
        }

        private void Reform_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo needs an open file and at least one record.
            e.CanExecute = App.CAppFile != null && App.CAppFile.IsOpen && App.CommandHistoryItemList.Count > 0;
        }

        private void Repeal_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Repeal redoes the newest undone record. The record returns to the history list only
            // when CanRedo is true and Redo reports success; otherwise it is kept in neither list.
            CommandHistoryItem item = App.CommandRedoHistoryItemList[App.CommandRedoHistoryItemList.Count - 1];
            App.CommandRedoHistoryItemList.RemoveAt(App.CommandRedoHistoryItemList.Count - 1);
            // Redo leaves BIsDeal alone, so the redone change marks the data as processed here.
            if (item.CanRedo && item.Redo())
            {
                App.CommandHistoryItemList.Add(item);
                App.CHXWaveParaMsg.BIsDeal = true;
            }
        }

        private void Repeal_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = App.CAppFile != null && App.CAppFile.IsOpen && App.CommandRedoHistoryItemList.Count > 0;
        }

        /// <summary>
        /// 按构件、行、列找测点
        /// </summary>
        private TestPoint FindTestPoint(int part, int row, int column)
        {
            // List.Find returns null when no point has this row and column. RestoreTestPoints
            // checks for that, but the other callers here dereference the result directly, so the
            // point must exist for them.
            return App.CHXWaveParaMsg.LstComponentPart[part].CTestArea.lstTestpointData.Find(
                data => data.CurrentRow == row && data.CurrentColumn == column);
        }

        /// <summary>
        /// 重算临界值: 单构件只算该构件, 否则所有构件合并计算
        /// </summary>
        private void CalculateCriticalValue(int part)
        {
            // With single-part calculation only the given part is recomputed. Otherwise the part
            // argument is ignored and all parts are pooled, so a change in one part can move the
            // suspicious points of every other part.
            if (App.CHXWaveParaMsg.BIsSinglePartComponent)
            {
                App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart[part]);
            }
            else
            {
                App.CHXWaveParaMsg.CalculateCriticalValue(App.CHXWaveParaMsg.LstComponentPart);
            }
        }

        /// <summary>
        /// 重算构件的波形参数和临界值, 刷新视图
        /// </summary>
        private void ReCalculatePart(int part)
        {
            // The order is point parameters first, then critical values, then the refresh flags.
            // The part is always paired with the file mode at the same index.
            App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.LstComponentPart[part], App.CHXWaveParaMsg.LstCHXAppFileMode[part]);
            this.CalculateCriticalValue(part);
            this.RefreshAllViews();
        }

        /// <summary>
        /// 按快照的行列把测点值写回(粘贴和自动判读的撤销/重做)
        /// </summary>
        private void RestoreTestPoints(int part, List<TestPoint> points)
        {
            // Snapshot points are matched by row and column, not by list position, and points with
            // no match are skipped. The part is recalculated once, after all points are written.
            foreach (TestPoint point in points)
            {
                TestPoint target = this.FindTestPoint(part, point.CurrentRow, point.CurrentColumn);
                if (target != null)
                {
                    target.SetValue(point);
                }
            }

            this.ReCalculatePart(part);
        }

        /// <summary>
        /// 手工复制构件的测点值作快照(TestPoint.Clone 在有绑定订阅时会抛异常)
        /// </summary>
        private static ComponentPart GetPartSnapshot(ComponentPart componentPart)
        {
            // Only ParaIndex and the copied points are set on the snapshot part, and no other part
            // setting is copied. The snapshot is therefore only fit for RestoreTestPoints.
            ComponentPart snapshot = new ComponentPart() { ParaIndex = componentPart.ParaIndex };
            foreach (TestPoint point in componentPart.CTestArea.lstTestpointData)
            {
                TestPoint copy = new TestPoint() { CurrentRow = point.CurrentRow, CurrentColumn = point.CurrentColumn, ParaIndex = point.ParaIndex };
                copy.SetValue(point);
                snapshot.CTestArea.lstTestpointData.Add(copy);
            }

            return snapshot;
        }

        public void RecoverPasteTestPoint(int part, List<TestPoint> points)
        {
            this.RestoreTestPoints(part, points);
        }

        public void RecoverDeleteTestPoint(int part, int row, int column, TestPoint point)
        {
            // The stored point is handed to GetBackUp on the live point at the same row and
            // column, and the part is then recalculated.
            this.FindTestPoint(part, row, column).GetBackUp(point);
            this.ReCalculatePart(part);
        }

        /// <summary>
        /// 同 DataForm.DeleteCurrentTestPoint, 不弹确认框
        /// </summary>
        public void DeleteTestPoint(int part, int row, int column)
        {
            // The point stays in the list, so its row and column remain valid for undo. It is only
            // marked not useful and its measured values are cleared, which also makes
            // CalFirstVoice skip it.
            TestPoint ts = this.FindTestPoint(part, row, column);
            ts.IsUseful = false;
            ts.IsMarkAbnormal = false;
            ts.FirstVoiceAmplitude = null;
            ts.FirstVoiceSpeed = null;
            ts.FirstVoiceTime = null;
            ts.BasicFrequency = null;
            ts.DistanceMeasurement = null;
            this.ReCalculatePart(part);
        }

        public void SettingOrDeleteOutliers(int part, int row, int column, bool isMark)
        {
            // Marking an outlier changes only a flag, so the views are refreshed without any
            // recalculation.
            this.FindTestPoint(part, row, column).IsMarkAbnormal = isMark;
            this.RefreshAllViews();
        }

        /// <summary>
        /// 设首波下标, 声时和首峰按 SingleWaveCurve 左键拾取的方式重算
        /// </summary>
        public void SettingFirstVoiceTime(int part, int row, int column, int firstVoiceTimeIndex)
        {
            TestPoint tp = this.FindTestPoint(part, row, column);
            tp.FirstVoiceTimeIndex = firstVoiceTimeIndex;
            // Voice time = index × sampling interval + (delay − zero voice time correction).
            // Example: index 100, interval 0.4, delay 10 and correction 6 give 40 + 4 = 44.
            tp.FirstVoiceTime = firstVoiceTimeIndex * App.CHXWaveParaMsg.LstCHXAppFileMode[part].SamplingInterval
                + (tp.Delay - App.CHXWaveParaMsg.LstComponentPart[part].FVoiceTimeCorrection);
            // The first peak is searched from the new first-arrival index, so setting a new first
            // arrival also moves the first peak and its amplitude.
            int max = CAlgorithm.GetMaxCurIndex(tp.LAnaParamData, firstVoiceTimeIndex);
            tp.FirstVoiceAmplitudeIndex = max;
            tp.FirstVoiceAmplitude = tp.LAnaParamData[max].FVoiceAmplitude;
            this.ReCalculatePart(part);
        }

        public void SettingFirstVoiceAmplitudeIndex(int part, int row, int column, int amplitudeIndex)
        {
            TestPoint tp = this.FindTestPoint(part, row, column);
            tp.FirstVoiceAmplitudeIndex = amplitudeIndex;
            // amplitudeIndex must be a valid index into LAnaParamData.
            tp.FirstVoiceAmplitude = tp.LAnaParamData[amplitudeIndex].FVoiceAmplitude;
            this.ReCalculatePart(part);
        }

        public void SettingDistanceMeasurement(int part, int row, int column, int distance)
        {
            this.FindTestPoint(part, row, column).DistanceMeasurement = distance;
            this.ReCalculatePart(part);
        }

        /// <summary>
        /// 侧栏信息的撤销/重做, 值的类型与 MessageControl 保存时一致
        /// </summary>
        public void SettingProjectMessage(int part, object value, MessageType messageType)
        {
            // The value is unboxed or cast to the type saved for that message: string for the name
            // and dates, int for sequence, specification and print mode, and float for the
            // critical values. A value of another type throws InvalidCastException.
            switch (messageType)
            {
                case MessageType.MT_ComponentPartName:
                    this.messageControl.UpdateComponentPartName(part, (string)value, true);
                    break;
                case MessageType.MT_TestSequence:
                    this.messageControl.UpdateTestSequence(part, (int)value);
                    break;
                case MessageType.MT_DesignStrength:
                    this.messageControl.UpdateDesignStrength(part, (string)value);
                    break;
                case MessageType.MT_CastInPlaceDate:
                    this.messageControl.UpdateFillingDate(part, (string)value);
                    break;
                case MessageType.MT_TestDate:
                    this.messageControl.UpdateTestDate(part, (string)value);
                    break;
                case MessageType.MT_TestSpecification:
                    this.messageControl.UpdateTestSpecification(part, (int)value);
                    break;
                case MessageType.MT_PrintMode:
                    this.messageControl.UpdatePrintMode(part, (int)value);
                    break;
                case MessageType.MT_VCriticalValue1:
                    this.messageControl.UpdateVCriticalValue1(part, (float)value, true);
                    break;
                case MessageType.MT_VCriticalValue2:
                    this.messageControl.UpdateVCriticalValue2(part, (float)value, true);
                    break;
                case MessageType.MT_ACriticalValue1:
                    this.messageControl.UpdateACriticalValue1(part, (float)value, true);
                    break;
                case MessageType.MT_ACriticalValue2:
                    this.messageControl.UpdateACriticalValue2(part, (float)value, true);
                    break;
                case MessageType.MT_FCriticalValue1:
                    this.messageControl.UpdateFCriticalValue1(part, (float)value, true);
                    break;
                case MessageType.MT_FCriticalValue2:
                    this.messageControl.UpdateFCriticalValue2(part, (float)value, true);
                    break;
            }

            if (messageType >= MessageType.MT_VCriticalValue1)
            {
                //临界值同"应用"一样重算可疑点
                this.CalculateCriticalValue(part);
            }
            this.RefreshAllViews();
        }

        /// <summary>
        /// 重算当前构件(合并计算时为所有构件)的临界值和可疑点, 刷新视图
        /// </summary>
        public void ReCalculateSuspiciousData(object obj)
        {
            // Int32CurrentSelectPart only matters in single-part calculation, and the obj argument
            // is not read.
            this.CalculateCriticalValue(App.CHXWaveParaMsg.Int32CurrentSelectPart);
            this.RefreshAllViews();
        }

        #endregion

        #region 编辑

        /// <summary>
        /// 当前显示的数据表: 异常数据页为异常表, 否则为测点表
        /// </summary>
        private DataForm CurrentDataForm
        {
            get
            {
                // Tab index 1 is the outlier table. Any other tab, including the train wave tab,
                // falls back to the test point table, and the edit commands below act on whichever
                // table this returns.
                return this.dataFormView.Tab_DataForm.SelectedIndex == 1 ? this.dataFormView.OutliersPointDataForm : this.dataFormView.TestPointDataForm;
            }
        }

        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentDataForm.CopyCurrentTestPoint();
        }

        private void CopyMultiple_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentDataForm.CopyMultitermTestPoint();
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentDataForm.PasteTestPoint();
        }

        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentDataForm.DeleteCurrentTestPoint();
        }

        private void SettingOutliers_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentDataForm.MarkOutliersPoint();
        }

        private void DeletingOutliers_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CurrentDataForm.UnMarkOutliersPoint();
        }

        /// <summary>
        /// 同数据表菜单, 只对已标记的异常点取消标记
        /// </summary>
        private void DeletingOutliers_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only a true result enables the command.
            e.CanExecute = App.CAppFile != null && App.CAppFile.IsOpen && this.CurrentDataForm.GetSelectItemIsMarkAbnormal() == true;
        }

        #endregion

        #region 数据预处理

        private void Digitalfiltering_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The part index is read before the dialog opens, so the filter goes to the part that
            // was selected at that moment.
            int part = App.CHXWaveParaMsg.Int32CurrentSelectPart;
            TestArea area = App.CHXWaveParaMsg.CurrentComponentPart.CTestArea;
            DigitalFilteringDialog dlg = new DigitalFilteringDialog() { Owner = this };
            dlg.SetValue(area.LowPassFilter, area.HighPassFilter, area.IsCalLowFilter, area.IsCalHighFilter);
            dlg.ShowDialog();
            // Cancelling leaves the filter settings and the history unchanged.
            if (dlg.BIsCancel)
            {
                return;
            }

            // BIsDeal is captured before the change, so the record holds the modified flag from
            // before this step. Both parameter sets are copied into new FilterPara objects, so
            // later edits of the test area do not alter the recorded states.
            bool isDeal = App.CHXWaveParaMsg.BIsDeal;
            FilterPara oldFilter = new FilterPara() { LowPassFilter = area.LowPassFilter, HighPassFilter = area.HighPassFilter, IsCalLowFilter = area.IsCalLowFilter, IsCalHighFilter = area.IsCalHighFilter };
            FilterPara newFilter = new FilterPara() { LowPassFilter = dlg.FLow, HighPassFilter = dlg.FHigh, IsCalLowFilter = dlg.cbk_Low.IsChecked == true, IsCalHighFilter = dlg.cbk_High.IsChecked == true };
            this.SettingDigitalFilter(part, newFilter);
            this.SaveRedoHistoryItem(WaveOperationType.Digitalfiltering, part, 0, 0, isDeal, oldFilter, newFilter);
            App.CHXWaveParaMsg.BIsDeal = true;
        }

        /// <summary>
        /// 设置构件的数字滤波参数并重算(数字滤波及其撤销/重做)
        /// </summary>
        public void SettingDigitalFilter(int part, FilterPara filter)
        {
            // Shared by the filtering command and its undo/redo. All four values are written
            // before ReCalculatePart, so the recomputation sees the complete setting.
            TestArea area = App.CHXWaveParaMsg.LstComponentPart[part].CTestArea;
            area.LowPassFilter = filter.LowPassFilter;
            area.HighPassFilter = filter.HighPassFilter;
            area.IsCalLowFilter = filter.IsCalLowFilter;
            area.IsCalHighFilter = filter.IsCalHighFilter;
            this.ReCalculatePart(part);
        }

        private void WaveReverse_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // CurveStaffView toggles the flag later on the dispatcher; the check shows the new state.
            this.menu_WaveReverse.IsChecked = App.CHXWaveParaMsg.IsWaveReserve != 1;
            // The operation is assigned before the flag that triggers it is raised.
            this.curveStaff.EWaveMove = WaveMove.Reverse;
            this.curveStaff.BWaveMove = true;
        }

        private void WaveEnhance_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Predicts the toggled state in the same way as reverse, but using IsWaveEnhance.
            this.menu_WaveEnhance.IsChecked = App.CHXWaveParaMsg.IsWaveEnhance != 1;
            this.curveStaff.EWaveMove = WaveMove.Enhance;
            this.curveStaff.BWaveMove = true;
        }

        private void Amendment_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.TimeStadiometryAmendment();
        }

        /// <summary>
        /// 声时测距校正: 回车预览, 确定后应用并记录历史, 取消则恢复预览前的值
        /// </summary>
        public void TimeStadiometryAmendment()
        {
            ComponentPart componentPart = App.CHXWaveParaMsg.CurrentComponentPart;
            // The state of every part is captured before the dialog opens. Previews change the
            // live data, so this copy is both the restore point and the previous state of the
            // history record.
            this.m_LstAmendmentBackup = GetAmendments();
            this.m_bAmendmentIsDeal = App.CHXWaveParaMsg.BIsDeal;
            // Kept in a field while shown, so ApplyZeroVoiceTime can read the dialog's current/all
            // choices during preview.
            this.m_AmendmentDialog = new TimeStadiometryAmendment() { Owner = this };
            this.m_AmendmentDialog.SetValue(componentPart.FVoiceTimeCorrection, componentPart.CTestArea.TestPointinterVal);
            this.m_AmendmentDialog.ShowDialog();

            // 预览过的值先恢复, 确定时只按最后选择的当前/全部构件应用
            if (this.m_AmendmentDialog.BIsPreview)
            {
                // Restoring from the backup puts every part back as it was when the dialog opened,
                // which also undoes previews that touched other parts.
                this.SettingZeroVoiceTime(this.m_LstAmendmentBackup, true);
            }

            // A cancelled dialog ends after the restore, leaving the data and the history as they
            // were.
            if (!this.m_AmendmentDialog.BIsCancel)
            {
                // The committing call runs after the restore, so the record's previous state
                // matches the data before any preview.
                this.ApplyZeroVoiceTime(this.m_AmendmentDialog.ZeroVoiceTime, this.m_AmendmentDialog.I32StationSpacing, true);
            }

            // Clearing both fields makes later ApplyZeroVoiceTime calls take a fresh snapshot and
            // apply to the current part only.
            this.m_AmendmentDialog = null;
            this.m_LstAmendmentBackup = null;
        }

        /// <summary>
        /// 把零声时和测点间距写到当前构件或全部构件(按对话框的选择)并重算;
        /// commit 为 false 时只是预览, 为 true 时记录撤销历史
        /// </summary>
        public void ApplyZeroVoiceTime(int zeroVoiceTime, int stationSpacing, bool commit)
        {
            // Without a dialog both flags are true, so only the current part gets the new values.
            // Example: with 3 parts, current part 1, zero voice time applied to all and spacing to
            // current only, every part gets the new FVoiceTimeCorrection but only part 1 gets the
            // spacing.
            List<Amendment> lstOld = this.m_LstAmendmentBackup ?? GetAmendments();
            bool bZVTCurrent = this.m_AmendmentDialog == null || this.m_AmendmentDialog.bZVTcurrentOrAll;
            bool bSPCurrent = this.m_AmendmentDialog == null || this.m_AmendmentDialog.bSPcurrentOrAll;
            int current = App.CHXWaveParaMsg.Int32CurrentSelectPart;

            // Every part is recomputed, even those whose values did not change. With pooled
            // critical values, CalculateCriticalValue therefore runs the full pooled calculation
            // once per part.
            for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count; i++)
            {
                ComponentPart componentPart = App.CHXWaveParaMsg.LstComponentPart[i];
                if (i == current || !bZVTCurrent)
                {
                    componentPart.FVoiceTimeCorrection = zeroVoiceTime;
                }

                if (i == current || !bSPCurrent)
                {
                    // The per-point distances set by UpdateAllStationSpacing are captured by
                    // GetAmendments, so undo can put them back.
                    componentPart.UpdateAllStationSpacing(stationSpacing);
                    componentPart.I32StationSpacingCorrection = stationSpacing;
                }

                App.CHXWaveParaMsg.CalComprehensive(componentPart, App.CHXWaveParaMsg.LstCHXAppFileMode[i]);
                this.CalculateCriticalValue(i);
            }

            if (commit)
            {
                // With the dialog open, the record gets the BIsDeal captured before the first
                // preview; without it, the current flag is used. The present state is a fresh
                // snapshot taken after the loop.
                this.SaveRedoHistoryItem(WaveOperationType.Amendment, current, 0, 0, this.m_AmendmentDialog == null ? App.CHXWaveParaMsg.BIsDeal : this.m_bAmendmentIsDeal, lstOld, GetAmendments());
                App.CHXWaveParaMsg.BIsDeal = true;
            }

            this.RefreshAllViews();
        }

        /// <summary>
        /// 各构件的校正状态. LstDistanceMeasurement[0] 是构件的测点间距, 其后依次为各测点的测距(无效点为 -1)
        /// </summary>
        private static List<Amendment> GetAmendments()
        {
            // Example: a part with TestPointinterVal 50 and three points measured 300, null and
            // 320 gives LstDistanceMeasurement [50, 300, -1, 320].
            List<Amendment> lstAmendment = new List<Amendment>();
            for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count; i++)
            {
                ComponentPart componentPart = App.CHXWaveParaMsg.LstComponentPart[i];
                Amendment amendment = new Amendment()
                {
                    ComponentPartIndex = i,
                    FVoiceTimeCorrection = componentPart.FVoiceTimeCorrection,
                    I32StationSpacingCorrection = componentPart.I32StationSpacingCorrection,
                    LstDistanceMeasurement = new List<int>() { componentPart.CTestArea.TestPointinterVal },
                };
                foreach (TestPoint point in componentPart.CTestArea.lstTestpointData)
                {
                    // SettingZeroVoiceTime turns any negative entry back into null, so a negative
                    // distance is restored as null.
                    amendment.LstDistanceMeasurement.Add(point.DistanceMeasurement ?? -1);
                }

                lstAmendment.Add(amendment);
            }

            return lstAmendment;
        }

        /// <summary>
        /// 恢复校正状态. 两个方向都记录了完整状态, 所以 isUndo 不影响恢复方式
        /// </summary>
        public void SettingZeroVoiceTime(List<Amendment> amendments, bool isUndo)
        {
            // Each record is applied to the part at its stored ComponentPartIndex, and distances
            // are read by point position. The parts and their point counts must therefore match
            // those at snapshot time.
            foreach (Amendment amendment in amendments)
            {
                ComponentPart componentPart = App.CHXWaveParaMsg.LstComponentPart[amendment.ComponentPartIndex];
                componentPart.FVoiceTimeCorrection = amendment.FVoiceTimeCorrection;
                componentPart.I32StationSpacingCorrection = amendment.I32StationSpacingCorrection;
                componentPart.CTestArea.TestPointinterVal = amendment.LstDistanceMeasurement[0];
                for (int j = 0; j < componentPart.CTestArea.lstTestpointData.Count; j++)
                {
                    int distance = amendment.LstDistanceMeasurement[j + 1];
                    componentPart.CTestArea.lstTestpointData[j].DistanceMeasurement = distance < 0 ? (int?)null : distance;
                }

                App.CHXWaveParaMsg.CalComprehensive(componentPart, App.CHXWaveParaMsg.LstCHXAppFileMode[amendment.ComponentPartIndex]);
                this.CalculateCriticalValue(amendment.ComponentPartIndex);
            }

            this.RefreshAllViews();
        }

        private void RegionExtend_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // As with the curve operations, the operation is set before the flag that triggers the
            // data form view.
            this.dataFormView.EWaveMove = WaveMove.Extend;
            this.dataFormView.BWaveMove = true;
        }

        private void RegionCompress_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.dataFormView.EWaveMove = WaveMove.Compress;
            this.dataFormView.BWaveMove = true;
        }

        #endregion

        #region 自动判读

        private void SinglePartCalculate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ChangeSingleOrMulitiPart(true);
        }

        private void MulitiPartCalculate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.ChangeSingleOrMulitiPart(false);
        }

        /// <summary>
        /// 单构件/多构件计算切换, 记录历史
        /// </summary>
        private void ChangeSingleOrMulitiPart(bool bIsSinglePart)
        {
            // A history record is saved only when the mode actually changes, but the flag and menu
            // checks are applied in either case.
            bool oldValue = App.CHXWaveParaMsg.BIsSinglePartComponent;
            if (oldValue != bIsSinglePart)
            {
                this.SaveRedoHistoryItem(WaveOperationType.ChangeSingleOrMulitiPart, App.CHXWaveParaMsg.Int32CurrentSelectPart, 0, 0, App.CHXWaveParaMsg.BIsDeal, oldValue, bIsSinglePart);
                App.CHXWaveParaMsg.BIsDeal = true;
            }

            this.SwitchSingleOrMulitiPart(bIsSinglePart);
        }

        public void SwitchSingleOrMulitiPart(bool bIsSinglePart)
        {
            // Sets the flag and the two menu checks and records no history.
            App.CHXWaveParaMsg.BIsSinglePartComponent = bIsSinglePart;
            this.menu_SinglePartCalculate.IsChecked = bIsSinglePart;
            this.menu_MulitiPartCalculate.IsChecked = !bIsSinglePart;
        }

        /// <summary>
        /// 自动判读: 对当前构件(多构件计算时为所有构件)的有效测点自动拾取首波
        /// </summary>
        private void AutomaticInterpretation_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Multi-part mode processes every part; single-part mode processes only the selected
            // one.
            List<int> parts = new List<int>();
            for (int i = 0; i < App.CHXWaveParaMsg.LstComponentPart.Count; i++)
            {
                if (!App.CHXWaveParaMsg.BIsSinglePartComponent || i == App.CHXWaveParaMsg.Int32CurrentSelectPart)
                {
                    parts.Add(i);
                }
            }

            bool isDeal = App.CHXWaveParaMsg.BIsDeal;
            // Snapshots of all chosen parts are taken before any is changed, so each record's
            // previous state is the untouched data.
            List<ComponentPart> lstBefore = new List<ComponentPart>();
            foreach (int part in parts)
            {
                lstBefore.Add(GetPartSnapshot(App.CHXWaveParaMsg.LstComponentPart[part]));
            }

            try
            {
                foreach (int part in parts)
                {
                    // CalFirstVoice only changes the points. Recomputation follows below, once
                    // every part has been picked.
                    CalFirstVoice(App.CHXWaveParaMsg.LstComponentPart[part], App.CHXWaveParaMsg.LstCHXAppFileMode[part]);
                }
            }
            catch (DllNotFoundException)
            {
                // The library is loaded at the first call, before any point has changed.
                MessageBox.Show(this, string.Format(Application.Current.FindResource("AI_DllNotFound").ToString(), CCallFirstAlgorithm.dllPath),
                    Application.Current.FindResource("AutomaticInterpretation").ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // One history item per part; only the first restores the BIsDeal from before the whole run.
            for (int i = 0; i < parts.Count; i++)
            {
                // Example: three parts in multi-part mode produce three history records, so
                // undoing the whole run takes three undo steps, newest part first.
                App.CHXWaveParaMsg.CalComprehensive(App.CHXWaveParaMsg.LstComponentPart[parts[i]], App.CHXWaveParaMsg.LstCHXAppFileMode[parts[i]]);
                this.CalculateCriticalValue(parts[i]);
                this.SaveRedoHistoryItem(WaveOperationType.AutomaticInterpretation, parts[i], 0, 0, i == 0 ? isDeal : true, lstBefore[i], GetPartSnapshot(App.CHXWaveParaMsg.LstComponentPart[parts[i]]));
            }

            App.CHXWaveParaMsg.BIsDeal = true;
            this.RefreshAllViews();
        }

        /// <summary>
        /// 用首波算法库拾取构件各有效测点的首波, 首波下标、声时、首峰下标和波幅按 ComponentPart 读入时的方法计算
        /// </summary>
        private static void CalFirstVoice(ComponentPart componentPart, CAppFileMode cAppFileMode)
        {
            // The part's SamplingLength sets how many samples are copied and passed on, so
            // LShortWaveData must hold at least that many.
            int len = cAppFileMode.SamplingLength;
            foreach (TestPoint tp in componentPart.CTestArea.lstTestpointData)
            {
                if (!tp.IsUseful)
                {
                    continue;
                }

                // The samples are widened into a new int array, which the native call reads
                // through a pointer.
                int[] data = new int[len];
                for (int j = 0; j < len; j++)
                {
                    data[j] = tp.LShortWaveData[j];
                }

                CCallFirstAlgorithm.IXREMEX_CAL_FIRST_RETPARAM retParam = new CCallFirstAlgorithm.IXREMEX_CAL_FIRST_RETPARAM();
                retParam.SetDefault();
                bool bIsFound;
                // Pinning stops the garbage collector from moving the array while the native
                // routine reads it through the raw address. The handle is freed in finally even if
                // the call throws.
                GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
                try
                {
                    bIsFound = CCallFirstAlgorithm.IXREMEXCalFirst(handle.AddrOfPinnedObject(), len, ref retParam);
                }
                finally
                {
                    handle.Free();
                }

                // The first candidate marked OK is taken as the first arrival.
                int index = -1;
                // The loop is bounded by both TINum and IXREMEX_MAX_TINUM, so a larger count never
                // indexes past the fixed arrays. When nothing is found the loop does not run and
                // index stays -1.
                for (int k = 0; bIsFound && k < retParam.TINum && k < CCallFirstAlgorithm.IXREMEX_MAX_TINUM; k++)
                {
                    if (retParam.TIOk[k] != 0)
                    {
                        index = retParam.TI[k];
                        break;
                    }
                }

                // An index of -1 or 0, or one at or past the sample count, leaves the point
                // unchanged.
                if (index <= 0 || index >= len)
                {
                    continue;
                }

                tp.FirstVoiceTimeIndex = index;
                // Uses the same formula as SettingFirstVoiceTime, with this part's
                // FVoiceTimeCorrection.
                tp.FirstVoiceTime = index * cAppFileMode.SamplingInterval + (tp.Delay - componentPart.FVoiceTimeCorrection);
                tp.FirstVoiceAmplitudeIndex = CAlgorithm.GetMaxCurIndex(tp.LAnaParamData, index);
                tp.FirstVoiceAmplitude = tp.LAnaParamData[tp.FirstVoiceAmplitudeIndex].FVoiceAmplitude;
            }
        }

        /// <summary>
        /// 自动判读的撤销/重做: 按快照恢复构件各测点
        /// </summary>
        public void SettingAutomaticInterpretation(int part, ComponentPart componentPart)
        {
            // The snapshot's points are written back by row and column, then the part is
            // recalculated.
            this.RestoreTestPoints(part, componentPart.CTestArea.lstTestpointData);
        }

        #endregion
    }
}
