using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Controllers
{
	/// <summary>
	/// Represents the status of a single publication operation.
	/// </summary>
	[XmlType(TypeName = @"OperationState")]
	[System.Diagnostics.DebuggerDisplay("PackageId={PackageId} Status={Status}")]
	public sealed class OperationState
	{
		private Guid _packageId;
		private Guid _publicationId;
		private string _title;
		private string _details;
		private DateTime _lastStatusChange;
		private OperationStatus _status;

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationState" /> class.
		/// </summary>
		internal OperationState()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OperationState" /> class.
		/// </summary>
		/// <param name="publicationId">The publication identifier.</param>
		/// <param name="packageId">The publication package identifier.</param>
		/// <param name="title">The title.</param>
		/// <param name="status">The status.</param>
		/// <param name="details">The details.</param>
		internal OperationState(Guid publicationId, Guid packageId, string title, OperationStatus status, string details)
		{
			// The timestamp is in UTC and set at creation, so it records when this status was
			// first built, not when it is saved.
			_lastStatusChange = DateTime.UtcNow;
			_publicationId = publicationId;
			_packageId = packageId;
			_status = status;
			_title = title;
			_details = details;
		}

		/// <summary>
		/// Initializes a new instance (copy) of the <see cref="OperationState" /> class.
		/// </summary>
		/// <param name="other">The other.</param>
		internal OperationState(OperationState other)
		{
			// Copies every field, so the copy keeps the original timestamp instead of taking a new
			// one.
			Argument.NotNull(other, nameof(other));

			_lastStatusChange = other.LastStatusChange;
			_packageId = other.PackageId;
			_status = other.Status;
			_title = other.Title;
			_details = other._details;
			_publicationId = other._publicationId;
		}

		/// <summary>
		/// Gets or sets the details.
		/// </summary>
		/// <value>The details.</value>
		[XmlAttribute(AttributeName = @"details")]
		public string Details
		{
			get => _details;
			set => _details = value;
		}

		/// <summary>
		/// Gets or sets the last status change.
		/// </summary>
		/// <value>The last status change.</value>
		[XmlAttribute(AttributeName = @"lastUpdated")]
		public DateTime LastStatusChange
		{
			get => _lastStatusChange;
			set => _lastStatusChange = value;
		}

		/// <summary>
		/// Gets or sets the package identifier.
		/// </summary>
		/// <value>The package identifier.</value>
		[XmlAttribute(AttributeName = @"packageId")]
		public Guid PackageId
		{
			get => _packageId;
			set => _packageId = value;
		}

		/// <summary>
		/// Gets or sets the publication identifier.
		/// </summary>
		/// <value>The publication identifier.</value>
		[XmlAttribute(AttributeName = @"publicationId")]
		public Guid PublicationId
		{
			get => _publicationId;
			set => _publicationId = value;
		}

		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		/// <value>The status.</value>
		[XmlAttribute(AttributeName = @"status")]
		public OperationStatus Status
		{
			get => _status;
			set => _status = value;
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		[XmlAttribute(AttributeName = @"title")]
		public string Title
		{
			get => _title;
			set => _title = value;
		}

		/// <summary>
		/// Saves the instance data to <paramref name="filePath"/>.
		/// </summary>
		/// <param name="filePath">The file path.</param>
		public void Save(string filePath)
		{
			var settings =new XmlWriterSettings
			{
				OmitXmlDeclaration = true,
				Indent = true,
				IndentChars = "\t"
			};

			using (var writer = XmlWriter.Create(filePath, settings))
			{
				writer.WriteStartElement(@"statuses");

				Serialize(writer);

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Element and attribute names must match the XmlType and XmlAttribute names above so the
		/// output can be read back by XmlSerializer.
		/// </summary>
		internal void Serialize(XmlWriter writer)
		{
			Argument.NotNull(writer, nameof(writer));

			writer.WriteStartElement(@"operationState");
			writer.WriteAttributeString(@"publicationId", PublicationId.ToString(@"D", CultureInfo.InvariantCulture));
			writer.WriteAttributeString(@"packageId", PackageId.ToString(@"D", CultureInfo.InvariantCulture));
			// A numeric value with no named member is written as "Unknown".
			writer.WriteAttributeString(@"status", Enum.GetName(typeof(OperationStatus), Status) ?? @"Unknown");
			// A null title or details writes no attribute.
			writer.WriteAttributeString(@"title", Title);
			writer.WriteAttributeString(@"details", Details);
			// The "O" round-trip format keeps the DateTimeKind, so a UTC value is written with a
			// trailing "Z".
			writer.WriteAttributeString(@"lastUpdated", LastStatusChange.ToString(@"O", CultureInfo.CurrentCulture));
			writer.WriteEndElement();
		}
	}
}
