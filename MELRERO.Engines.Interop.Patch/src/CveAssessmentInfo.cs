namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A CVE that a patch addresses, with the scores the engine reports for it.
    /// </summary>
    public sealed class CveAssessmentInfo
    {
        internal unsafe CveAssessmentInfo(ST_CveAssessmentInfo native)
        {
            CveId = PatchScanner.ToString(native.CveId);
            CvssV2Score = native.CvssV2Score;
            CvssV3Score = native.CvssV3Score;
            CvssV4Score = native.CvssV4Score;
            VrrScore = native.VrrScore;
        }

        public string CveId { get; }

        public int CvssV2Score { get; }

        public int CvssV3Score { get; }

        public int CvssV4Score { get; }

        public int VrrScore { get; }
    }
}
