// Stand-in for the CGLibs serialization library (not served by any registry): the XML file load and
// save that the programs call, done with XmlSerializer.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CGLibs.Serialization.Convertor
{
    public static class Settings
    {
        /// <summary>True writes the XML without the xsi/xsd namespace declarations.</summary>
        public static bool StripXmlNameSpaces { get; set; }
    }

    public static class Translate
    {
        public static T FromXmlFile<T>(this string path)
        {
            using (var reader = XmlReader.Create(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>Writes obj to path, replacing the file; indent lays the XML out one element a line.</summary>
        public static void ToXmlFile<T>(this T obj, string path, bool indent = true)
        {
            var namespaces = new XmlSerializerNamespaces();
            if (Settings.StripXmlNameSpaces) namespaces.Add("", "");
            using (var writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = indent, Encoding = new UTF8Encoding(false) }))
                new XmlSerializer(typeof(T)).Serialize(writer, obj, namespaces);
        }

        public static T FromXml<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        public static string ToXml<T>(T obj)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }
    }
}

namespace CGLibs.Serialization.Xml { internal static class Namespace { } }

namespace CGLibs.Serialization.Convertor.Exceptions { internal static class Namespace { } }
