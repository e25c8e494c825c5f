namespace SYVIRIO.Controllers.Products
{
    /// <summary>
    /// A program installed on a client, as the site's inventory reports it.
    /// </summary>
    public sealed class InstalledClientSoftware
    {
        public InstalledClientSoftware(string displayName, string publisher, string version, string productId)
        {
            DisplayName = displayName;
            Publisher = publisher;
            Version = version;
            ProductId = productId;
        }

        public string DisplayName { get; }

        public string Publisher { get; }

        public string Version { get; }

        public string ProductId { get; }
    }
}
