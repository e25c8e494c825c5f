using System;
using System.ComponentModel;
using MELRERO.Core.Messaging;

namespace SYVIRIO.Controllers.ProductImprovement
{
	/// <summary>
	///		A message holding a failure that occurred.
	///	</summary>
	public sealed class TelemetryFailureMessage : Message
	{
		/// <summary>
		///		Initializes a new instance of <see cref="TelemetryFailureMessage"/>.
		/// </summary>
		/// <param name="exception">The failure to send.</param>
		public TelemetryFailureMessage ( [ Localizable ( false ) ] Exception exception )
		{
			// Not validated, so the exception may be null.
			_exception = exception;
		} // TelemetryFailureMessage

		/// <summary>
		///		Gets the exception to send.
		/// </summary>
		public Exception Exception => _exception;

		private readonly Exception _exception;
	} // TelemetryFailureMessage
}
