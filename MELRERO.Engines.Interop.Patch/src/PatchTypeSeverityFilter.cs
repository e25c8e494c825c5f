using System.Collections.Generic;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Which severities of one patch type the scan reports.
    /// </summary>
    public sealed class PatchTypeSeverityFilter
    {
        public PatchType PatchType { get; set; }

        public IReadOnlyList<SeverityLevel> SeverityLevels { get; set; }
    }
}
