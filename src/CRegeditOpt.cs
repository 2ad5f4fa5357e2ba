/*
 * Manages the application's per-user registry branch, Software\<company>\<assembly name> under
 * HKEY_CURRENT_USER. CreateAppRegistryKey creates that branch and stores the company name in the
 * static CompanyName. GetCurrentAppRegistryKey, CreateRegistrySubKey and GetProductRegestryInfo
 * rebuild the path from CompanyName to reopen the branch writable, so the create call has to run
 * first. HasRegedited changes only when a call gets as far as creating the application key.
 */
using System;
using Microsoft.Win32;

namespace CALVOZO
{
    public class CRegeditOpt
    {
        /// <summary>
        /// 表示是否加入注册表
        /// </summary>
        public static bool HasRegedited = false;

        /// <summary>
        /// 公司名
        /// </summary>
        public static string CompanyName { get; set; }

        static CRegeditOpt()
        {
            CompanyName = "";
        }

        /// <summary>
        /// 在注册表的用户路径下创建应用程序所在公司的分支，以及以此分支为根创建应用程序的分支
        /// </summary>
        /// <param name="strCompanyName">公司名称</param>
        /// <returns>成功或失败</returns>
        public static bool CreateAppRegistryKey(string strCompanyName)
        {
            bool bFalse = false;
            if (string.IsNullOrEmpty(strCompanyName))
            {
                return bFalse;
            }
            // Software is opened writable because CreateSubKey on it needs write access; a null or
            // empty company name returns false before any key is opened.
            RegistryKey Software = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default).OpenSubKey("Software", true);
            if (Software == null)
            {
                return bFalse;
            }

            RegistryKey Company = Software.CreateSubKey(strCompanyName);
            if (Company == null)
            {
                Software.Close();
                return bFalse;
            }

            string strAssemblyName = App.CurrentAssemblyName;
            if (string.IsNullOrEmpty(strAssemblyName))
            {
                Company.Close();
                Software.Close();
                return bFalse;
            }

            RegistryKey Application = Company.CreateSubKey(strAssemblyName);
            HasRegedited = Application == null ? false : true;

            if (Application != null)
                Application.Close();

            Company.Close();
            Software.Close();

            // CompanyName is stored once the company key exists and the assembly name is known,
            // even when the application key could not be created.
            CompanyName = strCompanyName;

            return HasRegedited;
        }

        /// <summary>
        /// 获取在注册表中的应用程序分支
        /// </summary>
        /// <returns>注册表分支:Software\\CompanyName\\AppName</returns>
        public static RegistryKey GetCurrentAppRegistryKey()
        {
            RegistryKey CU = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            string strAssemblyName = App.CurrentAssemblyName;
            // The returned key is writable and the caller closes it; null means the branch could
            // not be opened.
            return CU.OpenSubKey("Software\\" + CompanyName + "\\" + strAssemblyName, true);
        }



        public static bool CreateRegistrySubKey(string strRegistryKey)
        {
            RegistryKey rgAppKey = GetCurrentAppRegistryKey();
            if (rgAppKey == null)
            {
                return false;
            }

            // CreateSubKey opens the subkey when it already exists, so repeating the call for the
            // same name still returns true.
            RegistryKey rgKey = rgAppKey.CreateSubKey(strRegistryKey);
            if (rgKey == null)
            {
                rgAppKey.Close();
                return false;
            }

            rgKey.Close();
            rgAppKey.Close();
            return true;
        }

        /// <summary>
        /// 获取注册表信息,
        /// </summary>
        /// <param name="strMode"></param>
        /// <param name="strDate"></param>
        /// <param name="strId"></param>
        /// <returns></returns>
        public static bool GetProductRegestryInfo(out string strMode, out string strDate, out string strId)
        {
            //加密方式
            strMode = "a";
            //默认为当前时间
            strDate = ShareElement.DateTimeToStr(DateTime.Now, 0);
            //默认失效，注册失败
            strId = "";

            //获取注册表
            if (GetCurrentAppRegistryKey() == null)
            {
                // Only whether the application branch opens decides the result; the out values
                // keep their defaults either way.
                return false;
            }

            return true;
        }
    }
}
