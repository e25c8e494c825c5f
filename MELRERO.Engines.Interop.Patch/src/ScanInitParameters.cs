using System.Collections.Generic;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Parameters needed to initialize the scanner: the catalog, the licence and tracing.
    /// </summary>
    public sealed class ScanInitParameters
    {
        public string STPatchCatalogPath { get; set; }

        public string LicensingPassword { get; set; }

        public string LicenseFilePath { get; set; }

        /// <summary>
        /// The licence's raw bytes, or null to let the engine read <see cref="LicenseFilePath"/>.
        /// </summary>
        public byte[] License { get; set; }

        public bool TraceEnabled { get; set; }

        public string TraceLogPath { get; set; }

        public IReadOnlyList<string> CustomScanSpecificationPaths { get; set; }

        public bool CustomScanBuildWarningsAsErrors { get; set; }

        public bool LowerPriorityClass { get; set; }
    }
}
