/*
 * Bit flags selecting which scheduling choices a scheduler picker offers; values combine with
 * bitwise OR, and All sets all five.
 */
using System;

namespace SYVIRIO.UserControls
{
    [Flags]
    public enum SchedulerPickerOptions
    {
        None = 0,
        RunNow = 1,
        RunOnce = 2,
        RunAtNextReboot = 4,
        RunHourly = 8,
        RunRecurring = 16,
        All = RunNow | RunOnce | RunAtNextReboot | RunHourly | RunRecurring
    }
}
