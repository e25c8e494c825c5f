/*
 * Gives the package one shared trace source and hands out TraceInfo objects tagged with the
 * caller's file path and line number.
 */
using System.Runtime.CompilerServices;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Engines.Packaging
{
    internal static class Trace
    {
        private static readonly TraceSource2 _source = new TraceSource2("MELRERO.Engines.Packaging");

        internal static TraceInfo Out([CallerFilePath]string filePath = null, [CallerLineNumber]int lineNumber = 0)
        {
            return new TraceInfo(_source, filePath, lineNumber);
        }
    }
}
