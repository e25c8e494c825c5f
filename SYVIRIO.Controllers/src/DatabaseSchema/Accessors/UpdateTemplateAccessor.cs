using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using MELRERO.Core;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.UpdateTemplate;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    /// <summary>
    /// Represents the accessor for the update template information in memory
    /// </summary>
    public sealed class UpdateTemplateAccessor : ISharedStorageAccessor
    {
        /// <summary>
        /// Primary constructor. 
        /// </summary>
        /// <param name="updateTemplate">The update template.</param>
        public UpdateTemplateAccessor(UpdateTemplate.UpdateTemplate updateTemplate)
        {
            // The template is serialized to XML whole; Id is copied out so it can be queried
            // without deserializing.
            Argument.NotNull(updateTemplate, nameof(updateTemplate));
            Id = updateTemplate.TemplateId;
            CustomTemplateSerialized = AccessorUtilities.Serialize(updateTemplate);
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Secondary constructor for use in loading from storage. 
        /// </summary>
        /// <param name="id">The Id.</param>
        /// <param name="serialized">The serialized form of the update template.</param>
        public UpdateTemplateAccessor(Guid id, string serialized)
        {
            // Used when loading; the stored text is kept as is and not parsed or checked against
            // the Id.
            Argument.NotNull(serialized, nameof(serialized));
            Id = id;
            CustomTemplateSerialized = serialized;
            this.UpdateCommonMetaData();
        }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public UpdateTemplateAccessor()
        {
            this.UpdateCommonMetaData();
        }
 
        /// <summary>
        /// No MaxLength, so the serialized template is not length-bounded by this mapping.
        /// </summary>
        [Column(Order =1)]
        public string CustomTemplateSerialized { get; set; }

        [Column(Order = 2)]
        public Guid Id { get; set; }

        #region Common metadata component

        /// <summary>
        /// The key is derived from Id and setting it is ignored, so the key always tracks Id; 36
        /// characters fits the default GUID format, e.g. "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
        /// </summary>
        [Key]
        [MaxLength(36)]
        [Column(Order = 0)]
        public string InstanceName {
            get => Id.ToString();
            // Empty setter lets Entity Framework map and materialise the column without overriding
            // Id.
            set {}
        }
        [Column(Order = 3)]
        public DateTime LastModifiedAt { get; set; }
        [MaxLength(256)]
        [Column(Order = 4)]
        public string LastModifiedByMachine { get; set; }
        [MaxLength(256)]
        [Column(Order = 5)]
        public string LastModifiedByUser { get; set; }
        [Column(Order = 6)]
        public Guid Revision { get; set; }
        #endregion
    }
}
