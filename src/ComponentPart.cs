/*
 * Represents one component part: a name and a single TestArea whose test points are built from a
 * loaded CHXFile or OtherPartFile. Each file loader copies the file's area settings and creates
 * one TestPoint per grid cell. For each usable point it also copies the raw samples, turns each
 * sample into an AnaParamData through CAlgorithm, and finds the first-wave index and amplitude.
 * The new area replaces CTestArea only after every point is built. The CHXFile loader reads
 * FVoiceTimeCorrection, which SetValue(AnalyseResult) fills. The count properties ask the current
 * TestArea each time they are read.
 */
using System;
using System.ComponentModel;

namespace CALVOZO
{
    public class ComponentPart : INotifyPropertyChanged
    {
        private string m_componentPartName;
        /// <summary>
        /// Created up front so the count properties and UpdateAllStationSpacing have an area to
        /// work on before any file is loaded.
        /// </summary>
        private TestArea m_CTestArea = new TestArea();

        /// <summary>
        /// Set from the analysis result's zero time; the CHXFile loader subtracts it from the
        /// channel delay to get the time of sample zero.
        /// </summary>
        private Int32 _FVoiceTimeCorrection;
        private Int32 _I32StationSpacingCorrection;

        private Int32 m_ParaIndex;

        /// <summary>
        /// Replacing the area raises no PropertyChanged, so views bound to the count properties are
        /// not notified.
        /// </summary>
        public TestArea CTestArea
        {
            get { return m_CTestArea; }
            set
            {
                m_CTestArea = value;
            }
        }

        public String ComponentPartName
        {
            set
            {
                if (value != m_componentPartName)
                {
                    m_componentPartName = value;
                    OnPropertyChanged("ComponentPartName");
                }
            }
            get { return m_componentPartName; }
        }

        public Int32 FVoiceTimeCorrection
        {
            get { return _FVoiceTimeCorrection; }
            set { _FVoiceTimeCorrection = value; }
        }

        public Int32 I32StationSpacingCorrection
        {
            get { return _I32StationSpacingCorrection; }
            set{_I32StationSpacingCorrection = value;}
        }

        /// <summary>
        /// Raises PropertyChanged only when the index actually changes.
        /// </summary>
        public Int32 ParaIndex
        {
            get { return m_ParaIndex; }
            set
            {
                if (value != m_ParaIndex)
                {
                    m_ParaIndex = value;
                    OnPropertyChanged("ParaIndex");
                }
            }
        }

        /// <summary>
        /// These counts are computed by the current TestArea on every read; nothing is cached here.
        /// </summary>
        public Int32 TestPointAmount
        {
            get { return m_CTestArea.GetAllTestPointAmount(); }
        }

        public Int32 OneParaAbnormalNum
        {
            get { return m_CTestArea.GetOneParaAbnormalNum(); }
        }

        public Int32 TwoParaAbnormalNum
        {
            get { return m_CTestArea.GetTwoParaAbnormalNum(); }
        }

        public Int32 ThreeParaAbnormalNum
        {
            get { return m_CTestArea.GetThreeParaAbnormalNum(); }
        }

        public Int32 ManualSettingAbnormalNum
        {
            get { return m_CTestArea.GetManualSettingAbnormalNum(); }
        }


        /// <summary>
        /// Sets the area's interval, then for each usable point replaces its measured distance with
        /// the new spacing and recomputes speed as distance over first-wave time; spacing 100 with
        /// time 25 gives speed 4. Unusable points are left with their null values.
        /// </summary>
        public void UpdateAllStationSpacing(Int32 i32StationSpacing)
        {
            CTestArea.TestPointinterVal = i32StationSpacing;
            foreach (TestPoint pt in CTestArea.lstTestpointData)
            {
                if(pt.IsUseful)
                {
                    pt.DistanceMeasurement = i32StationSpacing;
                    // Recomputed because speed depends on the distance just replaced; a null
                    // first-wave time gives a null speed.
                    pt.FirstVoiceSpeed = pt.DistanceMeasurement/pt.FirstVoiceTime;
                }
            }
        }
        #region 构造函数，文件数据变成测试点
        public void SetValue(AnalyseResult analyseResult)
        {
            // Only the zero time is read from the analysis result.
            FVoiceTimeCorrection = analyseResult.ZeroVoiceTime;
        }

        public void SetValue(OtherPartFile otherPartFile)
        {
            // The area takes its grid size, method, sequence, decision rule, spacing, height
            // difference, filters, zero calibration and the three pairs of critical values
            // straight from the file header, is numbered "1" and is marked as system-calculated.
            TestArea testArea = new TestArea() 
                {  TestAreaNo ="1",
                    RowCount = otherPartFile.I32RowCount, ColumnCount = otherPartFile.I32ColumnCount,
                    TestMethod = otherPartFile.I32TestMethod, TestSequence = otherPartFile.I32TestSequence,
                    DecisionProcedure = otherPartFile.I32DecisionProcedure, TestPointinterVal = otherPartFile.I32StationSpacing,
                    AltitudeIntercept = otherPartFile.I32HeightDifference,
                    HighPassFilter = otherPartFile.FHighPassFilter, LowPassFilter = otherPartFile.FLowPassFilter,
                    ZeroCalibration = otherPartFile.FZeroCalibration, WaveSpeedCriticalValue1 = otherPartFile.FWaveSpeedCriticalValue1,
                    WaveSpeedCriticalValue2 = otherPartFile.FWaveSpeedCriticalValue2,
                    AmplitudeCriticalValue1 = otherPartFile.FAmplitudeCriticalValue1,
                    AmplitudeCriticalValue2 = otherPartFile.FAmplitudeCriticalValue2,
                    BasicFrequencyCriticalValue1 = otherPartFile.FBasicFrequencyCriticalValue1,
                    BasicFrequencyCriticalValue2 = otherPartFile.FBasicFrequencyCriticalValue2,IsSystemCalculate=true};

            testArea.ChannelDelay = otherPartFile.I32ChannelDelay;
            testArea.ChannelGain = otherPartFile.I32ChannelGain; 

            // The correction comes from the file's own analysis result rather than from
            // FVoiceTimeCorrection, so this loader does not need SetValue(AnalyseResult) first; a
            // delay of 20 and a zero time of 8 put sample zero at time 12.
            Single fVoiceTimeCorrection = testArea.ChannelDelay - otherPartFile.CHXAnalyseResult.ZeroVoiceTime;
            Int32 i32Gain = testArea.ChannelGain;
            Single fSamplingInterval = otherPartFile.FSamplingInterval;
            Int32 i32SamplingLength = otherPartFile.I32SamplingLength;
            Int32 i32StationSpacing = otherPartFile.I32StationSpacing;

            // One point per grid cell, so 4 rows by 5 columns gives 20; every per-point list in
            // the file must hold at least that many entries, or indexing throws.
            Int32 i32TestPointAmount = otherPartFile.I32RowCount*otherPartFile.I32ColumnCount;

            for (Int32 i = 0; i < i32TestPointAmount; i++)
            {
                // ParaIndex is the point's position in the file's lists, matching the order in
                // which points are appended to the area.
                TestPoint testPoint = new TestPoint() { ParaIndex = i, CurrentRow = otherPartFile.LI32CurrentRow[i], CurrentColumn = otherPartFile.LI32CurrentColumn[i] ,
                                                        TestPointNo = otherPartFile.LStrTestPointNo[i], 
                                                        DistanceMeasurement = otherPartFile.LI32DistanceMeasurement[i], FirstVoiceTime = otherPartFile.LFFirstVoiceTime[i],
                                                        FirstVoiceSpeed = otherPartFile.LFFirstVoiceSpeed[i], FirstVoiceAmplitude = otherPartFile.LFFirstVoiceAmplitude[i],
                                                        BasicFrequency = otherPartFile.LFBasicFrequency[i], Gain = otherPartFile.LI32Gain[i], Delay = otherPartFile.LI32Delay[i],
                                                        IsUseful = otherPartFile.LIsUseful[i], IsMarkAbnormal = otherPartFile.LIsMarkAbnormal[i]};
                if (testPoint.IsUseful)
                {
                    // Usable points get their own copy of the raw samples, SamplingLength long, so
                    // each row of LIATestData must hold at least that many values.
                    testPoint.LShortWaveData = new Int16[otherPartFile.I32SamplingLength];
                    for (Int32 j = 0; j < otherPartFile.I32SamplingLength; j++)
                    {
                        testPoint.LShortWaveData[j] = otherPartFile.LIATestData[i][j];
                    }
                    // One AnaParamData per sample, built from the sample's index and value
                    // together with the interval, time correction, channel gain, spacing and
                    // length that all samples share.
                    testPoint.LAnaParamData = new AnaParamData[otherPartFile.I32SamplingLength];
                    for (Int32 j = 0; j < otherPartFile.I32SamplingLength; j++)
                    {
                        Int16 sample = testPoint.LShortWaveData[j];
                        testPoint.LAnaParamData[j] = CAlgorithm.GetAnaParamData(j, sample, fSamplingInterval, fVoiceTimeCorrection, i32Gain, i32StationSpacing, i32SamplingLength);
                    }
                    // The time is shifted by the correction, divided by the interval and truncated
                    // toward zero: time 52, correction 12 and interval 0.5 give index 80, and time
                    // 52.4 gives 80 as well.
                    testPoint.FirstVoiceTimeIndex = (Int32)((testPoint.FirstVoiceTime - fVoiceTimeCorrection) / fSamplingInterval); //计算点的首波时间在AnaData中的下标
                    // GetMaxCurIndex is given the analysis array and the first-wave index, and the
                    // amplitude read at the index it returns replaces the amplitude loaded from
                    // the file.
                    testPoint.FirstVoiceAmplitudeIndex = CAlgorithm.GetMaxCurIndex(testPoint.LAnaParamData, testPoint.FirstVoiceTimeIndex);
                    testPoint.FirstVoiceAmplitude = testPoint.LAnaParamData[testPoint.FirstVoiceAmplitudeIndex].FVoiceAmplitude;
                }
                else
                {
                    // Unusable points get no wave arrays; their measured values become null and
                    // both indices become -1, which is never a valid array position.
                    testPoint.DistanceMeasurement = null;
                    testPoint.FirstVoiceTime = null;
                    testPoint.FirstVoiceTimeIndex = -1;
                    testPoint.FirstVoiceSpeed = null;
                    testPoint.FirstVoiceAmplitude = null;
                    testPoint.FirstVoiceAmplitudeIndex = -1;
                    testPoint.BasicFrequency = null;
                }
                testArea.lstTestpointData.Add(testPoint);
            }
            ComponentPartName = otherPartFile.StrComponentName;
            // Assigned only after every point is built, so an exception in the loop leaves the
            // previous area in place; the name on the line above has already changed by then.
            CTestArea = testArea;
        }
         
        /// <summary>
        /// Works like the OtherPartFile loader, except that delay and gain come from the CHXFile's
        /// own methods and the time correction comes from FVoiceTimeCorrection.
        /// </summary>
        public void SetValue(CHXFile cCHXFile)
        {
            TestArea testArea = new TestArea()
                {
                    TestAreaNo = "1",
                    RowCount = cCHXFile.I32RowCount,
                    ColumnCount = cCHXFile.I32ColumnCount,
                    TestMethod = cCHXFile.I32TestMethod,
                    TestSequence = cCHXFile.I32TestSequence,
                    DecisionProcedure = cCHXFile.I32DecisionProcedure,
                    TestPointinterVal = cCHXFile.I32StationSpacing,
                    AltitudeIntercept = cCHXFile.I32HeightDifference,
                    HighPassFilter = cCHXFile.FHighPassFilter,
                    LowPassFilter = cCHXFile.FLowPassFilter,
                    ZeroCalibration = cCHXFile.FZeroCalibration,
                    WaveSpeedCriticalValue1 = cCHXFile.FWaveSpeedCriticalValue1,
                    WaveSpeedCriticalValue2 = cCHXFile.FWaveSpeedCriticalValue2,
                    AmplitudeCriticalValue1 = cCHXFile.FAmplitudeCriticalValue1,
                    AmplitudeCriticalValue2 = cCHXFile.FAmplitudeCriticalValue2,
                    BasicFrequencyCriticalValue1 = cCHXFile.FBasicFrequencyCriticalValue1,
                    BasicFrequencyCriticalValue2 = cCHXFile.FBasicFrequencyCriticalValue2,
                    IsSystemCalculate=true,
                };

            testArea.ChannelDelay = cCHXFile.GetChannelDelay();
            testArea.ChannelGain = cCHXFile.GetChannelGain();


            // If SetValue(AnalyseResult) has not run, FVoiceTimeCorrection is 0 and the correction
            // is the channel delay alone; a delay of 20 and a stored zero time of 8 give 12.
            Single fVoiceTimeCorrection = testArea.ChannelDelay - FVoiceTimeCorrection;
            Int32 i32Gain = testArea.ChannelGain;
            Single fSamplingInterval = cCHXFile.FSamplingInterval;
            Int32 i32SamplingLength = cCHXFile.I32SamplingLength;
            Int32 i32StationSpacing = cCHXFile.I32StationSpacing;

            Int32 i32TestPointAmount = cCHXFile.I32RowCount*cCHXFile.I32ColumnCount;

            for (Int32 i = 0; i < i32TestPointAmount; i++)
            {
                TestPoint testPoint = new TestPoint(){ParaIndex = i, CurrentRow = cCHXFile.LI32CurrentRow[i], CurrentColumn = cCHXFile.LI32CurrentColumn[i] ,
                                                      TestPointNo = cCHXFile.LStrTestPointNo[i], DistanceMeasurement = cCHXFile.LI32DistanceMeasurement[i], 
                                                      FirstVoiceTime = cCHXFile.LFFirstVoiceTime[i],FirstVoiceSpeed = cCHXFile.LFFirstVoiceSpeed[i],
                                                      FirstVoiceAmplitude = cCHXFile.LFFirstVoiceAmplitude[i],BasicFrequency = cCHXFile.LFBasicFrequency[i],
                                                      Gain = cCHXFile.LI32Gain[i], Delay = cCHXFile.LI32Delay[i], IsUseful = cCHXFile.LIsUseful[i],
                                                      IsMarkAbnormal = cCHXFile.LIsMarkAbnormal[i]
                                                   };

                if (testPoint.IsUseful)
                {
                    testPoint.LShortWaveData = new Int16[cCHXFile.I32SamplingLength];
                    for (Int32 j = 0; j < cCHXFile.I32SamplingLength; j++)
                    {
                        testPoint.LShortWaveData[j] = cCHXFile.LIATestData[i][j];
                    }
                    testPoint.LAnaParamData = new AnaParamData[cCHXFile.I32SamplingLength];
                    for (Int32 j = 0; j < cCHXFile.I32SamplingLength; j++)
                    {
                        Int16 sample = testPoint.LShortWaveData[j];
                        testPoint.LAnaParamData[j] = CAlgorithm.GetAnaParamData(j, sample, fSamplingInterval, fVoiceTimeCorrection, i32Gain, i32StationSpacing, i32SamplingLength);
                    }
                    // Same truncating index rule as the OtherPartFile loader, measured from the
                    // time of sample zero.
                    testPoint.FirstVoiceTimeIndex = (Int32)((testPoint.FirstVoiceTime - fVoiceTimeCorrection)/fSamplingInterval); //计算点的首波时间在AnaData中的下标
                    testPoint.FirstVoiceAmplitudeIndex = CAlgorithm.GetMaxCurIndex(testPoint.LAnaParamData, testPoint.FirstVoiceTimeIndex);
                    testPoint.FirstVoiceAmplitude = testPoint.LAnaParamData[testPoint.FirstVoiceAmplitudeIndex].FVoiceAmplitude;
                }
                else
                {
                    testPoint.DistanceMeasurement = null;
                    testPoint.FirstVoiceTime = null;
                    testPoint.FirstVoiceTimeIndex = -1;
                    testPoint.FirstVoiceSpeed = null;
                    testPoint.FirstVoiceAmplitude = null;
                    testPoint.FirstVoiceAmplitudeIndex = -1;
                    testPoint.BasicFrequency = null;
                }
               
                testArea.lstTestpointData.Add(testPoint);
            }
            ComponentPartName = cCHXFile.StrComponentName;  //构件类型我标记是测区的名称，，id
            CTestArea = testArea;
        }
        #endregion

        #region INotify
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        public void UpdateCriticalValue()
        {
            // Hands this part to the application-wide App.CHXWaveParaMsg object's
            // CalculateCriticalValue, which decides what changes.
            App.CHXWaveParaMsg.CalculateCriticalValue(this);
        }
    }
}
