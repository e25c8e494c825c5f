namespace MELRERO.Engines.Interop.Patch
{
	using System;
	using System.Runtime.Serialization;
	using System.Security.Permissions;

	/// <summary>
	/// A serializable exception class.
	/// </summary>
	[Serializable]
	public sealed class ScannerException : Exception
	{
		/// <summary>
		/// Result code carried alongside the message; it is written to and read back from the
		/// serialized form under the key "_resultCode".
		/// </summary>
		private readonly int _resultCode;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerException"/> class.
		/// </summary>
		public ScannerException()
		{
			// Without an explicit code, the exception carries the generic HRESULT E_FAIL;
			// unchecked is needed because the value exceeds int.MaxValue.
			this._resultCode = unchecked((int)0x80004005);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public ScannerException(string message) : base(message)
		{
			this._resultCode = unchecked((int)0x80004005);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="code">The <see cref="ResultCode"/> associated with this exception.</param>
		public ScannerException(string message, int code) : base(message)
		{
			// The caller's code is stored unchanged, with no check that it is a failure HRESULT.
			this._resultCode = code;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScannerException"/> class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		/// <param name="inner">Another exception that is the inner exception of this exception.</param>
		public ScannerException(string message, Exception inner) : base(message, inner)
		{
		}

		/// <summary>
		/// Deserialization constructor; private is enough because the type is sealed. It throws if
		/// the "_resultCode" entry is absent, so it must stay paired with GetObjectData.
		/// </summary>
		private ScannerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			this._resultCode = info.GetInt32("_resultCode");
		}

		/// <summary>
		/// Gets a result code that indicates the result.
		/// </summary>
		/// <remarks>This value can be checked to detect specific error conditions.</remarks>
		public int ResultCode
		{
			get { return this._resultCode; }
		}

		/// <summary>
		/// Binary serialize via <see cref="SerializationInfo"/>.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
		/// <param name="context">The serialization stream to serialize to.</param>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The key must match the one read in the deserialization constructor, or the code is
			// lost on a round trip.
			info.AddValue("_resultCode", this._resultCode);
		}
	}
}
