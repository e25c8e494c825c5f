using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace MELRERO.Engines.Metadata
{
	/// <summary>
	/// An error reported by the native metadata exporter, with the HRESULT it returned.
	/// </summary>
	[Serializable]
	public class MetadataException : COMException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MetadataException"/> class with a message and the exporter's HRESULT.
		/// </summary>
		/// <param name="message">A message indicating the nature of the error.</param>
		/// <param name="errorCode">The HRESULT the exporter returned.</param>
		public MetadataException(string message, int errorCode)
			: base(message, errorCode)
		{
		}

		/// <summary>
		/// Constructor used for deserialization.
		/// </summary>
		protected MetadataException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
