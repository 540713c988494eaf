/*
 * Holds the outcome types for encryption calls: a plain result object with status, text and
 * failure reason, and an exception that carries the bytes involved plus a status. A result can be
 * built from a string, from bytes, or from a caught exception, which copies that exception's
 * status, destination text and message. Every byte-to-text conversion here, both in the result
 * constructors and in the exception's string properties, uses Encoding.Default.
 */
namespace LorriTo.Workflows.Classification.Models
{
	using System;
	using System.Runtime.Serialization;
	using System.Text;

	public class SymmetricEncryptionResult
	{
		public SymmetricEncryptionResult()
		{
			Reason = "";
			Status = EncryptorStatus.None;
			Result = string.Empty;
		}

		public SymmetricEncryptionResult(EncryptorStatus status) : this()
		{
			Status = status;
		}

		public SymmetricEncryptionResult(string result) : this()
		{
			// A null, empty or whitespace result leaves Status at None rather than Success; for
			// example, "abc" gives Success, but " " stays None.
			if (!String.IsNullOrWhiteSpace(result))
			{
				Status = EncryptorStatus.Success;
			}

			Result = result;
		}
		/// <summary>
		/// This constructor does not chain to the parameterless one, so Reason stays null here.
		/// </summary>
		public SymmetricEncryptionResult(string result, EncryptorStatus status)
		{
			Status = status;
			Result = result;
		}

		public SymmetricEncryptionResult(byte[] result)
		: this()
		{
			if (result != null)
			{
				Status = EncryptorStatus.Success;
			}

			Result = System.Text.Encoding.Default.GetString(result);
		}

		public SymmetricEncryptionResult(byte[] result, EncryptorStatus status)
		{
			Status = status;
			Result = System.Text.Encoding.Default.GetString(result);

		}
		/// <summary>
		/// Result comes from DestinationValue, which decodes DestinationBytes with
		/// Encoding.Default, and Reason comes from the exception's message.
		/// </summary>
		public SymmetricEncryptionResult(SymmetricEncryptionException ex)
		{
			Status = ex.Status;
			Result = ex.DestinationValue;
			Reason = ex.Message;
		}

		public EncryptorStatus Status { get; set; }
		public string Result { get; set; }	// associated value from request
		public string Reason { get; set; }   // human friendly description of failure, if occurs
	}


	public class SymmetricEncryptionException : Exception
	{
		public SymmetricEncryptionException()
		{
		}

		public SymmetricEncryptionException(SerializationInfo info,
				StreamingContext context) : base(info, context) {}


		public SymmetricEncryptionException(string message) : base(message) { }

		public SymmetricEncryptionException(string message, Exception innerException)
			: base(message, innerException) { }

		public byte[] SourceBytes { get; set; }
		public byte[] DestinationBytes { get; set; }

		public string SourceValue {
			get
			{
				return System.Text.Encoding.Default.GetString(SourceBytes);
			}
			set
			{
				SourceBytes = System.Text.Encoding.Default.GetBytes(value);
			}
		}

		/// <summary>
		/// Both reading and writing go through Encoding.Default, so any text set here comes back
		/// only as faithfully as that encoding can hold it.
		/// </summary>
		public string DestinationValue {
			get
			{
				return System.Text.Encoding.Default.GetString(DestinationBytes);
			}
			set
			{
				DestinationBytes = System.Text.Encoding.Default.GetBytes(value);
			}
		}
		public EncryptorStatus Status { get; set; }
	}
}
