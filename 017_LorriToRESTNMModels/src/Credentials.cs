/*
 * Stores user name, organization, host and password as byte arrays instead of strings, and turns
 * them back into text on demand. Each value goes through Rijndael.Encrypt, and the resulting text
 * is kept as its UTF-32 bytes. The un, org, host and pw methods reverse this through decrypt.
 * Decrypting first tries Windows DPAPI ProtectedData.Unprotect at machine scope; if that throws,
 * it reads the bytes back as UTF-32 text and calls Rijndael.Decrypt. Any field that a constructor
 * is not given is set to an empty array.
 */
using System.Text;
using System.Security.Cryptography;
using System;

namespace LorriTo.REST.NM.Models
{
    namespace App
    {
        [System.Serializable]
        public class Credentials
        {
            /// <summary>
            /// Passed as the entropy to ProtectedData.Unprotect, so data protected with any other
            /// entropy fails there and falls through to the Rijndael path.
            /// </summary>
            private byte[] salt = { 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0 };
            public Credentials(string in_un, string in_org, string in_host, string in_pw)
            {                
                priv_un = encrypt(in_un);
                priv_org = encrypt(in_org);
                priv_host = encrypt(in_host);
                priv_pw = encrypt(in_pw);
            }
            public Credentials(string in_un, string in_pw)
            {            
                priv_un = encrypt(in_un);
                priv_pw = encrypt(in_pw);
                priv_org = new byte[0];
                priv_host = new byte[0];
            }
            /// <summary>
            /// The bool parameter only selects this overload and its value is never read; user name
            /// and password are left empty.
            /// </summary>
            public Credentials(string in_host, string in_org, bool isWinLogin)
            {                
                priv_un = new byte[0];
                priv_pw = new byte[0];
                priv_org = encrypt(in_org);
                priv_host = encrypt(in_host);
            }
            public Credentials()
            {
                priv_un = new byte[0];
                priv_org = new byte[0];
                priv_host = new byte[0];
                priv_pw = new byte[0];
            }
            public byte[] priv_un { get; set; }
            public byte[] priv_org { get; set; }
            public byte[] priv_host { get; set; }
            public byte[] priv_pw { get; set; }

            public string un() { return get(priv_un); }
            public string org() { return get(priv_org); }
            public string host() { return get(priv_host); }
            public string pw() { return get(priv_pw); }

            private string get(byte[] priv)
            {
                return decrypt(priv);
            }

            private byte[] encrypt(string s)
            {
                return Encoding.UTF32.GetBytes(Rijndael.Encrypt(s));
            }

            private string decrypt(byte[] Buffer)
            {
                try
                {

                    // Throwing on an empty array sends it to the catch below, so an empty field is
                    // handled by the Rijndael fallback.
                    if (Buffer.Length <= 0)
                    {
                        throw new ArgumentException("Buffer");
                    }

                    if (Buffer == null)
                    {
                        throw new ArgumentNullException("Buffer");
                    }

                    byte[] Decipher = ProtectedData.Unprotect(Buffer, salt, DataProtectionScope.LocalMachine);
                    // The unprotected bytes are read as ASCII, so characters outside ASCII do not
                    // come back unchanged on this path.
                    return System.Text.Encoding.ASCII.GetString(Decipher);
                }
                catch
                {
                    // This is the path that reverses encrypt: the UTF-32 bytes become the Base64
                    // text again, which Rijndael.Decrypt reads with its default key; exceptions
                    // thrown here are not caught.
                    return Rijndael.Decrypt(System.Text.Encoding.UTF32.GetString(Buffer));
                }
            }
        }
    }
}
