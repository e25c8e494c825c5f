namespace SYVIRIO.Forms
{
	using System;
	using Controllers;
	using Controllers.ProductImprovement;
	using MELRERO.Core;
	using MELRERO.Core.Messaging;
	using UserControls;

	/// <summary>
	/// Singleton class to receive and transmit telemetry data.
	/// </summary>
	public sealed class TelemetryReceiver : IListener<TelemetryMessage>, IListener<TelemetryFailureMessage>, IDisposable
	{
		/// <summary>
		/// Lock object for the instance of this singleton.
		/// </summary>
		private static readonly object _singleInstanceLock = new object();

		/// <summary>
		/// The only instance of the singleton.
		/// </summary>
		private static TelemetryReceiver _instance;

		/// <summary>
		/// Reference count for this singleton.
		/// </summary>
		private static int _instanceReferenceCount;

		/// <summary>
		/// Telemetry object used to transmit information.
		/// </summary>
		private Telemetry _telemetry;

		/// <summary>
		/// Initializes a new instance of the <see cref="TelemetryReceiver"/> class.
		/// </summary>
		private TelemetryReceiver()
		{
			this._telemetry = new Telemetry();

			// Subscribing in the constructor means every delivered telemetry event reaches the one
			// shared instance once it exists.
			StateEventAggregator.Subscribe(this);
		}

		/// <summary>
		/// Acquires a copy of the singleton instance.
		/// </summary>
		/// <returns>
		/// An instance of the <see cref="TelemetryReceiver"/>.
		/// </returns>
		public static TelemetryReceiver Acquire()
		{
			lock (_singleInstanceLock)
			{
				// Each Acquire must be matched by one Dispose. The receiver is created on the
				// first call and reused afterwards.
				_instanceReferenceCount++;

				return _instance ?? (_instance = new TelemetryReceiver());
			}
		}

		/// <summary>
		/// Release the singleton.
		/// </summary>
		public void Dispose()
		{
			lock (_singleInstanceLock)
			{
				_instanceReferenceCount--;

				// This count is checked inside the lock, so a concurrent Acquire cannot change it
				// between the decrement and this check.
				if (_instanceReferenceCount != 0)
				{
					return;
				}

				_instance = null;
			}

			// Only the last release unsubscribes and frees the telemetry object. _instance is
			// cleared, so a later Acquire creates a new receiver.
			this.StopListening();
			if (this._telemetry == null)
			{
				return;
			}

			this._telemetry.Dispose();
			this._telemetry = null;
		}

		/// <summary>
		/// Stops listening to the StateEventAggregator.
		/// </summary>
		public void StopListening()
		{
			StateEventAggregator.Unsubscribe(this);
		}

		/// <summary>
		/// Called when a TelemetryFailureMessage is received.
		/// </summary>
		/// <param name="receivedEvent">
		/// TelemetryFailureMessage received.
		/// </param>
		public void Receive(TelemetryFailureMessage receivedEvent)
		{
			Argument.NotNull(receivedEvent, nameof(receivedEvent));

			if (receivedEvent.Exception == null)
			{
				return;
			}

			// The null-conditional covers messages that arrive after the telemetry object has been
			// disposed.
			this._telemetry?.TraceFailure(receivedEvent.Exception);
		}

		/// <summary>
		/// Called when a TelemetryMessage is received.
		/// </summary>
		/// <param name="receivedEvent">
		/// TelemetryMessage received.
		/// </param>
		public void Receive(TelemetryMessage receivedEvent)
		{
			Argument.NotNull(receivedEvent, nameof(receivedEvent));

			switch (receivedEvent.Category)
			{
				case TelemetryCategory.Operation:
					this._telemetry?.TraceOperationStart(receivedEvent.Message);
					break;
				case TelemetryCategory.OperationComplete:
					this._telemetry?.TraceOperationStop(receivedEvent.Message);
					break;
				case TelemetryCategory.PageView:
					this._telemetry?.TracePageView(receivedEvent.Message);
					break;
				default:
					// Categories without a case of their own are traced as actions, and only when
					// the message has visible text.
					if (string.IsNullOrWhiteSpace(receivedEvent.Message))
					{
						break;
					}

					this._telemetry?.TraceAction(receivedEvent.Message);
					break;
			}
		}
	}
}
