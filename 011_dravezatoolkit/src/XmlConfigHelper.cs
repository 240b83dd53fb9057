using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace draveza.toolkit
{
    public static class XmlConfigHelper
    {
        /// <summary>
        /// Parse DRAVEZA XML configuration to a defined structure
        /// </summary>
        /// <param name="filePath">XML file</param>
        /// <typeparam name="T">Structure type</typeparam>
        /// <returns>Structure filled by XML data</returns>
        public static T Parse<T>(string filePath) where T : class
        {
            // Returns null for a missing file and also for any read or deserialization failure.
            // Null does not tell the two cases apart.
            try
            {
                if (File.Exists(filePath))
                {
                    var serializer = new XmlSerializer(typeof(T));

                    using (var reader = new StreamReader(filePath))
                    {
                        return serializer.Deserialize(reader) as T;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Overwrites filePath with indented XML that has no XML declaration. Returns false instead
        /// of throwing on failure.
        /// </summary>
        public static bool Write<T>(T data, string filePath) where T : class
        {
            try
            {
                // The empty namespace list stops the serializer from adding xsi and xsd attributes
                // to the root element.
                var xmlnsEmpty = new XmlSerializerNamespaces(new [] {XmlQualifiedName.Empty});
                var serializer = new XmlSerializer(typeof(T));

                var xmlWriterSettings = new XmlWriterSettings()
                {
                    Indent = true,
                    OmitXmlDeclaration = true,
                };

                using (var w = XmlWriter.Create(filePath, xmlWriterSettings))
                {
                    serializer.Serialize(w, data, xmlnsEmpty);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
