/*
 * Choices numbered from 1 (All) to 4 (NoGood), so zero has no name.
 */
namespace SYVIRIO.Controllers
{
    internal enum UiChoice
    {
        All = 1,
        NoUI,
        NoBad,
        NoGood
    }
}
