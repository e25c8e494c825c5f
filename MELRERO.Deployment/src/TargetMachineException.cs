using System;
using System.Runtime.Serialization;

namespace MELRERO.Deployment
{
	/// <summary>
	///   Represents an exception relating to a <see cref="TargetMachine" />.
	/// </summary>
	[Serializable]
	public class TargetMachineException : Exception
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineException" /> class.
		/// </summary>
		public TargetMachineException()
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineException" /> class.
		/// </summary>
		/// <param name="message">The <see cref="Exception.Message" /> associated with the exception.</param>
		public TargetMachineException(string? message) : base(message)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineException" /> class.
		/// </summary>
		/// <param name="message">The <see cref="Exception.Message" /> associated with the exception.</param>
		/// <param name="innerException">The <see cref="Exception" /> that determined that this exception is to be thrown.</param>
		public TargetMachineException(string? message, Exception? innerException) : base(message,
			innerException)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineException" /> class.
		/// </summary>
		/// <param name="info">Serialized exception data.</param>
		/// <param name="context">Addition context from the serializer.</param>
		protected TargetMachineException(SerializationInfo? info, StreamingContext context) :
			base(info, context)
		{
		}
	}
}
