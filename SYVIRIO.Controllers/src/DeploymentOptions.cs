using System;
using System.Globalization;
using System.Collections.Generic;

using MELRERO.Core;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Represents the options to deploy updates. 
    /// </summary>
    public sealed class DeploymentOptions
    {
        /// <summary>
        /// Immutable apart from the profile, which is mutable; the profile-backed properties below
        /// are read fresh from it on every access.
        /// </summary>
        private readonly DateTime _available;
        private readonly DateTime _deadline;
        private readonly bool _delayEnforcement;
        private readonly string _deploymentPackageId;
        private readonly string _description;
        private readonly string _name;
        private readonly DeploymentProfile _profile;
        private readonly bool _reevaluateOnReboot;
        private readonly int _softwareUpdateGroupId;
        private readonly IReadOnlyList<int> _updateIds;

        /// <summary>
        /// Instantiates and initializes a new <see cref="DeploymentOptions"/> instance.
        /// </summary>
        /// <param name="name">The name of the new update or package deployment.</param>
        /// <param name="description">The description of the new update or package deployment.</param>
        /// <param name="deploymentPackageId">
        /// The id of the deployment package to deploy its content. 
        /// For software updates, the id of the update package should be provided. 
        /// For application content, the package id should be provided.
        /// </param>
        /// <param name="profile">The profile used to deploy.</param>
        /// <param name="softwareUpdateGroupId">The id of the software update group to deploy, if any. Should be -1 if not applicable.</param>
        /// <param name="updateIds">The list of update ids. Should be empty for packages.</param>
        /// <param name="available">The date/time the deployment is available.</param>
        /// <param name="deadline">The date/time the deployment expires.</param>
        /// <param name="delayEnforcement">The delay enforcement flag.</param>
        /// <param name="reevaluateOnReboot">The reevaluate on reboot flag.</param>
        public DeploymentOptions(string name, string description, string deploymentPackageId,
            DeploymentProfile profile, int softwareUpdateGroupId, IReadOnlyList<int> updateIds,
            DateTime available, DateTime deadline, bool delayEnforcement,
            bool reevaluateOnReboot)
        {
            // Only reference arguments are checked; the dates and group id are not validated.
            Argument.NotNull(name, nameof(name));
            Argument.NotNull(description, nameof(description));
            Argument.NotNull(deploymentPackageId, nameof(deploymentPackageId));
            Argument.NotNull(profile, nameof(profile));
            Argument.NotNull(updateIds, nameof(updateIds));

            _name = name;
            _description = description;
            _deploymentPackageId = deploymentPackageId;
            _profile = profile;
            _softwareUpdateGroupId = softwareUpdateGroupId;
            _updateIds = updateIds;
            _available = available;
            _deadline = deadline;
            _delayEnforcement = delayEnforcement;
            _reevaluateOnReboot = reevaluateOnReboot;
        }

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.AdvanceVerbosityLevel"/> option.
        /// </summary>
        /// <value>The advanced setting verbosity level.</value>
        public int AdvanceVerbosityLevel => int.Parse(_profile.GetProperty(DeploymentProfile.AdvanceVerbosityLevel),
            NumberStyles.Integer, CultureInfo.InvariantCulture);

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.AlertOnFailure"/> option.
        /// </summary>
        /// <value>The option to raise alerts on failure.</value>
        public bool AlertOnFailure => bool.Parse(_profile.GetProperty(DeploymentProfile.AlertOnFailure));

        /// <summary>
        /// Gets the available date/time.
        /// </summary>
        /// <value>The available date/time.</value>
        public DateTime Available => _available;

        /// <summary>
        /// Gets the deadline date/time.
        /// </summary>
        /// <value>The deadline date/time.</value>
        public DateTime Deadline => _deadline;

        /// <summary>
        /// Gets the flag indicating if this <see cref="DeploymentOptions"/> instance includes the 
        /// delay enforcement feature.
        /// </summary>
        /// <value>The delay enforcement flag.</value>
        public bool DelayEnforcement => _delayEnforcement;

        /// <summary>
        /// Gets the id of the update package to deploy.
        /// </summary>
        /// <value>The id of the update package to deploy.</value>
        public string DeploymentPackageId => _deploymentPackageId;

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.DeploymentType"/> option.
        /// </summary>
        /// <value>The profile purpose.</value>
        public int DeploymentType => int.Parse(_profile.GetProperty(DeploymentProfile.DeploymentType),
            NumberStyles.Integer, CultureInfo.InvariantCulture);

        /// <summary>
        /// Gets the description to be used to create this deployment.
        /// </summary>
        /// <value>The new deployment description.</value>
        public string Description => _description;

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.DisableAlert"/> option.
        /// </summary>
        /// <value>The option to disable alerts.</value>
        public bool DisableAlert => bool.Parse(_profile.GetProperty(DeploymentProfile.DisableAlert));

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.InstallOutsideOfServiceWindows"/> option.
        /// </summary>
        /// <value>The option to allow updates outside of maintenance windows.</value>
        public bool InstallOutsideOfServiceWindows => bool.Parse(_profile.GetProperty(DeploymentProfile.InstallOutsideOfServiceWindows));

        /// <summary>
        /// Specifies where updates are available, as a combination of bit flags.
        /// </summary>
        public int Locality => LocalityFromFlags();

        /// <summary>
        /// Gets the name to be used to create this deployment.
        /// </summary>
        /// <value>The new deployment name.</value>
        public string Name => _name;

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.Notifications"/> option.
        /// </summary>
        /// <value>The option to show notifications.</value>
        public int Notifications => int.Parse(_profile.GetProperty(DeploymentProfile.Notifications),
            NumberStyles.Integer, CultureInfo.InvariantCulture);

        /// <summary>
        /// Gets the deployment profile.
        /// </summary>
        /// <value>The deployment profile used to deploy updates.</value>
        public DeploymentProfile Profile => _profile;

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.RebootOutsideOfServiceWindows"/> option.
        /// </summary>
        /// <value>The option to restart outside of maintenance windows.</value>
        public bool RebootOutsideOfServiceWindows => bool.Parse(_profile.GetProperty(DeploymentProfile.RebootOutsideOfServiceWindows));

        /// <summary>
        /// Gets a value indicating whether the deployment must be reevaluated after each reboot.
        /// </summary>
        /// <value>The reevaluate on reboot flag.</value>
        public bool ReevaluateOnReboot => _reevaluateOnReboot;

        /// <summary>
        /// Gets the id of the software update group to deploy; otherwise <c>-1</c> if not applicable.
        /// </summary>
        /// <value>The software update group.</value>
        public int SoftwareUpdateGroupId => _softwareUpdateGroupId;

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.SuppressReboot"/> option.
        /// </summary>
        /// <value>Restart settings.</value>
        public int SuppressReboot => int.Parse(_profile.GetProperty(DeploymentProfile.SuppressReboot),
            NumberStyles.Integer, CultureInfo.InvariantCulture);

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.CollectionId"/> option.
        /// </summary>
        /// <value>The id of the selected collection to deploy.</value>
        public string TargetCollectionId => _profile.GetProperty(DeploymentProfile.CollectionId);

        /// <summary>
        /// Gets the list of update IDs to deploy.
        /// </summary>
        /// <value>The list of update IDs to deploy.</value>
        public IReadOnlyList<int> UpdateIds => _updateIds;

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.UseUtc"/> option.
        /// </summary>
        /// <value>The option to use Utc time.</value>
        public bool UseUtc => bool.Parse(_profile.GetProperty(DeploymentProfile.UseUtc));

        /// <summary>
        /// Gets the <see cref="DeploymentProfile.WakeOnLan"/> option.
        /// </summary>
        /// <value>The option to send wake on lan packages.</value>
        public bool WakeOnLan => bool.Parse(_profile.GetProperty(DeploymentProfile.WakeOnLan));

        #region Private Members

        /// <summary>
        /// Each true flag sets a bit, but unprotected sets 131072 when false. Example: all defaults
        /// give 16|64|262144|524288 = 786512.
        /// </summary>
        private static int LocalityFromFlags(bool dpLocal = true, bool dpRemote = true, bool dpUnprotected = true,
            bool dpWumu = true, bool dpMetered = true)
        {
            return (dpLocal ? 16 : 0) |
                   (dpRemote ? 64 : 0) |
                   (!dpUnprotected ? 131072 : 0) |
                   (dpWumu ? 262144 : 0) |
                   (dpMetered ? 524288 : 0);
        }

        /// <summary>
        /// The local flag is always left at its default, so bit 16 is always set.
        /// </summary>
        private int LocalityFromFlags()
        {
            // DeploymentOptions and DeploymentOptionsDefault hold the DPLocality.Remote and
            // DPLocality.Unprotected keys.
            var remote = bool.Parse(_profile.GetProperty(DeploymentProfile.DeploymentOptions));
            var unprotected = bool.Parse(_profile.GetProperty(DeploymentProfile.DeploymentOptionsDefault));
            var wumu = bool.Parse(_profile.GetProperty(DeploymentProfile.DownloadFromMicrosoft));
            var metered = bool.Parse(_profile.GetProperty(DeploymentProfile.AllowMetered));

            return LocalityFromFlags(dpRemote: remote, dpUnprotected: unprotected, dpWumu: wumu,
                dpMetered: metered);
        }

        #endregion
    }
}
