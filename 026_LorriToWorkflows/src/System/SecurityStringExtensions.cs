/*
 * Extension methods that move SecureString contents through unmanaged memory to compare two
 * values, read them out as a string or as code page 1252 bytes, and build one from a string. Each
 * method that copies characters into unmanaged memory zeroes and frees that memory in a finally
 * block. Because the namespace is System, the extensions are visible wherever System is imported.
 */
namespace System
{
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Text;

    public static class SecurityStringExtensions
    {
        #region SecureString  EqualityChecking

        /// <summary>
        /// Extensions to check equality of two SecureString objects.
        /// </summary>
        /// <returns>true if two SecureString objects are equal else false.</returns>
        public static bool IsEqualTo(this SecureString ss1, SecureString ss2)
        {
            // Both pointers start at zero so the finally block frees only the buffers that were
            // actually allocated.
            IntPtr bstr1 = IntPtr.Zero;
            IntPtr bstr2 = IntPtr.Zero;
            try
            {
                bstr1 = Marshal.SecureStringToBSTR(ss1);
                bstr2 = Marshal.SecureStringToBSTR(ss2);

                // A BSTR stores its byte length in the four bytes before the pointer, so "abc"
                // reads as 6.
                var length1 = Marshal.ReadInt32(bstr1, -4);
                var length2 = Marshal.ReadInt32(bstr2, -4);

                if (length1 == length2)
                {
                    // Compares the UTF-16 data byte by byte, two bytes per character, and stops at
                    // the first difference.
                    for (int x = 0; x < length1; ++x)
                    {
                        byte b1 = Marshal.ReadByte(bstr1, x);
                        byte b2 = Marshal.ReadByte(bstr2, x);
                        if (b1 != b2)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            finally
            {
                if (bstr2 != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(bstr2);
                }

                if (bstr1 != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(bstr1);
                }
            }
        }
        #endregion

        public static byte[] ConvertToUnsecuredByte(this SecureString password)
        {
            if (password == null)
            {
                // Null input throws ArgumentException instead of returning an empty result.
                throw new ArgumentException("password");
            }

            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(password);
                // Characters outside code page 1252 are replaced by the encoder's fallback and do
                // not round-trip. If the code page is unavailable, the exception is swallowed and
                // an empty array is returned.
                return Encoding.GetEncoding(1252).GetBytes(Marshal.PtrToStringUni(unmanagedString));
            }
            catch (Exception)
            {
                /* do nothing */
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }

            // Reached only after an exception, so callers cannot tell it apart from an empty
            // password.
            return new byte[] { };
        }

        public static string ConvertToUnsecuredString(this SecureString password)
        {
            if (password == null)
            {
                throw new ArgumentException("password");
            }

            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(password);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            catch (Exception)
            {
                /* do nothing */
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }

            // Reached only after an exception, so the empty string cannot be told apart from an
            // empty password.
            return string.Empty;
        }

        public static SecureString ConvertToSecureString(this string password)
        {
            var secureString = new SecureString();
            // A null string throws NullReferenceException here, and the returned SecureString is
            // left writable rather than made read-only.
            foreach (var c in password)
            {
                secureString.AppendChar(c);
            }

            return secureString;
        }
    }
}
