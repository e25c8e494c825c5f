/*
 * Event codes that DistributionDisplay casts from Int32 to pick localized push-machine messages.
 */
namespace MELRERO.Deployment.Distribution 
{
    public enum DistributionEventCode
    {
        TargetPushMachineStarting,
        TargetPushMachineCopyingFiles,
        TargetPushMachineScheduling,
        TargetPushMachineSuccess,
        TargetPushMachineFail,
    }
}
