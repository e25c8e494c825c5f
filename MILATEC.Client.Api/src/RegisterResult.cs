/*
 * Registration outcome codes; Success is zero, so a default value reads as success.
 */
namespace MILATEC.Client.Api
{
    public enum RegisterResult
    {
        Success = 0,
        InternalError = 1,
        CredentialsNotFound = 2
    }
}
