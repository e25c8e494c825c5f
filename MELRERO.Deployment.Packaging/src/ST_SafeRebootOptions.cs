/*
 * Converts managed safe reboot options into the native block. The power state and the requestor
 * are copied, and the two strings are handed to the holder. The schedule and the optional forced
 * action are flattened into file times, second counts and two-byte flags. Any field that a missing
 * schedule or a missing forced action would set keeps its default of zero.
 */
using System.Runtime.InteropServices;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// How the machine is rebooted around a deployment; built from <see cref="SafeRebootOptions"/>. Times are in seconds,
    /// a scheduled date as a Windows file time; a missing schedule has neither.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_SafeRebootOptions
    {
        internal PowerState PowerState;
        internal SafeRebootRequestor Requestor;
        internal char* RebootInitiatedBy;
        internal char* DialogTitleText;
        internal long ScheduleFileTime;
        internal long ScheduleIntervalSeconds;
        internal short ForceAction;
        internal long ForceFileTime;
        internal long ForceIntervalSeconds;
        internal long InitialCountdownSeconds;
        internal long ExtendTimeoutIntervalSeconds;
        internal long WarningDialogSeconds;
        internal short AllowUserToDoOperationNow;
        internal short AllowUserToCancelOperation;
        internal short AllowUserToExtendTimeout;

        internal static ST_SafeRebootOptions Create(GCHandleHolder handles, SafeRebootOptions options)
        {
            var native = new ST_SafeRebootOptions
            {
                PowerState = options.PowerState,
                Requestor = options.Requestor,
                RebootInitiatedBy = handles.Alloc(options.RebootInitiatedBy),
                DialogTitleText = handles.Alloc(options.DialogTitleText)
            };
            // For example, a schedule with an interval of 90 minutes gives a ScheduleFileTime of 0
            // and a ScheduleIntervalSeconds of 5400.
            ToNative(options.ScheduleAction, out native.ScheduleFileTime, out native.ScheduleIntervalSeconds);

            var force = options.ForceAction;
            // Without a forced action, ForceAction and every force field stay 0, as the
            // initializer left them.
            if (force != null)
            {
                native.ForceAction = 1;
                ToNative(force.ScheduleForce, out native.ForceFileTime, out native.ForceIntervalSeconds);
                // The cast truncates TotalSeconds, so a countdown of 2.9 seconds becomes 2.
                native.InitialCountdownSeconds = (long)force.InitialCountdown.TotalSeconds;
                native.WarningDialogSeconds = (long)force.WarningDialogTime.TotalSeconds;
                native.AllowUserToDoOperationNow = force.AllowUserToDoOperationNow ? (short)1 : (short)0;
                native.AllowUserToCancelOperation = force.AllowUserToCancelOperation ? (short)1 : (short)0;
                native.AllowUserToExtendTimeout = force.AllowUserToExtendTimeout ? (short)1 : (short)0;
                // The extend interval is written only when extending is allowed, so otherwise it
                // stays 0 even if a managed value is set.
                if (force.AllowUserToExtendTimeout)
                    native.ExtendTimeoutIntervalSeconds = (long)force.ExtendTimeoutInterval.TotalSeconds;
            }

            return native;
        }

        private static void ToNative(ScheduleActionOptions schedule, out long fileTime, out long intervalSeconds)
        {
            // A null schedule gives 0 for both outputs. A date sets only the file time, which
            // ToFileTime converts to UTC, and an interval sets only the seconds.
            fileTime = schedule != null && schedule.IsDateTime ? schedule.DateTime.ToFileTime() : 0;
            intervalSeconds = schedule != null && !schedule.IsDateTime ? (long)schedule.Interval.TotalSeconds : 0;
        }
    }
}
