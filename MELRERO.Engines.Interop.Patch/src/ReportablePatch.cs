/*
 * Copies one patch entry of a product scan out of the engine's ST_ReportablePatch into immutable
 * managed objects. It carries the patch's PatchSpecifier identity, its names, severity and install
 * state, the detection tests behind that state, the registry records of its install, its
 * prerequisites, its CVE assessments and the patches it supersedes. ProductResult creates one for
 * each missing or installed patch, and the constructor converts every nested native list at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A patch as the scan reports it for one product: its identity, install state and the tests
    /// behind that state.
    /// </summary>
    public sealed class ReportablePatch
    {
        internal unsafe ReportablePatch(ST_ReportablePatch native)
        {
            PatchSpecifier = PatchSpecifier.FromNative(native.PatchSpecifier);
            PatchName = PatchScanner.ToString(native.PatchName);
            BulletinName = PatchScanner.ToString(native.BulletinName);
            // Kept as the raw string the engine reports, not as the QNumber class that scan
            // filters take.
            QNumber = PatchScanner.ToString(native.QNumber);
            IsRescanItem = native.IsRescanItem != 0;
            DeployId = native.DeployId;
            IsCustomPatch = native.IsCustomPatch != 0;
            // Severity is cast from the raw native number, so a value SeverityLevel does not name
            // is kept as it is rather than rejected.
            SeverityLevel = (SeverityLevel)native.Severity;
            IsReplacedByAnotherPatch = native.IsReplacedByAnotherPatch != 0;
            // The install state and its note come from the nested ST_InstallStateDesc, whose state
            // is a single byte cast to the enum.
            InstallState = (InstallState)native.InstallStateDesc.InstallState;
            InstallStateNote = PatchScanner.ToString(native.InstallStateDesc.Note);
            PatchDetectionTestResults = new PatchDetectionTestResults(native.PatchDetectionTestResults);
            // The system and Calvavex registry indicators are separate native lists that are
            // turned into RegistryIndicator objects the same way.
            SystemPatchRegistryIndicator = native.SystemPatchRegistryIndicator.ToList(item => new RegistryIndicator(item));
            CalvavexPatchRegistryIndicator = native.CalvavexPatchRegistryIndicator.ToList(item => new RegistryIndicator(item));
            PrerequisitePatches = native.PrerequisitePatches.ToList(item => new PrerequisitePatch(item));
            IsPrerequisitePatch = native.IsPrerequisitePatch != 0;
            CveInfos = native.CveInfos.ToList(item => new CveAssessmentInfo(item));
            // Each superseded entry gets its own PatchSpecifier, names and CVE list from the same
            // converters as the outer patch. The patches it in turn supersedes are not carried
            // over.
            SupersededPatches = native.SupersededPatches.ToList(item => new SupersededPatchInfo(
                PatchSpecifier.FromNative(item.PatchId),
                PatchScanner.ToString(item.PatchName),
                PatchScanner.ToString(item.QNumber),
                PatchScanner.ToString(item.BulletinId),
                item.CveInfos.ToList(cve => new CveAssessmentInfo(cve))));
        }

        public PatchSpecifier PatchSpecifier { get; }

        public string PatchName { get; }

        public string BulletinName { get; }

        public string QNumber { get; }

        public bool IsRescanItem { get; }

        public long DeployId { get; }

        public bool IsCustomPatch { get; }

        public SeverityLevel SeverityLevel { get; }

        public bool IsReplacedByAnotherPatch { get; }

        public InstallState InstallState { get; }

        public string InstallStateNote { get; }

        public PatchDetectionTestResults PatchDetectionTestResults { get; }

        public IReadOnlyList<RegistryIndicator> SystemPatchRegistryIndicator { get; }

        public IReadOnlyList<RegistryIndicator> CalvavexPatchRegistryIndicator { get; }

        public IReadOnlyList<PrerequisitePatch> PrerequisitePatches { get; }

        public bool IsPrerequisitePatch { get; }

        public IReadOnlyList<CveAssessmentInfo> CveInfos { get; }

        public IReadOnlyList<SupersededPatchInfo> SupersededPatches { get; }
    }
}
