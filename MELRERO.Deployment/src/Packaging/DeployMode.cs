/*
 * Lists deploy modes. Unspecified aliases None, and ABI_DeployMode_Silent aliases Install.
 */
namespace MELRERO.Deployment.Packaging;

public enum DeployMode
{
    None,
    Install,
    Uninstall,
    Unspecified = None,
    ABI_DeployMode_Silent = Install
}
