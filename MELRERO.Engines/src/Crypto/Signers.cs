using System;
namespace MELRERO.Engines.Crypto
{
    /// <summary>
    /// Defines entities that are allowed to sign a file.
    /// </summary>
    [Flags]
    public enum Signers
    {
        /// <summary>
        /// Not signed by anyone.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Signed by Microsoft.
        /// </summary>
        Microsoft = 0x01,

        /// <summary>
        /// Signed by MELRERO.
        /// </summary>
        MELRERO = 0x02,

        /// <summary>
        /// Signed by either MELRERO or Microsoft.
        /// </summary>
        MicrosoftOrST = Microsoft | MELRERO
    }
}
