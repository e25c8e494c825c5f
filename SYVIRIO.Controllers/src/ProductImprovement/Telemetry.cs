using System;
using System.Collections.Concurrent;
using System.Globalization;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using MELRERO.Core;
using MELRERO.Licensing.Client;
using SYVIRIO.Controllers.Licensing;

namespace SYVIRIO.Controllers.ProductImprovement
{
	/// <summary>
	///		Allows to store telemetry information about this product and send it back to the vendor if allowed.
	/// </summary>
	/// <remarks>
	///		Only the data gathered in this class is being sent. Along with the usage data, the machine id,
	///		the license thumbprint and general license information are tracked.
	/// </remarks>
	public sealed class Telemetry : IDisposable
	{
		/// <summary>
		/// Clients are created lazily on first use, so no channel is opened while product
		/// improvement stays disabled.
		/// </summary>
		private ConfiguredTelemetryClient _defaultClient;
		private ConfiguredTelemetryClient _exceptionClient;

		/// <summary>
		/// Flushes and releases both clients. A later trace call creates a fresh client through the
		/// lazy properties.
		/// </summary>
		public void Dispose()
		{
			_defaultClient?.Dispose ();
			_defaultClient = null;

			_exceptionClient?.Dispose ();
			_exceptionClient = null;
		}

		private ConfiguredTelemetryClient DefaultClient
		{
			get
			{
				// Not synchronized: two threads hitting this first at the same time could each
				// build a client, and one of them would never be disposed.
				return _defaultClient ?? ( _defaultClient = new ConfiguredTelemetryClient ( DefaultInstrumentationKey ) );
			} // get
		} // DefaultClient

		private ConfiguredTelemetryClient ExceptionClient
		{
			get
			{
				return _exceptionClient ?? ( _exceptionClient = new ConfiguredTelemetryClient ( ExceptionInstrumentationKey ) );
			} // get
		} // ExceptionClient

		/// <summary>
		///		Allows to trace a specific action.
		/// </summary>
		/// <remarks>
		///		The action is sent as a simple event.
		/// </remarks>
		/// <param name="eventMessage">The name of the event.</param>
		/// <exception cref="ArgumentException">
		///		<paramref name="eventMessage"/> cannot be <em>null</em> or <see cref="string.Empty"/>.
		/// </exception>
		public void TraceAction ( string eventMessage )
		{
			// Arguments are validated before the opt-in check, so invalid input throws even when
			// telemetry is disabled.
			Argument.NotNullOrEmpty ( eventMessage, nameof ( eventMessage ) );

			if ( !PropertiesController.ProductImprovementEnabled )
				return;

			DefaultClient.Client.TrackEvent ( eventMessage );
		} // TraceAction
		/// <summary>
		///		Allows to trace a failure.
		/// </summary>
		/// <param name="ex">The exception to trace.</param>
		/// <exception cref="ArgumentNullException">
		///		<paramref name="ex"/> cannot be <em>null</em>.
		/// </exception>
		public void TraceFailure ( Exception ex )
		{
			Argument.NotNull ( ex, nameof ( ex ) );

			if ( !PropertiesController.ProductImprovementEnabled )
				return;

			// Track exception in EU region.
			if ( IsInEU () )
				ExceptionClient.Client.TrackException ( ex );
			else
				DefaultClient.Client.TrackException ( ex );
		} // TraceFailure
		/// <summary>
		///		Allows to trace a custom metric.
		/// </summary>
		/// <param name="metricName">The name of the metric.</param>
		/// <param name="value">The value that shall be traced.</param>
		/// <exception cref="ArgumentException">
		///		<paramref name="metricName"/> cannot be <em>null</em> or <see cref="string.Empty"/>.
		///	</exception>
		public void TraceMetric ( string metricName, double value )
		{
			Argument.NotNull ( metricName, nameof ( metricName ) );

			if ( !PropertiesController.ProductImprovementEnabled )
				return;

			DefaultClient.Client.GetMetric ( metricName ).TrackValue ( value );
		} // TraceMetric
		/// <summary>
		///		Allows to track an operation.
		/// </summary>
		/// <param name="operationName">The name of the operation that shall be tracked.</param>
		/// <exception cref="ArgumentNullException">
		///		<paramref name="operationName"/> cannot be <em>null</em>.
		/// </exception>
		/// <remarks>
		///		Make sure to call <see cref="TraceOperationStop"/> afterwards to stop the operation.
		///	</remarks>
		public void TraceOperationStart ( string operationName )
		{
			Argument.NotNull ( operationName, nameof ( operationName ) );

			if ( !PropertiesController.ProductImprovementEnabled )
				return;

			// The name is stored with the "action." prefix, and the pending operation is keyed by
			// that prefixed name.
			DefaultClient.StartOperation ( $"action.{operationName}" );
		} // TraceOperationStart
		/// <summary>
		///		Allows to track an operation in a formatted way.
		/// </summary>
		/// <param name="format">The formatted string that defines the name of the operation that shall be tracked.</param>
		/// <param name="args">Items to be formatted.</param>
		/// <remarks>
		///		Make sure to call <see cref="TraceOperationStop"/> afterwards to stop the operation.
		///	</remarks>
		/// <seealso cref="TraceOperationStart(string)"/>
		public void TraceOperationStart ( string format, params object[] args )
		{
			Argument.NotNull ( format, nameof ( format ) );
			Argument.NotNull ( args, nameof ( args ) );

			// The invariant culture keeps operation names identical on every machine, regardless
			// of the user's locale.
			TraceOperationStart ( string.Format ( CultureInfo.InvariantCulture, format, args ) );
		} // TraceOperationStart
		/// <summary>
		///		Allows to track an operation.
		/// </summary>
		/// <param name="operationName">The name of the operation that shall be tracked.</param>
		/// <exception cref="ArgumentNullException">
		///		<paramref name="operationName"/> cannot be <em>null</em>.
		/// </exception>
		/// <remarks>
		///		The operation must have been started by calling <see cref="TraceOperationStart(string)"/>.
		///	</remarks>
		public void TraceOperationStop ( string operationName )
		{
			Argument.NotNull ( operationName, nameof ( operationName ) );

			if ( !PropertiesController.ProductImprovementEnabled )
				return;

			// The name must match the key that was stored at start exactly (ordinal comparison).
			// If nothing matches, this does nothing.
			DefaultClient.StopOperation ( $"action.{operationName}" );
		} // TraceOperationStop
		/// <summary>
		///		Allows to track a page being viewed by the user.
		/// </summary>
		/// <param name="pageName">The name of the page that is being viewed.</param>
		/// <exception cref="ArgumentNullException">
		///		<paramref name="pageName"/> cannot be <em>null</em>.
		/// </exception>
		public void TracePageView ( string pageName )
		{
			Argument.NotNull ( pageName, nameof ( pageName ) );

			if ( !PropertiesController.ProductImprovementEnabled )
				return;

			DefaultClient.Client.TrackPageView ( pageName );
		} // TracePageView

		/// <summary>
		///		This is the Instrumentation key (iKey), this identifies the Azure resource.
		/// </summary>
		private const string DefaultInstrumentationKey = "YOUR-DEFAULT-INSTRUMENTATION-KEY";
		/// <summary>
		///		This is the Instrumentation key (iKey) that will be used for exceptions happening in the EU region.
		/// </summary>
		private const string ExceptionInstrumentationKey = "YOUR-EXCEPTION-INSTRUMENTATION-KEY";

		/// <summary>
		///		Gets a value indicating whether the current user is in the EU.
		/// </summary>
		/// <returns> <c>true</c> if this instance is in the EU; otherwise, <c>false</c>. </returns>
		private static bool IsInEU ()
		{
			// Any region whose currency is the euro counts as EU without further checks.
			var regionInfo = RegionInfo.CurrentRegion;
			if ( string.Equals ( regionInfo.ISOCurrencySymbol, "EUR", StringComparison.Ordinal ) )
				return true;

			// Source: https://www.gov.uk/eu-eea
			var nonEuCountries = new[]
			{
				"BG", "CH", "CZ", "DK", "GB", "HR", "HU", "PL", "RO", "SE"
			}; // nonEuCountries

			// BinarySearch needs the array sorted ordinally. Keep any new codes in alphabetical
			// order, or lookups will silently miss.
			return Array.BinarySearch ( nonEuCountries, regionInfo.Name, StringComparer.Ordinal ) >= 0;
		} // IsInEU
	} // Telemetry

	/// <summary>
	///		Provides access to telemetry capabilities using the Azure Insights SDK.
	/// </summary>
	/// <remarks>
	///		Using a dedicated instance will make sure, that it is completely disposed once all the telemetry events and information
	///		has been sent to Azure.
	///	</remarks>
	internal sealed class ConfiguredTelemetryClient : IDisposable
	{
		/// <summary>
		///		Initializes a new instance of <see cref="ConfiguredTelemetryClient"/>.
		/// </summary>
		/// <param name="instrumentationKey"> The instrumentation key to identify the Azure resource. </param>
		internal ConfiguredTelemetryClient ( string instrumentationKey )
		{
			// Telemetry is buffered in memory and sent in batches every SendingIntervalMinutes, so
			// it is only flushed on Dispose.
			_inMemoryChannel = new InMemoryChannel ()
			{
				SendingInterval = TimeSpan.FromMinutes ( SendingIntervalMinutes ),
			}; // _inMemoryChannel
				
			_telemetryConfiguration = new TelemetryConfiguration ( instrumentationKey, _inMemoryChannel );
			_appVersion = PluginInfo.ProductVersion.ToString ();

			// Must run last, because CreateClient reads the configuration and the version set
			// above.
			CreateClient ();
		} // ConfiguredTelemetryClient
		/// <summary>
		///		Gets the underlying <see cref="TelemetryClient"/>.
		///	</summary>
		internal TelemetryClient Client
		{
			get
			{
				return _client;
			} // get
		} // Client
		/// <summary>
		///		Stops the operation identified by <paramref name="operationName"/>.
		///	</summary>
		/// <param name="operationName">The <see cref="RequestTelemetry.Name"/> property of the tracked operation.</param>
		public void StopOperation ( string operationName )
		{
			// TryRemove guarantees each operation is stopped at most once, even when Dispose and a
			// caller race.
			if ( _pendingOperations.TryRemove ( operationName, out var operation ) )
			{
				_client.StopOperation ( operation );
				operation?.Dispose ();
			} // if
		} // StopOperation

		/// <summary>Stops the pending operations, flushes the telemetry and releases the channel.</summary>
		public void Dispose ()
		{
			// There are "dangling" operations, call Dispose on the IOperationHolder to send out StopOperation to AI.
			foreach ( var operationId in _pendingOperations.Keys )
				StopOperation ( operationId );

			// Flush the telemetry channel and dispose it afterwards.
			_client.Flush ();

			// Keys returns a snapshot, so the StopOperation calls above that remove entries do not
			// break the loop.
			_pendingOperations.Clear ();
			// Dispose the in memory channel.
			_telemetryConfiguration?.Dispose ();
			_telemetryConfiguration = null;

			_inMemoryChannel?.Dispose ();
			_inMemoryChannel = null;
		} // Dispose

		internal void StartOperation ( string operationName )
		{
			var operation = _client.StartOperation<RequestTelemetry> ( operationName );
			// Starting an operation with a name that is already pending replaces the older holder,
			// which is then never stopped.
			_pendingOperations[operationName] = operation;
		} // StartOperation

		/// <summary>
		///		Initializes the underlying telemetry client.
		/// </summary>
		private void CreateClient ()
		{
			// Everything below is a global property stamped on every telemetry item this client
			// sends.
			_client = new TelemetryClient ( _telemetryConfiguration );

			_client.Context.Component.Version = _appVersion;

			// Unfortunately we don't have an UI framework registered in SCCM and this tracks it automatically 
			// via the base implementation. We have to do it manually
			_client.Context.Device.Id = MELRERO.Licensing.Client.MachineId.Calculate ().GetMachineId ().ToHexString ();

			// use one session id for the whole lifetime of this client
			_client.Context.Session.Id = _sessionId;

			var thumbprint = Licensing.Licensing.GetLicenseThumbprint ();
			// If there is no license thumbprint, every user is reported with the same id.
			_client.Context.User.Id = thumbprint != null ? thumbprint.ToHexString () : "Unknown";
			_client.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
			
			// Add current region display name property, because Azure does not provide this information!
			_client.Context.GlobalProperties.Add ( "CurrentRegionDisplayName", RegionInfo.CurrentRegion.DisplayName );

			// Add culture related informations
			_client.Context.GlobalProperties.Add ( "CurrentCulture", CultureInfo.CurrentCulture.ToString () );
			_client.Context.GlobalProperties.Add ( "CurrentUICulture", CultureInfo.CurrentUICulture.ToString () );
			_client.Context.GlobalProperties.Add ( "InstalledUICulture", CultureInfo.InstalledUICulture.ToString () );
			
			// Add processor count
			_client.Context.GlobalProperties.Add ( "ProcessorCount", Environment.ProcessorCount.ToString ( NumberFormatInfo.InvariantInfo ) );

			// Add license information
			_client.Context.GlobalProperties.Add ( "Internal", Licensing.Licensing.IsInternal.ToString ( CultureInfo.InvariantCulture ) );
			// Invariant formatting keeps these values comparable across cultures.
			_client.Context.GlobalProperties.Add ( "OrganizationId", Licensing.Licensing.OrganizationId.ToString ( NumberFormatInfo.InvariantInfo ) );
			_client.Context.GlobalProperties.Add ( "Trial", Licensing.Licensing.IsTrial.ToString ( CultureInfo.InvariantCulture ) );

			_client.Context.Cloud.RoleInstance = "SCCM";
		} // CreateClient

		private readonly string _appVersion;
		/// <summary>
		///		The number of minutes to wait (cache) till the telemetry data is sent to Azure.
		/// </summary>
		private const int SendingIntervalMinutes = 5;
		private TelemetryClient _client;
		private InMemoryChannel _inMemoryChannel;
		private readonly ConcurrentDictionary<string, IOperationHolder<RequestTelemetry>> _pendingOperations = new ConcurrentDictionary<string, IOperationHolder<RequestTelemetry>> ( StringComparer.Ordinal );
		/// <summary>
		/// One session id is used for the whole lifetime of the client, so a new client starts a
		/// new session.
		/// </summary>
		private readonly string _sessionId = Guid.NewGuid ().ToString ();
		private TelemetryConfiguration _telemetryConfiguration;
	} // ConfiguredTelemetryClient
}
