using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging
{
	/// <summary>
	///   This class represents a tuple of source/destination for a file during package wrapping.
	/// </summary>
	[Serializable]
	public sealed class FileManifest
	{
		/// <summary>
		///   Underlying value for <see cref="Destination" />.
		/// </summary>
		private readonly string _destination;

		/// <summary>
		///   Underlying value for <see cref="FileType" />.
		/// </summary>
		private readonly FileType _fileType;

		/// <summary>
		///   Underlying value for <see cref="Source" />.
		/// </summary>
		private readonly object _source;

		/// <summary>
		///   Underlying value for <see cref="TrackingId" />.
		/// </summary>
		private readonly long? _trackingId;

		/// <summary>
		///   Initializes a new instance of the <see cref="FileManifest" /> class.
		/// </summary>
		/// <param name="fileType">Type of the file.</param>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		public FileManifest(FileType fileType, object source, string destination)
		{
			// The source may be any non-null object. Its type is not checked against fileType.
			Argument.NotNull(source, nameof(source));
			Argument.NotNullOrEmpty(destination, nameof(destination));

			_fileType = fileType;
			_source = source;
			_destination = destination;
		}

		/// <summary>
		///   Initializes a new instance of the <see cref="FileManifest" /> class.
		/// </summary>
		/// <param name="fileType">Type of the file.</param>
		/// <param name="trackingId">The tracking id.</param>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		public FileManifest(FileType fileType, long? trackingId, object source, string destination)
			: this(fileType, source, destination)
		{
			// This is set after the chained constructor has validated the other arguments. The
			// three-argument overload leaves TrackingId null.
			_trackingId = trackingId;
		}

		/// <summary>
		///   Gets the destination.
		/// </summary>
		public string Destination => _destination;

		/// <summary>
		///   Gets the type of the file.
		/// </summary>
		public FileType FileType => _fileType;

		/// <summary>
		///   Gets the source.
		/// </summary>
		public object Source => _source;

		/// <summary>
		///   Gets the tracking identifier.
		/// </summary>
		public long? TrackingId => _trackingId;
	}
}
