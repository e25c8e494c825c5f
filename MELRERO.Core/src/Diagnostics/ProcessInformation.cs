using System;
using System.Runtime.ConstrainedExecution;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Contains information about the new process.
    /// </summary>
    public sealed class ProcessInformation : CriticalFinalizerObject, IDisposable {
        /// <summary>
        /// The process information.
        /// </summary>
        private NativeMethods.PROCESS_INFORMATION _pi;
        /// <summary>
        /// Once true, this stays true and no further native wait is made, since an exited process
        /// cannot restart.
        /// </summary>
        private bool _exited;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessInformation"/> class.
        /// </summary>
        /// <param name="processInformation">
        /// The process information.
        /// </param>
        internal ProcessInformation(NativeMethods.PROCESS_INFORMATION processInformation) {
            _pi = processInformation;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="ProcessInformation"/> is reclaimed by garbage collection.
        /// </summary>
        ~ProcessInformation() {
            // The finalizer closes the handles if Dispose was never called.
            CloseHandles();
        }

        /// <summary>
        /// Gets the system-wide unique identifier of this process.
        /// </summary>
        public int ProcessId {
            // The native identifier is a DWORD and is cast to int for the public API.
            get { return (int)_pi.dwProcessId; }
        }

        /// <summary>
        /// Gets the native handle of the associated process.
        /// </summary>
        internal IntPtr ProcessHandle {
            get { return _pi.hProcess; }
        }

        /// <summary>
        /// Retrieves the termination status of the specified process.
        /// </summary>
        /// <returns>
        /// The termination status of the process.
        /// </returns>
        public int GetExitCode() {
            uint p;
            // While the process is still running, this call succeeds and returns a still-active
            // status, so the result is meaningful only after exit.
            if (NativeMethods.GetExitCodeProcess(_pi.hProcess, out p) == false) {
                throw new System.ComponentModel.Win32Exception();
            }
            return (int)p;
        }

        /// <summary>
        /// Gets a value indicating whether the associated process has been terminated.        
        /// </summary>
        /// <returns>
        /// <c>true</c> if the operating system process referenced by the <see cref="ProcessInformation"/> has terminated; otherwise, <c>false</c>.
        /// </returns>
        public bool HasExited() {
            if (!_exited) {
                // A zero timeout makes this a poll. 0 means signalled (exited) and 0xFFFFFFFF
                // means the wait failed.
                uint ret = NativeMethods.WaitForSingleObject(_pi.hProcess, 0);
                if (ret == 0xFFFFFFFF) {
                    throw new System.ComponentModel.Win32Exception();
                }
                _exited = (ret == 0);
            }
            return _exited;
        }

        /// <summary>
        /// Disposes resources allocated during the process.
        /// </summary>
        public void Dispose() {
            CloseHandles();
            // The handles are already closed, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the native process and thread handles.
        /// </summary>
        private void CloseHandles() {
            // Each handle is zeroed after closing, so a second call from Dispose or the finalizer
            // skips it.
            if (_pi.hThread != IntPtr.Zero) {
                NativeMethods.CloseHandle(_pi.hThread);
                _pi.hThread = IntPtr.Zero;
            }
            if (_pi.hProcess != IntPtr.Zero) {
                NativeMethods.CloseHandle(_pi.hProcess);
                _pi.hProcess = IntPtr.Zero;
            }
        }
    }
}
