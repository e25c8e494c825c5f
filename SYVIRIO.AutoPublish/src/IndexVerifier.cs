/*
 * Checks each index entry by looking up its content by package id, parsing the content's package
 * XML and comparing the parsed id with the entry's own. A missing, empty, unparsable or mismatched
 * entry is logged and counted, and the check goes on to the next entry. The result is Success only
 * when nothing was counted, which includes an empty index; otherwise it is FailedToParseCatalogs.
 */
using System;
using System.Collections.Generic;
using MELRERO.Core;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// Checks the catalog index against the catalog content (-verifyIndex): every package of the index must have
    /// publishing content whose package metadata parses and carries the package's id.
    /// </summary>
    internal static class IndexVerifier
    {
        internal static ReturnCode Run(IReadOnlyList<PackageInfo> packageInfos, IReadOnlyDictionary<Guid, PublicationContent> publishingContent)
        {
            var failures = 0;
            foreach (var packageInfo in packageInfos)
            {
                // A missing id and content with a null or empty SdpXml are handled alike, and
                // parsing is skipped.
                if (!publishingContent.TryGetValue(packageInfo.PackageId, out var content) || string.IsNullOrEmpty(content.SdpXml))
                {
                    Logging.WriteLog("Index entry {0} ({1}) has no content in the catalog.", packageInfo.PackageId, packageInfo.Title);
                    failures++;
                    continue;
                }

                try
                {
                    var package = PackageParser.CreateSoftwareDistributionPackage(content.SdpXml);
                    if (package.PackageId != packageInfo.PackageId)
                    {
                        Logging.WriteLog("Index entry {0} ({1}) has the content of {2}.", packageInfo.PackageId, packageInfo.Title, package.PackageId);
                        failures++;
                    }
                }
                catch (Exception ex) when (!ex.IsCritical())
                {
                    // Exceptions for which IsCritical is true are not caught here and end the
                    // whole run.
                    Logging.WriteLog("Index entry {0} ({1}) has content that does not parse: {2}", packageInfo.PackageId, packageInfo.Title, ex.Message);
                    failures++;
                }
            }

            Logging.WriteLog("Verified {0} index entries, {1} failed.", packageInfos.Count, failures);
            // For example, 10 entries with one mismatch log "Verified 10 index entries, 1 failed."
            // and return FailedToParseCatalogs.
            return failures == 0 ? ReturnCode.Success : ReturnCode.FailedToParseCatalogs;
        }
    }
}
