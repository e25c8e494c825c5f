namespace SYVIRIO.Forms
{
	using System;
	using System.Threading.Tasks;
	using MELRERO.Core;
	using Controllers;
	using Controllers.ProductImprovement;
	using Properties;
	using UserControls;

	/// <summary>
	/// Class responsible for handling exceptions and telemetry.
	/// </summary>
	public static class TelemetryExceptionHandler
	{
		/// <summary>
		/// Helper method (nested method run).
		/// </summary>
		/// <param name="methodToTrace">
		/// Method that needs to be traced.
		/// </param>
		public static void TraceTopLevelException(Action methodToTrace)
		{
			// Null is rejected before the try, so the caller sees that error instead of it being
			// logged and swallowed.
			Argument.NotNull(methodToTrace, nameof(methodToTrace));

			try
			{
				methodToTrace.Invoke();
			}
			catch (Exception err)
			{
				// The exception is logged and published as a telemetry failure, then swallowed, so
				// it never reaches the caller.
				Logging.WriteLog(Resources.TopLevelExceptionCaught_1, err.Message);
				StateEventAggregator.Publish(new TelemetryFailureMessage(err));
			}
		}

		/// <summary>
		/// Helper method (nested method run).
		/// </summary>
		/// <typeparam name="T">
		/// Method parameter type.
		/// </typeparam>
		/// <typeparam name="T1">
		/// Method return type.
		/// </typeparam>
		/// <param name="methodToTrace">
		/// Method that needs to be traced.
		/// </param>
		/// <param name="inParameter">
		/// Data set being sent.
		/// </param>
		public static void TraceTopLevelException<T, T1>(Func<T, T1> methodToTrace, T inParameter)
		{
			Argument.NotNull(methodToTrace, nameof(methodToTrace));

			try
			{
				// Any return value is discarded; only the side effects of the call and a possible
				// failure matter.
				methodToTrace.Invoke(inParameter);
			}
			catch (Exception err)
			{
				Logging.WriteLog(Resources.TopLevelExceptionCaught_1, err.Message);
				StateEventAggregator.Publish(new TelemetryFailureMessage(err));
			}
		}

		/// <summary>
		/// Helper method (nested method run).
		/// </summary>
		/// <param name="methodToTraceAsync">
		/// Method that needs to be traced.
		/// </param>
		public static async Task TraceTopLevelExceptionAsync(Func<Task> methodToTraceAsync)
		{
			Argument.NotNull(methodToTraceAsync, nameof(methodToTraceAsync));

			try
			{
				// Failures that fault the returned task are caught here. ConfigureAwait(false)
				// means the logging and publishing may run off the UI thread.
				await methodToTraceAsync.Invoke().ConfigureAwait(false);
			}
			catch (Exception err)
			{
				Logging.WriteLog(Resources.TopLevelExceptionCaught_1, err.Message);
				StateEventAggregator.Publish(new TelemetryFailureMessage(err));
			}
		}

		/// <summary>
		/// Helper method (nested method run).
		/// </summary>
		/// <typeparam name="T">
		/// Method parameter type.
		/// </typeparam>
		/// <param name="methodToTraceAsync">
		/// Method that needs to be traced.
		/// </param>
		/// <param name="inParameter">
		/// Data set being sent.
		/// </param>
		public static Task TraceTopLevelExceptionAsync<T>(Func<T, Task> methodToTraceAsync, T inParameter)
		{
			Argument.NotNull(methodToTraceAsync, nameof(methodToTraceAsync));

			// Wraps the parameter in a closure so that failures go through the same single catch
			// as the parameterless overload.
			return TraceTopLevelExceptionAsync(() => methodToTraceAsync(inParameter));
		}
	}
}
