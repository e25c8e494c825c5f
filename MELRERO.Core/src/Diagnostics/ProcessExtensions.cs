using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;

namespace MELRERO.Core.Diagnostics {
    /// <summary>
    /// Contains extension methods for the <see cref="Process"/> class.
    /// </summary>
    public static class ProcessExtensions {
        /// <summary>
        /// Indicates that the environment block uses Unicode characters.
        /// </summary>
        private const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;

        /// <summary>
        /// Creates a new process as a specified user in a specified window station and desktop as an asynchronous operation.
        /// </summary>
        /// <param name="identity">
        /// A <see cref="WindowsIdentity"/> object that specifies the user
        /// that the process should be started as.
        /// </param>
        /// <param name="startInfo">
        /// Contains information about the process resource that is going to be started.
        /// </param>
        /// <returns>
        /// Returns a <see cref="ProcessInformation"/> object which represents the new process.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para>
        /// <paramref name="identity"/> is <see langword="null"/>.
        /// </para>
        /// <para>-or-</para>
        /// <para>
        /// <paramref name="startInfo"/> is <see langword="null"/>.
        /// </para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para>
        /// <see cref="ProcessStartInfo.UseShellExecute"/> of the <paramref name="startInfo"/> has a value of true.
        /// </para>
        /// <para>-or-</para>
        /// <para>
        /// The file specified in the <paramref name="startInfo"/> is not an application.
        /// </para>
        /// <para>-or-</para>
        /// <para>
        /// The sum of the length of the arguments and the length of the full path to the process exceeds 2080.
        /// </para>
        /// </exception>
        /// <exception cref="ObjectDisposedException">
        /// The process object has already been disposed.
        /// </exception>
        /// <exception cref="Win32Exception">
        /// An error occurred in the call to the Windows CreateProcessAsUser function.
        /// Use the ErrorCode property to determine the specific error code.
        /// </exception>
        /// <exception cref="IOException">
        /// <para>An I/O error occurred.</para>
        /// </exception>
        public static ProcessInformation CreateProcessAsUser(WindowsIdentity identity, ProcessStartInfo startInfo) {
            // Only startInfo is checked. A null identity is not rejected here; it passes a zero
            // token to CreateProcessAsUser.
            Argument.NotNull(startInfo, "startInfo");

            // The application name argument is null, so Windows takes the executable from the
            // first token of this command line.
            var commandLine = BuildCommandLine(startInfo);
            // cb must hold the structure size so the native call knows which STARTUPINFO layout it
            // receives.
            var si = new NativeMethods.STARTUPINFO() {
                cb = Marshal.SizeOf<NativeMethods.STARTUPINFO>()
            };
            NativeMethods.PROCESS_INFORMATION pi;
            // Handles are not inherited and the environment pointer is zero.
            // CREATE_UNICODE_ENVIRONMENT declares the block as UTF-16. An empty working directory
            // is passed as null, which makes the child use the caller's current directory.
            if (NativeMethods.CreateProcessAsUser(
                identity != null ? identity.Token : IntPtr.Zero,
                null,
                commandLine, 
                IntPtr.Zero,
                IntPtr.Zero,
                false,
                CREATE_UNICODE_ENVIRONMENT, 
                IntPtr.Zero,
                string.IsNullOrEmpty(startInfo.WorkingDirectory) ? null : startInfo.WorkingDirectory,
                ref si, out pi) == false) { throw new Win32Exception(); }

            // The returned object owns the process and thread handles and closes them on Dispose
            // or finalization.
            return new ProcessInformation(pi);
        }

        /// <summary>
        /// Waits for the associated process to exit.
        /// </summary>
        /// <param name="process">
        /// The <see cref="Process"/> object to wait on.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token such that when cancellation requested, the resulting task will immediately
        /// transition to Canceled and the associated process watch will be stopped.
        /// </param>
        /// <returns>
        /// A task that represents the process exiting.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="process"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="process"/> refers to a mock object.
        /// </exception>
        public static Task WaitForExitAsync(this Process process, CancellationToken cancellationToken) {
            Argument.NotNull(process, "process");
            // The handle belongs to the Process object and must stay open until the returned task
            // completes. The wait wraps it without taking ownership.
            return WaitForExitAsync(process.Handle, cancellationToken);
        }

        /// <summary>
        /// Waits for the associated process to exit.
        /// </summary>
        /// <param name="process">
        /// The <see cref="Process"/> object to wait on.
        /// </param>
        /// <returns>
        /// A task that represents the process exiting.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="process"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="process"/> refers to a mock object.
        /// </exception>
        public static Task WaitForExitAsync(this Process process) {
            Argument.NotNull(process, "process");
            return WaitForExitAsync(process.Handle);
        }

        /// <summary>
        /// Waits for the associated process to exit.
        /// </summary>
        /// <param name="process">
        /// The <see cref="ProcessInformation"/> object to wait on.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token such that when cancellation requested, the resulting task will immediately
        /// transition to Canceled and the associated process watch will be stopped.
        /// </param>
        /// <returns>
        /// A task that represents the process exiting.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="process"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="process"/> refers to a mock object.
        /// </exception>
        public static Task WaitForExitAsync(this ProcessInformation process, CancellationToken cancellationToken) {
            Argument.NotNull(process, "process");
            // The handle belongs to the ProcessInformation, so it must not be disposed before the
            // returned task completes.
            return WaitForExitAsync(process.ProcessHandle, cancellationToken);
        }

        /// <summary>
        /// Waits for the associated process to exit.
        /// </summary>
        /// <param name="process">
        /// The <see cref="ProcessInformation"/> object to wait on.
        /// </param>
        /// <returns>
        /// A task that represents the process exiting.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="process"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="process"/> refers to a mock object.
        /// </exception>
        public static Task WaitForExitAsync(this ProcessInformation process) {
            Argument.NotNull(process, "process");
            return WaitForExitAsync(process.ProcessHandle);
        }

        /// <summary>
        /// Waits for the associated process to exit.
        /// </summary>
        /// <param name="process">
        /// The pointer to the associated process.
        /// </param>
        /// <param name="cancellationToken">
        /// A cancellation token such that when cancellation requested, the resulting task will immediately
        /// transition to Canceled and the associated process watch will be stopped.
        /// </param>
        /// <returns>
        /// A task that represents the process exiting.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="process"/> is zero.
        /// </exception>
        public static Task WaitForExitAsync(IntPtr process, CancellationToken cancellationToken) {
            // A zero handle cannot be waited on, so it is rejected before any registration is
            // made.
            if (process == IntPtr.Zero) {
                throw new ArgumentException(Properties.Resources.ArgumentMustNotBeEmpty, "process");
            }

            // The thread pool wait reports through a callback, and this source turns that callback
            // into a task.
            var tcs = new TaskCompletionSource<object>();
            var state = new WaitState(process, tcs, cancellationToken);
            // RegisterWaitForSingleObject can fire before SetRegistration stores its result.
            // Unregister waits for the registration to be stored to cover that case.
            state.SetRegistration(
                ThreadPool.RegisterWaitForSingleObject(
                    state.ProcessHandle,
                    delegate {
                        // This runs once on a pool thread when the process handle is signalled,
                        // because executeOnlyOnce is true.
                        try {
                            // Disposing the state also drops the cancellation registration, so a
                            // later cancel cannot reach a finished task.
                            using (state) {
                                state.Unregister();
                            }
                        }
                        catch (OperationCanceledException) {
                            tcs.TrySetCanceled();
                            return;
                        }
                        catch (Exception exc) {
                            tcs.TrySetException(exc);
                            return;
                        }
                        // TrySetResult is used because the cancellation callback may already have
                        // completed the task.
                        tcs.TrySetResult(null);
                    },
                    null,
                    Timeout.InfiniteTimeSpan,
                    true));
            // With an infinite timeout, only process exit or cancellation ends the wait.
            return tcs.Task;
        }

        /// <summary>
        /// Waits for the associated process to exit.
        /// </summary>
        /// <param name="process">
        /// The pointer to the associated process.
        /// </param>
        /// <returns>
        /// A task that represents the process exiting.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="process"/> is zero.
        /// </exception>
        public static Task WaitForExitAsync(IntPtr process) {
            return WaitForExitAsync(process, CancellationToken.None);
        }

        /// <summary>
        /// Builds the command line for the process to start.
        /// </summary>
        /// <param name="startInfo">
        /// Contains information about the process resource that is going to be started.
        /// </param>
        /// <returns>
        /// The command line for the process to start.
        /// </returns>
        private static string BuildCommandLine(ProcessStartInfo startInfo) {
            var commandLine = new StringBuilder();
            // A FileName that is already quoted is used as it stands. Any other name is wrapped in
            // quotes so a path with spaces stays one token, e.g. C:\Program Files\a.exe becomes
            // "C:\Program Files\a.exe".
            if (startInfo.FileName.StartsWith("\"", StringComparison.Ordinal) && startInfo.FileName.EndsWith("\"", StringComparison.Ordinal)) {
                commandLine.Append(startInfo.FileName);
            }
            else {
                commandLine.AppendFormat(CultureInfo.InvariantCulture, "\"{0}\"", startInfo.FileName);   
            }
            if (!string.IsNullOrEmpty(startInfo.Arguments)) {
                // Arguments are appended verbatim after one space, so any quoting inside them is
                // up to the caller.
                commandLine.AppendFormat(CultureInfo.InvariantCulture, " {0}", startInfo.Arguments);
            }
            return commandLine.ToString();
        }

        /// <summary>
        /// This wrapper lets the thread pool wait on a raw process handle. ownsHandle is false, so
        /// disposing it never closes the handle.
        /// </summary>
        private sealed class ProcessHandle : WaitHandle {
            internal ProcessHandle(IntPtr processHandle) {
                this.SafeWaitHandle = new SafeWaitHandle(processHandle, false);
            }
        }

        /// <summary>
        /// Shared state for one wait. One lock serialises the exit callback, the cancellation
        /// callback and Dispose.
        /// </summary>
        private sealed class WaitState : IDisposable {
            private readonly object _lock = new object();
            private readonly ProcessHandle _processHandle;
            private readonly ManualResetEventSlim _registrationSet;
            private readonly TaskCompletionSource<object> _tcs;
            private CancellationToken _ct;
            private CancellationTokenRegistration _ctr;
            private bool _disposed;
            private RegisteredWaitHandle _registration;

            /// <summary>
            /// Initializes a new instance of the <see cref="WaitState"/> class.
            /// </summary>
            /// <param name="processHandle">Process handle to be wrapped.</param>
            internal WaitState(IntPtr processHandle, TaskCompletionSource<object> tcs, CancellationToken cancellationToken) {
                _tcs = tcs;
                _ct = cancellationToken;
                _processHandle = new ProcessHandle(processHandle);
                _registrationSet = new ManualResetEventSlim();
            }

            /// <summary>
            /// Gets the native process handle encapsulated in a <see cref="WaitHandle"/> object.
            /// </summary>
            internal ProcessHandle ProcessHandle {
                get { return _processHandle; }
            }

            #region IDisposable Members

            /// <summary>
            /// Dispose is idempotent. Later Unregister calls see _disposed and return without
            /// touching the registration.
            /// </summary>
            public void Dispose() {
                CancellationTokenRegistration ctr;
                lock (_lock) {
                    if (_disposed) {
                        return;
                    }
                    ctr = _ctr;
                    _processHandle.Dispose();
                    _registrationSet.Dispose();
                    _disposed = true;
                }
                ctr.Dispose();
            }

            #endregion

            /// <summary>
            /// The event is set before the token is registered. If the token is already cancelled,
            /// Register runs the delegate at once on this thread. Monitor locks are reentrant, so
            /// that nested lock succeeds and Unregister does not block.
            /// </summary>
            internal void SetRegistration(RegisteredWaitHandle handle) {
                lock (_lock) {
                    _registration = handle;
                    _registrationSet.Set();
                    Monitor.PulseAll(_lock);
                    _ctr = _ct.Register(delegate {
                        lock (_lock) {
                            Unregister();
                            Dispose();
                        }
                        _tcs.TrySetCanceled();
                    });
                }
            }

            /// <summary>
            /// Stop watching the related process object.
            /// </summary>
            internal void Unregister() {
                lock (_lock) {
                    if (_disposed) {
                        return;
                    }
                    // Blocks until SetRegistration has stored the handle, in case the process
                    // exits before registration returns.
                    while (_registration == null) {
                        Monitor.Wait(_lock);
                    }
                    // Passing null means no wait for callbacks that are already running.
                    _registration.Unregister(null);
                }
            }
        }
    }
}
