using System;
using System.Runtime.Serialization;

namespace MELRERO.Deployment
{
	/// <summary>
	///   Represents an error from managed <see cref="ITargetMachineRegistry" /> instances.
	/// </summary>
	[Serializable]
	public sealed class TargetMachineRegistryException : TargetMachineException
	{
		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineRegistryException" /> class.
		/// </summary>
		public TargetMachineRegistryException()
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineRegistryException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public TargetMachineRegistryException(string? message) : base(message)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineRegistryException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public TargetMachineRegistryException(string? message, Exception? innerException) : base(
			message,
			innerException)
		{
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="TargetMachineRegistryException" /> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		private TargetMachineRegistryException(SerializationInfo? info, StreamingContext context) :
			base(info, context)
		{
		}
	}
}
