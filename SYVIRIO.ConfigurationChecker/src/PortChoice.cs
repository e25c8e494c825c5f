namespace SYVIRIO.ConfigurationChecker
{
    /// <summary>
    /// The update server's port and whether the connection to it uses SSL.
    /// </summary>
    public sealed class PortChoice
    {
        public PortChoice(int portNumber, bool isSsl)
        {
            PortNumber = portNumber;
            IsSsl = isSsl;
        }

        public int PortNumber { get; }

        public bool IsSsl { get; }
    }
}
