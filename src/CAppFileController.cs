/*
 * Loads, classifies and writes the sonic-wave files of one open document: raw files, and result
 * files that add analysis results and extra component parts. OpenFile reads the whole file into
 * memory, classifies it by a header offset through GetFileType, and parses it into fresh objects,
 * putting the previous objects back on failure. SaveFile and SaveSourceFile recompute the header
 * offsets from the row, column and sampling counts, serialize into one byte buffer and pass it to
 * the private writer; SaveAsFile picks one of them. State is shared with App-level objects:
 * App.CAppFile's path, App.CHXWaveParaMsg's flag and component parts, and the main window.
 */
using System.Collections.Generic;

namespace CALVOZO
{
    //文件控制结构体
    public class CAppFileController
    {
        /// <summary>
        /// Holds the header and wave data of the main component part; OpenFile replaces it with a
        /// fresh object on each open and restores the previous one if the open fails.
        /// </summary>
        private CHXFile m_CHXFile;//文件类型
        private AnalyseResult m_CHXAnalyseResult;//分析结果
        /// <summary>
        /// Component parts after the first, one entry per extra part; filled when a result file is
        /// read and rebuilt from the wave parameters on every result save.
        /// </summary>
        private List<OtherPartFile> m_lstOtherPartFile;//其他构件结果
        
        /// <summary>
        /// Starts as Error until a file is classified; SaveFile and SaveSourceFile choose their
        /// layout by this value.
        /// </summary>
        private OpenFileType m_OpenFileType = OpenFileType.Error;//是否打开文件
        private bool _bIsOpen;//文件是否打开
        private string m_StrFilePath = "";//打开文件路径
        
        private bool m_isDeal;
        private bool m_isSave;//是否已保存

        /// <summary>
        /// Byte length of the last opened file, or, after a save, the size of the header and
        /// wave-data section alone, before analysis results and extra parts.
        /// </summary>
        private long m_originalBufferLength;
        /// <summary>
        /// Copy of the bytes of the last file that opened successfully, filled in both the CHX and
        /// the ACHX branch of OpenFile.
        /// </summary>
        private byte[] m_OldPileBufferData;
        /// <summary>
        /// Within this class it is set false after a CHX file opens, and true after an ACHX file
        /// opens or SetCurrentFileAnalyse is called.
        /// </summary>
        public bool BIsFileAnalyse;//当前文件是否分析
        /// <summary>
        /// Within this class it is only ever set to true, when a save points StrFilePath at a new
        /// JG name; the public property is the way to clear it.
        /// </summary>
        private bool iNeedReOpenFile;//保存后是否需要重新打开文件
        public bool INeedReOpenFile
        {
            get { return iNeedReOpenFile; }
            set { iNeedReOpenFile = value; }
        }

        /// <summary>
        /// 文件数据集合
        /// </summary>
        public CHXFile CCHXFile
        {
            get { return m_CHXFile; }
        }
        /// <summary>
        /// 文件分析结果
        /// </summary>
        public AnalyseResult CCHXAnalyseResult
        {
            get { return m_CHXAnalyseResult; }
        }
        /// <summary>
        /// 其他构件文件数据集合
        /// </summary>
        public List<OtherPartFile> LstOtherPartFile
        {
            get { return m_lstOtherPartFile; }
        }
        /// <summary>
        /// 当前文件类型
        /// </summary>
        public OpenFileType CHXOpenFileType
        {
            get { return m_OpenFileType; }
            set { m_OpenFileType = value; }
        }
        /// <summary>
        /// 当前文件是否处于打开状态
        /// </summary>
        public bool IsOpen
        {
            get { return _bIsOpen; }
            set { _bIsOpen = value; }
        }
        /// <summary>
        /// 当前文件路径
        /// </summary>
        public string StrFilePath
        {
            get { return m_StrFilePath; }
            set { m_StrFilePath = value; }
        }
        /// <summary>
        /// 标志是否已打开过处理界面，切换文件时判断
        /// </summary>
        public bool BIsDeal//标志是否打开处理界面过，切换文件时判断
        {
            get { return m_isDeal; }
            set
            {
                m_isDeal = value;
            }
        }

        /// <summary>
        /// 标志是否已保存过结果，切换文件时判断
        /// </summary>
        public bool BIsSave
        {
            get { return m_isSave; }
            set
            {
                m_isSave = value;
            }
        }

        /// <summary>
        /// The three data objects are created empty, so the properties return objects rather than
        /// null before any file is opened.
        /// </summary>
        public CAppFileController()
        {
            m_CHXFile = new CHXFile();
            m_CHXAnalyseResult = new AnalyseResult();
            m_lstOtherPartFile = new List<OtherPartFile>();
        }

        ~CAppFileController()
        {
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot leave a null to invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <returns bool>
        /// 是否成功打开文件
        /// </returns>
        public bool OpenFile(string filePath, bool isJudge = true)
        {
            // With isJudge, if the processing view was opened for the current file, the main
            // window switches away first and the app-level flag is cleared, so the switch happens
            // once.
            if (isJudge)
            {
                //当前文件已经处理过
                if (App.CHXWaveParaMsg.BIsDeal)
                {
                    (System.Windows.Application.Current.MainWindow as MainWindow).SwitchOpenFile();
                    App.CHXWaveParaMsg.BIsDeal = false;
                }
            }

            bool b_ret = false;
            bool bIsOpenOld = this.IsOpen;
            // The open file's path, type and data are set aside and the new file is read into
            // fresh objects, so a failed open can put the open file back.
            string strOldFilePath = m_StrFilePath;
            OpenFileType oldOpenFileType = m_OpenFileType;
            CHXFile oldCHXFile = m_CHXFile;
            AnalyseResult oldCHXAnalyseResult = m_CHXAnalyseResult;
            List<OtherPartFile> lstOldOtherPartFile = m_lstOtherPartFile;
            m_CHXFile = new CHXFile();
            m_CHXAnalyseResult = new AnalyseResult();
            m_lstOtherPartFile = new List<OtherPartFile>();
            bool fileExist = System.IO.File.Exists(filePath);
            // The path and type are replaced before reading, so they refer to the new file while
            // it is read.
            m_StrFilePath = filePath;

            // Type and length are reset before reading, so an unreadable file leaves them at Error
            // and 0 until the restore below puts back the old type.
            m_OpenFileType = OpenFileType.Error;
            m_originalBufferLength = 0;
            if (fileExist)
            {
                try
                {
                    // The whole file is read into one buffer; every reader below parses from this
                    // in-memory copy.
                    System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    long fileL = fs.Length;
                    byte[] bufferTemp = new byte[fileL];
                    int count = fs.Read(bufferTemp, 0, (int)fileL);
                    fs.Close();

                    // GetFileType also loads the header into the fresh m_CHXFile; the readers
                    // below clear it and parse the full buffer again.
                    m_OpenFileType = this.GetFileType(bufferTemp);//判断文件类型

                    switch (m_OpenFileType)
                    {
                        case OpenFileType.Error:
                            System.Windows.MessageBox.Show("文件格式错误", "文件格式错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            this.IsOpen = false;
                            b_ret = false;
                            break;
                        case OpenFileType.CHX:
                            // For a raw file m_originalBufferLength becomes the file length, e.g.
                            // 13392 for a 13392-byte file, and the whole buffer is copied into
                            // m_OldPileBufferData.
                            if (ReadFileData(bufferTemp))//读取文件数据
                            {
                                b_ret = true;
                                IsOpen = true;
                                BIsFileAnalyse = false;
                                m_originalBufferLength = bufferTemp.Length;
                                m_OldPileBufferData = new byte[m_originalBufferLength];
                                for (int i = 0; i < m_originalBufferLength; ++i)
                                    m_OldPileBufferData[i] = bufferTemp[i];
                            }
                            break;
                        case OpenFileType.ACHX:
                            // ReadAnalyzeFileData sets m_originalBufferLength to the buffer length
                            // itself, which is why this branch copies without setting it here.
                            if (this.ReadAnalyzeFileData(bufferTemp))//读取文件数据
                            {
                                b_ret = true;
                                IsOpen = true;
                                BIsFileAnalyse = true;
                                m_OldPileBufferData = new byte[m_originalBufferLength];
                                for (int i = 0; i < m_originalBufferLength; ++i)
                                    m_OldPileBufferData[i] = bufferTemp[i];
                            }
                            break;
                        default:
                            break;
                    }
                    LogHelper.WriteLog(string.Format("打开文件成功！文件类型为:{0}；文件路径:{1}。", m_OpenFileType, filePath));
                }
                catch (System.Exception ex)
                {
                    // Any exception while reading or parsing lands here; b_ret stays false, so the
                    // restore below takes effect.
                    string str_msg = "打开文件异常！";
                    LogHelper.WriteLog(str_msg);
                    LogHelper.WriteLog(str_msg, ex);
                    b_ret = false;
                }
            }
            else
            {
                IsOpen = false;
                b_ret = false;
            }

            // A failed open keeps the previously loaded file: its path, type, data and open state
            // are put back, so the earlier data stays usable.
            if (!b_ret)
            {
                m_StrFilePath = strOldFilePath;
                m_OpenFileType = oldOpenFileType;
                m_CHXFile = oldCHXFile;
                m_CHXAnalyseResult = oldCHXAnalyseResult;
                m_lstOtherPartFile = lstOldOtherPartFile;
            }
            // The failing branches above set IsOpen to false; it is set back to its value before
            // the call, so a file that was open earlier still counts as open.
            if (!IsOpen)
                IsOpen = bIsOpenOld;
            return b_ret;
        }

        //判断文件是否是已分析文件
        public bool IsFileAnalyse(string filepath)
        {
            bool bAnalyse = false;
            // A missing file returns false without reading anything.
            if (System.IO.File.Exists(filepath))
            {
                System.IO.FileStream fs = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                long fileL = fs.Length;
                byte[] bufferTemp = new byte[fileL];
                int count = fs.Read(bufferTemp, 0, (int)fileL);
                fs.Close();

                // Classification uses the same header rule as OpenFile, on a controller of its own,
                // so the header of the file loaded here stays as it is.
                if (new CAppFileController().GetFileType(bufferTemp) == OpenFileType.ACHX)
                {
                    bAnalyse = true;
                }
            }
            return bAnalyse;
        }

        public void SetCurrentFileAnalyse()
        {
            this.BIsFileAnalyse = true;
        }

        /// <summary>
        /// 另存为文件
        /// </summary>
        /// <returns bool>
        /// 是否成功保存文件
        /// </returns>
        public bool SaveAsFile(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara, string filename, int filter = 2)
        {
            bool bRet = false;

            // Filter 1 writes a result file through SaveFile with bSaveAs true, so no dialog is
            // shown; any other value, 2 by default, writes a raw file through SaveSourceFile.
            if (filter == 1)
            {
                #region 结果
                // The current path is captured before SaveFile, because SaveFile may rewrite
                // StrFilePath. The record then stores both the old path and the path written:
                // the renamed StrFilePath, or else the name given here.
                string strcurrentName = App.CAppFile.StrFilePath;
                bRet = this.SaveFile(cHXWaveParaMsg, cProjectMessagePara, filename, true);
                if (bRet)
                {
                    #region 保存数据库
                    // The record is built from App-level project data; reading LstComponentPart[0]
                    // requires at least one component part.
                    string strInstrumentModel = App.CProjectMessagePara.InstrumentModel.ToString();
                    string strProjectName = App.CProjectMessagePara.ProjectName;
                    string strComponentPart = App.CHXWaveParaMsg.LstComponentPart[0].ComponentPartName;
                    AnalyseSaveRecord.SaveRecord(strInstrumentModel, strProjectName, strComponentPart, strcurrentName, App.CAppFile.StrFilePath != strcurrentName ? App.CAppFile.StrFilePath : filename, 0);//保存数据
                    #endregion
                }
                #endregion
            }
            else
            {
                #region 源文件
                bRet = this.SaveSourceFile(cHXWaveParaMsg, cProjectMessagePara, filename);
                #endregion
            }

            return bRet;
        }

        /// <summary>
        /// Picks the target name, recomputes layout offsets, serializes the main part, its analysis
        /// result and the extra parts into one buffer in that order, and writes it. An empty
        /// strFileFath means the current path. Returns false if the dialog is cancelled or the
        /// write fails.
        /// </summary>
        public bool SaveFile(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara, string strFileFath = "", bool bSaveAs = false)
        {
            int i32AnalyzeLength = 0;
            int i32OtherPartLength = 0;
            if (strFileFath == "")
                strFileFath = m_StrFilePath;
            // Only the text after the last '/' is kept; a path with backslashes only, such as
            // C:\data\a.CHX, has no '/', so LastIndexOf gives -1, the start index is 0 and the
            // whole path is kept.
            string fileName = strFileFath.Substring(strFileFath.LastIndexOf('/') + 1);

            switch (m_OpenFileType)
            {
                case OpenFileType.CHX:
                    {
                        #region 打开的是检测文件
                        // When bSaveAs is false, a CHX file asks for a result name, proposing the
                        // current name plus JG, e.g. a.CHX becomes a.CHXJG. When bSaveAs is true
                        // the given name is used unchanged.
                        if (!bSaveAs)//另存为
                        {
                            fileName += "JG";
                            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
                            saveFileDialog.Title = "保存为结果文件";
                            saveFileDialog.DefaultExt = "CHXJG";
                            saveFileDialog.Filter = "声波结果文件|*.CHXJG";
                            string strfilename = System.IO.Path.GetFileName(fileName);
                            saveFileDialog.FileName = strfilename;

                            saveFileDialog.ValidateNames = true;
                            // The chosen name is used as typed, with no extension appended by the
                            // dialog.
                            saveFileDialog.AddExtension = false;
                            saveFileDialog.CheckFileExists = false;
                            saveFileDialog.CheckPathExists = false;
                            saveFileDialog.CreatePrompt = false;
                            saveFileDialog.OverwritePrompt = true;
                            saveFileDialog.ValidateNames = true;

                            // A cancelled dialog returns false before any buffer is built, so
                            // nothing is written to disk.
                            bool? result = saveFileDialog.ShowDialog();
                            if (result == true)
                            {
                                fileName = saveFileDialog.FileName;
                                App.CAppFile.StrFilePath = fileName;
                                iNeedReOpenFile = true;
                            }
                            else
                            {
                                return false;
                            }
                        };
                        #endregion
                        break;
                    }
                case OpenFileType.ACHX://原结果文件进行保存
                default:
                    {
                        //如果是*.CHXJG结果文件，直接保存
                        //如果是*.CHX检测文件，换保存名称
                        //针对同一文件来说，多次重复保存，保存后不会重新打开，打开的始终是检测文件，保存名称仍需加上JG
                        {
                            // A name already containing CHXJG, in any case, is overwritten in place. Any other
                            // name gets the JG suffix, so repeated saves of a raw file always
                            // target the result name.
                            if (fileName.IndexOf("CHXJG", System.StringComparison.OrdinalIgnoreCase) < 0)
                            {
                                //删除旧文件
                                if ((new System.IO.FileInfo(fileName)).Exists == true)
                                {
                                    System.IO.File.Delete(fileName);
                                    //删除最近打开项目中该文件
                                    (System.Windows.Application.Current.MainWindow as MainWindow).RecentFileList.RemoveFile(strFileFath);
                                }
                                iNeedReOpenFile = true;
                                fileName += "JG";//保存文件添加结果标识。
                                App.CAppFile.StrFilePath = fileName;
                            }
                        }
                        break;
                    }
            }

            //获取曲线分析计算结果内存信息
            m_CHXAnalyseResult.GetValue(cHXWaveParaMsg, cProjectMessagePara, 0);
            //声波波形数据存储数据长度
            int iFileDataLength = m_CHXFile.I32SamplingLength * 2 * m_CHXFile.I32RowCount * m_CHXFile.I32ColumnCount;
            //内存需要长度重新计算
            m_originalBufferLength = 576 + 88 * m_CHXFile.I32RowCount * m_CHXFile.I32ColumnCount + iFileDataLength;

            //获取曲线分析计算结果内存长度
            i32AnalyzeLength = m_CHXAnalyseResult.GetByteLength(cHXWaveParaMsg);
            // The extra-part list is rebuilt from scratch on every save, so it matches
            // LstComponentPart from index 1 on.
            m_lstOtherPartFile.Clear();
            if (cHXWaveParaMsg.LstComponentPart.Count > 1)
            {
                for (int i = 1; i < cHXWaveParaMsg.LstComponentPart.Count; ++i)
                {
                    OtherPartFile cOtherPart = new OtherPartFile();
                    cOtherPart.GetValue(cHXWaveParaMsg.LstComponentPart[i], cHXWaveParaMsg.LstCHXAppFileMode[i], cProjectMessagePara);
                    cOtherPart.CHXAnalyseResult.GetValue(cHXWaveParaMsg, cProjectMessagePara, i);
                    i32OtherPartLength += cOtherPart.GetByteLength(cHXWaveParaMsg);

                    m_lstOtherPartFile.Add(cOtherPart);
                }
                // These 4 bytes hold the part count written ahead of the parts; with a single part
                // neither the count nor any part data is added.
                i32OtherPartLength += 4;//附加一个int的数量
            }

            // Total size is the header and wave section, then the main analysis result, then the
            // count and extra parts; with no extra parts the last term is 0.
            byte[] fileBuffer = new byte[m_originalBufferLength + i32AnalyzeLength + i32OtherPartLength];

            switch (m_OpenFileType)
            {
                case OpenFileType.CHX:
                case OpenFileType.ACHX://和CHX文件一致，区别片尾分析结果数据段
                    {
                        // The fixed offsets chain to 132, 444, 516 and 576, so DataMessage1
                        // matches the 576 in the length above. In the 2 by 3 example DataMessage2
                        // is 576 + 528 = 1104, and the analysis block starts at 1104 + 12288 =
                        // 13392, right after the wave data.
                        m_CHXFile.LTestArgsIndex = 132;
                        m_CHXFile.I32InstrumentParaIndex = m_CHXFile.LTestArgsIndex + 272 + 40;
                        m_CHXFile.I32CalculateParaIndex = m_CHXFile.I32InstrumentParaIndex + 72;
                        m_CHXFile.I32DataMessage1 = m_CHXFile.I32CalculateParaIndex + 60;
                        m_CHXFile.I32DataMessage2 = m_CHXFile.I32DataMessage1 + 88 * m_CHXFile.I32RowCount * m_CHXFile.I32ColumnCount;
                        m_CHXFile.I32AnalyzeParaIndex = m_CHXFile.I32DataMessage2 + iFileDataLength;
                        // An other-part offset of 0 marks a file without extra parts;
                        // ReadAnalyzeFileData reads extra parts only when this offset exceeds the
                        // analysis offset.
                        if (m_lstOtherPartFile.Count > 0)
                        {
                            m_CHXFile.I32OtherDataMessageIndex = m_CHXFile.I32AnalyzeParaIndex + i32AnalyzeLength;
                        }
                        else
                        {
                            m_CHXFile.I32OtherDataMessageIndex = 0;
                        }

                        string strFileHeadVer = "";
                        #region 取出版本号
                        // The header is split on '-' and its third segment is replaced by the
                        // result version: A-B-C-D becomes A-B-5.0.0-D. A header with fewer than
                        // two dashes has no third segment and keeps its text.
                        int dashCount = System.Text.RegularExpressions.Regex.Matches(m_CHXFile.STRFileHead, "-").Count;
                        for (int i = 0; i <= dashCount; i++)
                        {
                            if (i == 2)
                                strFileHeadVer += "5.0.0";//结果文件版本号
                            else
                                strFileHeadVer += m_CHXFile.STRFileHead.Split('-')[i];

                            if (i != dashCount)
                                strFileHeadVer += "-";
                        }
                        #endregion
                        m_CHXFile.STRFileHead = strFileHeadVer;//结果文件版本号
                        // Part 0's data goes into the header structure before it is written at
                        // offset 0; the analysis result then starts at I32AnalyzeParaIndex, and
                        // the ref index advances past each block written.
                        m_CHXFile.GetValue(cHXWaveParaMsg.LstComponentPart[0]);
                        m_CHXFile.WriteFile(ref fileBuffer, 0);

                        int index = (int)m_CHXFile.I32AnalyzeParaIndex;
                        m_CHXAnalyseResult.WriteFile(ref fileBuffer, ref index);
                        if (m_lstOtherPartFile.Count > 0)
                        {
                            int iOtherDataMessageIndex = (int)m_CHXFile.I32OtherDataMessageIndex;
                            // The count written equals m_lstOtherPartFile.Count, since that list
                            // was built from parts 1 onward; each part then writes at the index
                            // the previous one left.
                            BitConverterHelper.WriteBytes(cHXWaveParaMsg.LstComponentPart.Count - 1, fileBuffer, iOtherDataMessageIndex);
                            iOtherDataMessageIndex += 4;
                            foreach (var cPart in m_lstOtherPartFile)
                            {
                                cPart.WriteFile(ref fileBuffer, ref iOtherDataMessageIndex);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            return this.SaveFile(fileName, fileBuffer);
        }
        /// <summary>
        /// Writes only the header and wave data, with no analysis results or extra parts; an empty
        /// strFileFath means the current path, and a project with more than one component part is
        /// refused with a message.
        /// </summary>
        public bool SaveSourceFile(CHXWavePara cHXWaveParaMsg, ProjectMessagePara cProjectMessagePara, string strFileFath = "")
        {
            if (strFileFath == "")
                strFileFath = m_StrFilePath;
            #region 另存为原始数据
            if (cHXWaveParaMsg.LstComponentPart.Count > 1)
            {
                System.Windows.MessageBox.Show("构件数量大于1,无法保存到原始文件中", null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return false;
            }
            //声波波形数据存储数据长度
            int iFileDataLength = m_CHXFile.I32SamplingLength * 2 * m_CHXFile.I32RowCount * m_CHXFile.I32ColumnCount;
            //内存需要长度重新计算
            m_originalBufferLength = 576 + 88 * m_CHXFile.I32RowCount * m_CHXFile.I32ColumnCount + iFileDataLength;

            // The buffer is exactly the header and wave-data size, e.g. 13392 bytes for the 2 by 3
            // example, with nothing after the wave data.
            byte[] fileBuffer = new byte[m_originalBufferLength];

            switch (m_OpenFileType)
            {
                case OpenFileType.CHX:
                case OpenFileType.ACHX:
                    {
                        m_CHXFile.LTestArgsIndex = 132;
                        m_CHXFile.I32InstrumentParaIndex = m_CHXFile.LTestArgsIndex + 272 + 40;
                        m_CHXFile.I32CalculateParaIndex = m_CHXFile.I32InstrumentParaIndex + 72;
                        m_CHXFile.I32DataMessage1 = m_CHXFile.I32CalculateParaIndex + 60;
                        m_CHXFile.I32DataMessage2 = m_CHXFile.I32DataMessage1 + 88 * m_CHXFile.I32RowCount * m_CHXFile.I32ColumnCount;
                        // Zero analysis and other-part offsets mark the raw layout; GetFileType
                        // treats a header with analysis offset 0 as CHX.
                        m_CHXFile.I32AnalyzeParaIndex = 0;
                        m_CHXFile.I32OtherDataMessageIndex = 0;

                        string strFileHeadVer = "";
                        #region 取出版本号
                        // Same header rewrite as in SaveFile, but the third segment becomes 2.0.0:
                        // A-B-C-D becomes A-B-2.0.0-D.
                        int dashCount = System.Text.RegularExpressions.Regex.Matches(m_CHXFile.STRFileHead, "-").Count;
                        for (int i = 0; i <= dashCount; i++)
                        {
                            if (i == 2)
                                strFileHeadVer += "2.0.0";//原始文件兼容版本号
                            else
                                strFileHeadVer += m_CHXFile.STRFileHead.Split('-')[i];

                            if (i != dashCount)
                                strFileHeadVer += "-";
                        }
                        #endregion
                        m_CHXFile.STRFileHead = strFileHeadVer;//原始文件兼容版本号
                        // Part 0's data is loaded into the header structure, as SaveFile does.
                        m_CHXFile.GetValue(cHXWaveParaMsg.LstComponentPart[0]);
                        m_CHXFile.WriteFile(ref fileBuffer, 0);
                        break;
                    }
                default:
                    break;
            }

            // Unlike SaveFile, the path is used as given: no JG suffix, no dialog and no change to
            // StrFilePath.
            return this.SaveFile(strFileFath, fileBuffer);
            #endregion
        }

        /// <summary>
        /// 读取文件数据
        /// </summary>
        /// <returns> bool
        /// 成功/失败
        /// </returns>
        private bool ReadFileData(byte[] buffer)
        {
            bool b_ret = false;
            Clear();
            if (m_CHXFile.ReadFile(buffer))
                b_ret = true;
            return b_ret;
        }
        /// <summary>
        /// Reads the result layout in the order SaveFile writes it: main header and wave data, the
        /// main analysis result at I32AnalyzeParaIndex, then, if present, a part count followed by
        /// each part and its analysis result. Returns false if the main data or the main analysis
        /// result fails to parse.
        /// </summary>
        private bool ReadAnalyzeFileData(byte[] buffer)
        {
            bool b_ret = false;
            Clear();
            if (m_CHXFile.ReadFile(buffer))
            {
                m_originalBufferLength = buffer.Length;
                int i32AnalyzeParaIndex = (int)m_CHXFile.I32AnalyzeParaIndex;
                if (m_CHXAnalyseResult.ReadFile(buffer, ref i32AnalyzeParaIndex))
                {
                    // Extra parts are read only when their offset lies past the analysis offset;
                    // the 0 written when there are no extra parts skips this block.
                    if ((int)m_CHXFile.I32OtherDataMessageIndex > (int)m_CHXFile.I32AnalyzeParaIndex)
                    {
                        int OtherDataMessageIndex = (int)m_CHXFile.I32OtherDataMessageIndex;
                        // GetInt32 moves the index past the count by ref, and each ReadFile moves
                        // it past what it read, so parts are read back to back.
                        int iCount = BitConverterHelper.GetInt32(buffer, ref OtherDataMessageIndex);
                        for (int i = 0; i < iCount; ++i)
                        {
                            OtherPartFile cPartFile = new OtherPartFile();
                            cPartFile.ReadFile(buffer, ref OtherDataMessageIndex);
                           cPartFile.CHXAnalyseResult.ReadFile(buffer, ref OtherDataMessageIndex);
                           m_lstOtherPartFile.Add(cPartFile);
                        }
                    }
                    b_ret = true;
                }

            }

            return b_ret;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        private void Clear()
        {
            // The objects are emptied in place, so code holding them through the public properties
            // sees the cleared values.
            m_CHXFile.ClearValue();
            m_CHXAnalyseResult.ClearValue();
            m_lstOtherPartFile.Clear();
        }
        /// <summary>
        /// 判断文件类型 
        /// </summary>
        private OpenFileType GetFileType(byte[] buffer)
        {
            OpenFileType fileType = OpenFileType.Error;
            fileType = OpenFileType.CHX;
            m_CHXFile.ReadFileHead(buffer);
            if (m_CHXFile.I32AnalyzeParaIndex > 0)
                fileType = OpenFileType.ACHX;
            
            return fileType;

        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns bool>
        /// 是否成功保存
        /// </returns>
        private bool SaveFile(string path)
        {
            return false;
        }
        /// <summary>
        /// Writes the buffer with FileMode.Create, replacing any existing file, then saves
        /// App.CSystemSetData's option config. Argument, file-not-found, file-load and IO
        /// exceptions show a message box, are logged and give false; other exceptions reach the
        /// caller. A null buffer gives false without opening the file.
        /// </summary>
        private bool SaveFile(string path, byte[] filedata)
        {
            bool b_ret = false;
            try
            {
                if (filedata != null)
                {
                    // Create truncates an existing file, so a failed write can leave it shortened.
                    // The stream is closed on a failed write too.
                    using (System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        var mainWindow = System.Windows.Application.Current.MainWindow;

                        #region 结果文件
                        fileStream.Write(filedata, 0, filedata.Length);//这里容易出异常
                        fileStream.Flush();
                        fileStream.Close();
                        b_ret = true;
                        #endregion
                    }

                    // The config is saved only after the write finished; an exception during the
                    // write skips it.
                    SystemSetData.WriteOptionConfig(App.CSystemSetData);
                }
                else
                    b_ret = false;
            }
            catch (System.ArgumentException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "保存文件错误-参数无效", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                LogHelper.WriteLog("保存文件错误-参数无效", ex);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "保存文件错误-文件不存在", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                LogHelper.WriteLog("保存文件错误-参数无效", ex);
            }
            catch (System.IO.FileLoadException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "保存文件错误-文件加载异常", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                LogHelper.WriteLog("保存文件错误-文件加载异常", ex);
            }
            catch (System.IO.IOException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "保存文件错误-IO异常", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                LogHelper.WriteLog("保存文件错误-IO异常", ex);
            }
            return b_ret;
        }



    }
}
