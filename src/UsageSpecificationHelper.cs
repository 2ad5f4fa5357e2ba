/*
 * Maps between a usage specification name and its numeric id, and knows one pair: "CECS 21:2000"
 * and 0.
 */
namespace CALVOZO
{
    public static class UsageSpecificationHelper
    {
        /// <summary>
        /// 根据规范的标准名称返回编号
        /// </summary>
        /// <param name="strUsageSpecification"></param>
        /// <returns></returns>
        public static int GetUsageConventionsId(string strUsageSpecification)
        {
            int iId = 0;
            switch (strUsageSpecification)
            {
                case "CECS 21:2000":
                    iId = 0;
                    break;
                // Unknown names also return 0, the same id as the known name.
                default:
                    break;
            }

            return iId;
        }

        /// <summary>
        /// 根据规范的编号返回名称
        /// </summary>
        /// <param name="usageConventions"></param>
        /// <returns></returns>
        public static string GetGetUsageConventionsName(int usageConventions)
        {
            string strResult = "";

            switch (usageConventions)
            {
                case 0:
                    strResult = "CECS 21:2000";
                    break;
                // Unknown ids return an empty string.
                default:
                    break;
            }
            return strResult;
        }
    }
}
