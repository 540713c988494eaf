namespace LorriTo.Workflows.Classification.Models
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;

	// Methods:		Encrypt, Decrypt
	// 			By Default, Uses Machine Name Value as Password, Can be Changed Within Class

	/// <summary>
	/// class object
	/// </summary>
	public static class SymmetricEncryptor
	{
		private static TraceSwitch CryptoSwitch = null;
		private static TraceSource ts = null;

		private static string default_secret_key;

		/// <summary>
		/// Tracing stays off until the "Security" switch is raised in configuration. The default
		/// secret is the machine name, so values encrypted with it decrypt only where the machine
		/// name matches, unless SetSecret changes it.
		/// </summary>
		static SymmetricEncryptor()
		{
			CryptoSwitch = new TraceSwitch("LorriTo.Workflows.Classification.Models.Security", "Security trace switch", "Off");
			ts = new TraceSource("LorriTo.Workflows.Classification.Models.Security");

			// Encryption Secretpre-shared key value (SHOULD only be visible to server AND application code //
			default_secret_key = Environment.MachineName;
		}

		#region "-- private methods --"

		/// <summary>
		/// Verbose trace, written only when the switch allows verbose output.
		/// </summary>
		private static void d(string content)
		{
			if (CryptoSwitch.TraceVerbose)
			{
				ts.TraceEvent(TraceEventType.Verbose, 0, DateTime.UtcNow.ToString() + " - " + content);
			}
		}
		private static void i(string content)
		{
			if (CryptoSwitch.TraceInfo)
			{
				ts.TraceEvent(TraceEventType.Information, 0, DateTime.UtcNow.ToString() + " - " + content);
			}
		}
		private static void err(Exception ex)
		{
			if (CryptoSwitch.TraceError)
			{
				ts.TraceEvent(TraceEventType.Error, 0, DateTime.UtcNow.ToString() + " - " + ex.Message + "\n" + ex.StackTrace);
			}
		}
		/// <summary>
		/// Strict UTF-8 (throwOnInvalid) raises on bad byte sequences instead of inserting
		/// replacement characters, so such bytes fall back to Encoding.Default.
		/// </summary>
		private static string DecodeText(byte[] bytes)
		{
			try
			{
				return new UTF8Encoding(false, true).GetString(bytes);
			}
			catch (DecoderFallbackException)
			{
				return Encoding.Default.GetString(bytes);
			}
		}

		#endregion


		/// <summary>
		/// Set symmetric encryptor shared secret -- wont raise error if fails as it is optional
		/// </summary>
		/// <param name="secret"></param>
		public static void SetSecret(string secret)
		{
			// Replaces the default secret for every later call in the process that does not pass
			// its own secret.
			default_secret_key = secret;
		}

		/// <summary>
		/// Strip out control characters commonly introduced in decode process
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string StripControlChars(string input)
		{
			// Drops every char for which Char.IsControl is true, including tab, CR, LF and NUL;
			// e.g. "a\0\0b" becomes "ab".
			string temp = "";
			string value = input;

			for (int pos = 0; pos < value.Length; pos++)
			{
				var s = value[pos];
				if (!Char.IsControl(s))
				{
					temp += s.ToString();
				}
			}

			return temp;
		}



		/// <summary>
		/// Encrypt a string with the default shared secret
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Encrypt(string value)
		{
			return Encrypt(value, default_secret_key);
			
		}

		/// <summary>
		/// Encrypt a string with the given shared secret
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Encrypt(string value, string secret)
		{
			// Null, empty or whitespace-only input gives null rather than ciphertext.
			if (String.IsNullOrWhiteSpace(value))
			{
				return null;
			}

			return Encrypt(System.Text.Encoding.UTF8.GetBytes(value), secret);
		}

		/// <summary>
		/// Encrypt bytes with the given shared secret and a fresh salt
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Encrypt(byte[] value, string secret)
		{
			try
			{
				// Create Key From Salted Passphrase
				Byte[] bytKey = null;
				Byte[] bytIV = null;

				// https://msdn.microsoft.com/en-us/library/system.security.cryptography.rfc2898derivebytes(v=vs.110).aspx
				byte[] salt = Guid.NewGuid().ToByteArray();

				// pre-shared value to be hashed plus salt
				using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(secret, salt, 2048))
				{
					using (RijndaelManaged rij = new RijndaelManaged())
					{
						rij.Padding = PaddingMode.PKCS7;

						bytKey = pdb.GetBytes(rij.KeySize / 8);
						bytIV = pdb.GetBytes(rij.BlockSize / 8);
					}
				}

				return Encrypt(value, salt, bytKey, bytIV);
			}
			catch (SymmetricEncryptionException ex)
			{
				// encypt method called from here, so we can just send runtime exception along
				throw ex;
			}
			catch (Exception ex)
			{
				err(ex);
				// Other failures are traced and wrapped, with the input as both source and
				// destination.
				throw new SymmetricEncryptionException(ex.Message, ex)
				{
					SourceBytes = value,
					DestinationBytes = value,
					Status = EncryptorStatus.Failed
				};
			}
		}

		/// <summary>
		/// encrypt byte array, store salt as well
		/// </summary>
		/// <param name="bytValue"></param>
		/// <param name="bytSalt"></param>
		/// <param name="bytKey"></param>
		/// <param name="bytIV"></param>
		/// <returns></returns>
		public static string Encrypt(Byte[] bytValue, Byte[] bytSalt, Byte[] bytKey, Byte[] bytIV)
		{
			// declare stream for encrypted strings
			Byte[] bytEncrypted = null;
			try
			{
				// Create Rijndael Object
				using (RijndaelManaged rij = new RijndaelManaged())
				{
					// Must match the PKCS7 padding used in Decrypt.
					rij.Padding = PaddingMode.PKCS7;     // default, other values: Zeros, ISO10126, ANSIX923

					// Create Encryptor Object using byte data
					using (MemoryStream m = new MemoryStream())
					{
						using (CryptoStream c = new CryptoStream(m, rij.CreateEncryptor(bytKey, bytIV), CryptoStreamMode.Write))
						{
							// Get String As Bytes And Pass To Crypto Stream
							c.Write(bytValue, 0, bytValue.Length);
							// Writes the final padded block; reading m before this would lose it.
							c.FlushFinalBlock();

							// Grab Result
							bytEncrypted = m.ToArray();
						}
					}
				}  // end using (RijndaelManaged rij = new RijndaelManaged())
			}
			catch (Exception ex)
			{
				err(ex);
				throw new SymmetricEncryptionException(ex.Message, ex)
				{
					SourceBytes = bytValue,
					DestinationBytes = bytValue,
					Status = EncryptorStatus.Failed
				};
			}

			// salt only if we are storing password and need it to decode later...
			var strEncrypted = System.Convert.ToBase64String(
				System.Text.Encoding.Default.GetBytes(
					System.Convert.ToBase64String(bytSalt) + "." + System.Convert.ToBase64String(bytEncrypted)
				)
			);  // remember this value to decode later...

			// Format: Base64 of the text "Base64(salt).Base64(cipher)"; a 16-byte salt gives 24
			// chars before the dot. Base64 never contains ".", so Decrypt can split on it.
			return strEncrypted;

			
		}  // end Encrypt()



		/// <summary>
		/// our simple wrapper for the simple decrypt test method
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static SymmetricEncryptionResult TryDecrypt(string value, bool skipcontrolcharclear = false)
		{
			// Never throws. Input that is not Base64 comes back unchanged from Decrypt and is
			// therefore reported as Success.
			try
			{
				return new SymmetricEncryptionResult(
					Decrypt(value, skipcontrolcharclear), EncryptorStatus.Success
				);
			}
			catch (SymmetricEncryptionException ex)
			{
				return new SymmetricEncryptionResult(ex);  // should have all the jazz we need
			}
			catch (Exception)
			{
				return new SymmetricEncryptionResult(value, EncryptorStatus.Failed);
			}
		}

		/// <summary>
		/// our simple wrapper for the simple decrypt test method
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static SymmetricEncryptionResult TryDecrypt(string value, string secret, bool skipcontrolcharclear = false)
		{
			try
			{
				return new SymmetricEncryptionResult(
					Decrypt(value, secret, skipcontrolcharclear), EncryptorStatus.Success
				);
			}
			catch (SymmetricEncryptionException ex)
			{
				return new SymmetricEncryptionResult(ex);  // should have all the jazz we need
			}
			catch (Exception)
			{
				return new SymmetricEncryptionResult(value, EncryptorStatus.Failed);
			}
		}

		/// <summary>
		/// our simple wrapper for the small decrypt method that accepts bytes
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static SymmetricEncryptionResult TryDecrypt(
			byte[] value, byte[] bytSalt, byte[] bytKey, byte[] bytIV, bool skipcontrolcharclear = false
		)
		{
			try
			{
				return new SymmetricEncryptionResult(
					Decrypt(
						value,
						bytSalt, bytKey, bytIV,
						skipcontrolcharclear
					), 
					EncryptorStatus.Success
				);
			}
			catch (SymmetricEncryptionException ex)
			{
				return new SymmetricEncryptionResult(ex);  // should have all the jazz we need
			}
			catch (Exception)
			{
				return new SymmetricEncryptionResult(value, EncryptorStatus.Failed);
			}
		}


		/// <summary>
		/// our simple wrapper for the small decrypt method
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Decrypt(string value, bool skipcontrolcharclear = false)
		{
			// Uses the current default secret: the machine name unless SetSecret was called.
			return Decrypt(value, default_secret_key, skipcontrolcharclear);
		}

		/// <summary>
		/// our simple wrapper for the small decrypt method
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string Decrypt(string value, string secret, bool skipcontrolcharclear = false)
		{
			try
			{
				Byte[] bytValue = null;
				Byte[] bytKey = null;
				Byte[] bytIV = null;

				// https://msdn.microsoft.com/en-us/library/system.security.cryptography.rfc2898derivebytes(v=vs.110).aspx
				byte[] salt = Guid.NewGuid().ToByteArray();

				// convert to bytes first
				bytValue = Convert.FromBase64String(value);

				// look for and cut out salt earlier stored plus encoded data
				var split = System.Text.Encoding.Default.GetString(bytValue).Split(
					new char[] { Char.Parse(".") }, StringSplitOptions.RemoveEmptyEntries
				);

				// Two or more parts mean "salt.cipher", and only the first two are used. With one
				// part, the whole decoded value is treated as cipher under the salt set above.
				if (split.Length > 1)
				{
					salt = Convert.FromBase64String(split[0]);
					bytValue = Convert.FromBase64String(split[1]);
				}

				// pre-shared value to be hashed plus salt
				using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(secret, salt, 2048))
				{
					// Key then IV, in the same order and sizes as Encrypt, so the same salt and
					// secret reproduce them.
					using (RijndaelManaged rij = new RijndaelManaged())
					{
						rij.Padding = PaddingMode.PKCS7;

						bytKey = pdb.GetBytes(rij.KeySize / 8);
						bytIV = pdb.GetBytes(rij.BlockSize / 8);
					}
				}

				return Decrypt(bytValue, salt, bytKey, bytIV, skipcontrolcharclear);

			}
			catch (SymmetricEncryptionException ex)
			{
				throw ex;  // this is called from within this method, just push it on
			}
			catch (Exception ex)
			{
				// throw if we have error but is not the resource retrieval so we can handle there...
				if (ex.Message.Contains("Base-64"))
				{
					// Input that fails Base64 decoding is returned unchanged, so plain values pass
					// straight through Decrypt.
					return value;
				}

				err(ex);
				throw new SymmetricEncryptionException(ex.Message, ex)
				{
					SourceValue = value,
					DestinationValue = value,
					Status = EncryptorStatus.Failed
				};
			}
		}  // end DecryptString()


		/// <summary>
		/// Decrypt byte array
		/// </summary>
		/// <param name="bytValue"></param>
		/// <param name="bytKey"></param>
		/// <param name="bytIV"></param>
		/// <returns></returns>
		public static string Decrypt(Byte[] bytValue, Byte[] bytSalt, Byte[] bytKey, Byte[] bytIV, bool skipcontrolcharclear = false)
		{
			// Expects key and IV sized for the default RijndaelManaged, as derived in the string
			// overloads.
			Byte[] bytDecrypted;
			// Declare variable to capture string value
			String strDecrypted = Encoding.Default.GetString(bytValue);


			try
			{
				// init return valie
				try
				{
					// The buffer has the ciphertext length, which is longer than the plaintext
					// because PKCS7 adds 1 to 16 bytes. A 20-byte text gives 32 cipher bytes,
					// leaving 12 zero bytes that decode to NUL characters.
					bytDecrypted = new Byte[bytValue.Length];
				}
				catch
				{
					throw new SymmetricEncryptionException("Byte value to decrypt is not valid length")
					{
						SourceBytes = bytValue,
						DestinationBytes = bytValue,
						Status = EncryptorStatus.Failed
					};
				}

				// Create Rijndael Object
				using (RijndaelManaged rij = new RijndaelManaged())
				{
					rij.Padding = PaddingMode.PKCS7;

					// Create Decryptor Object based on byte data
					using (MemoryStream m = new MemoryStream(bytValue))
					{
						using (CryptoStream c = new CryptoStream(m, rij.CreateDecryptor(bytKey, bytIV), CryptoStreamMode.Read))
						{
							// Fill Filler Array With Decoded Values
							c.Read(bytDecrypted, 0, bytDecrypted.Length);
						}

						
						// convert decode bytes back into unicode string
						strDecrypted = DecodeText(bytDecrypted);

						// Skipping keeps those trailing NULs, along with any real tabs or newlines
						// in the text.
						if (!skipcontrolcharclear)
						{
							// strip control chars and return the decrypted string value
							strDecrypted = StripControlChars(strDecrypted);
						}

					}
				}  // end using (RijndaelManaged rij = new RijndaelManaged())

			}
			catch (SymmetricEncryptionException ex)

			{
				throw ex;  // this is called from within this method, just push it on
			}

			catch (System.Security.Cryptography.CryptographicException cex)
			{
				// Wrong secrets usually surface as padding errors here. They are reported as an
				// invalid key and traced only at verbose level.
				d(cex.Message + "\n" + cex.StackTrace);
				throw new SymmetricEncryptionException("Invalid pre-shared key.", cex)
				{
					SourceBytes = bytValue,
					DestinationBytes = bytValue,
					Status = EncryptorStatus.Failed
				};
			}

			catch (Exception ex)
			{
				err(ex);
				throw new SymmetricEncryptionException(ex.Message, ex)
				{
					SourceBytes = bytValue,
					DestinationBytes = bytValue,
					Status = EncryptorStatus.Failed
				};
			}
			return strDecrypted;
		}  // end DecryptString(Byte[] bytValue, Byte[] bytKey, Byte[] bytIV)

	}

}
