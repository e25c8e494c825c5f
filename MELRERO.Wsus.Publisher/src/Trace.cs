/*
 * Shares one trace source named after the publisher assembly. Out packs that source with the
 * caller's file path and line number, which the compiler fills in, into a TraceInfo.
 */
using System;
using MELRERO.Core.Diagnostics;

namespace MELRERO.Wsus.Publisher
{
  internal static class Trace
  {
    private static readonly TraceSource2 _source = new TraceSource2("MELRERO.Wsus.Publisher");
    internal static TraceInfo Out([System.Runtime.CompilerServices.CallerFilePath] String filePath = null, [System.Runtime.CompilerServices.CallerLineNumber] Int32 lineNumber = 0)
    {
      return new TraceInfo(_source, filePath, lineNumber);
    }
  }
}
