using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;

namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Set of <see cref="DownloadableFile"/>'s for downloading from the "DirectComponentDownload" source site.
    /// </summary>
    public sealed class PatchFileSet : FileSet
    {
        /// <summary>
        /// Constructs a set of <see cref="DownloadableFile"/>'s for downloading from the "DirectComponentDownload" source site.
        /// </summary>
        /// <param name="destinationDirectory">Where on local disk to save the patches.</param>
        public PatchFileSet(string destinationDirectory) :
            base(destinationDirectory, null)
        {
        }


        /// <summary>
        /// Add a patch file to the "file set".  The return value indicates if the patch should be downloaded based on what is on disk,
        /// and whether the local copy would have been integrity checked first.
        /// </summary>
        public bool Add(DownloadableFile patch)
        {
            // Defaults to checking integrity of any local copy before skipping it.
            return Add(patch, true);
        }


        /// <summary>
        /// Add a patch file to the "file set".  The return value indicates if the patch should be downloaded based on what is on disk,
        /// and whether the local copy would have been integrity checked first.
        /// </summary>
        public bool Add(DownloadableFile patch, bool checkIntegrity)
        {
            Argument.NotNull(patch, "patch");
            // The parent is set even when the patch is not added to the set.
            patch.SetParent(this);

            if (ShouldDownloadPatch(patch, checkIntegrity))
            {
                Files.Add(patch);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Add full collection of patch files to the "file set", with integrity checks.
        /// </summary>
        /// <param name="downloadThese">A collection of patches to add to the set.</param>
        public void Build(IEnumerable<DownloadableFile> downloadThese)
        {
            Argument.NotNull(downloadThese, "downloadThese");

            foreach (DownloadableFile patch in downloadThese)
            {
                Add(patch);
            }
        }


        /// <summary>
        /// Add full collection of patch files to the "file set", with integrity checks.
        /// </summary>
        /// <param name="destinationDirectory">Where on local disk to save the patches.</param>
        /// <param name="downloadThese">A collection of patches to add to the set.</param>
        /// <param name="cancellationToken">Pass cancellation state to the caller.</param>
        public static async Task<PatchFileSet> BuildAsync(string destinationDirectory, IEnumerable<DownloadableFile> downloadThese, CancellationToken cancellationToken)
        {
            Argument.NotNull(downloadThese, "downloadThese");

            var fileSet = new PatchFileSet(destinationDirectory);

            // Integrity checks run concurrently, one task per patch; cancellation only prevents
            // tasks that have not yet started.
            IEnumerable<Task<DownloadableFile>> tasks =
                downloadThese.Select(
                    patch =>
                        Task.Run(() => ValidatePatch(fileSet, patch), cancellationToken));

            // Files are added after all checks finish, in input order, skipping patches that need
            // no download; any failed check fails the whole build.
            foreach (DownloadableFile result in (await Task.WhenAll(tasks).ConfigureAwait(false)).Where(result => result != null))
            {
                fileSet.Files.Add(result);
            }
            return fileSet;
        }


        private static bool ShouldDownloadPatch(DownloadableFile patch, bool checkIntegrity)
        {
            // A missing local file always needs a download.
            if (!File.Exists(patch.LocalFullPath))
            {
                return true;
            }

            // With checkIntegrity false, any existing file is kept as is; with it true, a file
            // that fails the check is downloaded again.
            return checkIntegrity &&
                   (!patch.CheckIntegrity(patch.LocalFullPath));
        }


        private static DownloadableFile ValidatePatch(FileSet fileSet, DownloadableFile patch)
        {
            patch.SetParent(fileSet);

            return ShouldDownloadPatch(patch, true) ? patch : null;
        }
    }
}
