/*
 * Input for the settings-based Encrypt and Decrypt: the text, the key, an optional 16-byte IV and
 * whether to skip URL escaping.
 */
using LorriTo.Accomplice.exceptions;

namespace LorriTo.Accomplice.Security
{
    public class RijndaelSettings
    {
        /// <summary>
        /// Both default to empty; Encrypt and Decrypt replace key with its 32-character normalized
        /// form.
        /// </summary>
        public string value { get; set; } = "";
        public string key { get; set; } = "";

        public RijndaelSettings() { }
        public RijndaelSettings(string _value, string _key)
        {
            value = _value;
            key = _key;
        }
        public RijndaelSettings(string _value, string _key, bool _excludeURLEncoding)
            :this(_value, _key)
        {
            this.excludeURLEncoding = _excludeURLEncoding;
        }
        public RijndaelSettings(string _value, string _key, byte[] _byte16iv)
            :this(_value, _key)
        {
            byte16iv = _byte16iv;
        }
        public RijndaelSettings(string _value, string _key, bool _excludeURLEncoding, byte[] _byte16iv)
            :this(_value, _key, _excludeURLEncoding)
        {
            byte16iv = _byte16iv;
        }

        /// <summary>
        /// Null, or any length other than 16, makes Encrypt draw a random IV; Decrypt ignores this
        /// value and reads the IV from the data.
        /// </summary>
        public byte[] byte16iv { get; set; }
        public bool excludeURLEncoding { get; set; }
    }
}
