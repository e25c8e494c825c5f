/*
 * Builds a KB-style article ID for a package from the hash of the file name of its first
 * installable item.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;

namespace MELRERO.Wsus.Publisher
{
	internal static class KnowledgebaseArticleId
	{
		/// <summary>
		/// Generate a KB Article ID for a provided package.
		/// </summary>
		internal static string Generate(SoftwareDistributionPackage sdp)
		{
			Argument.NotNull(sdp, nameof(sdp));

			// With no installable item or no source file, a random name is hashed, so each call
			// gives a different ID.
			var fileName = sdp.InstallableItems.FirstOrDefault()?.OriginalSourceFile?.FileName ?? Path.GetRandomFileName();
			// A hash of 255 gives "CCFF"; a negative hash prints as eight hex digits, because "X"
			// formats its two's-complement bits.
			return string.Format(CultureInfo.InvariantCulture, "CC{0}", fileName.GetHashCode().ToString("X", CultureInfo.InvariantCulture));
		}
	}
}
