/*
 * Treats two InstallableFile values as the same download when their local file names match
 * ignoring case and their download URIs are equal.
 */
using System;
using System.Collections.Generic;
using MELRERO.Deployment.Packaging;

namespace MELRERO.Deployment.Distribution
{
    // Allows a distinction checking for InstallableFiles that only have the same name and same Uri.
    internal sealed class InstallableSameDownload : EqualityComparer<InstallableFile>
    {
        public override bool Equals(InstallableFile x, InstallableFile y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x is null)
                return false;

            if (y is null)
                return false;

            return string.Equals(x.LocalFileName, y.LocalFileName, StringComparison.OrdinalIgnoreCase) && x.DownloadUri == y.DownloadUri;
        }

        public override int GetHashCode(InstallableFile obj)
        {
            if (obj is null)
                return 0;

            // Hashing only the name with the same case-insensitive comparer keeps equal items on
            // equal hashes; files differing just by URI share a hash and are told apart by Equals.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.LocalFileName);
        }
    }
}
