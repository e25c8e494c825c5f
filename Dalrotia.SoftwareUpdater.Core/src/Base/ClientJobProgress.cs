/*
 * Progress snapshot for one job, keyed by its id: current and total counts, a percentage, a
 * numeric state and any exception.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class ClientJobProgress
    {
        public string Id { get; set; }
        public bool FromService { get; set; }
        public int StateValue { get; set; }
        public long TotalCount { get; set; }
        public long CurrentCount { get; set; }
        public int ProgressPercentage { get; set; }
        public Exception ErrorException { get; set; }
    }
}
