/*
 * Adapts the ILogger interface to this library's trace source: each public method ends in a call
 * on Trace.Out(), with Debug and Trace written as Verbose, Info as Information, Warn as Warning,
 * and Fatal as Error. The Debug, Info and Warn overloads that take an exception plus a message
 * merge both into one string through Format. The Error overloads hand the exception and format
 * straight to the trace call.
 */
using System;
using System.Globalization;
using ILS.Common.Logging;
using MELRERO.Core;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Licensing.Lea
{
	internal sealed class Logger : ILogger
	{
		public void Debug(Exception exception)
		{
			Argument.NotNull(exception, nameof(exception));

			// The class name is fully qualified because, inside this class, the plain name Trace
			// resolves to its own Trace methods rather than the static Trace class.
			MELRERO.Licensing.Lea.Trace.Out().Verbose(exception.ToString());
		}

		public void Debug(string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Verbose(format, args);
		}

		public void Debug(Exception exception, string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Verbose(Format(exception, format, args));
		}

		public void Error(Exception exception)
		{
			MELRERO.Licensing.Lea.Trace.Out().Error(exception);
		}

		public void Error(string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Error(format, args);
		}

		public void Error(Exception exception, string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Error(exception, format, args);
		}

		/// <summary>
		/// There is no separate fatal level, so fatal entries are logged as errors.
		/// </summary>
		public void Fatal(Exception exception)
		{
			Error(exception);
		}

		public void Fatal(string format, params object[] args)
		{
			Error(format, args);
		}

		public void Fatal(Exception exception, string format, params object[] args)
		{
			Error(exception, format, args);
		}

		public void Info(Exception exception)
		{
			Argument.NotNull(exception, nameof(exception));

			MELRERO.Licensing.Lea.Trace.Out().Information(exception.ToString());
		}

		public void Info(string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Information(format, args);
		}

		public void Info(Exception exception, string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Information(Format(exception, format, args));
		}

		/// <summary>
		/// Trace-level calls go through Debug, so they appear as Verbose entries.
		/// </summary>
		public void Trace(Exception exception)
		{
			Debug(exception);
		}

		public void Trace(string format, params object[] args)
		{
			Debug(format, args);
		}

		public void Trace(Exception exception, string format, params object[] args)
		{
			Debug(exception, format, args);
		}

		public void Warn(Exception exception)
		{
			Argument.NotNull(exception, nameof(exception));

			MELRERO.Licensing.Lea.Trace.Out().Warning(exception.ToString());
		}

		public void Warn(string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Warning(format, args);
		}

		public void Warn(Exception exception, string format, params object[] args)
		{
			MELRERO.Licensing.Lea.Trace.Out().Warning(Format(exception, format, args));
		}

		/// <summary>
		/// Formats the message first and then appends the exception's text, for example "Read {0}"
		/// with "a.lic" gives "Read a.lic : " followed by the exception's ToString(). A null
		/// exception throws before any formatting.
		/// </summary>
		private static string Format(Exception exception, string format, params object[] args)
		{
			Argument.NotNull(exception, nameof(exception));

			string message = string.Format(CultureInfo.CurrentCulture, format, args);
			return string.Format(CultureInfo.CurrentCulture, "{0} : {1}", message, exception);
		}
	}
}
