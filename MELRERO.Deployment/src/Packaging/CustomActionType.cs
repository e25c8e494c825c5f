/*
 * Lists custom action timings. The ABI_ members are aliases of Before and After.
 */
namespace MELRERO.Deployment.Packaging;

public enum CustomActionType
{
    Invalid = -1,
    Push = 0,
    First = 1,
    Before = 2,
    After = 3,
    Last = 4,
    Reboot = 5,
    ABI_custActionBefore = Before,
    ABI_custActionAfter = After
}
