/*
 * Wraps a password as a SecureString and converts it to and from encrypted text so it can be
 * serialized. The private EncryptedValue property ties this together: reading it encrypts the
 * current SecureString with SymmetricEncryptor under a fixed passphrase, and writing it decrypts
 * the text back into a new SecureString. The string constructor, the implicit string operators,
 * ReadXml, WriteXml and ToString all go through that property. StringExtensions swaps + and / for
 * - and _ and back.
 */
namespace LorriTo.Workflows.Classification.Models
{
    #region using

    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    #endregion
    [TypeConverter(typeof (SecurityStringConverter))]
    [Serializable]
    public class SecurityString : IXmlSerializable
    {
        #region Constructors

        public SecurityString()
        {
            this.SecuredString = new SecureString();
        }

        public SecurityString(SecureString password)
        {
            this.SecuredString = password;
        }

        /// <summary>
        /// A non-blank password is encrypted and then assigned through EncryptedValue, whose setter
        /// decrypts it straight back into SecuredString. Blank input leaves SecuredString null,
        /// while the parameterless constructor gives an empty SecureString instead.
        /// </summary>
        public SecurityString(string password)
        {
            if (!string.IsNullOrWhiteSpace(password))
            {
                this.EncryptedValue = SymmetricEncryptor.Encrypt(password, "xml-serialization-passphrase");
            }
            else
            {
                this.EncryptedValue = null;
            }
        }

        #endregion

        #region Implicit/explicit conversion operators.

        public static implicit operator SecureString(SecurityString value)
        {
            return value.SecuredString;
        }

        public static implicit operator SecurityString(SecureString value)
        {
            return new SecurityString(value);
        }

        /// <summary>
        /// Unlike the string constructor, this operator treats the string as text that is already
        /// encrypted, so the setter decrypts it rather than encrypting it.
        /// </summary>
        public static implicit operator SecurityString(string value)
        {
            return new SecurityString { EncryptedValue = value };
        }

        /// <summary>
        /// Yields the encrypted text, not the plain password; a null SecurityString gives an empty
        /// string.
        /// </summary>
        public static implicit operator string(SecurityString value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            return value.EncryptedValue;
        }
        #endregion

        #region Properties

        /// <summary>Gets or sets the secured string.</summary>
        /// <value>The secureString.</value>
        [IgnoreDataMember]
        [XmlIgnore]
        public SecureString SecuredString { get; set; }

        [DataMember(Name = "Secured")]
        private string EncryptedValue
        {
            get
            {
                // A new encryption runs on every read, and a null SecuredString reads as empty
                // text.
                return this.SecuredString == null
                    ? string.Empty
                    : SymmetricEncryptor.Encrypt(this.SecuredString.ConvertToUnsecuredString(), "xml-serialization-passphrase");
            }

            set
            {
                // Blank text is ignored, so SecuredString keeps its earlier value instead of being
                // cleared.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this.SecuredString = SymmetricEncryptor.Decrypt(value, "xml-serialization-passphrase", false).ConvertToSecureString();
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns null when no SecureString is held, whereas the implicit string conversion
        /// returns encrypted or empty text.
        /// </summary>
        public string GetDecryptedValue()
        {
            return this.SecuredString != null ? this.SecuredString.ConvertToUnsecuredString() : null;
        }
        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the element's text content as encrypted text. An empty element leaves the value
        /// unchanged, and any exception is only traced, so a value that cannot be read or decrypted
        /// leaves SecuredString as it was.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            try
            {
                if (reader != null)
                {
                    reader.MoveToContent();
                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();
                        this.EncryptedValue = reader.ReadContentAsString();
                        reader.ReadEndElement();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            try
            {
                if (writer != null)
                {
                    // Writes only the encrypted text as content, because the enclosing element is
                    // written by the serializer.
                    writer.WriteString(this.EncryptedValue);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
        }

        public override string ToString()
        {
            // Goes through the implicit string operator, so the result is the encrypted text.
            return this; // conversion operator implemented.
        }
        #endregion
    }

    /// <summary>Extensions to convert to and from URL-safe endpoint encoding.</summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Example: "ab+c/d==" becomes "ab-c_d==", and "=" padding is left as it is.
        /// </summary>
        public static string PrepareForURL(this string source)
        {
            return source.Replace("+", "-").Replace("/", "_");
        }

        /// <summary>
        /// Reverses PrepareForURL, but the round trip holds only if the original text contained no
        /// - or _ characters.
        /// </summary>
        public static string PrepareFromURL(this string source)
        {
            return source.Replace("-", "+").Replace("_", "/");
        }
    }
}
