using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using MELRERO.Core;
using SYVIRIO.Controllers.ApplicationManagement;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Represents the accessor for application information in memory
    /// </summary>
    public sealed class ApplicationAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Primary Constructor
        /// </summary>
        /// <param name="id">Application ID (GUID)</param>
        /// <param name="sccmId">SCCM ID (CI_ID number)</param>
        /// <param name="importedVersion">Application import version</param>
        /// <param name="contentFolder">Content folder associated with application</param>
        /// <param name="updateInPlace">Whether or not to use update in place in case of SCCM reimport</param>
        /// <param name="owner">Owner's e-mail address, if defined, or user who imported</param>
        /// <param name="intuneImportedVersion">Version of the application that was imported to Intune - if blank, not imported</param>
        /// <param name="status">The status of the application for filtering purposes</param>
        public ApplicationAccessor(Guid id, string sccmId, string importedVersion, string intuneImportedVersion, string contentFolder, bool updateInPlace, string owner, ImportStatus? status)
        {
            // Only the content folder is checked for null; the SCCM ID, versions and owner may all
            // be null here.
            Argument.NotNull(contentFolder, nameof(contentFolder));
            InstanceName = sccmId;
            Owner = owner;
            // The enum is stored as its integer value, so renumbering ImportStatus members changes
            // how existing rows read back; a null status stays null.
            Status = (int?)status;
            ImportedVersion = importedVersion;
            IntuneImportedVersion = intuneImportedVersion;
            ContentFolder = contentFolder;
            ApplicationId = id;
            UpdateInPlace = updateInPlace;
            // Stamps the modification time, machine, user and revision after the fields are set,
            // so every new accessor carries fresh change-tracking metadata.
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Parameterless constructor for Entity Framework materialisation; it stamps metadata too,
        /// which loaded values then overwrite.
        /// </summary>
        public ApplicationAccessor()
        {
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// ApplicationId alone is the key; InstanceName holds the SCCM ID and is not
        /// unique-constrained here.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public Guid ApplicationId { get; set; }
        [Column(Order = 3)]
        public string ContentFolder { get; set; }
        [MaxLength(64)]
        [Column(Order = 4)]
        public string ImportedVersion { get; set; }
        /// <summary>
        /// Null or blank means the application has not been imported to Intune.
        /// </summary>
        [MaxLength(64)]
        [Column(Order = 10)]
        public string IntuneImportedVersion { get; set; }
        [MaxLength(256)]
        [Column(Order = 11)]
        public string Owner { get; set; }
        [Column(Order = 12)]
        public int? Status { get; set; }
        [Column(Order = 9)]
        public bool UpdateInPlace { get; set; }

        #region Common metadata component
        [MaxLength(64)]
        [Column(Order = 0)]
        public string InstanceName { get; set; }
        [Column(Order = 5)]
        public DateTime LastModifiedAt { get; set; }
        [MaxLength(256)]
        [Column(Order = 6)]
        public string LastModifiedByMachine { get; set; }
        [MaxLength(256)]
        [Column(Order = 7)]
        public string LastModifiedByUser { get; set; }
        [Column(Order = 8)]
        public Guid Revision { get; set; } 
        #endregion
    }
}
