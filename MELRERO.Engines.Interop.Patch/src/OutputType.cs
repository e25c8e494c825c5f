namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Indicates the output format of the scan result.
    /// </summary>
    public enum OutputType
    {
        /// <summary>
        /// Default output type not specified.
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// raw XML output format.
        /// </summary>
        Raw,

		/// <summary>
		/// Xml5 XML output format.
		/// </summary>
		Xml5,

		/// <summary>
		/// Xml4 XML output format.
		/// </summary>
		Xml4
    }
}
