/*
 * Two float helpers: picking the value after the first large drop in a list, and equality within a
 * small tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace CALVOZO
{
    public class Utils
    {
        /// <summary>
        /// 获取list里面最小但是有明细差距的数
        /// </summary>
        /// <param name="lstData"></param>
        /// <param name="differencevalue"></param>
        /// <returns></returns>
        public static float GetObviousSmallBylist(List<float> lstData, float differencevalue)
        {
            // Min throws InvalidOperationException on an empty list. Its result is also the
            // fallback when no large drop is found.
            float smallValue = lstData.Min();

            if (lstData.Count > 1)
            {
                for (int i = 0; i < lstData.Count - 1; i++)
                {
                    // Returns the value after the first adjacent drop larger than differencevalue:
                    // [10, 9.8, 5, 4] with 1 gives 5.
                    if (lstData[i] - lstData[i + 1] > differencevalue)
                    {
                        smallValue = lstData[i + 1];
                        break;
                    }
                }
            }
            return smallValue;
        }

        /// <summary>
        /// 比较两个浮点数
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool CompareTwoFloat(float a, float b)
        {
            // The tolerance is an absolute 1e-6, so 1.0000005 counts as equal to 1.
            if (Math.Abs(a - b) <= 1e-06)
            {
                return true;
            }
            return false;
        }
    }
}
