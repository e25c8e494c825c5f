/*
 * Flag tests for SchedulerChangeActions and UpdateActions: Contains is true when every bit of
 * checkedItem is set, so A|B contains A but A doesn't contain A|B, and a zero checkedItem always
 * matches.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
    internal static class SchedulerChangeActionsHelper {
        internal static bool Contains(this SchedulerChangeActions action, SchedulerChangeActions checkedItem) {
            return (action & checkedItem) == checkedItem;
        }
    }
    internal static class SchedulerUpdateActionsHelper {
        internal static bool Contains(this UpdateActions action, UpdateActions checkedItem) {
            return (action & checkedItem) == checkedItem;
        }
    }
}
