/*
 * Plain record of a job: its id, name and description, a numeric job type and state, the error
 * message and exception type kept as strings, and begin and end times that stay null until set.
 */
using System;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class ClientJobObject
    {
        public string Id { get; set; }
        public string SerializedResultType { get; set; }
        public string ErrorExceptionMessage { get; set; }
        public string ErrorExceptionType { get; set; }
        public string Name { get; set; }
        public bool FromService { get; set; }
        public int JobType { get; set; }
        public string Description { get; set; }
        public int StateValue { get; set; }
        public DateTime? Begin { get; set; }
        public DateTime? End { get; set; }
    }
}
