using System.Runtime.CompilerServices;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Deployment
{
	/// <summary>
	///   Static class to provide tracing to the library.
	/// </summary>
	internal static class Trace
	{
		/// <summary>
		///   Returns a <see cref="TraceInfo" /> pre-filled with the source component, file, and line number of the trace.
		/// </summary>
		/// <param name="filePath">The file calling this method.</param>
		/// <param name="lineNumber">The line of code calling this method.</param>
		/// <returns></returns>
		internal static TraceInfo Out([CallerFilePath] string? filePath = null,
			[CallerLineNumber] int lineNumber = 0)
			=> new TraceInfo(_source, filePath, lineNumber);

		/// <summary>
		///   Instance of <see cref="TraceSource2" /> for use by this assembly.
		/// </summary>
		private static readonly TraceSource2 _source = new TraceSource2("MELRERO.Deployment");
	}
}
