/*
 * Thin wrapper around log4net. The assembly attribute loads settings from log4net.config and, with
 * Watch set, reloads them when that file changes. Messages go to one of four named loggers, each
 * written only when its level is enabled in that configuration. DeleteLogs trims old log files by
 * their creation date.
 */
using System;
using System.Linq;
using log4net;
using System.IO;

[assembly: log4net.Config.XmlConfigurator(ConfigFile = "log4net.config", Watch = true)]

namespace CALVOZO
{
    /// <summary>
    /// LOG类
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// 信息logger
        /// </summary>
        public static readonly ILog logInfo = LogManager.GetLogger("loginfo");

        /// <summary>
        /// debuglogger
        /// </summary>
        public static readonly ILog logDebug = LogManager.GetLogger("logDebug");

        /// <summary>
        /// 警告logger
        /// </summary>
        public static readonly ILog logWarning = LogManager.GetLogger("logWarning");

        /// <summary>
        /// 异常logger
        /// </summary>
        public static readonly ILog logError = LogManager.GetLogger("logerror");

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="info"></param>
        public static void WriteLog(string info)
        {
            // The single-argument overload always goes to the info logger.
            if (logInfo.IsInfoEnabled)
            {
                logInfo.Info(info);
            }
        }

        /// <summary>
        /// 记录日志类型
        /// </summary>
        /// <param name="info"></param>
        /// <param name="logType"></param>
        public static void WriteLog(string info, LogType logType)
        {
            // Error and unknown values write nothing in this overload; error entries are written
            // through the overload that takes an Exception.
            switch (logType)
            {
                case LogType.Info:
                    if (logInfo.IsInfoEnabled)
                    {
                        logInfo.Info(info);
                    }
                    break;
                case LogType.Debug:
                    if (logDebug.IsDebugEnabled)
                    {
                        logDebug.Debug(info);
                    }
                    break;
                case LogType.Warning:
                    if (logWarning.IsWarnEnabled)
                    {
                        logWarning.Warn(info);
                    }
                    break;
                case LogType.Error:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 记录错误
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ex"></param>
        public static void WriteLog(string info, Exception ex)
        {
            if (logError.IsErrorEnabled)
            {
                // The exception object is passed along with the text, so the configured layout can
                // write its details.
                logError.Error(info, ex);
            }
        }

        /// <summary>
        /// 删除log
        /// </summary>
        /// <param name="fileDirect"></param>
        /// <param name="days"></param>
        public static void DeleteLogs(string fileDirect, int days)
        {
            try
            {
                // A missing folder is not an error; the method simply returns.
                if (Directory.Exists(fileDirect) == false)
                {
                    return;
                }
                DirectoryInfo dir = new DirectoryInfo(fileDirect);
                // Only immediate subfolders are scanned, and within each only its direct files.
                // Files in the folder itself or nested deeper are never deleted.
                DirectoryInfo[] sudir = dir.GetDirectories();
                DateTime rightnow = DateTime.Now;
                // Runs whenever the Directory flag is set, also when the folder carries another
                // flag, such as Archive.
                if ((File.GetAttributes(fileDirect) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    //如果文件日期早于给定的日期，那么删除掉
                    foreach (var d in sudir)
                    {
                        //获得文件夹下所有的文件
                        foreach (var f in Directory.GetFileSystemEntries(d.FullName).Where(f => File.Exists(f)))
                        {
                            // Age is measured from creation time, not last write. With days = 30,
                            // a file created 30.5 days ago is deleted, while one exactly 30 days
                            // old stays because the test is strictly greater.
                            DateTime timecreate = System.IO.File.GetCreationTime(f);
                            long lTime = rightnow.Ticks - timecreate.Ticks;
                            TimeSpan ts = new TimeSpan(lTime);
                            if (ts.TotalDays > days)
                            {
                                // Any exception, such as a file still held open, ends the whole
                                // pass in the empty catch and leaves the remaining files for a
                                // later run.
                                System.IO.File.Delete(f);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// LOG类型
        /// </summary>
        public enum LogType
        {
            /// <summary>
            /// 日志消息
            /// </summary>
            Info = 0,

            /// <summary>
            /// 日志debug信息
            /// </summary>
            Debug = 1,

            /// <summary>
            /// 日志警告信息
            /// </summary>
            Warning = 2,

            /// <summary>
            /// 日志错误
            /// </summary>
            Error = 3
        }
    }
}
