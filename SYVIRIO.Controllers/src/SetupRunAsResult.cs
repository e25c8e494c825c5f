/*
 * Results of run-as setup; values jump from 1 to 3, so 2 has no name.
 */
namespace SYVIRIO.Controllers
{
    public enum SetupRunAsResult
    {
        Success,
        AccountNotFound,
        SchedulingFailure = 3,
        ServiceJobNotRunning,
        Error,
        AccountHasNoUserProfile
    }
}
