/*
 * Exposes version, name and tag strings as public static fields. They are not readonly, so any
 * code can reassign them.
 */
namespace CALVOZO
{
    public class MyAppVersionInfo
    {
        public MyAppVersionInfo()
        {

        }

        /// <summary>
        /// 版本号
        /// </summary>
        public static string AppVersion = "1.0.230317";
        /// <summary>
        /// 软件时间
        /// </summary>
        public static string AppVersionDate = "20230317";

        public static string AppVersionString = "1.0.230317";
        public static string AppName = "1.0.230317";

        public static string AppVersionTag = "20230317";

    }

}
