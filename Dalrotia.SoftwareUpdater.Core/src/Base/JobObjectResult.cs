/*
 * Adds a typed result to a job object and keeps a serialized copy of it in step.
 */
using System.Runtime.Serialization;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    public class JobObjectResult<TE> : JobObject, IJobObjectResult<TE>
    {
        private TE result;
        public JobObjectResult(string id, int timeout = -1) : base(id, timeout)
        {
            ResultType = typeof(TE);
            // Stores the type as text; for example, typeof(List<string>) gives
            // System.Collections.Generic.List`1[System.String].
            SerializedResultType = ResultType.ToString();
        }

        [IgnoreDataMember]
        public TE Result
        {
            get
            {
                return result;
            }
            set
            {
                // The serialized copy is refreshed only on assignment. Changing the object held in
                // Result afterwards does not update SerializedResult until Result is set again.
                result = value;
                SerializedResult = Helper.SerializeObject<TE>(result);
            }
        }
    }
}
