/*
 * Converts an object to XML text and back, creating a new XmlSerializer on each call.
 */
using System.IO;
using System.Xml.Serialization;

namespace LorriTo.Accomplice.Serialization.Xml
{
    /// <summary>
    /// XML text to and from objects, with XmlSerializer.
    /// </summary>
    public static class Serializer
    {
        public static string Serialize(object value)
        {
            using (var writer = new StringWriter())
            {
                // Serialize uses value's runtime type, so a derived object writes its own members;
                // a null value throws.
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T DeSerialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // XML whose root doesn't match T makes Deserialize throw.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
