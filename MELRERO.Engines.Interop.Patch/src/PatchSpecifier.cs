/*
 * Immutable identity of a patch or service pack in one region. It is built directly or, through
 * FromNative, from the engine's ST_PatchSpecifier for ReportablePatch, PrerequisitePatch and
 * ReportableServicePack.
 */
using System;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Names one patch or service pack in one language region.
    /// </summary>
    public sealed class PatchSpecifier
    {
        public PatchSpecifier(Guid patchId, bool isServicePack, int region)
        {
            PatchId = patchId;
            IsServicePack = isServicePack;
            Region = region;
        }

        public Guid PatchId { get; }

        public bool IsServicePack { get; }

        public int Region { get; }

        internal static PatchSpecifier FromNative(ST_PatchSpecifier native)
        {
            // The native flag is an integer, and any nonzero value counts as a service pack.
            return new PatchSpecifier(native.PatchId, native.IsServicePack != 0, native.Region);
        }
    }
}
