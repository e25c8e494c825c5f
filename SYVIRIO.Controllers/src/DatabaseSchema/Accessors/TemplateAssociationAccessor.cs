/*
 * Records which template an update is associated with, one row per update Id. The properties read
 * and write private backing fields directly. InstanceName is computed from _id rather than stored,
 * so the key always matches Id. The constructors fill _id and _templateId, either from a
 * TemplateAssociation or from two Guids, and then call UpdateCommonMetaData.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.UpdateTemplate;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Accessor for <see cref="T:SYVIRIO.Controllers.UpdateTemplate.TemplateAssociation"/>
    /// Using backing of fields instead of the auto
    /// </summary>
    public sealed class TemplateAssociationAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Backs both Id and InstanceName, so changing Id also changes the key text.
        /// </summary>
        private Guid _id;
        private DateTime _lastModifiedAt;
        private string _lastModifiedByMachine;
        private string _lastModifiedByUser;
        private Guid _revision;
        private Guid _templateId;

        public TemplateAssociationAccessor()
        {
            this.UpdateCommonMetaData();
        }

        public TemplateAssociationAccessor(TemplateAssociation templateAssociation)
        {
            Argument.NotNull(templateAssociation, nameof(templateAssociation));
            // The association's UpdateId becomes this row's Id, and so its key.
            _id = templateAssociation.UpdateId;
            _templateId = templateAssociation.TemplateId;
            this.UpdateCommonMetaData();
        }

        public TemplateAssociationAccessor(Guid id, Guid templateId)
        {
            _id = id;
            _templateId = templateId;
            this.UpdateCommonMetaData();
        }

        [Column(Order = 3)]
        public DateTime LastModifiedAt {
            get => _lastModifiedAt;
            set => _lastModifiedAt = value;
        }
        [MaxLength(256)]
        [Column(Order = 4)]
        public string LastModifiedByMachine {
            get => _lastModifiedByMachine;
            set => _lastModifiedByMachine = value;
        }
        [MaxLength(256)]
        [Column(Order = 5)]
        public string LastModifiedByUser {
            get => _lastModifiedByUser;
            set => _lastModifiedByUser = value;
        }
        [Key]
        [MaxLength(36)]
        [Column(Order = 0)]
        public string InstanceName {
            // Returns Id in its 36-character string form, so setting Id to a new Guid changes
            // InstanceName with it.
            get => _id.ToString();
            // The setter discards its value, so anything written to InstanceName, including a
            // value loaded from storage, is ignored and the key stays derived from Id.
            set { }
        }

        [Column(Order = 6)]
        public Guid Revision {
            get => _revision;
            set => _revision = value;
        }

        [Column(Order=2)]
        public Guid Id {
            get => _id;
            set => _id = value;
        }

        [Column(Order=1)]
        public Guid TemplateId {
            get => _templateId;
            set => _templateId = value;
        }
    }
}
