namespace MELRERO.Core.Net.Configuration
{
    public enum IPAddressHandling
    {
        /// <summary>
        /// Default keeps whatever address order resolution returns, and the other two members state
        /// a preference.
        /// </summary>
        Default,
        PreferIPv4,
        PreferInterNetwork,
    }
}
