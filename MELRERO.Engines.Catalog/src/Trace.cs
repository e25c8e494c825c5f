/*
 * Routes this engine's trace messages to one shared TraceSource2. Each helper builds a TraceInfo
 * tagged with a file path and line number and forwards the message and its arguments to it.
 */
using MELRERO.Core.Diagnostics;
using System.Runtime.CompilerServices;

namespace MELRERO.Engines.Catalog
{
	internal static class Trace
	{
		/// <summary>
		/// When arguments are omitted, the caller attributes supply the calling file path and line.
		/// </summary>
		internal static TraceInfo Out([CallerFilePath] string? filePath = null, [CallerLineNumber] int lineNumber = 0)
			=> new(_source!, filePath, lineNumber);

		internal static void Verbose(string format, params object[] args) => Out().Verbose(format, args);

		internal static void Warning(string format, params object[] args) => Out().Warning(format, args);

		internal static void Error(string format, params object[] args) => Out().Error(format, args);

		internal static void Error(System.Exception exception) => Out().Error(exception);

		private static readonly TraceSource2? _source = new("ST.Engines.Catalog");
	}
}
