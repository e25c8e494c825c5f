using Dalrotia.SoftwareUpdater.Core.Interfaces;

namespace Dalrotia.SoftwareUpdater.BusinessLayerExecuter {
    internal sealed partial class Executer {
        /// <summary>
        ///     Adds a new job to the registry; its end removes it again (JobCompleted). A job whose id is already
        ///     registered is refused.
        /// </summary>
        private bool RegisterJob(IJobObject job) {
            if (job == null || !ListOfJobs.TryAdd(job.Id, job)) {
                Logger.Debug("RegisterJob: job refused {0}", job?.Id);
                return false;
            }
            job.Completed += JobCompleted;
            return true;
        }
    }
}
