/*
 * Keeps a running history of analysed files in Record.xml in the application's base folder.
 * SaveRecord cleans two names, wraps all its values in a Record and hands it to AutoSave. AutoSave
 * reads any earlier history back, puts the new entry in front and writes the whole list out again.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CALVOZO
{
    public class Record
    {
        /// <summary>
        /// 探伤类型
        /// </summary>
        public string ProjectType = "声波测缺";

        public string InstrumentNo = string.Empty;
        /// <summary>
        /// 工程名
        /// </summary>
        public string ProjectName = string.Empty;
        /// <summary>
        /// 部件名
        /// </summary>
        public string ComponentPartName = string.Empty;
        /// <summary>
        /// 原始数据文件路径
        /// </summary>
        public string OriginalFile = string.Empty;
        /// <summary>
        /// 分析文件路径
        /// </summary>
        public string AnalysisFile = string.Empty;
        /// <summary>
        /// 分析时间
        /// </summary>
        public string AnalysisTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        public int FileType = 1; //1:czp文件
    }
    public class AnalyseSaveRecord
    {
        private static void AutoSave(Record record)
        {
            string recordFilePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Record.xml";
            List<Record> lstRecord = new List<Record>();
            // Adding the new record before the loaded ones keeps the list newest first; earlier
            // entries are carried over, and nothing is removed from the file here.
            lstRecord.Add(record);//排在第一位
            if (System.IO.File.Exists(recordFilePath))
            {
                lstRecord.AddRange(XMLHelper.DecodeXML<List<Record>>(recordFilePath));
            }
            XMLHelper.SaveObjAsXml<List<Record>>(lstRecord, recordFilePath);
        }

        public static void SaveRecord(string InstrumentNo, string ProjectName, string componentPartName, string srcfile, string dstfile, int type)
        {
            char blank = ' ';
            // XML 1.0 cannot hold a NUL character, so embedded NULs in these two names become
            // spaces before serialization. The other strings pass through unchanged, and a null
            // name throws here before anything is written.
            ProjectName = ProjectName.Replace('\0', blank);
            componentPartName = componentPartName.Replace('\0', blank);

            AutoSave(new Record()
            {
                InstrumentNo = InstrumentNo,
                ProjectName = ProjectName,
                ComponentPartName = componentPartName,
                OriginalFile = srcfile,
                AnalysisFile = dstfile,
                FileType = type
            });
        }
    }
}
