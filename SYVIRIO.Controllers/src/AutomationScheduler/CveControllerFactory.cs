/*
 * Builds a CveController from a folder of CVE source files and a package catalog.
 * CreateCveController first maps CVE identifiers to update IDs from the packages. It then reads
 * every file directly in the folder, keeps only the identifiers that appear in that map, and
 * collects the distinct update IDs behind them. Unreadable folders or files are logged and counted
 * as empty, so the result can be empty but the run goes on.
 */
namespace SYVIRIO.Controllers.AutomationScheduler
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.IO;

    using MELRERO.Core;
    using MELRERO.Wsus.Publisher;

    using static SYVIRIO.Controllers.Properties.Resources;

        /// <summary>Provides utilities for reading CVE source files from disk.</summary>
        public static class CveControllerFactory
        {
            /// <summary>Creates a <see cref="CveController"/> instance from the supplied CVE source path and known packages.</summary>
            /// <param name="cveSourcePath">Path to the configured CVE source file.</param>
            /// <param name="packageInfos">Packages discovered from the SUP catalog.</param>
            /// <returns>An initialized <see cref="CveController"/>.</returns>
            public static CveController CreateCveController(string cveSourcePath, IReadOnlyList<PackageInfo> packageInfos)
            {
                IReadOnlyDictionary<string, IList<Guid>> updatesByCve = Controllers.Cve.UpdatesByCve(packageInfos);
                // cveSourcePath is treated as a folder here: GetCveFiles enumerates the files
                // inside it.
                IReadOnlyList<string> cveIdsWithMatches = ParseAndGetCveIdsWithMatches(cveSourcePath, updatesByCve);
                IReadOnlyList<Guid> updateIdsWithMatches = GetUpdatesThatAddressCves(cveIdsWithMatches, updatesByCve);

                return new CveController(packageInfos, updatesByCve, cveIdsWithMatches, updateIdsWithMatches);
            }

            private static string[] GetCveFiles(string cveFolderPath)
            {
                try
                {
                    // Only the folder's top level is listed, not its subfolders.
                    return Directory.EnumerateFiles(cveFolderPath).ToArray();
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is ArgumentException)
                {
                    Logging.WriteLog(String.Format(CultureInfo.CurrentCulture, ErrorReadingFolder_2, cveFolderPath, ex.Message));

                    return Array.Empty<string>();
                }
            }

            private static IReadOnlyList<Guid> GetUpdatesThatAddressCves(IReadOnlyCollection<string> cveIdsWithMatches, IReadOnlyDictionary<string, IList<Guid>> cveMapping)
            {
                // Distinct removes update IDs shared by several CVEs: if two CVEs both map to one
                // update, that update appears once.
                return cveIdsWithMatches.SelectMany(cveId => cveMapping[cveId]).Distinct().ToArray();
            }

            private static IReadOnlyList<string> ParseAndGetCveIdsWithMatches(string cveFolderPath, IReadOnlyDictionary<string, IList<Guid>> cveMapping)
            {
                string[] files = GetCveFiles(cveFolderPath);

                if (!files.Any())
                {
                    return Array.Empty<string>();
                }

                HashSet<string> allCveIds = new HashSet<string>();

                foreach (string filePath in files)
                {
                    allCveIds.UnionWith(ReadCves(filePath));
                }

                if (!allCveIds.Any())
                {
                    return Array.Empty<string>();
                }

                // Keeping only mapped identifiers means the cveMapping indexer, used later in
                // GetUpdatesThatAddressCves and CveController.GetCveIdsForUpdate, finds every key.
                // The HashSet gives no defined order.
                return allCveIds.Where(cveMapping.ContainsKey).ToArray();
            }

            private static ISet<string> ReadCves(string cveFilePath)
            {
                try
                {
                    // The using block disposes the stream after FindCves returns its set.
                    using (var stream = File.OpenRead(cveFilePath))
                    {
                        return Controllers.Cve.FindCves(stream);
                    }
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is IOException || ex is ArgumentException)
                {
                    Logging.WriteLog(String.Format(CultureInfo.CurrentCulture, ErrorReadingFile_2, cveFilePath, ex.Message));
                    // A failed file contributes an empty set, so the union over the other files
                    // still completes.
                    return new HashSet<string>();
                }
            }
    }
}
