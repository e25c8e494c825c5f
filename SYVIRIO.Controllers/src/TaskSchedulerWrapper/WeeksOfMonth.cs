/*
 * One bit per week lets values combine: First | Third is 0x05, and Last is 0x10.
 */
using System;

namespace SYVIRIO.Controllers.TaskSchedulerWrapper
{
    [Flags]
    public enum WeeksOfMonth
    {
        None = 0,
        First = 0x01,
        Second = 0x02,
        Third = 0x04,
        Fourth = 0x08,
        Last = 0x10,       
       
    }
}
