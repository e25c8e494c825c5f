using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace SYVIRIO.AutoPublish
{
    internal static class GlobalMutex
    {
        // Return true if the mutex was acquired, false otherwise. Also will return true in the case that there was an
        // abandoned mutex; still returns true because the app continues running even in this case (we aren't waiting)
        public static bool Acquire(string mutexName, out Mutex mutex)
        {
            var allowEveryoneRule = new MutexAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                MutexRights.FullControl,
                AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(allowEveryoneRule);

            bool createdNew;
            mutex = new Mutex(false, mutexName, out createdNew, securitySettings);
            try
            {
                // A zero timeout means a second instance returns false at once instead of waiting.
                if (mutex.WaitOne(0, true))
                {
                    // acquired mutex, everything is fine - caller is responsible for releasing
                    createdNew = true;
                }
                else
                {
                    return false;
                }
            }
            catch (AbandonedMutexException)
            {
                // keep going anyway. Another instance of this app has run amok and quit without releasing the mutex
                createdNew = true;
            }

            return createdNew;
        }
    }
}
