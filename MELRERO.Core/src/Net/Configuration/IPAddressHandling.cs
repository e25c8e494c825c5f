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
        /// <summary>
        /// Keeps the resolver's order, without moving link-local addresses back.
        /// </summary>
        None,
    }
}
