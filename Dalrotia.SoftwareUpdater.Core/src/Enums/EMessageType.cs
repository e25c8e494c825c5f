/*
 * Kinds of message, from information and warnings to critical, self-update and diary notices.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Enums
{

    public enum EMessageType
    {
        Information,
        InformationTimeout,
        Success,
        Warning,
        Error,
        Critical,
        CriticalConfiguration,
        SelfUpdate,
        NewDiaryEntryCreated
    }
}
