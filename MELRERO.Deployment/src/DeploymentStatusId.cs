/*
 * Lists the status events a deployment can report, including a CheckingConfiguration value and a
 * None default.
 */
namespace MELRERO.Deployment;

public enum DeploymentStatusId
{
    /// <summary>
    /// An event id that is never set keeps this default value.
    /// </summary>
    None,
    CopyFileStarted,
    CopyFileCompleted,
    CopyFilesFailed,
    CopyFilesStarted,
    CopyFilesSuccess,
    DeploymentFailed,
    DeploymentStarted,
    DeploymentSuccess,
    RunRemoteTaskFailed,
    RunRemoteTaskStart,
    RunRemoteTaskSuccess,
    ScheduleTaskFailed,
    ScheduleTaskStarted,
    ScheduleTaskSuccess,
    SchedulerSetupFailed,
    SchedulerSetupStarted,
    SchedulerSetupSuccess,
    CheckingConfiguration
}
