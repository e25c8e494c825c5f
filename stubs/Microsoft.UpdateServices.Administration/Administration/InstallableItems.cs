// Stand-in for the update server admin API's installable items of a software distribution package: the kinds of
// installer that the project reads (command line, Windows Installer, patch, driver) and their files.
using System;
using System.Collections.Generic;

namespace Microsoft.UpdateServices.Administration
{
    public class FileForInstallableItem
    {
        public string FileName { get; set; }
        public string Digest { get; set; }
        public string AdditionalDigest { get; set; }
        public long Size { get; set; }
        public DateTime Modified { get; set; }
        public Uri OriginUri { get; set; }
    }

    public class InstallableItem
    {
        public InstallableItem()
        {
            Id = Guid.NewGuid();
            OriginalSourceFile = new FileForInstallableItem();
        }

        public Guid Id { get; set; }
        public FileForInstallableItem OriginalSourceFile { get; set; }
        public string IsInstallableApplicabilityRule { get; set; }
        public string IsInstalledApplicabilityRule { get; set; }
        public IList<string> Languages { get; } = new List<string>();
        public InstallBehavior InstallBehavior { get; } = new InstallBehavior();

        /// <summary>The files of this item as the server stores them (what the update's items list).</summary>
        public IList<FileForInstallableItem> Files => ServerFiles;

        internal string InstallationPointDirectory { get; set; }
        internal List<FileForInstallableItem> ServerFiles { get; } = new List<FileForInstallableItem>();
    }

    public class CommandLineItem : InstallableItem
    {
        public string Arguments { get; set; }
        public IList<ReturnCode> ReturnCodes { get; } = new List<ReturnCode>();
    }

    public class ReturnCode
    {
        public int ReturnCodeValue { get; set; }
        public InstallationResult InstallationResult { get; set; }
        public bool IsRebootRequired { get; set; }
    }

    public enum InstallationImpact { Normal, Minor, RequiresExclusiveHandling }

    public enum RebootBehavior { NeverReboots, AlwaysRequiresReboot, CanRequestReboot }

    public class InstallBehavior
    {
        public InstallationImpact Impact { get; set; }
        public RebootBehavior RebootBehavior { get; set; }
    }

    public class WindowsInstallerItem : InstallableItem
    {
        public string InstallCommandLine { get; set; }
    }

    public class WindowsInstallerPatchItem : InstallableItem
    {
        public string InstallCommandLine { get; set; }
        public string WindowsInstallerPatchFileName { get; set; }
    }

    public class WindowsDriverItem : InstallableItem
    {
        public IList<string> DriverMetadata { get; } = new List<string>();
    }

    public enum InstallationResult { Failed, Succeeded, Cancelled }
}
