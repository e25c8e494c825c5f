namespace SYVIRIO.Controllers.AutomationScheduler
{
    using System;
    using System.Collections.Generic;
    using MELRERO.Core;
    using MELRERO.Wsus.Publisher;
    using System.Linq;

    /// <summary>Holds package metadata and derived state required for CVE publishing workflows.</summary>
    public sealed class CveController
    {
        private readonly IReadOnlyList<string> _cveIdsWithMatches;
        private readonly IReadOnlyDictionary<string, IList<Guid>> _cveMapping;
        private readonly IReadOnlyList<PackageInfo> _packages;
        private readonly IReadOnlyList<Guid> _updateIdsWithMatches;

        /// <summary>Initializes a new instance of the <see cref="CveController"/> class.</summary>
        /// <param name="packages">Packages under consideration for publication.</param>
        /// <param name="cveMapping">Mapping between CVE identifiers and update IDs.</param>
        /// <param name="cveIdsWithMatches">CVE identifiers discovered in the supplied source files.</param>
        /// <param name="updateIdsWithMatches">Update identifiers impacted by the matching CVEs.</param>
        public CveController(IReadOnlyList<PackageInfo> packages, IReadOnlyDictionary<string, IList<Guid>> cveMapping, IReadOnlyList<string> cveIdsWithMatches, IReadOnlyList<Guid> updateIdsWithMatches)
        {
            Argument.NotNull(packages, nameof(packages));
            Argument.NotNull(cveMapping, nameof(cveMapping));
            Argument.NotNull(cveIdsWithMatches, nameof(cveIdsWithMatches));
            Argument.NotNull(updateIdsWithMatches, nameof(updateIdsWithMatches));

            _packages = packages;
            _cveIdsWithMatches = cveIdsWithMatches;
            _cveMapping = cveMapping;
            _updateIdsWithMatches = updateIdsWithMatches;
        }

        /// <summary>Gets the CVE identifiers that match packages in the catalog.</summary>
        public IReadOnlyList<string> CveIdsWithMatches => _cveIdsWithMatches;

        /// <summary>Gets the packages that match the supplied filters.</summary>
        public IReadOnlyList<PackageInfo> Packages => _packages;

        /// <summary>Gets the update identifiers impacted by the matching CVEs.</summary>
        public IReadOnlyList<Guid> UpdateIdsWithMatches => _updateIdsWithMatches;

        /// <summary>Retrieves CVE identifiers that map to the specified update ID.</summary>
        /// <param name="updateId">The update identifier to look up.</param>
        /// <returns>Read-only list of matching CVE identifiers.</returns>
        public IReadOnlyList<string> GetCveIdsForUpdate(Guid updateId)
        {
            // Every id in _cveIdsWithMatches must be a key in _cveMapping, or the indexer throws
            // KeyNotFoundException. The factory guarantees this by filtering on ContainsKey.
            return _cveIdsWithMatches.Where(cveId => _cveMapping[cveId].Contains(updateId)).ToArray();
        }
    }
}
