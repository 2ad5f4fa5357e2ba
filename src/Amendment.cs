/*
 * Plain data holder for one set of corrections tied to a CHX wave packet index: a sound-time
 * correction, a station-spacing correction and a list of distances. It does no computing of its
 * own, and callers fill and read it through the properties.
 */
using System.Collections.Generic;

namespace CALVOZO
{
    /// <summary>
    /// 声时校正
    /// </summary>
    public class Amendment
    {
        /// <summary>
        /// 对应CHX波包序号
        /// </summary>
        private int _componentPartIndex;

        /// <summary>
        /// 声时校正量
        /// </summary>
        private int _FVoiceTimeCorrection;

        /// <summary>
        /// 已校正过的测距,该列表第一个数是未校正过的测距
        /// </summary>
        private List<int> _LstDistanceMeasurement;

        /// <summary>
        /// 测点间距校正量
        /// </summary>
        private int _I32StationSpacingCorrection;

        /// <summary>
        /// 构造
        /// </summary>
        public Amendment()
        {

        }

        /// <summary>
        /// The packet index is stored with no checks, so negative or out-of-range values are kept
        /// as given; it starts at 0.
        /// </summary>
        public int ComponentPartIndex
        {
            get { return _componentPartIndex; }
            set { _componentPartIndex = value; }
        }

        /// <summary>
        /// 声时校正量
        /// </summary>
        public int FVoiceTimeCorrection
        {
            get { return _FVoiceTimeCorrection; }
            set { _FVoiceTimeCorrection = value; }
        }

        /// <summary>
        /// 已校正过的测距,该列表第一个数是未校正过的测距
        /// </summary>
        public List<int> LstDistanceMeasurement
        {
            // Returns the stored list reference itself, so changes made through it land in this
            // object's list. It is null until a caller assigns it, because the constructor creates
            // nothing.
            get { return _LstDistanceMeasurement; }
            set { _LstDistanceMeasurement = value; }
        }

        /// <summary>
        /// 测点间距校正量
        /// </summary>
        public int I32StationSpacingCorrection
        {
            get { return _I32StationSpacingCorrection; }
            set { _I32StationSpacingCorrection = value; }
        }
    }
}
