using System.Threading;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
    /// <summary>
    ///     A machine-wide busy flag (a named semaphore of one slot): set while an update runs, so
    ///     the service, the UI and the self-update do not run installs at the same time.
    /// </summary>
    public static class GlobalSemaphoreHelper
    {
        private const string SemaphoreName = @"Global\Dalrotia.SoftwareUpdater.Busy";

        private static Semaphore Open()
        {
            return new Semaphore(1, 1, SemaphoreName);
        }

        /// <summary>
        ///     Takes the flag; returns the semaphore to hand to ClearBusyFlag, or null when it is taken already.
        /// </summary>
        public static Semaphore SetBusyFlag()
        {
            var semaphore = Open();
            if (semaphore.WaitOne(0))
            {
                return semaphore;
            }
            semaphore.Dispose();
            return null;
        }

        public static void ClearBusyFlag(Semaphore busyFlag)
        {
            if (busyFlag == null)
            {
                return;
            }
            busyFlag.Release();
            busyFlag.Dispose();
        }

        public static bool IsBusy()
        {
            using (var semaphore = Open())
            {
                if (!semaphore.WaitOne(0))
                {
                    return true;
                }
                semaphore.Release();
                return false;
            }
        }
    }
}
