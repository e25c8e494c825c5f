/*
 * Converts between System.Version and a native version of four ushorts, using all zeros for no
 * version in both directions.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Engines.Interop
{
    /// <summary>
    /// A four-part version as the native engines write it; all parts zero means no version.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct NativeVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;

        public static NativeVersion Create(Version version)
        {
            if (version == null)
                return default(NativeVersion);
            return new NativeVersion
            {
                Major = (ushort)version.Major,
                Minor = (ushort)version.Minor,
                Build = (ushort)Math.Max(0, version.Build),
                Revision = (ushort)Math.Max(0, version.Revision)
            };
        }

        public Version ToVersion()
        {
            if (Major == 0 && Minor == 0 && Build == 0 && Revision == 0)
                return null;
            return new Version(Major, Minor, Build, Revision);
        }
    }
}
