/*
 * Reports whether Word is registered on this machine by reading the local-machine Office registry
 * key. Each numeric version subkey from 11 upward is checked for a Word\InstallRoot subkey. The
 * search stops at the first match, and false is returned when the Office key is absent.
 */
using System.Security.Principal;
using Microsoft.Win32;

namespace CALVOZO
{
    ///<summary>判断本机是否安装Word</summary>
    public class LocalMachineOfficeInfo
    {
        /// <summary>
        /// 判断本机是否安装Office
        /// </summary>
        public static bool IsInstallOffice()
        {
            // Subkey names are parsed as numbers and compared to this minimum. For example, "12.0"
            // gives 12 and is checked, while "10.0" gives 10 and is skipped.
            var dwMinimumOfficeVersion = 11;
            var rkOffice = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office");
            if (rkOffice == null)
            {
                return false;
            }
            bool isExistOffice = false;
            foreach (string subKeyName in rkOffice.GetSubKeyNames())
            {
                // Officea也是一个注册表项，只是它的名字一般都是数字，我们通过判断它是不是数字来识别它
                float fversion;
                // Names that do not parse as numbers are ignored.
                if (float.TryParse(subKeyName, out fversion))
                {
                    // 指定的版本的文件比如Word 11及其以上版本的文件
                    if (fversion >= dwMinimumOfficeVersion)
                    {
                        isExistOffice = IsInstallSpecifyVerWord(rkOffice,subKeyName);
                        // Only the first qualifying version with Word is needed, so later subkeys
                        // are not opened.
                        if (isExistOffice) break;
                    }
                }
            }
            rkOffice.Close();

            return isExistOffice;
        }

        /// <summary>
        /// 是否安装指定的Word版本，11为Word2003，12为2007
        /// </summary>
        /// <param name="rkOffice">
        ///  rkOffice = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Office");
        /// </param>
        /// <param name="subKeyName">rkOffice下的Office某个安装版本，目前会存在，9，10，11，2，3，5这些，前三者为Office2000，Office2003，Office2007，
        /// 5为Microsoft Office Sharepoint.Common
        /// 3为Proof
        /// 2为DL</param>
        /// <returns></returns>
        private static bool IsInstallSpecifyVerWord(RegistryKey rkOffice,string subKeyName )
        {
            // Returns false when the version subkey cannot be opened.
            RegistryKey rkCurVer = rkOffice.OpenSubKey(subKeyName);
            if (rkCurVer == null)
            {
                return false;
            }

            // Only the presence of this subkey is tested; no value inside it is read.
            RegistryKey rkCurVerWordInstallRoot = rkCurVer.OpenSubKey(@"Word\InstallRoot");
            ///Word\InstallRoot是注册表检测本机是否安装Office Word的最终目的所在 故二者缺一不可  
            if (rkCurVerWordInstallRoot != null)
            {
                rkCurVerWordInstallRoot.Close();
                rkCurVer.Close();
                return true;
            }

            rkCurVer.Close();

            return false;
        }
    }
}
