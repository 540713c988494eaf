using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Security;
using System.Xml.Serialization;

namespace Credentials
{
    [Serializable]
    public class Credential
    {
        /// <summary>
        /// constructor to create current credential
        /// </summary>
        /// <param name="in_un">username for basic login</param>
        /// <param name="in_org">org for windows login</param>
        /// <param name="in_host">host for windows login</param>
        /// <param name="in_pw">password for basic login</param>
        public Credential(string in_un, string in_org, string in_host, string in_pw)
        {
            // Each field is stored encrypted with the class-wide key; only the encrypted form
            // lives in the properties below.
            UN = Rijndael.Encrypt(in_un);
            ORG = Rijndael.Encrypt(in_org);
            HOST = Rijndael.Encrypt(in_host);
            PW = Rijndael.Encrypt(in_pw);
        }
        /// <summary>
        /// constructor to create current credential (basic login)
        /// </summary>
        /// <param name="in_un">username for basic login</param>
        /// <param name="in_pw">password for basic login</param>
        public Credential(string in_un, string in_pw)
        {
            UN = Rijndael.Encrypt(in_un);
            PW = Rijndael.Encrypt(in_pw);
            // Fields not used by a basic login stay empty instead of holding an encrypted value.
            ORG = "";
            HOST = "";

        }
        /// <summary>
        /// constructor to create credential (windows login)
        /// </summary>
        /// <param name="in_host">host for windows login</param>
        /// <param name="in_org">org for windows login</param>
        /// <param name="isWinLogin">marks a windows login</param>
        public Credential(string in_host, string in_org, bool isWinLogin)
        {
            UN = "";
            PW = "";
            ORG = Rijndael.Encrypt(in_org);
            HOST = Rijndael.Encrypt(in_host);
        }
        /// <summary>
        /// constructor for empty credential
        /// </summary>
        public Credential()
        {
            UN = "";
            PW = "";
            ORG = "";
            HOST = "";
        }
        /// <summary>
        /// These encrypted properties are the only ones XmlSerializer writes, so plaintext never
        /// reaches the XML.
        /// </summary>
        public string PW { get; set; }
        public string UN { get; set; }
        public string ORG { get; set; }
        public string HOST { get; set; }

        /// <summary>
        /// decrypted for password for basic login
        /// </summary>
        [XmlIgnore]
        public string pw
        {
            get
            {
                return Rijndael.Decrypt(PW);
            }
            set
            {
                PW = Rijndael.Encrypt(value);
            }
        }
        /// <summary>
        /// decrypted username for basic login
        /// </summary>
        [XmlIgnore]
        public string un
        {
            get
            {
                return Rijndael.Decrypt(UN);
            }
            set
            {
                UN = Rijndael.Encrypt(value);
            }
        }
        /// <summary>
        /// decrypted org for windows login
        /// </summary>
        [XmlIgnore]
        public string org
        {
            get
            {
                return Rijndael.Decrypt(ORG);
            }
            set
            {
                ORG = Rijndael.Encrypt(value);
            }
        }
        /// <summary>
        /// decrypted host for windows login
        /// </summary>
        [XmlIgnore]
        public string host
        {
            get
            {
                return Rijndael.Decrypt(HOST);
            }
            set
            {
                HOST = Rijndael.Encrypt(value);
            }
        }
    }
    /// <summary>
    /// encryption class
    /// </summary>
    public static class Rijndael
    {
        /// <summary>
        /// Encrypt and Decrypt share this IV, so with the same key the same value always gives the
        /// same output.
        /// </summary>
        static byte[] bytIV =
            new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        static string skey = "REPLACE_WITH_KEY";

        /// <summary>
        /// endcode url for use in file or url
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string EncodeUrl(this string source)
        {
            return Uri.EscapeDataString(source);
        }
        /// <summary>
        /// decode url
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string DecodeUrl(this string source)
        {
            // A literal '+' is read as an encoded space before unescaping.
            source = source.Replace("+", "%20");
            return Uri.UnescapeDataString(source);
        }
        /// <summary>
        /// Encrypt string
        /// </summary>
        /// <param name="value">string to encrypt</param>
        /// <param name="key">password to used for encryption</param>
        /// <returns></returns>
        public static string Encrypt(string value, string key)
        {
            byte[] bytes;
            byte[] buffer = null;
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = null;
            RijndaelManaged managed = null;
            try
            {
                bytes = Encoding.UTF8.GetBytes(value.ToCharArray());
                // The key is forced to exactly 32 characters, giving a 256-bit key. For example,
                // "abc" becomes "abc" plus 29 'X' characters. Longer keys are cut to their first
                // 32 characters. Decrypt must normalize the key the same way.
                if (key.Length >= 0x20)
                {
                    key = key.Substring(0, 0x20);
                }
                else
                {
                    key = key.PadRight(0x20, char.Parse("X"));
                }
                // Encoding.ASCII turns non-ASCII characters into '?', so keys that differ only in
                // those characters produce the same key bytes.
                byte[] buffer3 = Encoding.ASCII.GetBytes(key.ToCharArray());
                managed = new RijndaelManaged();
                // PKCS7 always adds padding. A 5-byte value gives 16 bytes of ciphertext, and a
                // 16-byte value gives 32.
                managed.Padding = PaddingMode.PKCS7;
                stream2 = new CryptoStream(stream, managed.CreateEncryptor(buffer3, bytIV), CryptoStreamMode.Write);
                stream2.Write(bytes, 0, bytes.Length);
                stream2.FlushFinalBlock();
                buffer = stream.ToArray();
            }
            catch (Exception exception)
            {
                throw exception;
            }
            finally
            {
                if (managed != null)
                {
                    managed.Clear();
                }
                if (stream != null)
                {
                    stream.Dispose();
                }
                if (stream2 != null)
                {
                    stream2.Close();
                }
            }
            // The Base64 text is then URI-escaped, so '+', '/' and '=' become %2B, %2F and %3D.
            // This keeps the result usable in a file name or URL.
            return Convert.ToBase64String(buffer).EncodeUrl();
        }
        /// <summary>
        /// Encrypt string
        /// </summary>
        /// <param name="value">string to encrypt</param>
        /// <returns></returns>
        public static string Encrypt(string value)
        {

            try
            {
                return Rijndael.Encrypt(value, skey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Decrypt string
        /// </summary>
        /// <param name="value">string to decrypt</param>
        /// <param name="key">password to use in decryption</param>
        /// <returns></returns>
        public static string Decrypt(string value, string key)
        {
            byte[] buffer2;
            RijndaelManaged managed = new RijndaelManaged();
            managed.Padding = PaddingMode.PKCS7;
            byte[] buffer3;
            string text = value;
            try
            {
                byte[] buffer = Convert.FromBase64String(value.DecodeUrl());
                if (key.Length >= 0x20)
                {
                    key = key.Substring(0, 0x20);
                }
                else
                {
                    key = key.PadRight(0x20, char.Parse("X"));
                }
                buffer3 = Encoding.ASCII.GetBytes(key.ToCharArray());
                // Decrypted data is never longer than the ciphertext. Bytes after the plaintext
                // stay zero and decode to '\0'.
                buffer2 = new byte[buffer.Length];
                new CryptoStream(new MemoryStream(buffer), managed.CreateDecryptor(buffer3, bytIV), CryptoStreamMode.Read).Read(buffer2, 0, buffer2.Length);
                text = "";
                // Dropping control characters removes those trailing '\0' characters. It also
                // removes any tabs or newlines in the original value, so they do not survive a
                // round trip.
                foreach (char ch in Encoding.UTF8.GetChars(buffer2))
                {
                    if (!Char.IsControl(ch))
                    {
                        text += ch;
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return text;
        }

        /// <summary>
        /// Decrypt string
        /// </summary>
        /// <param name="value">string to decrypt</param>
        /// <returns></returns>
        public static string Decrypt(string value)
        {

            try
            {
                return Rijndael.Decrypt(value, skey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
