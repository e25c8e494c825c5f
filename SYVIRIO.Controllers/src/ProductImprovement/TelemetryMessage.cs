using System.ComponentModel;
using MELRERO.Core.Messaging;

namespace SYVIRIO.Controllers.ProductImprovement
{
	/// <summary>
	/// A message holding a telemetry message.
	/// </summary>
	public sealed class TelemetryMessage : Message
	{
		/// <summary>
		///		Initializes a new instance of <see cref="TelemetryMessage"/>.
		/// </summary>
		/// <param name="message">The message to send.</param>
		public TelemetryMessage ( [ Localizable ( false ) ] string message )
		{
			// No category is given here, so Category keeps the enum's default value.
			_message = message;
		} // TelemetryMessage
		/// <summary>
		/// 	Initializes a new instance of <see cref="TelemetryMessage" />.
		/// </summary>
		/// <param name="category">The category of the message.</param>
		/// <param name="message">The message to send.</param>
		public TelemetryMessage ( TelemetryCategory category, [ Localizable ( false ) ] string message )
		{
			_category = category;
			// License and Wsus messages are sent unprefixed. Every other category is prefixed with
			// its lowercase name, so "x" becomes "<category>.x".
			switch ( category )
			{
				case TelemetryCategory.License:
				case TelemetryCategory.Wsus:
					_message = message;
					break;
				default :
					// add a dot (.) because it is hierarchical
					_message = $"{category.ToString ().ToLowerInvariant ()}.{message}";
					break;
			} // switch
		} // TelemetryMessage

		/// <summary>
		///		The telemetry category this message belongs to.
		///	</summary>
		public TelemetryCategory Category => _category;
		/// <summary>
		///		Gets the message to send.
		///	</summary>
		public string Message => _message;

		private readonly TelemetryCategory _category;
		private readonly string _message;
	} // TelemetryMessage
}
