using System;

namespace SYVIRIO.Controllers.UpdateTemplate
{
    /// <summary>
    /// Association of Template to Update.
    /// </summary>
    public class TemplateAssociation
    {
        /// <summary>
        /// The unique id of the update.
        /// </summary>
        private Guid _updateId;
        /// <summary>
        /// The unique template identifier.
        /// </summary>
        private Guid _templateId;

        /// <summary>
        /// Gets or sets the update unique identifier.
        /// </summary>
        public Guid UpdateId
        {
            get { return _updateId; }
            set { _updateId = value; }
        }

        /// <summary>
        /// Gets or sets the template unique identifier.
        /// </summary>
        public Guid TemplateId
        {
            get { return _templateId; }
            set { _templateId = value; }
        }

        /// <summary>
        /// Initializes a new instance of the TemplateAssociation class.
        /// </summary>
        /// <param name="updateId">The update ID.</param>
        /// <param name="templateId">The template's ID.</param>
        public TemplateAssociation(Guid updateId, Guid templateId)
        {
            // Nothing checks for empty GUIDs or duplicate pairs; the association only holds the
            // two ids.
            _updateId = updateId;
            _templateId = templateId;
        }
    }
}
