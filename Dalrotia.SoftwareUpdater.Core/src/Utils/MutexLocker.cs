/*
 * Tries once, without waiting, to take a named mutex shared across processes, and holds it until
 * Dispose. HasHandle tells the caller whether it was acquired, so a second holder of the same id
 * gets false.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    public class MutexLocker : IDisposable
    {
        private Mutex mutex;
        public bool HasHandle { get; }

        public MutexLocker(string id)
        {
            var mutexsecurity = new MutexSecurity();
            // Everyone gets Modify and Synchronize, so processes under other accounts can open and
            // wait on the mutex. This security applies only when this call creates the mutex.
            var mutexaccessrule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.Modify | MutexRights.Synchronize, AccessControlType.Allow);
            mutexsecurity.AddAccessRule(mutexaccessrule);

            try
            {
                bool createdNew;
                mutex = new Mutex(false, id, out createdNew, mutexsecurity);
                HasHandle = mutex.WaitOne(0, false);
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex passes ownership to this thread, so it counts as acquired.
                HasHandle = true;
            }
        }

        /// <summary>
        /// Releases the mutex only if it is held, then nulls the field so a second Dispose does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (mutex != null)
            {
                if (HasHandle)
                    mutex.ReleaseMutex();
                mutex.Dispose();
            }

            mutex = null;
        }
    }
}
