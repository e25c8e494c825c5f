using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Contains a set of helper methods for writing diagnostic messages.
    /// This type is immutable and thus thread safe.
    /// </summary>
    public struct TraceInfo {
        /// <summary>
        /// All fields are readonly. A default(TraceInfo) has a null source, so every trace call on
        /// it throws NullReferenceException.
        /// </summary>
        private readonly string _filePath;
        private readonly int _lineNumber;
        private readonly TraceSource2 _source;

        /// <summary>
        /// Initializes a new instance of the <see cref="TraceInfo"/> class.
        /// </summary>
        /// <param name="source">
        /// A reference to the <see cref="TraceSource2"/> instance nested in this instance.
        /// </param>
        /// <param name="filePath">
        /// The full path of the file where the trace information was generated.
        /// </param>
        /// <param name="lineNumber">
        /// The line in the file where the trace information was generated.
        /// </param>
        public TraceInfo(TraceSource2 source, string filePath, int lineNumber) {
            _source = source;
            // Only the file name is kept, e.g. C:\src\Foo.cs at line 42 gives the location
            // "Foo.cs:42".
            _filePath = Path.GetFileName(filePath);
            _lineNumber = lineNumber;
        }

        /// <summary>
        /// Sets the message and exception related to a critical event.
        /// </summary>
        /// <param name="exception">
        /// The exception that caused the event.
        /// </param>
        public void Critical(Exception exception) {
            // Every method passes the "file:line" location as the first argument to the
            // TraceSource2 call.
            _source.TraceCritical(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), exception);
        }

        /// <summary>
        /// Sets the message and exception related to a critical event.
        /// </summary>
        /// <param name="exception">
        /// The exception that caused the event.
        /// </param>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Critical(Exception exception, [Localizable(false)] string message) {
            _source.TraceCritical(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), exception, message);
        }
        
        /// <summary>
        /// Sets the message and exception related to a critical event.
        /// </summary>
        /// <param name="exception">
        /// The exception that caused the event.
        /// </param>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Critical(Exception exception, string format, params object[] args) {
            // The message is formatted here with the invariant culture, so a bad format throws
            // before anything reaches the source.
            _source.TraceCritical(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), exception, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Sets the message related to a critical event.
        /// </summary>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Critical([Localizable(false)] string message) {
            _source.TraceCritical(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), message);
        }

        /// <summary>
        /// Sets the message related to a critical event.
        /// </summary>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Critical(string format, params object[] args) {
            // Format and arguments go to the source unformatted, so that call decides when
            // formatting happens.
            _source.TraceCritical(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), format, args);
        }

        /// <summary>
        /// Sets the exception related to a error event.
        /// </summary>
        /// <param name="exception">
        /// The exception that caused the event.
        /// </param>
        public void Error(Exception exception) {
            _source.TraceError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), exception);
        }

        /// <summary>
        /// Sets the message and exception related to a error event.
        /// </summary>
        /// <param name="exception">
        /// The exception that caused the event.
        /// </param>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Error(Exception exception, [Localizable(false)] string message) {
            _source.TraceError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), exception, message);
        }
  
        /// <summary>
        /// Sets the message and exception related to a error event.
        /// </summary>
        /// <param name="exception">
        /// The exception that caused the event.
        /// </param>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Error(Exception exception, string format, params object[] args) {
            _source.TraceError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), exception, string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Sets the message related to a error event.
        /// </summary>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Error([Localizable(false)] string message) {
            _source.TraceError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), message);
        }

        /// <summary>
        /// Sets the message related to a error event.
        /// </summary>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Error(string format, params object[] args) {
            _source.TraceError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), format, args);
        }

        /// <summary>
        /// Sets the message related to a informational event.
        /// </summary>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Information([Localizable(false)] string message) {
            _source.TraceInformation(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), message);
        }

        /// <summary>
        /// Sets the message related to a informational event.
        /// </summary>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Information(string format, params object[] args) {
            _source.TraceInformation(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), format, args);
        }

        /// <summary>
        /// Starts a trace that lasts until the object is disposed, typically at the end of a using block.
        /// </summary>
        /// <param name="methodName">
        /// A representation of the operation name.
        /// </param>
        /// <returns>
        /// A new <see cref="IDisposable"/> object that identifies the trace operation.
        /// </returns>
        public IDisposable Operation([CallerMemberName] string methodName = null) {
            // CallerMemberName fills the name when it is omitted, e.g. "Foo.cs:42|Run".
            return _source.TraceOperation(string.Format(CultureInfo.InvariantCulture, "{0}:{1}|{2}", _filePath, _lineNumber, methodName));
        }

        /// <summary>
        /// Sets the message related to a verbose event.
        /// </summary>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Verbose([Localizable(false)] string message) {
            _source.TraceVerbose(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), message);
        }

        /// <summary>
        /// Sets the message related to a verbose event.
        /// </summary>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Verbose(string format, params object[] args) {
            _source.TraceVerbose(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), format, args);
        }

        /// <summary>
        /// Sets the message related to a warning event.
        /// </summary>
        /// <param name="message">
        /// The message of the event.
        /// </param>
        public void Warning([Localizable(false)] string message) {
            _source.TraceWarning(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), message);
        }

        /// <summary>
        /// Sets the message related to a warning event.
        /// </summary>
        /// <param name="format">
        /// The text format of the event.
        /// </param>
        /// <param name="args">
        /// The arguments of the event.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="format"/> is <c><see langword="null"/></c>.
        /// </para>
        /// <para>-or</para>
        /// <para>
        /// <paramref name="args"/> is <c><see langword="null"/></c>.
        /// </para>
        /// </exception>
        /// <exception cref="FormatException">
        /// The number that indicates an argument to format is less than zero,
        /// or has a value that is greater than or equal to the length of the args array.
        /// </exception>
        public void Warning(string format, params object[] args) {
            _source.TraceWarning(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _filePath, _lineNumber), format, args);
        }
    }
}
