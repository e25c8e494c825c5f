using System.Collections.Generic;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Represents a patch that has been superseded.
    /// </summary>
    public sealed class SupersededPatchInfo
    {
        /// <summary>
        /// Every field is readonly and set only by the internal constructor, so instances are built
        /// inside this assembly and never change afterwards.
        /// </summary>
        private readonly PatchSpecifier _patchSpecifier;
        private readonly string _patchName;
        private readonly string _qNumber;
        private readonly string _bulletinId;
        private readonly IReadOnlyCollection<CveAssessmentInfo> _cveInfos;

        /// <summary>
        /// Arguments are stored without null checks, so any of these properties, including
        /// CveInfos, can be null.
        /// </summary>
        internal SupersededPatchInfo(
            PatchSpecifier patchSpecifier,
            string patchName,
            string qNumber,
            string bulletinId,
            IReadOnlyCollection<CveAssessmentInfo> cveInfos)
        {
            _patchSpecifier = patchSpecifier;
            _patchName = patchName;
            _qNumber = qNumber;
            _bulletinId = bulletinId;
            _cveInfos = cveInfos;
        }

        /// <summary>
        /// Specifies a patch stored in the patch database.
        /// </summary>
        public PatchSpecifier PatchSpecifier { get { return _patchSpecifier; } }

        /// <summary>
        /// Name or title of a patch stored in the patch database.
        /// </summary>
        public string PatchName { get { return _patchName; } }

        /// <summary>
        /// Q number for a patch.
        /// </summary>
        public string QNumber { get { return _qNumber; } }

        /// <summary>
        /// Bulletin ID of the patch.
        /// </summary>
        public string BulletinId { get { return _bulletinId; } }

        /// <summary>
        /// CVE assessments attached to the superseded patch; stored as the reference that was
        /// passed in, with no copy taken.
        /// </summary>
        public IReadOnlyCollection<CveAssessmentInfo> CveInfos { get { return _cveInfos; } }
    }
}
