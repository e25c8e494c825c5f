using System.Runtime.CompilerServices;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    ///   Static class to provide tracing to the library.
    /// </summary>
    internal static class Trace
    {
        private static readonly TraceSource2 _source = new TraceSource2("MELRERO.Deployment.Distribution");

        /// <summary>
        ///   Returns a <see cref="TraceInfo" /> pre-filled with the source component, file, and line number of the trace.
        /// </summary>
        internal static TraceInfo Out([CallerFilePath] string filePath = null, [CallerLineNumber] int lineNumber = 0)
            => new TraceInfo(_source, filePath, lineNumber);

        internal static void Verbose(string format, params object[] args) => Out().Verbose(format, args);

        internal static void Information(string format, params object[] args) => Out().Information(format, args);

        internal static void Error(string format, params object[] args) => Out().Error(format, args);
    }
}
