/*
 * Creates trace entries on this library's shared trace source, each stamped with the caller's file
 * path and line number, which the compiler supplies.
 */
using System.Runtime.CompilerServices;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Data
{
    internal static class Trace
    {
        private static readonly TraceSource2 _source = new TraceSource2("ST.Data");

        internal static TraceInfo Out([CallerFilePath] string filePath = null,
            [CallerLineNumber] int lineNumber = 0)
        {
            return new TraceInfo(_source, filePath, lineNumber);
        }
    }
}
