using System;
using System.Diagnostics.CodeAnalysis;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents an attachment sent by an agent.</summary>
    public sealed class Attachment
    {
        private readonly AttachmentType _attachmentType;
        private readonly DateTime _created;
        private readonly byte[] _data;
        private readonly Guid _id;

        /// <summary>Initializes a new instance of the <see cref="Attachment"/> class.</summary>
        /// <param name="id">The identity of the attachment.</param>
        /// <param name="attachmentType">The type of the attachment.</param>
        /// <param name="data">The unparsed attachment data.</param>
        /// <param name="created">The date and time when the attachment was initially created.</param>
        /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
        public Attachment( Guid id, AttachmentType attachmentType, byte[] data, DateTime created )
        {
            // Only data is checked; an empty array is accepted, and created keeps whatever
            // DateTimeKind the caller supplied.
            Argument.NotNull( data, nameof( data ) );

            // The array is stored without copying.
            _data = data;
            _attachmentType = attachmentType;
            _created = created;
            _id = id;
        }

        /// <summary>Gets the type of the attachment.</summary>
        /// <value>The type of the attachment.</value>
        public AttachmentType AttachmentType => _attachmentType;

        /// <summary>Gets the date and time when the attachment was initially created.</summary>
        /// <value>The date and time when the attachment was initially created.</value>
        public DateTime Created => _created;

        /// <summary>Gets the identity of the attachment.</summary>
        /// <value>The identity of the attachment.</value>
        public Guid Id => _id;

        /// <summary>Gets the unparsed attachment data.</summary>
        /// <returns>The unparsed attachment data.</returns>
        public byte[] GetData()
        {
            // Returns the stored array itself, so writes by a caller change this attachment's data
            // for every other holder of it.
            return _data;
        }
    }
}
