/*
 * Declares a read-write contract for a job: an Id string, a ByService flag and a CallbackType.
 */
using System;

namespace Dalrotia.SoftwareUpdater.BusinessLayer
{
    public interface IJobInfo
    {
        bool ByService { get; set; }
        string Id { get; set; }
        Type CallbackType { get; set; }
    }
}
