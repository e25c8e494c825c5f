using MELRERO.Core;
using System;

namespace MELRERO.Engines.Catalog
{
	/// <summary>
	/// Base class for reading and writing versioned containers.
	/// </summary>
	public abstract class VersionedContainer
	{
		/// <summary>
		/// Packaging relationship type for the package version information part.
		/// </summary>
		protected const string PackageVersionRelationshipType = @"http://schemas.calvavex.com/2011/04/opc/version";

		/// <summary>
		/// Attribute on the versionInfo element that holds the published timestamp.
		/// </summary>
		protected const string PublishedOnTag = "timestamp";

		/// <summary>
		/// Mime type for opaque data parts.  Used to indicate that the data is opaque, and not meant to be accessible for extraction
		/// from the package.
		/// </summary>
		public const string STOpaqueMimeType = @"application/st.opaque+bin";

		/// <summary>
		/// Name of the part containing version information.
		/// </summary>
		protected const string VersionInfoFileName = "versionInformation.xml";

		/// <summary>
		/// Element in versionInformation.xml that carries the version and timestamp attributes.
		/// </summary>
		protected const string VersionInfoTag = "versionInfo";

		protected const string VersionNumberTag = "version";

		/// <summary>
		/// Tests whether a given mime type is typically an accessible type.
		/// </summary>
		/// <param name="contentType">The mime type of a part</param>
		/// <returns>true if the content type doesn't seem to indicate a blob that shouldn't be extracted; false otherwise</returns>
		/// <remarks>
		/// <para>
		/// All mime types we expect to see are considered accessible.  Any type that's not part of that set is treated as
		/// not accessible.
		/// </para>
		/// </remarks>
		protected static bool IsAccessiblePackagePartContentType(string contentType)
		{
			Argument.NotNullOrEmpty(contentType, nameof(contentType));

			return Array.IndexOf(_accessiblePackagePartContentTypes, contentType) >= 0;
		}

		private static readonly string[] _accessiblePackagePartContentTypes =
		{
			@"application/octet-stream",  // Used for all Windows engine binaries
			@"text/xml",                  // Used for all Windows engine XML files
			@"text/plain",                // Potentially used for CDEF files
			@"application/st.opaque+bin"  // Used to indicate that the content shouldn't be browsed by the user
		};
	}
}
