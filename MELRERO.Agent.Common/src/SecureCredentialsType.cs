/*
 * Names credential kinds; the values skip 1, giving 0, 2 and 3.
 */
namespace MELRERO.Agent.Common
{
    public enum SecureCredentialsType
    {
        None = 0,
        DistributionServerClient = 2,
        AgentProxy = 3,
    }
}
