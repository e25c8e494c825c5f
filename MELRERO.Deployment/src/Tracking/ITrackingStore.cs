using System.Collections.Generic;
using System.Threading.Tasks;

namespace MELRERO.Deployment.Tracking
{
	/// <summary>
	/// Two overloads that differ only in element type; an argument typed as a plain IEnumerable or
	/// object will not bind to either.
	/// </summary>
	public interface ITrackingStore
	{
        /// <summary>
        /// Updates a tracking store asynchronously if one such as a database is available
        /// </summary>
        Task UpdateDeploymentStatusAsync(IEnumerable<PatchDeploymentStatus> patchStatuses, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Updates a tracking store asynchronously if one such as a database is available for second or later patches on the same machine
        /// because not all the information in the MachineDeploymentStatus is known for second and later patches
        /// </summary>
        Task UpdateDeploymentStatusAsync(IEnumerable<MachineDeploymentStatus> machineStatuses, System.Threading.CancellationToken cancellationToken);
    }
}
