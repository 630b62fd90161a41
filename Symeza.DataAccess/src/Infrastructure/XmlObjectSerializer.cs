using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Symeza.DataAccess.Infrastructure
{
    public class XmlObjectSerializer<T>
    {
        /// <summary>
        /// Serialization errors are swallowed here, so callers cannot tell a failed save from a
        /// good one and the file may be left empty or partial.
        /// </summary>
        public static void Save(T obj, string fileName)
        {
            XmlSerializer m_serializer = new XmlSerializer(typeof(T));
            FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

            try
            {
                m_serializer.Serialize(file, obj);
            }
            catch
            {
            }
            finally
            {
                file.Close();
            }

        }

        public static void Save(T obj, string fileName, Encoding encode)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlTextWriter writer = new XmlTextWriter(fileName, encode);
            writer.Formatting = Formatting.Indented;

            try
            {
                serializer.Serialize(writer, obj);
            }
            catch
            {
            }
            finally
            {
                writer.Close();
            }
        }

        public static T Load(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            // The file is opened for read and write with sharing allowed, so a missing or locked
            // file throws before the try block.
            FileStream fStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);

            try
            {
                T ret = (T)serializer.Deserialize(fStream);
                fStream.Close();
                return ret;
            }
            catch (Exception ex)
            {
                fStream.Close();
                // Rethrowing this way resets the stack trace, so the caller sees the failure as
                // coming from here.
                throw ex;
            }
        }
    }
}
