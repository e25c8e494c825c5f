using System.ComponentModel;

namespace MELRERO.Core.Diagnostics
{
	/// <summary>
	/// Provides a set of methods and properties that enable applications to trace the execution of code and associate
	/// trace messages with their source.
	/// </summary>
	/// <remarks>
	/// The object returned is a wrapper around <see cref="System.Diagnostics.TraceSource"/> designed to support
	/// <see cref="System.String.Format(string, object[])"/> formatting of messages and exception logging.
	/// </remarks>
	public sealed class TraceSource2
	{
		/// <summary>
		/// The name is stored as given; lookups through TraceSourceManager decide which underlying
		/// source it maps to.
		/// </summary>
		private readonly string						_name;
		private readonly System.Diagnostics.TraceSource	_traceSource;

		/// <summary>
		/// Initializes a new instance of the <see cref="TraceSource2"/> class using the specified name.
		/// </summary>
		/// <param name="name">The name of the <see cref="System.Diagnostics.TraceSource"/> being looked up or created.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="name"/> is an empty string ("").</exception>
		public TraceSource2(
			string name)
		{
			Argument.NotNullOrEmpty(name, "name");

			_name = name;
			// The underlying source comes from TraceSourceManager, so every TraceSource2 built
			// with the same name may share its switch and listeners.
			_traceSource = TraceSourceManager.FindTraceSource(name);
		}

		/// <summary>
		/// Gets the trace listeners for the <see cref="TraceSource2"/> object.
		/// </summary>
		public System.Diagnostics.TraceListenerCollection Listeners
		{
			// Changes to this collection act on the shared underlying source, not on this wrapper
			// alone.
			get { return _traceSource.Listeners; }
		}

		/// <summary>
		/// Gets the name of the trace source.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the source switch for the <see cref="TraceSource2"/> object.
		/// </summary>
		public System.Diagnostics.SourceSwitch Switch
		{
			// The switch level is read on every call, so raising or lowering it takes effect at
			// once for all wrappers sharing the source.
			get { return _traceSource.Switch; }
		}

		/// <summary>
		/// Writes a critical trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="exception">The <see cref="Exception"/> to trace.</param>
		public void TraceCritical(
			string	methodName,
			System.Exception exception)
		{
			// Checking the switch first means a disabled level costs no formatting and no listener
			// call.
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Critical))
				return;

			// The exception object itself is passed, so each listener decides how to render it.
			_traceSource.TraceData(System.Diagnostics.TraceEventType.Critical, 0, methodName, exception);
		}

		/// <summary>
		/// Writes a critical trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="exception">The <see cref="Exception"/> to trace.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceCritical(
			string	methodName,
			System.Exception exception,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Critical))
				return;

			// The message and exception are joined into one string here, so listeners receive text
			// and never the exception object.
			_traceSource.TraceData(System.Diagnostics.TraceEventType.Critical, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture,
												 "{0}: {1}", message, exception));
		}

		/// <summary>
		/// Writes a critical trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceCritical(
			string	methodName,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Critical))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Critical, 0, methodName, message);
		}

		/// <summary>
		/// Writes a trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// <see langword="array"/> of format objects and method name.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceCritical(
			string	methodName,
			string	format,
			params object[] args)
		{
			// The format work only happens when this level is on, so a bad format string throws
			// FormatException only while Critical tracing is enabled.
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Critical))
				return;

			// Formatting uses the invariant culture so numbers and dates in trace output read the
			// same on every machine.
			_traceSource.TraceData(System.Diagnostics.TraceEventType.Critical, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes an error message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="exception">The <see cref="Exception"/> to trace.</param>
		public void TraceError(
			string	methodName,
			System.Exception exception)
		{
			// The same switch-first pattern as the critical overloads applies to every level
			// below.
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Error, 0, methodName, exception);
		}

		/// <summary>
		/// Writes an error message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="exception">The <see cref="Exception"/> to trace.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceError(
			string	methodName,
			System.Exception exception,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error))
				return;

			// With message "Save failed" the listener receives "Save failed: " followed by the
			// exception's ToString text.
			_traceSource.TraceData(System.Diagnostics.TraceEventType.Error, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture,
												 "{0}: {1}", message, exception));
		}

		/// <summary>
		/// Writes an error message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceError(
			string	methodName,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Error, 0, methodName, message);
		}

		/// <summary>
		/// Writes an error message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// <see langword="array"/> of format objects.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceError(
			string	methodName,
			string	format,
			params object[] args)
		{
			// A malformed format string surfaces only when Error tracing is enabled, so it can go
			// unnoticed while this level is off.
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Error, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes a warning message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceWarning(
			string	methodName,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Warning))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Warning, 0, methodName, message);
		}

		/// <summary>
		/// Writes a warning message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// <see langword="array"/> of format objects.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceWarning(
			string	methodName,
			string	format,
			params object[] args)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Warning))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Warning, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes an informational message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceInformation(
			string	methodName,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Information))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Information, 0, methodName, message);
		}

		/// <summary>
		/// Writes an informational message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// <see langword="array"/> of format objects.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceInformation(
			string	methodName,
			string	format,
			params object[] args)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Information))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Information, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes a lower priority informational message to the trace listeners in the <see cref="Listeners"/> collection using the
		/// specified message.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceVerbose(
			string	methodName,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Verbose, 0, methodName, message);
		}

		/// <summary>
		/// Writes a lower priority informational message to the trace listeners in the <see cref="Listeners"/> collection using the
		/// specified <see langword="array"/> of format objects.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceVerbose(
			string	methodName,
			string	format,
			params object[] args)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Verbose, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes a trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message and logs a start interval. The operation this interval is measuring should be ended with a call
		/// to <see cref="TraceStop"/>.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceStart(
			string	methodName,
			[Localizable(false)] string message)
		{
			// Start and Stop are separate event types, so a switch may let one through and drop
			// the other.
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Start))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Start, 0, methodName, message);
		}

		/// <summary>
		/// Writes a trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// <see langword="array"/> of format objects and logs a start interval. The operation this interval is measuring
		/// should be ended with a call to <see cref="TraceStop"/>.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceStart(
			string	methodName,
			string	format,
			params object[] args)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Start))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Start, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes a trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// message and logs a end interval. This interval should coincide with a previous call to <see cref="TraceStart"/>.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="message">A message to emit.</param>
		public void TraceStop(
			string	methodName,
			[Localizable(false)] string message)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Stop))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Stop, 0, methodName, message);
		}

		/// <summary>
		/// Writes a trace message to the trace listeners in the <see cref="Listeners"/> collection using the specified
		/// <see langword="array"/> of format objects and logs a end interval. This interval should coincide with a previous
		/// call to <see cref="TraceStart"/>.
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <param name="format">A format <see langword="string"/>.</param>
		/// <param name="args">A <see langword="array"/> containing zero or more objects to format.</param>
		/// <exception cref="ArgumentNullException"><paramref name="format"/> is <see langword="null"/>.</exception>
		/// <exception cref="FormatException">The format item in the <paramref name="format"/> string is less than zero.-or-
		/// The index of the format item is greater than or equal to the number of items in the <paramref name="args"/>
		/// array.</exception>
		public void TraceStop(
			string	methodName,
			string	format,
			params object[] args)
		{
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Stop))
				return;

			_traceSource.TraceData(System.Diagnostics.TraceEventType.Stop, 0, methodName,
								   string.Format(System.Globalization.CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Writes a trace message to the trace listeners in the <see cref="Listeners"/> collection that denotes the start of
		/// a block operation and logs a start interval. The resulting <see cref="IDisposable"/> should be <see langword="use"/>d
		/// with a <see langword="using"/> statement in order to automatically emit the closing of a block operation upon leaving
		/// the block. 
		/// </summary>
		/// <param name="methodName">A name representing the application method generating trace output.</param>
		/// <returns>An IDisposable object.</returns>
		public System.IDisposable TraceOperation(string methodName)
		{
			// Both Start and Stop must be enabled, or the returned object would log only half of
			// the pair.
			if (!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Start) ||
				!_traceSource.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Stop))
				return null;

			return new OperationTrace(_traceSource, methodName);
		}

		/// <summary>
		/// Implements <see cref="IDisposable"/> in order to automatically emit a closing trace message for a block operation.
		/// </summary>
		private sealed class OperationTrace : System.IDisposable
		{
			private readonly string						_methodName;
			private System.Diagnostics.TraceSource			_traceSource;

			internal OperationTrace(
				System.Diagnostics.TraceSource traceSource, 
				string methodName)
			{
				_traceSource = traceSource;
				_methodName = methodName;

				// The entering record is written in the constructor, so it appears as soon as
				// TraceOperation returns.
				_traceSource.TraceData(System.Diagnostics.TraceEventType.Start, 0, _methodName, "Entering.");
			}

			/// <summary>
			/// Releases the unmanaged and - optionally - the managed resources used.
			/// </summary>
			void System.IDisposable.Dispose()
			{
				if (_traceSource != null)
				{
					_traceSource.TraceData(System.Diagnostics.TraceEventType.Stop, 0, _methodName, "Leaving.");
					// Clearing the reference makes later Dispose calls do nothing, so the leaving
					// record is written at most once.
					_traceSource = null;
				}
			}
		}
	}
}
