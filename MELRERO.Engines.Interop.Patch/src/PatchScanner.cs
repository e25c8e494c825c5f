/*
 * Wraps an IScanner7 scan engine. CreatePatchScanner initializes the engine from
 * ScanInitParameters and returns a PatchScanner that owns it. Scan lays the run parameters out in
 * pinned native memory, calls the engine and turns the native ST_ScanResult tree into managed
 * MachineResult, ProductResult and ReportablePatch objects. Dispose releases the engine. Each Scan
 * draws its own id from a shared counter, so a cancellation token cancels only that scan, and the
 * shared ToString helper turns native strings into managed ones for all the result types.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using MELRERO.Core;
using MELRERO.Engines.Interop.Patch.Properties;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Runs patch scans on the scan engine and turns its native results into a
    /// <see cref="ScanResult"/>.
    /// </summary>
    public sealed class PatchScanner : IDisposable
    {
        private readonly IScanner7 _scanner;
        /// <summary>
        /// Incremented with Interlocked, so concurrent Scan calls on one instance get distinct ids;
        /// the first scan gets 1.
        /// </summary>
        private int _lastScanId;

        private PatchScanner(IScanner7 scanner)
        {
            _scanner = scanner;
        }

        /// <summary>
        /// Creates the scan engine and initializes it with the catalog, licence and trace settings.
        /// </summary>
        /// <exception cref="ScannerException">The engine could not be created or initialized.</exception>
        public static PatchScanner CreatePatchScanner(ScanInitParameters initParameters)
        {
            Argument.NotNull(initParameters, nameof(initParameters));
            // The native scan engine (a COM server) cannot be had here; its stand-in takes its place.
            IScanner7 scanner = new ScanEngineStandIn();

            int hr;
            // The holder pins the marshaled parameters and the strings they point to, and they
            // stay pinned only until Initialize returns and the holder is disposed.
            using (var handles = new GCHandleHolder())
            {
                unsafe
                {
                    var nativeParameters = ST_ScanInitParams2.Create(handles, initParameters);
                    hr = scanner.Initialize((IntPtr)handles.Alloc(nativeParameters));
                }
            }

            // A negative HRESULT means failure. The engine is released here because no
            // PatchScanner will exist to release it in Dispose.
            if (hr < 0)
            {
                Release(scanner);
                throw new ScannerException(Resources.CouldNotInitializeScanner, hr);
            }

            return new PatchScanner(scanner);
        }

        /// <summary>
        /// Scans the machines that <paramref name="runParameters"/> name; cancelling the token
        /// cancels the scan on the engine.
        /// </summary>
        public ScanResult Scan(ScanRunParameters runParameters, CancellationToken cancellationToken)
        {
            Argument.NotNull(runParameters, nameof(runParameters));
            int scanId = Interlocked.Increment(ref _lastScanId);
            using (var handles = new GCHandleHolder())
            using (var marshaler = ScanResultMarshaler.Create())
            {
                int hr;
                // The registration lasts only for the engine's Scan call. If the token is already
                // cancelled, Register runs Cancel(scanId) at once, before the scan starts.
                // Disposing the registration keeps later cancellations from reaching the engine
                // for this id.
                using (cancellationToken.Register(() => Cancel(scanId)))
                {
                    unsafe
                    {
                        var nativeParameters = ST_ScanRunParameters.Create(handles, runParameters);
                        hr = _scanner.Scan((IntPtr)handles.Alloc(nativeParameters), scanId, marshaler.ScanResultLoc, out IntPtr scanResultHandle);
                        // This runs whatever hr is, so the marshaler holds the engine and the
                        // result handle before either exception below can be thrown.
                        marshaler.SetScannerInfo(_scanner, scanResultHandle);
                    }
                }

                // Cancellation is checked before hr, so a cancelled scan ends in
                // OperationCanceledException even when hr is negative. RemoveCancellation first
                // clears the engine's entry for this scan id.
                if (cancellationToken.IsCancellationRequested)
                {
                    _scanner.RemoveCancellation(scanId);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (hr < 0)
                    throw new ScannerException(string.Format(Resources.ScanFailed, Marshal.GetExceptionForHR(hr)?.Message), hr);
                return ToScanResult(marshaler.ToMarshaledScanResult());
            }
        }

        public void Dispose()
        {
            Release(_scanner);
        }

        /// <summary>
        /// An empty completion token becomes a CompletionToken wrapping null, and a version the
        /// engine leaves out (ToVersion yields null) becomes 0.0. Each ST_MachineResult item
        /// becomes a MachineResult, whose constructor builds that machine's products and patches in
        /// turn.
        /// </summary>
        internal static unsafe ScanResult ToScanResult(ST_ScanResult native)
        {
            var token = native.CompletionToken.ToArray();
            return new ScanResult(
                new CompletionToken(token.Length == 0 ? null : token),
                ToString(native.ScanClientSecurityIdentifier),
                DateTime.FromFileTimeUtc(native.ScanStartFileTimeUtc),
                DateTime.FromFileTimeUtc(native.ScanEndFileTimeUtc),
                native.ScannerVersion.ToVersion() ?? new Version(0, 0),
                DateTime.FromFileTimeUtc(native.ContentRevisionFileTimeUtc),
                native.ContentVersion.ToVersion() ?? new Version(0, 0),
                ToString(native.ScanHostDomainName),
                ToString(native.ScanHostMachineName),
                native.MachineResults.As<ST_MachineResult>().ToList(machine => new MachineResult(machine)));
        }

        internal static unsafe string ToString(char* value)
        {
            // A null pointer gives null instead of throwing; otherwise the characters are read up
            // to the first NUL.
            return value == null ? null : new string(value);
        }

        private void Cancel(int scanId)
        {
            if (_scanner.Cancel(scanId) < 0)
                throw new ScannerException(Resources.CouldNotCancelScan);
        }

        /// <summary>
        /// Only a COM object carries a reference count to release; a plain managed IScanner7 is
        /// left to the garbage collector.
        /// </summary>
        private static void Release(IScanner7 scanner)
        {
            if (Marshal.IsComObject(scanner))
                Marshal.ReleaseComObject(scanner);
        }
    }
}
