using System;
using System.Linq;
using System.Text;

using System.Security.Cryptography;
using System.IO;

namespace LorriTo.REST.NM.Models.App
{
    /// <summary>
    /// Static helpers that turn a string into URL-escaped Base64 cipher text and back. Encrypt and
    /// Decrypt must be given the same key for a round trip, and both use the shared IV.
    /// </summary>
    public static class Rijndael
    {
        /// <summary>
        /// this class encrypt and decrypt using Rijndael Algorithm
        /// </summary>
        private static byte[] bytIV = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };//Must be 16 bytes
        private static string skey = "<encryption-key>";
        /// <summary>
        /// Encode URL accepted format 
        /// </summary>
        /// <param name="source">stringl</param>
        /// <returns>string</returns>
        public static string EncodeUrl(this string source)
        {
            // Uri.EscapeDataString escapes '+', '/' and '=', so Base64 output survives as a query
            // value.
            return Uri.EscapeDataString(source);
        }
        /// <summary>
        /// Decoding URL
        /// </summary>
        /// <param name="source">string</param>
        /// <returns>string</returns>
        public static string DecodeUrl(this string source)
        {
            // A raw '+' here means a space, as form encoding writes it. Pluses from EncodeUrl
            // arrive as %2B and are not touched by this replace.
            source = source.Replace("+", "%20");
            return Uri.UnescapeDataString(source);
        }
        /// <summary>
        /// Encrypt a string using dual encryption method. Return a encrypted cipher Text
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="key">string</param>
        /// <returns>string</returns>
        public static string Encrypt(string value, string key)
        {
            byte[] strbuff, bkey;
            byte[] encoded = null;
            MemoryStream mStream = new MemoryStream();
            CryptoStream encStream = null;
            RijndaelManaged RMCrypto = null;
            try
            {

                strbuff = System.Text.Encoding.UTF8.GetBytes(value.ToCharArray());
                // The key is forced to exactly 32 characters: a 10-character key gets 22 'X'
                // appended, and a 40-character key loses its last 8.
                if (key.Length >= 32)
                { 
                    key = key.Substring(0, 32);
                }
                else
                {
                    key = key.PadRight(32, char.Parse("X"));
                }
                // ASCII gives one byte per character, so 32 characters make a 256-bit key.
                // Non-ASCII characters become '?', so keys differing only in them give the same
                // bytes.
                bkey = System.Text.Encoding.ASCII.GetBytes(key.ToCharArray());
                RMCrypto = new RijndaelManaged();
                // PKCS7 pads to whole 16-byte blocks: 5 bytes of UTF-8 give 16 bytes of cipher
                // text, and exactly 16 give 32.
                RMCrypto.Padding = PaddingMode.PKCS7;
                encStream = new CryptoStream(mStream, RMCrypto.CreateEncryptor(bkey, bytIV), CryptoStreamMode.Write);
                encStream.Write(strbuff, 0, strbuff.Length);
                // This writes the padded last block; reading mStream before it would lose that
                // block.
                encStream.FlushFinalBlock();
                encoded = mStream.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (RMCrypto != null)
                {
                    RMCrypto.Clear();
                }
                if (mStream != null)
                {
                    mStream.Dispose();
                }
                if (encStream != null)
                {
                    encStream.Close();
                }
            }
            // Base64 first, then URL escaping; Decrypt undoes these in reverse order.
            return EncodeUrl(Convert.ToBase64String(encoded));
        }
        /// <summary>
        /// Encrypt a string using dual encryption method. Return a encrypted cipher Text
        /// </summary>
        /// <param name="value">string</param>
        /// <returns>string</returns>
        public static string Encrypt(string value)
        {
            try
            {
                // Uses the class's default key.
                return Encrypt(value, skey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// DeCrypt a string using dual encryption method. Return a DeCrypted clear string
        /// </summary>
        /// <param name="value">string</param>
        /// <param name="key">string</param>
        /// <returns>string</returns>
        public static string Decrypt(string value, string key)
        {
            byte[] results;
            var RMCrypto = new RijndaelManaged();
            RMCrypto.Padding = PaddingMode.PKCS7;
            string clearValue = value;
            try
            {
                // Convert The Encrypted Text tto Base64 Formatted String then change it the byte array
                byte[] toEncryptArray = Convert.FromBase64String(DecodeUrl(value));
                if (key.Length >= 32)
                {
                    key = key.Substring(0, 32);
                }
                else
                {
                    key = key.PadRight(32, char.Parse("X"));
                }
                byte[] bkey = System.Text.Encoding.ASCII.GetBytes(key.ToCharArray());
                // Decryption will be done in CBC mode 
                MemoryStream mStream = new MemoryStream(toEncryptArray);
                CryptoStream encStream = new CryptoStream(mStream, RMCrypto.CreateDecryptor(bkey, bytIV), CryptoStreamMode.Read);
                // Plain text is never longer than its cipher text, so this buffer is large enough;
                // any unused tail stays zero.
                results = new byte[toEncryptArray.Length];
                encStream.Read(results, 0, results.Length);
                clearValue = "";
                foreach (char ch in System.Text.Encoding.UTF8.GetChars(results))
                {
                    // Dropping control characters removes the zero bytes in the buffer tail. It
                    // also removes any tab or newline that was in the original text.
                    if (!char.IsControl(ch))
                    {
                        clearValue += ch.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return clearValue;
        }
        /// <summary>
        /// DeCrypt a string using dual encryption method and a default key. Return a DeCrypted clear string
        /// </summary>
        /// <param name="value">string</param>
        /// <returns>string</returns>
        public static string Decrypt(string value)
        {
            try
            {
                // Uses the same default key as Encrypt(string).
                return Decrypt(value, skey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
