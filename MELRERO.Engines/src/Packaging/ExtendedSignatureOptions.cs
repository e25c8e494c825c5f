/*
 * Defines combinable bit flags for extended signature options, each named option occupying its own
 * bit.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Engines;

namespace MELRERO.Engines.Packaging
{
    [Flags]
    public enum ExtendedSignatureOptions
    {
        /// <summary>
        /// Zero means no option bits are set.
        /// </summary>
        None            = 0,
        Legacy          = 1 << 0,
        V9Compatible    = 1 << 1,
        DeltaCompatible = 1 << 2,
    }
}
