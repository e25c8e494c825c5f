/*
 * Defines 32-bit trace levels where each level from Error to Verbose also carries all lower bits,
 * so Warning is 0x7.
 */
using System;

namespace Dalrotia.SoftwareUpdater.QuameniaAdapter.Utils
{
    public enum QuameniaTraceLevelEnum : UInt32
    {
        Off = 0x00000000,
        Critical = 0x00000001,
        Error = 0x00000002 | Critical,
        Warning = 0x00000004 | Error,
        Information = 0x00000008 | Warning,
        Verbose = 0x00000010 | Information,
        ActivityTracing = 0x0000FF00,
        All = 0xFFFFFFFF
    }
}
