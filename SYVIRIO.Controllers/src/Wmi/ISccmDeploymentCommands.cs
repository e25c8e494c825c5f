using MELRERO.Wsus.Publisher;
using System.Collections.Generic;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// Deployment package, profile and assignment commands for the console.
    /// </summary>
    public interface ISccmDeploymentCommands
    {
        /// <summary>
        /// Returns whether the assignment was added.
        /// </summary>
        bool AddDeploymentAssignment(DeploymentOptions deploymentOptions);

        /// <summary>
        /// Add a newly created SmsDeploymentPackage to the set of DPs at the specified location.
        /// </summary>
        /// <param name="packageId">Unique identifier of the package</param>
        /// <param name="path">Location of the source files of the Package</param>
        void AddDeploymentPackageToDistributionPoint(string packageId, string path);

        /// <summary>
        /// Creates or updates a deployment profile.
        /// </summary>
        void AddOrUpdateDeploymentProfile(DeploymentProfile profile);

        /// <summary>
        /// Add or update a list of updates to a package.
        /// </summary>
        /// <param name="packageId">Unique identifier of the package</param>
        /// <param name="updates">The updates to add</param>
        /// <param name="wsusServerName">Name of the server hosting the update content; this is not the SCCM server</param>
        /// <returns>The number of deployment packages updated.</returns>
        int AddUpdatesToDeploymentPackage(string packageId, IReadOnlyList<WsusUpdate> updates, string wsusServerName);

        /// <summary>
        /// Create a deployment package
        /// </summary>
        bool CreateDeploymentPackage(string name, string description, string sourcePath, int priority, bool binaryDelta);

        void DeleteDeploymentProfile(DeploymentProfile profile);

        IReadOnlyList<DeploymentAssignment> FindAllDeploymentAssignments();

        IReadOnlyList<DeploymentPackage> FindDeploymentPackages();

        IReadOnlyList<DeploymentProfile> FindDeploymentProfiles();

        IReadOnlyList<DistributionPoint> FindDistributionPoints();

        IReadOnlyList<UpdateDeployment> FindScheduledDeployments();

        /// <summary>
        /// Finds all of the updates not in a specific deployment package
        /// </summary>
        /// <param name="packageId">A package id</param>
        /// <param name="smsUpdates">The sms numbers of all available updates to check</param>
        /// <returns>All of the available sms updates not in a deployment package</returns>
        IReadOnlyList<System.Guid> FindUpdatesNotInDeploymentPackage(string packageId, IReadOnlyList<int> smsUpdates);

        /// <summary>
        /// Ids are uint here but int in FindUpdatesNotInDeploymentPackage, so conversions must keep
        /// values in range.
        /// </summary>
        void RemoveUpdatesFromDeploymentPackages(IReadOnlyList<uint> updateIds);

        /// <summary>
        /// The caller supplies the assignments to search, for example from
        /// FindAllDeploymentAssignments.
        /// </summary>
        void RemoveUpdatesFromDeployments(IReadOnlyList<DeploymentAssignment> allDeploymentAssignments, IReadOnlyList<uint> updateIds);
    }
}
