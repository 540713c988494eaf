/*
 * Encrypts and decrypts strings with Rijndael under a key normalized to 32 characters, returning
 * Base64 that is URL-escaped unless the settings say otherwise. The settings-based Encrypt writes
 * a 16-byte IV ahead of the ciphertext and the settings-based Decrypt reads it back from there.
 * The obsolete overloads either forward to those two with the class key or, in the string-key
 * pair, use the fixed class IV and store no IV.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace LorriTo.Accomplice.Security
{
    public static class Rijndael
    {
        /// <summary>
        /// Fixed IV used by the obsolete string-key Encrypt and Decrypt, so those give the same
        /// output for the same text and key.
        /// </summary>
        private static byte[] bytIV = { 0x40, 0x7a, 0x0a, 0x38, 0x19, 0x4a, 0x79, 0x27, 0x13, 0x5b, 0x91, 0x54, 0xbd, 0xd2, 0x82, 0xa2 };
        /// <summary>
        /// Key used by the overloads that take none; it goes through the same 32-character trim or
        /// pad as any other key.
        /// </summary>
        private static string skey = "REPLACE_WITH_ENCRYPTION_KEY";

        ///<summary>
        /// This Function applys the Url Encoding to the string 
        ///</summary>
        public static string EncodeUrl(this string source)
        {
            // EscapeDataString turns the Base64 characters +, / and = into %2B, %2F and %3D, so
            // the result survives a query string.
            return Uri.EscapeDataString(source);
        }
        ///<summary>
        /// This Function applys the Url Decoding to the string 
        ///</summary>
        public static string DecodeUrl(this string source)
        {
            // A literal plus is read as an encoded space, as in form encoding; EncodeUrl output
            // never holds one, since it escapes plus to %2B.
            source = source.Replace("+", "%20");
            return Uri.UnescapeDataString(source);
        }
        /// <summary>
        /// Encrypts a string using Rijndael encryption algorithm and returns the encrypted string
        /// </summary>
        /// <param name="settings">Value, key and options for the encryption.</param>
        /// <returns>Returns a Rijndael encrypted string</returns>
        public static string Encrypt(RijndaelSettings settings)
        {
            byte[] strbyte, keybyte;

            byte[] cryptArray = null;

            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptostream = null;

            RijndaelManaged rijndaelManaged = null;

            try
            {
                strbyte = Encoding.UTF8.GetBytes(settings.value.ToCharArray());

                // Normalizes the key to exactly 32 characters and writes it back into the caller's
                // settings: a longer key is cut, a shorter one padded with X, e.g. abc becomes abc
                // followed by 29 X. Decrypt repeats this, so both sides derive the same key.
                if (settings.key.Length >= 32)
                {
                    settings.key = settings.key.Substring(0, 32);
                }
                else { settings.key = settings.key.PadRight(32, char.Parse("X")); }

                // ASCII gives one byte per character, so the key is 32 bytes and selects 256-bit
                // Rijndael; characters outside ASCII become question marks.
                keybyte = Encoding.ASCII.GetBytes(settings.key.ToCharArray());

                RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();

                byte[] iv = null;

                // A caller IV is used only when it is exactly 16 bytes; otherwise a random one is
                // drawn, so the same text encrypts differently on each call.
                if(settings.byte16iv != null && settings.byte16iv.Length == 16)
                {
                    iv = settings.byte16iv;
                }
                else { iv = new byte[16]; provider.GetBytes(iv); }

                rijndaelManaged = new RijndaelManaged();
                cryptostream = new CryptoStream(memoryStream, rijndaelManaged.CreateEncryptor(keybyte, iv), CryptoStreamMode.Write);
                cryptostream.Write(strbyte, 0, strbyte.Length);
                cryptostream.FlushFinalBlock();

                // Puts the IV in front of the ciphertext; with the default CBC mode and PKCS7
                // padding, 5 bytes of text give 16 bytes of ciphertext, 32 with the IV, or 44
                // Base64 characters.
                cryptArray = iv.Concat(memoryStream.ToArray()).ToArray();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rijndaelManaged != null) rijndaelManaged.Clear();

                if (memoryStream != null) memoryStream.Dispose();

                if (cryptostream != null) cryptostream.Close();
            }

            // Decrypt checks the same flag to decide whether to unescape, so it must be set alike
            // on both sides.
            if (settings.excludeURLEncoding)
            {
                return Convert.ToBase64String(cryptArray);
            }
            else { return EncodeUrl(Convert.ToBase64String(cryptArray)); }
        }
        /// <summary>
        /// Decrypts a string using Rijndael encryption algoithm and returns the original string.
        /// </summary>
        /// <param name="settings">Rijndael Encrypted string value, key and options</param>
        /// <returns>Returns a Decrypted string</returns>
        public static string Decrypt(RijndaelSettings settings)
        {
            byte[] decrypt, encrypt;

            RijndaelManaged rijndaelManaged = new RijndaelManaged();

            byte[] keybyte;

            string retVal = settings.value;

            try
            {
                if (settings.excludeURLEncoding)
                {
                    decrypt = Convert.FromBase64String(settings.value);
                }
                else { decrypt = Convert.FromBase64String(settings.value.DecodeUrl()); }
                if (settings.key.Length >= 32)
                {
                    settings.key = settings.key.Substring(0, 32);
                }
                else { settings.key = settings.key.PadRight(32, char.Parse("X")); }

                keybyte = Encoding.ASCII.GetBytes(settings.key.ToCharArray());

                // Reads the IV from the first 16 bytes that Encrypt prepended; input shorter than
                // 16 bytes makes the copy throw, and the catch rethrows it.
                byte[] iv = new byte[16];
                System.Array.Copy(decrypt, 0, iv, 0, 16);

                decrypt = decrypt.Skip(16).ToArray();

                // The buffer is ciphertext-sized, at least the plaintext length, so its unused
                // tail stays zero bytes.
                encrypt = new byte[decrypt.Length];

                MemoryStream input = new MemoryStream(decrypt);

                CryptoStream cryptostream = new CryptoStream(input, rijndaelManaged.CreateDecryptor(keybyte, iv), CryptoStreamMode.Read);

                cryptostream.Read(encrypt, 0, encrypt.Length);

                retVal = "";

                // Dropping control characters removes those trailing zero characters, but also any
                // tab, newline or other control character in the original text.
                foreach (char _loopChar in Encoding.UTF8.GetChars(encrypt))
                {
                    if (!char.IsControl(_loopChar))
                    {
                        retVal += _loopChar.ToString();
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }

        public static String CreateRandomBase64StringKey()
        {
            // RijndaelManaged generates a 256-bit key by default, giving 44 Base64 characters;
            // passed as a settings key it is used as text and cut to its first 32 characters.
            using (var rm = new RijndaelManaged())
            {
                rm.GenerateKey();
                return Convert.ToBase64String(rm.Key);
            }
        }

        #region Obsolete methods
        /// <summary>
        /// Encrypts a string using Rijndael encryption algorithm and returns the encrypted string
        /// </summary>
        /// <param name="value">String value to encrypt.</param>
        /// <returns>Returns a Rijndael encrypted string</returns>
        [Obsolete("Use method with RijndaelSettings", false)]
        public static string Encrypt(string value, bool includeIv)
        {
            // Goes through the settings-based Encrypt with the class key, so the result carries a
            // random IV prefix and is URL-escaped; Decrypt(string, bool) reads that layout.
            return Rijndael.Encrypt(new RijndaelSettings(value, skey));
        }
        [Obsolete("Use method with RijndaelSettings", false)]
        public static string Encrypt(string value, string key)
        {
            byte[] strbyte, keybyte;

            byte[] encrypted = null;

            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptostream = null;

            RijndaelManaged rijndaelManaged = null;

            try
            {
                strbyte = Encoding.UTF8.GetBytes(value.ToCharArray());

                if (key.Length >= 32)
                {
                    key = key.Substring(0, 32);
                }
                else { key = key.PadRight(32, char.Parse("X")); }

                keybyte = Encoding.ASCII.GetBytes(key.ToCharArray());

                rijndaelManaged = new RijndaelManaged();
                // Encrypts under the fixed class IV and keeps only the ciphertext with no IV
                // prefix; the string-key Decrypt uses the same IV to read it, while the
                // settings-based Decrypt would take its first block as the IV.
                cryptostream = new CryptoStream(memoryStream, rijndaelManaged.CreateEncryptor(keybyte, bytIV), CryptoStreamMode.Write);
                cryptostream.Write(strbyte, 0, strbyte.Length);
                cryptostream.FlushFinalBlock();

                encrypted = memoryStream.ToArray();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rijndaelManaged != null) rijndaelManaged.Clear();

                if (memoryStream != null) memoryStream.Dispose();

                if (cryptostream != null) cryptostream.Close();
            }

            return EncodeUrl(Convert.ToBase64String(encrypted));
        }
        [Obsolete("Use method with RijndaelSettings", false)]
        public static string Encrypt(string value)
        {
            return Encrypt(value, skey);
        }


        /// <summary>
        /// Decrypts a string using Rijndael encryption algoithm and returns the original string.
        /// </summary>
        /// <param name="value">Rijndael Encrypted string value</param>
        /// <returns>Returns a Decrypted string</returns>
        [Obsolete("Use method with RijndaelSettings", false)]
        public static string Decrypt(string value, bool includeIv)
        {
            // Reads the IV-prefixed layout of the settings path, with the class key and URL
            // unescaping.
            return Rijndael.Decrypt(new RijndaelSettings(value, skey));
        }

        [Obsolete("Use method with RijndaelSettings", false)]
        public static string Decrypt(string value, string key)
        {
            byte[] decrypt;

            RijndaelManaged rijndaelManaged = new RijndaelManaged();

            byte[] keybyte;

            string retVal = value;

            try
            {
                // Expects URL-escaped Base64 of ciphertext alone, as the string-key Encrypt
                // returns.
                decrypt = Convert.FromBase64String(value.DecodeUrl());

                if (key.Length >= 32)
                {
                    key = key.Substring(0, 32);
                }
                else { key = key.PadRight(32, char.Parse("X")); }

                keybyte = Encoding.ASCII.GetBytes(key.ToCharArray());

                byte[] encrypt = new byte[decrypt.Length];

                MemoryStream input = new MemoryStream(decrypt);

                CryptoStream cryptostream = new CryptoStream(input, rijndaelManaged.CreateDecryptor(keybyte, bytIV), CryptoStreamMode.Read);

                cryptostream.Read(encrypt, 0, encrypt.Length);

                retVal = "";

                foreach (char _loopChar in Encoding.UTF8.GetChars(encrypt))
                {
                    if (!char.IsControl(_loopChar))
                    {
                        retVal += _loopChar.ToString();
                    }
                }

            }
            catch (Exception)
            {
                throw;
            }

            return retVal;
        }
        [Obsolete("Use method with RijndaelSettings", false)]
        public static string Decrypt(string value)
        {
            // Pairs with Encrypt(string): both use the class key and the fixed IV.
            return Decrypt(value, skey);
        }
        #endregion
    }
}
