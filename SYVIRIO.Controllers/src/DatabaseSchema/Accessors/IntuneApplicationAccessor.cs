using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Represents the accessor for mapping between intune application ID and application/deployment type
    /// </summary>
    public sealed class IntuneApplicationAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Primary Constructor
        /// </summary>
        /// <param name="intuneId">Intune App ID</param>
        /// <param name="applicationId">Application GUID</param>
        /// <param name="displayName">Display name of the application (human readable)</param>
        /// <param name="deploymentTypeId">Deployment type CI_ID number</param>
        public IntuneApplicationAccessor(string intuneId, Guid applicationId, string displayName, int deploymentTypeId)
        {
            // Both the Intune ID and display name must be non-null; the display name becomes
            // InstanceName.
            Argument.NotNull(intuneId, nameof(intuneId));
            Argument.NotNull(displayName, nameof(displayName));
            ApplicationId = applicationId;
            DeploymentTypeId = deploymentTypeId;
            IntuneId = intuneId;
            InstanceName = displayName; // We store a human readable name for the app for easier debugging later

            this.UpdateCommonMetaData();
        }

        public IntuneApplicationAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// The key is composite: one row per application and deployment type pair, so a single
        /// application can map to several Intune apps.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public Guid ApplicationId { get; set; }

        [Key]
        [Column(Order = 6)]
        public int DeploymentTypeId { get; set; }

        /// <summary>
        /// No length limit or key, so the same Intune ID is not prevented from appearing on several
        /// rows.
        /// </summary>
        [Column(Order = 7)]
        public string IntuneId { get; set; }
        [Column(Order = 0)]
        public string InstanceName { get; set; }

        [Column(Order = 2)]
        public DateTime LastModifiedAt { get; set; }
        [Column(Order = 3)]
        [MaxLength(256)]
        public string LastModifiedByMachine { get; set; }
        [Column(Order = 4)]
        [MaxLength(256)]
        public string LastModifiedByUser { get; set; }
        [Column(Order = 5)]
        public Guid Revision { get; set; }
    }

}
