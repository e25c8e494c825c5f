/*
 * Fills the trace settings a native engine reads: the source levels as their flag bits, the log
 * path as a character pointer allocated through the caller's GCHandleHolder, and the options and
 * size limit unchanged.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// Tells a native engine what to trace, where, and how large the log may grow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    public unsafe struct NativeTraceParameters
    {
        /// <summary>
        /// Holds SourceLevels as its raw flag value, so SourceLevels.Warning travels as 7.
        /// </summary>
        public uint SourceLevels;
        /// <summary>
        /// Comes from handles.Alloc; this struct never frees it.
        /// </summary>
        public char* LogFilePath;
        public uint TraceOptions;
        public uint MaxLogFileSize;

        public static NativeTraceParameters Create(GCHandleHolder handles, SourceLevels sourceLevels, string logFilePath, uint traceOptions, uint maxLogFileSize)
        {
            return new NativeTraceParameters
            {
                SourceLevels = (uint)sourceLevels,
                LogFilePath = handles.Alloc(logFilePath),
                TraceOptions = traceOptions,
                MaxLogFileSize = maxLogFileSize
            };
        }
    }
}
