/*
 * Three modes for serialized values; None comes first, so it is the enum's default value 0.
 */
namespace LorriTo.Accomplice.Serialization.Xml
{
    public enum SerializeSecurity
    {
        None,
        Encrypted,
        Hashed
    }
}
