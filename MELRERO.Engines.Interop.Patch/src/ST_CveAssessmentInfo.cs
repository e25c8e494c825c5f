using System.Runtime.InteropServices;

using MELRERO.Core.Net;

using System.IO.Compression;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Interop record mirroring the native CVE assessment info struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    internal unsafe struct ST_CveAssessmentInfo
    {
        /// <summary>
        /// Pointer to native UTF-16 text; the field order and Pack = 8 must match the native struct
        /// layout.
        /// </summary>
        internal char* CveId;
        /// <summary>
        /// The score fields are plain ints; their scale is set by the native side.
        /// </summary>
        internal int CvssV2Score;
        internal int CvssV3Score;
        internal int CvssV4Score;
        internal int VrrScore;
    }
}
