/*
 * Lists distribution server error retry choices: none, at reboot, or periodic.
 */
namespace MELRERO.Deployment.Packaging;

public enum DistributionServerErrorRetry
{
    None,
    AtReboot,
    Periodic
}
