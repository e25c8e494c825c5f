/*
 * Lays out the run parameters in the sequential, 8-byte-packed form that the engine's Scan call
 * reads, and Create fills that layout from a managed ScanRunParameters. Every string and array is
 * allocated through the caller's GCHandleHolder, so the struct's pointers stay good only while
 * that holder is undisposed. PatchScanner.Scan keeps to this by calling the engine inside its
 * using block.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// The run parameters handed to the engine's Scan call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
    internal unsafe struct ST_ScanRunParameters
    {
        /// <summary>
        /// Field order and types must match the native layout, because the engine reads each field
        /// at its offset; reordering or widening one field shifts every field after it.
        /// </summary>
        internal NativeBlob CompletionToken;
        internal char* SecurityIdentifier;
        internal int NumberOfThreads;
        /// <summary>
        /// The booleans travel as 16-bit values of 1 or 0.
        /// </summary>
        internal short AddLocalhostIfNoMachines;
        internal short EnableUserLevelScan;
        internal int ScanItemsFilter;
        internal int PatchInstallStateFilter;
        internal int TypeOfTargetMachinesToScan;
        internal int ScanResultFormat;
        internal NativeStringArray TargetMachinesByHostName;
        internal NativeStringArray ScanForQNumbers;
        internal NativeStringArray ScanIgnoreQNumbers;

        internal static ST_ScanRunParameters Create(GCHandleHolder handles, ScanRunParameters parameters)
        {
            // A null completion token or null collection is handed to the Native*.Create helpers
            // as null. For the target machines only each item's HostName is sent, so none of their
            // other members reach this struct.
            return new ST_ScanRunParameters
            {
                CompletionToken = NativeBlob.Create(handles, parameters.CompletionToken?.GetValue()),
                SecurityIdentifier = handles.Alloc(parameters.SecurityIdentifier),
                NumberOfThreads = parameters.NumberOfThreads,
                AddLocalhostIfNoMachines = parameters.AddLocalhostIfNoMachines ? (short)1 : (short)0,
                EnableUserLevelScan = parameters.EnableUserLevelScan ? (short)1 : (short)0,
                ScanItemsFilter = (int)parameters.ScanItemsFilter,
                PatchInstallStateFilter = (int)parameters.PatchInstallStateFilter,
                TypeOfTargetMachinesToScan = (int)parameters.TypeOfTargetMachinesToScan,
                ScanResultFormat = (int)parameters.ScanResultFormat,
                TargetMachinesByHostName = NativeStringArray.Create(handles, parameters.TargetMachinesByHostName?.Select(host => host.HostName)),
                ScanForQNumbers = NativeStringArray.Create(handles, parameters.ScanForQNumbers?.Select(q => q.Value)),
                ScanIgnoreQNumbers = NativeStringArray.Create(handles, parameters.ScanIgnoreQNumbers?.Select(q => q.Value)),
            };
        }
    }
}
