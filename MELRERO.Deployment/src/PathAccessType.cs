/*
 * Lists path access kinds: local, remote, and RemoveDriveLetterAccess.
 */
namespace MELRERO.Deployment;

public enum PathAccessType
{
    Local,
    Remote,
    RemoveDriveLetterAccess
}
