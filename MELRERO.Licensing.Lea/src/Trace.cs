/*
 * Gives each caller a TraceInfo bound to one shared trace source, with the call site's file path
 * and line filled in automatically.
 */
using MELRERO.Core.Diagnostics;

namespace MELRERO.Licensing.Lea
{
	internal static class Trace
	{
		private static readonly TraceSource2 _source = new TraceSource2("ST.Licensing.Lea");

		internal static TraceInfo Out(
			[System.Runtime.CompilerServices.CallerFilePath] string filePath = null,
			[System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0)
		{
			return new TraceInfo(_source, filePath, lineNumber);
		}
	}
}
