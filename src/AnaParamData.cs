/*
 * Holds the analysis values for one sample of a test point's wave: the sample's index, its time,
 * an amplitude, a derived amplitude, a speed and a frequency. ComponentPart fills one instance per
 * sample through CAlgorithm.GetAnaParamData and then reads FVoiceAmplitude at the index that
 * GetMaxCurIndex picks.
 */
using System;

namespace CALVOZO
{
    [Serializable]
    public class AnaParamData
    {
        Int32 i32Pointindex;
        Single fVoiceTime;
        Single famplitude;
        Single fVoiceAmplitude;
        Single fVoiceSpeed;
        Single fFrequence;

        public Int32 Pointindex
        {
            get { return i32Pointindex; }
            set { i32Pointindex = value; }
        }

        public Single FVoiceTime
        {
            get { return fVoiceTime; }
            set { fVoiceTime = value; }
        }

        public Single Famplitude
        {
            get { return famplitude; }
            set { famplitude = value; }
        }

        public Single FVoiceAmplitude
        {
            get { return fVoiceAmplitude; }
            set { fVoiceAmplitude = value; }
        }

        public Single FVoiceSpeed
        {
            get { return fVoiceSpeed; }
            set
            {
                fVoiceSpeed = value;
            }
        }

        public Single FFrequence
        {
            get { return fFrequence; }
            set { fFrequence = value; }
        }
    }
}
