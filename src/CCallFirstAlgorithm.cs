/*
 * Declares the managed side of a native first-arrival routine: a result struct laid out for
 * marshaling and a Cdecl import that fills it from a buffer of samples. The struct's arrays are
 * null in a default value, and SetDefault gives them the lengths the marshaler copies. The import
 * returns a Boolean, which the default marshaling reads as a 4-byte BOOL.
 */
using System;
using System.Runtime.InteropServices;

namespace CALVOZO
{
    public class CCallFirstAlgorithm
    {
        public const string dllPath = "IXREMEXCalFirstDLL.dll";

        #region 超首波结构体定义
        /// <summary>
        /// Must stay equal to the SizeConst of 3 on each array below, because SetDefault sizes the
        /// arrays from this value while the marshaler copies exactly 3 elements.
        /// </summary>
        public static Int32 IXREMEX_MAX_TINUM = 3;
        public struct IXREMEX_CAL_FIRST_RETPARAM       //返回结果结构体
        {
            public int TINum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] TIOk;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] TI;  // 未归一化=1   //第一到达波点的位置TI[TINum];超声传递时间
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] TA; //第一到达波点的幅值TA[TINum];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] TAI;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] TID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] TI_Grade;
            public int ST;//信号起点;
            public float SE;//信号能量

            /// <summary>
            /// Allocates each of the six arrays at IXREMEX_MAX_TINUM entries and zeros the count,
            /// every element, the start point and the energy, leaving an empty result of full size
            /// for the native call to fill.
            /// </summary>
            public void SetDefault()
            {
                TINum = 0;
                TIOk = new byte[IXREMEX_MAX_TINUM];
                TI = new int[IXREMEX_MAX_TINUM];
                TA = new float[IXREMEX_MAX_TINUM];
                TAI = new int[IXREMEX_MAX_TINUM];
                TID = new float[IXREMEX_MAX_TINUM];
                TI_Grade = new float[IXREMEX_MAX_TINUM];

                for (int i = 0; i < IXREMEX_MAX_TINUM; i++)
                {
                    TIOk[i] = 0;
                    TI[i] = 0;
                    TA[i] = 0;
                    TAI[i] = 0;
                    TID[i] = 0;
                    TI_Grade[i] = 0;
                }

                ST = 0;
                SE = 0;
            }
        }


        /// <summary>
        ///脉冲反射法计算超声波第一波,计算首波时间点
        /// </summary>
        /// <param name="pData">[IN]检测数据指针(传入数据)int实际类型</param>
        /// <param name="nDataLen">[IN]检测数据长度</param>
        /// <param name="retParam">[OUT]计算结果保存结构指针</param>
        /// <returns></returns>
        [DllImport(dllPath, EntryPoint = "IXREMEXCalFirst", CallingConvention =
        CallingConvention.Cdecl)]//dll的相对路径
        public static extern Boolean IXREMEXCalFirst(IntPtr pData, int nDataLen, ref IXREMEX_CAL_FIRST_RETPARAM retParam);
        #endregion
    }


}
