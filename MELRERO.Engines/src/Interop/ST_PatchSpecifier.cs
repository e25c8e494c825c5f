using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// Names one patch or service pack in one language region for the native engines.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct ST_PatchSpecifier
    {
        public Guid PatchId;
        public short IsServicePack;
        public int Region;
    }
}
