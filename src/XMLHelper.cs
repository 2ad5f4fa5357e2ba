/*
 * Converts objects to and from XML through XmlSerializer, using either files or strings. The file
 * methods write the exception to the console and rethrow it. DecodeXML returns default(T) when the
 * file does not exist. DESerializer returns null for any failure.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CALVOZO
{
    public class XMLHelper
    {
        /// <summary>
        /// Returns true on success. No path returns false, because every failure is rethrown.
        /// </summary>
        public static bool SaveObjAsXml<T>(T obj, string fileName)
        {
            try
            {
                // FileMode.Create truncates an existing file, so a failed serialize can leave a
                // partial file; the stream is closed also when an exception is thrown.
                using (FileStream fileStream = new FileStream(fileName, System.IO.FileMode.Create))
                {
                    // The serializer is built from T, not from the runtime type. This differs from
                    // XmlSerialize.
                    XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    xmlSerializer.Serialize(fileStream, obj);
                    fileStream.Close();
                }
                return true;

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        public static T DecodeXML<T>(string fileName)
        {
            try
            {
                // A missing file is not an error here: it yields default(T), which is null for
                // reference types.
                if (!File.Exists(fileName))
                {
                    return default(T);
                }

                // The stream is closed also when deserializing throws.
                using (FileStream readStream = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                    T o = (T)xmlSerializer.Deserialize(readStream);
                    readStream.Close();
                    return o;
                }
            }
            catch (System.Exception e)
            {
                // Only the message is logged here, while SaveObjAsXml logs the whole exception.
                System.Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// 将对象序列化为XML字符串
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string XmlSerialize<T>(T obj)
        {
            using (StringWriter sw = new StringWriter())
            {
                // Uses the runtime type, so a derived object is serialized with its own members. A
                // null obj throws here.
                XmlSerializer serializer = new XmlSerializer(obj.GetType());
                serializer.Serialize(sw, obj);
                sw.Close();
                // StringWriter keeps its buffer after Close, so ToString still returns the
                // serialized text.
                return sw.ToString();
            }
        }

        /// <summary>
        /// 将XML字符串反序列化为对象(通用)
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="strXML">需要反序列化的XML字符串</param>
        /// <returns></returns>
        public static T DESerializer<T>(string strXML) where T : class
        {
            try
            {
                using (StringReader sr = new StringReader(strXML))
                {
                    XmlSerializer xmldes = new XmlSerializer(typeof(T));
                    // The as cast yields null if the XML deserializes to an object that is not a
                    // T.
                    return xmldes.Deserialize(sr) as T;
                }
            }
            catch(System.Exception)
            {
                // Every exception, including a null strXML, is swallowed and turned into null.
                return default(T);
            }
        }
    }
}
