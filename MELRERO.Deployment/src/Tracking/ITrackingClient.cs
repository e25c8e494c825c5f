using System.Collections.Generic;
using System.Threading.Tasks;

namespace MELRERO.Deployment.Tracking
{
	/// <summary>
	/// Same overload pair as ITrackingStore, so one type can implement both interfaces with
	/// matching signatures.
	/// </summary>
	public interface ITrackingClient
	{
        /// <summary>
        /// Updates a tracking store, if available, asynchronously
        /// </summary>
        Task UpdateDeploymentStatusAsync(IEnumerable<PatchDeploymentStatus> patchStatuses, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Updates a tracking store, if available, asynchronously
        /// </summary>
        Task UpdateDeploymentStatusAsync(IEnumerable<MachineDeploymentStatus> machineStatuses, System.Threading.CancellationToken cancellationToken);
    }
}
