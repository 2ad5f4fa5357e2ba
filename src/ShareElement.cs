/*
 * Static helpers used across the application: a bit test, WPF validation and binding refresh, byte
 * filling, date and epoch conversions, and a length-prefixed UTF-16 string format for file
 * streams. It also covers concrete grade and Roman numeral conversions, decimal counting and
 * formatting, text measurement and font fitting, and a digit-aware string order. The methods share
 * no state. GetTimeSpan parses through StrToDateTime, and RomanToDec strips tokens through
 * ConvertDigit. ReadString and WriteString work as a pair, each expecting the four-byte byte-count
 * prefix the other handles. Epoch conversions count from local midnight of 1 January 1970.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;


namespace CALVOZO
{
    public class ShareElement
    {
        #region 文字大小自适应

        /// <summary>
        /// 原始字体大小
        /// </summary>
        public const float ORIGINAL_FONT_SIZE = 16;

        /// <summary>
        /// 字体大小缩小的步长
        /// </summary>
        public const float FONT_SIZE_STEP = 0.5f;
        #endregion

        /// <summary>
        /// 判断一个数是否是2的整数次幂
        /// </summary>
        /// <param name="iValue">待判断的整数</param>
        /// <returns>>true 是 false 不是</returns>
        public static bool IsPower2(int iValue)
        {
            // Clearing the lowest set bit leaves zero only when a single bit is set: 8 & 7 is 0,
            // while 6 & 5 is 4. Zero also yields true.
            return ((iValue & (iValue - 1)) == 0);     
        }


        /// <summary>
        /// 统一校验界面的输入数据
        /// </summary>
        /// <param name="node">控件元素</param>
        /// <returns>true 数据有效 false 数据无效</returns>
        public static bool IsValid(DependencyObject node)
        {
            // 校验控件的输入加设焦点
            if (node != null && Validation.GetHasError(node))
            {
                // Keyboard focus goes to the first control found with a validation error, so the
                // user lands where the input needs correcting.
                if (node is IInputElement)
                {
                    Keyboard.Focus((IInputElement)node);
                }

                return false;

            }

            // 依次校验子控件的输入
            foreach (object child in LogicalTreeHelper.GetChildren(node))
            {
                // The walk is depth-first over the logical tree and stops at the first invalid
                // descendant. Children that are not DependencyObjects, such as plain strings, are
                // skipped.
                if (child is DependencyObject)
                {
                    if (!IsValid((DependencyObject)child))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 内存设置
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="c"></param>
        /// <param name="bytessize"></param>
        public static void memset(System.Array buffer, int c, int bytessize)
        {
            // Buffer.SetByte addresses the array by byte, not by element, so for an int[2] a
            // bytessize of 8 fills both elements. Only the low byte of c is written, so 257 writes
            // 1.
            for (int i = 0; i < bytessize; i++)
            {
                System.Buffer.SetByte(buffer, i, (byte)(c));
            }
        }

        /// <summary>
        /// 将字符串转为DateTime类型数据
        /// </summary>
        /// <param name="sDate"></param>
        /// <returns></returns>
        public static DateTime StrToDateTime(string sDate)
        {
            CultureInfo[] _info = new CultureInfo[]
            {
                new CultureInfo("en-US"),
                new CultureInfo("zh-CN"),
            };
            DateTime _date;

            // TryParse uses the current culture. A string that does not parse becomes
            // DateTime.MinValue.
            if (DateTime.TryParse(sDate, out _date) == true)
            {
                return _date;
            }

            return DateTime.MinValue;
        }
        /// <summary>
        /// 将DateTime对象转为字符串
        /// </summary>
        /// <param name="_date"></param>
        /// <returns></returns>
        public static string DateTimeToStr(DateTime _date, int iType = 2)
        {
            CultureInfo[] _info = new CultureInfo[]
            {
                new CultureInfo("en-US"),
                new CultureInfo("zh-CN"),
            };

            // iType 0 gives the date only, 1 adds seconds, and any other value, including the
            // default 2, adds milliseconds.
            if (iType == 0)
            {
                return _date.ToString("yyyy-MM-dd");
            }
            else if (iType == 1)
            {
                return _date.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
                return _date.ToString("yyyy-MM-dd HH:mm:ss.fff");


        }

        /// <summary>
        /// 计算两个时间字符串的差值（_baseTime为最早时间）
        /// </summary>
        /// <param name="_curTime"></param>
        /// <param name="_baseTime"></param>
        /// <returns></returns>
        public static TimeSpan GetTimeSpan(string _curTime, string _baseTime)
        {
            DateTime _dtCur = StrToDateTime(_curTime);
            DateTime _dtBase = StrToDateTime(_baseTime);

            // A string that fails to parse counts as DateTime.MinValue, so the span can cover many
            // centuries.
            return (_dtCur - _dtBase);
        }

        /// <summary>
        /// 获取当前时间，以秒为单位
        /// </summary>
        /// <param name="strTime"></param>
        /// <returns></returns>
        public static long GetSeconds(string strTime)
        {
            DateTime _now;
            // Input that does not parse falls back to the current time.
            if (DateTime.TryParse(strTime, out _now) == false)
                _now = DateTime.Now;   // 当前时间

            // The format string has no date specifiers, so it yields the literal text of
            // 1970-01-01 midnight (with the culture's time separator). That text parses as local
            // time, so "1970-01-01 00:01:00" gives 60.
            TimeSpan _ts = _now - DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00"));

            return (long)_ts.TotalSeconds;   // 获取一共经历了多少s
        }

        /// <summary>
        /// 获取当前时间，以毫秒为单位
        /// </summary>
        /// <returns></returns>
        public static long GetMilliSeconds(string strTime)
        {
            DateTime _now;
            if (DateTime.TryParse(strTime, out _now) == false)
                _now = DateTime.Now;

            // Same local 1970 midnight base as GetSeconds, so "1970-01-01 00:00:01" gives 1000.
            TimeSpan _ts = _now - DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00"));

            return (long)_ts.TotalMilliseconds;   // 获取一共经历了多少Ms
        }

        /// <summary>
        /// 将长整形转为DateTime
        /// </summary>
        /// <param name="MilliSecond"></param>
        /// <returns></returns>
        public static DateTime ltime2DateTime(long MilliSecond)
        {
            // Negative input returns the current time instead of a time before 1970.
            if (MilliSecond < 0)
            {
                return DateTime.Now;
            }

            // Starts at local 1970 midnight, so an input of 60000 gives 00:01:00 on that day.
            DateTime dt = DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00"));

            dt += TimeSpan.FromMilliseconds(MilliSecond);

            return dt;
        }

        /// <summary>
        /// 以BTYE数组形式读取字符串
        /// </summary>
        /// <param name="fs">文件流对象</param>
        /// <param name="__str">待读取的字符串</param>
        public static void ReadString(ref FileStream fs, out string __str)
        {
            __str = "";

            if ((fs != null) && fs.CanRead)
            {
                Int32 _len = 0;

                byte[] lengthBytes = new byte[10];

                // The first four bytes hold the text length in bytes, as WriteString writes it,
                // read in the machine's byte order.
                fs.Read(lengthBytes, 0, 4);
                _len = BitConverter.ToInt32(lengthBytes, 0);

                var textBytes = new byte[_len + 2];

                fs.Read(textBytes, 0, _len);
                // Decoded as UTF-16 little-endian at two bytes a character, so a prefix of 6
                // yields three characters.
                __str = System.Text.Encoding.Unicode.GetString(textBytes, 0, _len);

                lengthBytes = null;
                textBytes = null;

            }


        }

        /// <summary>
        /// 以BTYE数组形式将字符串写入文件。
        /// </summary>
        /// <param name="fs">文件流</param>
        /// <param name="__str">待写入的字符串</param>
        public static void WriteString(ref FileStream fs, string __str)
        {
            if ((fs != null) && fs.CanWrite)
            {
                if (String.IsNullOrEmpty(__str))
                {
                    // A null or empty string is stored as two NUL characters: prefix 4, then four
                    // zero bytes. Reading it back gives "\0\0", not an empty string.
                    __str = "\0\0";
                }

                // _len counts characters. The prefix and the text that follows it hold the byte
                // count, two bytes a character, which is what ReadString reads back.
                int _len = __str.Length;

                var __totalBytes = (_len + 1) << 1; // 字符串的长度，和其后的一个长整形，然后再加上0，0的字节数
                __totalBytes = __totalBytes < 4 ? 4 : __totalBytes;  // 至少为1*Int32的长度，因为下面的__value变量有Int32那么长.
                var __value = new byte[__totalBytes];

                // Example "AB": the buffer is 6 bytes. The prefix 4 is written from its first four
                // bytes, then the same buffer is overwritten with the 4 text bytes, and those are
                // written.
                BitConverterHelper.WriteBytes(_len << 1, __value, 0);
                fs.Write(__value, 0, 4);
                System.Text.Encoding.Unicode.GetBytes(__str, 0, _len, __value, 0);
                fs.Write(__value, 0, _len << 1);
            }
        }

        /// <summary>
        /// 将混凝土等级转为索引
        /// </summary>
        /// <param name="ConcreteGrade"></param>
        /// <returns></returns>
        public static int ConcreteGradeToIndex(int ConcreteGrade)
        {
            // Grade 30 maps to 3. Integer division drops the remainder, so 32 also maps to 3, and
            // 10 gives -1.
            return (ConcreteGrade - 15) / 5;
        }

        /// <summary>
        /// 将索引转为混凝土等级
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public static int IndexToConreteGrade(int nIndex)
        {
            // Inverse of ConcreteGradeToIndex: index 3 gives grade 30.
            return (nIndex * 5 + 15);
        }

        /// <summary>
        /// 将WindowsColor转为DrawingColor
        /// </summary>
        /// <param name="_clr"></param>
        /// <returns></returns>
        public static System.Drawing.Color ConvertClr(System.Windows.Media.Color _clr)
        {
            byte r = _clr.R;
            byte b = _clr.B;
            byte g = _clr.G;

            // All four channels, alpha included, are copied unchanged.
            return System.Drawing.Color.FromArgb(_clr.A, r, g, b);
        }

        /// <summary>
        /// 根据小数获取小数个数
        /// </summary>
        /// <param name="dvalue">值</param>
        /// <returns></returns>
        public static int GetDecimalNum(double dvalue)
        {
            // Counts how many times the fraction must be multiplied by 10 to reach 1. So it
            // returns the position of the first non-zero decimal digit, not the total number of
            // digits: 2.5 gives 1, 2.05 gives 2, and 0.123 gives 1. Negative values have a
            // negative fraction and return 0.
            double dFraction = dvalue - (int)dvalue;
            if (dFraction < float.Epsilon)
                return 0;
            int iScaled = 0;
            // A double, so the scale reaches 1e45 for the smallest fraction kept above without
            // wrapping as an int would.
            double n = 1;
            int num = 0;
            do
            {
                iScaled = (int)(n * dFraction);
                if (iScaled < 1)
                {
                    n *= 10;
                    num++;
                }
            } while (iScaled < 1);
            return num;
        }

        /// <summary>
        /// 根据小数获取小数个数
        /// </summary>
        /// <param name="fvalue">值</param>
        /// <returns></returns>
        public static int GetDecimalNum(float fvalue)
        {
            float fFraction = fvalue - (int)fvalue;
            // Fractions below 1e-7 count as zero, which keeps the int n at or below 10^7.
            if (fFraction < 0.0000001)
                return 0;
            int iScaled = 0;
            int n = 1;
            int num = 0;
            do
            {
                iScaled = (int)(n * fFraction);
                if (iScaled < 1)
                {
                    n *= 10;
                    num++;
                }
            } while (iScaled < 1);
            return num;
        }


        public static string ToString(double dValue, int idecimal)
        {
            // With zero decimals the value is rounded to a whole number.
            if (idecimal == 0)
                return dValue.ToString("0");

            // More than 15 decimals falls back to the default formatting.
            if (idecimal > 15)
                return dValue.ToString();

            // Builds "0." followed by idecimal zeros. With 2 that is "0.00", so 3.14159 prints as
            // 3.14, using the current culture's separator.
            string sformat = "0.";
            for (int i = 0; i < idecimal; i++)
                sformat += "0";
            return dValue.ToString(sformat);
        }


        public static string ToString(float fValue, int idecimal)
        {
            if (idecimal == 0)
                return fValue.ToString("0");

            // For floats, more than 6 decimals falls back to the default formatting.
            if (idecimal > 6)
                return fValue.ToString();

            string sformat = "0.";
            for (int i = 0; i < idecimal; i++)
                sformat += "0";
            return fValue.ToString(sformat);
        }


        /// <summary>
        /// 十进制数转成罗马数
        /// </summary>
        /// <param name="iDecimal">十进制数</param>
        /// <returns></returns>
        public static string DecToRoman(int iDecimal)
        {
            string[] strRoman = { "I", "IV", "V", "IX", "X", "XL", "L", "XC", "C", "CD", "D", "CM", "M" };
            int[] iDecimals = { 1, 4, 5, 9, 10, 40, 50, 90, 100, 400, 500, 900, 1000 };

            string str = string.Empty;
            // Works greedily from the largest value, and the subtractive pairs in the table turn
            // 1994 into M, CM, XC, IV, giving "MCMXCIV". Zero or negative input gives an empty
            // string, and 4000 or more repeats M.
            for (int i = 12; i >= 0; i--)
            {
                while (iDecimal >= iDecimals[i])
                {
                    iDecimal -= iDecimals[i];
                    str += strRoman[i];
                }
            }
            return str;
        }

        /// <summary>
        /// 将传入的罗马字符串转换为十进制数
        /// </summary>
        /// <param name="iRoman"></param>
        /// <returns></returns>
        public static int RomanToDec(string iRoman)
        {
            // The table is ordered so that the descending index tries each two-letter subtractive
            // token before its single letter: CM before M, XC before C, IV before V.
            string[] strRoman = { "I", "V", "IV", "X", "IX", "L", "XL", "C", "XC", "D", "CD", "M", "CM" };
            int[] iRomans = { 1, 5, 4, 10, 9, 50, 40, 100, 90, 500, 400, 1000, 900 };
            int res = 0;
            // Trace for "MCMXCIV": CM removed (900), M (1900), XC (1990), IV (1994). The string is
            // then empty, which ends the loop.
            for (int i = 12; i >= 0 && iRoman.Length > 0; i--)
            {
                ConvertDigit(ref iRoman, ref res, strRoman[i], iRomans[i]);
            }

            return res;
        }


        /// <summary>
        /// 将罗马数字转为阿拉伯数字
        /// </summary>
        /// <param name="AText"></param>
        /// <param name="IntRes"></param>
        /// <param name="Rom"></param>
        /// <param name="Arab"></param>
        public static void ConvertDigit(ref string AText, ref int IntRes, string Rom, int Arab)
        {
            // Upper-casing lets lower-case input match. Because AText is passed by ref, the
            // caller's string shrinks as tokens are removed.
            AText = AText.ToUpper();
            int I = 0;

            do
            {
                // Tokens are removed wherever they occur, not only at the start, so letter order
                // is not checked: "IM" gives 1001.
                I = AText.IndexOf(Rom);
                if (I == -1)
                {
                    break;
                }

                IntRes = IntRes + Arab;
                AText = AText.Remove(I, Rom.Length);
            } while (I != -1 && AText.Length > 0);
        }


        /// <summary>
        /// 交换函数
        /// </summary>
        /// <typeparam name="T"></typeparam> 
        /// <param name="val1"></param> 
        /// <param name="val2"></param>
        public static void swap<T>(ref T val1, ref T val2)
        {
            T _tmp = val1;
            val1 = val2;
            val2 = _tmp;
        }

        /// <summary>
        /// 计算文字总行数
        /// </summary>
        /// <param name="strValue">字符串内容</param>
        /// <param name="fontsize">字体大小(以像素为单位)</param>
        /// <param name="fontFamily">字体名称</param>
        /// <param name="dw">显示区域宽度</param>
        /// <param name="dh">显示区域高度</param>
        /// <returns>返回总行数</returns>
        public static int MeasureLineCount(string strValue, int fontsize, string fontFamily, double dw, double dh)
        {
            // Estimates lines by dividing the single-line width by the area width and rounding up
            // to a whole number: a width of 250 in a 100-wide area counts as 3 lines. The dh
            // parameter is unused.
            FormattedText _text = new FormattedText(
              strValue,
              CultureInfo.InvariantCulture,
              FlowDirection.LeftToRight,
              new Typeface(fontFamily.ToString()),
              fontsize,
              Brushes.Black);
            return (int)System.Math.Ceiling(_text.WidthIncludingTrailingWhitespace / dw);
        }

        /// <summary>
        /// 计算文字总行数
        /// </summary>
        /// <param name="strValue">字符串内容</param>
        /// <param name="fontsize">字体大小(以磅为单位)</param>
        /// <param name="fontFamily">字体名称</param>
        /// <param name="dw">显示区域宽度</param>
        /// <returns>返回总行数</returns>
        public static int MeasureLineCount(string strValue, double fontsize, string fontFamily, double dw)
        {
            // The font size is given in points and converted to WPF device-independent units, so
            // 12 points become 16.
            FormattedText _text = new FormattedText(
              strValue,
              CultureInfo.CurrentCulture,
              FlowDirection.LeftToRight,
              new Typeface(fontFamily.ToString()),
              fontsize * 96.0 / 72.0,
              System.Windows.Media.Brushes.Black);
            // MaxTextWidth makes the text wrap at dw.
            _text.MaxTextWidth = dw;                        // 设置文本最大宽度
            _text.Trimming = TextTrimming.WordEllipsis;     // 设置文本样式
            _text.TextAlignment = TextAlignment.Center;     // 设置文本居中

            // Extent is the full height of the wrapped text and Baseline the distance to the first
            // line's baseline, so their rounded ratio estimates the line count.
            return (int)System.Math.Round(_text.Extent / _text.Baseline);
        }

        /// <summary>
        /// 更新数据源数据
        /// </summary>
        /// <param name="target"></param>
        /// <param name="dp"></param>
        /// <param name="bSaveAndValidate"></param>
        public static void UpdateTargetData(DependencyObject target, DependencyProperty dp, bool bSaveAndValidate = true)
        {
            BindingExpression be = BindingOperations.GetBindingExpression(target, dp);   //关联关系
            // true pushes the control's value to the bound source. false reloads the control from
            // the source.
            if (bSaveAndValidate)
            {
                be.UpdateSource();
            }
            else
            {
                be.UpdateTarget();
            }
        }

        /// <summary>
        /// 用于计算文字横向宽度
        /// </summary>
        /// <param name="text">输入的字符串</param>
        /// <param name="fontSize">字体大小</param>
        /// <param name="fontFamily">字体名称</param>
        /// <returns>返回文字横向宽度</returns>
        public static double MeasureTextWidth(string text, double fontSize, string fontFamily)
        {
            FormattedText ft = new FormattedText(
                text,
                CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface(fontFamily),
                fontSize, Brushes.Black);
            // The width includes trailing spaces and is measured in device-independent units.
            return ft.WidthIncludingTrailingWhitespace;
        }

        /// <summary>
        /// 获取合适的字体大小
        /// </summary>
        /// <param name="g"></param>
        /// <param name="fontname"></param>
        /// <param name="content"></param>
        /// <param name="rectangle"></param>
        /// <param name="fMaxFontSize"></param>
        /// <returns></returns>
        public static float GetSuitableFontSize(System.Drawing.Graphics g, string fontname, string content, System.Drawing.Rectangle rectangle, float fMaxFontSize = ORIGINAL_FONT_SIZE)
        {
            // Measuring always starts at ORIGINAL_FONT_SIZE, whatever fMaxFontSize is, so no
            // result above 16 is ever returned.
            float fUsedFontSize = ORIGINAL_FONT_SIZE;

            System.Drawing.Font usedFont = new System.Drawing.Font(fontname, ORIGINAL_FONT_SIZE);
            float textActualWidth = g.MeasureString(content, usedFont).Width;
            float textActualHeight = g.MeasureString(content, usedFont).Height;
            // The loop stops at the smallest positive size, FONT_SIZE_STEP, so text that cannot
            // fit still gets a size.
            while ((textActualWidth > rectangle.Width || textActualHeight > rectangle.Height) && fUsedFontSize > FONT_SIZE_STEP)
            {
                // 更改字体大小，重新设置usedFont变量，释放原来的字体
                usedFont.Dispose();
                // Each step frees the previous font before making the next. Text that first fits
                // at 14.5 takes three steps down from 16.
                fUsedFontSize -= FONT_SIZE_STEP;
                usedFont = new System.Drawing.Font(fontname, fUsedFontSize);
                textActualWidth = g.MeasureString(content, usedFont).Width;
                textActualHeight = g.MeasureString(content, usedFont).Height;
            }
            usedFont.Dispose();

            // The cap is applied after fitting: text that fits at 16 with fMaxFontSize 12 returns
            // 12.
            if (fUsedFontSize > fMaxFontSize)
                fUsedFontSize = fMaxFontSize;
            return fUsedFontSize;
        }


        /// <summary>
        /// 比较两个字符串的先后顺序（数字部分按数值比较）
        /// </summary>
        /// <param name="str1">比较字符串1</param>
        /// <param name="str2">比较字符串2</param>
        /// <returns>true str1排在str2之后，false 其他情况</returns>
        public static bool CarmpareString(string str1, string str2)
        {
            // Returns true when str1 sorts after str2: "A10" against "A9" is true, and "A2"
            // against "B1" is false.
            int len1 = str1.Length;
            int len2 = str2.Length;
            int p = 0;
            int q = 0;
            while (true)
            {
                // If str1 runs out first, or both end together as equal strings do, the result is
                // false. If only str2 runs out, the result is true.
                if (p >= len1)
                {
                    return false;
                }
                else if (q >= len2)
                {
                    return true;
                }
                //不是数字的情况，比较二者第一个不同的字符
                else if (char.IsLetter(str1[p]) && char.IsLetter(str2[q]))
                {
                    if (str1[p] > str2[q])
                    {
                        return true;
                    }
                    else if (str1[p] < str2[q])
                    {
                        return false;
                    }
                }
                else if (char.IsDigit(str1[p]) && char.IsLetter(str2[q]))
                {
                    // A digit sorts before a letter, and a letter after a digit.
                    return false;
                }
                else if (char.IsLetter(str1[p]) && char.IsDigit(str2[q]))
                {
                    return true;
                }
                //都是数字的情况，按整数值比较
                else if (char.IsDigit(str1[p]) && char.IsDigit(str2[q]))
                {
                    // Whole digit runs are compared as int values. A run above int.MaxValue makes
                    // int.Parse throw OverflowException. Equal runs move both positions past them,
                    // so "A01" and "A1" compare as equal.
                    int end1 = p;
                    int end2 = q;
                    while (end1 < str1.Length && char.IsDigit(str1[end1]))
                    {
                        end1++;
                    }
                    while (end2 < str2.Length && char.IsDigit(str2[end2]))
                    {
                        end2++;
                    }
                    int number1 = int.Parse(str1.Substring(p, end1 - p));
                    int number2 = int.Parse(str2.Substring(q, end2 - q));
                    if (number1 > number2)
                    {
                        return true;
                    }
                    else if (number1 < number2)
                    {
                        return false;
                    }
                    else
                    {
                        p = end1;
                        q = end2;
                        continue;
                    }
                }
                // Characters that are neither letters nor digits, such as spaces or punctuation,
                // reach here and are skipped pairwise without being compared.
                p++;
                q++;
            }
        }
    }
}
