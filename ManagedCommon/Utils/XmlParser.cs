using System.IO;
using System.Xml.Serialization;

namespace ManagedCommon.Utils
{
    /// <summary>
    /// Turns XML text into the object graph of a serializable class.
    /// </summary>
    public static class XmlParser
    {
        public static T GetXmlDeserializedObject<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
