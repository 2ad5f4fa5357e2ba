/*
 * Reads and writes fields of a flat binary buffer at byte offsets. Each Get method decodes one
 * value and moves a ref offset past it, so a record is parsed by calling them in field order with
 * one shared offset. The WriteBytes family encodes numbers in the machine's byte order and text as
 * GB2312 or UTF-16. Reads let out-of-range errors escape, while writes catch them and return
 * false. All writers but the byte-array overload take the offset by value, so the caller must move
 * it on.
 */
using System;
using System.Text;

namespace CALVOZO
{
    internal class BitConverterHelper
    {
        public static string GetString(byte[] buffer, ref int offset, int length)
        {
            char blank = ' ';
            // Decoding turns each zero byte into a NUL character, so after trailing spaces are
            // trimmed the NULs are removed and the result is trimmed again; a field holding "AB"
            // and two zero bytes returns "AB". The offset moves by the full field width whatever
            // the text length.
            string valuestr = System.Text.Encoding.GetEncoding("GB2312").GetString(buffer, offset, length).TrimEnd(blank);
            offset += length;
            return valuestr.Replace("\0", string.Empty).Trim();
        }

        public static string GetStringByUnicode(byte[] buffer, ref int offset, int length)
        {
            char blank = ' ';
            // Same steps as GetString but with UTF-16 instead of GB2312, so a 20-byte field yields
            // at most 10 characters.
            string valuestr = System.Text.Encoding.GetEncoding("Unicode").GetString(buffer, offset, length).TrimEnd(blank);
            offset += length;
            return valuestr.Replace("\0", string.Empty).Trim();
        }

        /// <summary>
        /// 获取2个字节Int16
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static short GetShort(byte[] buffer, ref int offset)
        {
            short iValue = BitConverter.ToInt16(buffer, offset);
            offset += 2;
            return iValue;
        }

        /// <summary>
        /// 取得4个字节的有符号整数 
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static int GetInt32(byte[] buffer, ref int offset)
        {
            int iValue = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            return iValue;
        }


        /// <summary>
        /// 取得4个字节的有符号整数，以long返回
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static long Getlong(byte[] buffer, ref int offset)
        {
            // Only four bytes are read and widened, so the result always lies in the Int32 range
            // and the offset moves by 4, not 8.
            long iValue = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            return iValue;
        }

        public static float GetFloat(byte[] buffer, ref int offset)
        {
            float fValue = BitConverter.ToSingle(buffer, offset);
            offset += 4;
            return fValue;
        }

        public static byte GetByte(byte[] buffer, ref int offset)
        {
            byte bData = buffer[offset];
            offset += 1;
            return bData;
        }

        public static byte[] GetBytes(byte[] buffer, ref int offset, int iLength)
        {
            byte[] bData = new byte[iLength];
            // ConstrainedCopy throws and copies nothing if the range runs past either array, so
            // the offset is only advanced on success.
            Array.ConstrainedCopy(buffer, offset, bData, 0, iLength);
            offset += iLength;

            return bData;
        }

        /// <summary>
        /// length is the field width in bytes, and UTF-16 takes 2 bytes per character, so a
        /// 50-byte field holds 25 characters and a longer text is cut there. Bytes past the text
        /// keep their old content, and null or empty input writes nothing but returns true.
        /// </summary>
        public static bool WriteBytesByUnicode(string strData, byte[] buffer, int offset, int length)
        {
            try
            {
                if (!string.IsNullOrEmpty(strData))
                {
                    // GetByteCount of the whole string decides between a full write and a cut one.
                    // The full path writes exactly that many bytes; the cut path writes length / 2
                    // characters, so length 7 gives 3 characters, 6 bytes.
                    if (length >= System.Text.Encoding.GetEncoding("Unicode").GetByteCount(strData))
                    {
                        System.Text.Encoding.GetEncoding("Unicode").GetBytes(strData, 0, strData.Length, buffer, offset);
                    }
                    else
                    {
                        System.Text.Encoding.GetEncoding("Unicode").GetBytes(strData, 0, length / 2, buffer, offset);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool WriteBytes(byte[] bData, byte[] buffer, ref int offset, int iLength)
        {
            try
            {
                // The offset moves only if the copy succeeds, so after false it still points at
                // the field that failed.
                Array.ConstrainedCopy(bData, 0, buffer, offset, iLength);
                offset += iLength;
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool WriteBytes(byte iData, byte[] buffer, int offset)
        {
            try
            {
                buffer[offset] = iData;
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool WriteBytes(int iData, byte[] buffer, int offset)
        {
            // BitConverter gives the bytes in the machine's byte order, four for an int. If offset
            // + 4 runs past the buffer, the bytes before the end are already written when the
            // exception is caught.
            byte[] bData = BitConverter.GetBytes(iData);

            try
            {
                for (int i = 0; i < bData.Length; i++)
                {
                    buffer[offset + i] = bData[i];
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool WriteBytes(long iData, byte[] buffer, int offset)
        {
            // Writes all eight bytes of the long, so the field needs 8 bytes of room.
            byte[] bData = BitConverter.GetBytes(iData);

            try
            {
                for (int i = 0; i < bData.Length; i++)
                {
                    buffer[offset + i] = bData[i];
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool WriteBytes(short iData, byte[] buffer, int offset)
        {
            byte[] bData = BitConverter.GetBytes(iData);

            try
            {
                for (int i = 0; i < bData.Length; i++)
                {
                    buffer[offset + i] = bData[i];
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public static bool WriteBytes(float fData, byte[] buffer, int offset)
        {
            byte[] bData = BitConverter.GetBytes(fData);

            try
            {
                for (int i = 0; i < bData.Length; i++)
                {
                    buffer[offset + i] = bData[i];
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// length is the field width in bytes. In GB2312 a Chinese character takes 2 bytes and
        /// ASCII takes 1, so "测试" writes 4 bytes; a longer text is cut after the last whole
        /// character that fits. The rest of the field is left untouched.
        /// </summary>
        public static bool WriteBytes(string strData, byte[] buffer, int offset, int length)
        {
            try
            {
                if (!string.IsNullOrEmpty(strData))
                {

                    // Encoder.Convert is used for the cut because it stops at the byte limit and
                    // reports how far it got, while GetBytes would throw on a target too small for
                    // the whole text. With flush set, no half-encoded state is kept for later
                    // calls.
                    if (length >= System.Text.Encoding.GetEncoding("GB2312").GetByteCount(strData))
                    {
                        System.Text.Encoding.GetEncoding("GB2312").GetBytes(strData, 0, strData.Length, buffer, offset);
                    }
                    else
                    {
                        int charsUsed, bytesUsed;
                        bool completed;
                        System.Text.Encoding.GetEncoding("GB2312").GetEncoder().Convert(strData.ToCharArray(), 0, strData.Length, buffer, offset, length, true, out charsUsed, out bytesUsed, out completed);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
