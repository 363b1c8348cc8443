using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace AutoUpgrade.Utils
{
    /// <summary>
    /// Reads objects from XML.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Reads the XML bytes into obj; false when there are none or they are not such XML.
        /// </summary>
        public static bool DeSerializeData<T>(byte[] data, ref T obj)
        {
            if (data == null)
            {
                return false;
            }
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };
                using (XmlReader reader = XmlReader.Create(new MemoryStream(data), settings))
                {
                    obj = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
                return true;
            }
            catch (InvalidOperationException ex)
            {
                SystemLogger.WriteLog(ex.Message);
                return false;
            }
        }
    }
}
