/*
 * Names the accounts a scheduled job can run under, passed as ScheduleJob's runAs.
 */
namespace MELRERO.Deployment.Scheduling
{
    public enum STScheduleRunAccount
    {
        LocalSystem,
        LocalService,
        NetworkService,
        SpecifiedUser,
        ConsoleUser
    }
}
