namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Type of countersignature used for signing files.
    /// </summary>
    public enum CountersignatureType
    {
        /// <summary>
        /// The file is not countersigned.
        /// </summary>
        None,

        /// <summary>
        /// The file was Authenticode signed with a timestamp.
        /// </summary>
        Authenticode,

        /// <summary>
        /// The file was RFC3161 signed with a timestamp.
        /// </summary>
        Rfc3161
    }
}
