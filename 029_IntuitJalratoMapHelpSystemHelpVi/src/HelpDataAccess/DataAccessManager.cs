/*
 * Looks up help topic titles by HAP id in HelpTopics.xml, which must sit in the same folder as
 * this assembly. Each lookup opens and deserializes the whole file anew, with no cache, and then
 * scans the topics in file order. Read and format errors are turned into the two exception types
 * declared here.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Intuit.Jalrato.Map.HelpSystem.HelpDataAccess.Objects;
using Intuit.Jalrato.Map.HelpSystem.HelpFileSystem;

namespace Intuit.Jalrato.Map.HelpSystem.HelpDataAccess.Manager
{
    /// <summary>
    /// The help topics' data: HelpTopics.xml beside the assembly, the topics' titles by HAP id.
    /// </summary>
    public static class DataAccessManager
    {
        /// <summary>
        /// Built once for the type and reused by every lookup, since creating an XmlSerializer
        /// generates code for the type.
        /// </summary>
        private static readonly XmlSerializer sSerializer = new XmlSerializer(typeof(HelpTopicList));

        private static string DataFilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(DataAccessManager).Assembly.Location), "HelpTopics.xml"); }
        }

        /// <summary>
        /// The title of the topic with the HAP id, empty for an unknown id. A missing data file throws
        /// FileSysAccessException, one that can't be read back DataAccessManagerSerializationException.
        /// </summary>
        public static string GetTopicTitleFromHapId(string hapId)
        {
            HelpTopicList topics;
            try
            {
                using (FileStream stream = File.OpenRead(DataFilePath))
                {
                    topics = (HelpTopicList)sSerializer.Deserialize(stream);
                }
            }
            catch (IOException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException both derive from
                // IOException, so any read failure of that kind lands here, not only a missing
                // file.
                throw new FileSysAccessException("Help data file missing: " + DataFilePath, ex);
            }
            catch (InvalidOperationException ex)
            {
                // XmlSerializer wraps malformed XML, or a root element other than HelpTopics, in
                // an InvalidOperationException.
                throw new DataAccessManagerSerializationException("Help data file unreadable: " + DataFilePath, ex);
            }

            // Ids match ignoring case, and for duplicate ids the first in file order wins. A null
            // hapId matches only a topic that has no HapId attribute.
            HelpTopic topic = topics.Topics.FirstOrDefault(t => string.Equals(t.HapId, hapId, StringComparison.OrdinalIgnoreCase));
            return topic == null ? string.Empty : topic.Title;
        }
    }

    public class DataAccessManagerSerializationException : Exception
    {
        public DataAccessManagerSerializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace Intuit.Jalrato.Map.HelpSystem.HelpDataAccess.Objects
{
    [XmlRoot("HelpTopics")]
    public class HelpTopicList
    {
        [XmlElement("Topic")]
        public HelpTopic[] Topics { get; set; } = new HelpTopic[0];
    }

    public class HelpTopic
    {
        [XmlAttribute]
        public string HapId { get; set; }

        [XmlAttribute]
        public string Title { get; set; }
    }
}

namespace Intuit.Jalrato.Map.HelpSystem.HelpFileSystem
{
    public class FileSysAccessException : Exception
    {
        public FileSysAccessException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
