using MELRERO.Core;
using MELRERO.Engines.Catalog.Properties;
using System;
using System.IO;
using System.Linq;

namespace MELRERO.Engines.Catalog
{
	internal static class UriExtensions
	{
		/// <summary>
		/// Returns the local file name for an in-package file.
		/// </summary>
		/// <returns>
		/// Returns a local file name for copying the file to. The value is equal to <paramref name="relativePathUri"/>'s OriginalString
		/// separated by '\' with the <paramref name="outputFolder"/> in front.
		/// </returns>
		internal static string RelativeToLocalPath(this Uri relativePathUri, string outputFolder)
		{
			Argument.NotNull(relativePathUri, nameof(relativePathUri));

			// Only relative URIs are accepted, so nothing outside outputFolder can be named by an
			// absolute URI.
			if (relativePathUri.IsAbsoluteUri)
			{
				throw new InvalidOperationException(Resources.OnlyRelativeUriPathsSupported);
			}

			var components = relativePathUri.OriginalString.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

			var localPath = Path.Combine(new string[] { outputFolder }.Concat(components).ToArray());

			// The resulting path must stay inside outputFolder.
			var root = Path.GetFullPath(Path.Combine(outputFolder, ".")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			if (!(Path.GetFullPath(localPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar).StartsWith(root, StringComparison.OrdinalIgnoreCase))
			{
				throw new InvalidOperationException(Resources.OnlyRelativeUriPathsSupported);
			}

			return localPath;
		}
	}
}
