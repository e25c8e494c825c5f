/*
 * Match_Any and Match_All are aliases equal to Any (1) and All (2).
 */
namespace SYVIRIO.Controllers.SmartFilter
{
    public enum MatchStyle
    {
        None,
        Any,
        All,
        BuiltIn,
        Match_Any = Any,
        Match_All = All
    }
}
