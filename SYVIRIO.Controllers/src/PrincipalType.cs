/*
 * Kinds of security principal; None is the zero default.
 */
namespace SYVIRIO.Controllers
{
    public enum PrincipalType
    {
        None,
        Unrecognized,
        Group,
        Machine,
        User
    }
}
