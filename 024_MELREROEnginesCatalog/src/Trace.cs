using MELRERO.Core.Diagnostics;
using System.Runtime.CompilerServices;

namespace MELRERO.Engines.Catalog
{
	internal static class Trace
	{
		/// <summary>
		/// The caller's file and line are filled in by the compiler, so callers pass no arguments.
		/// </summary>
		internal static TraceInfo Out([CallerFilePath] string? filePath = null, [CallerLineNumber] int lineNumber = 0)
			=> new(_source!, filePath, lineNumber);

		private static readonly TraceSource2? _source = new("ST.Engines.Catalog");
	}
}
