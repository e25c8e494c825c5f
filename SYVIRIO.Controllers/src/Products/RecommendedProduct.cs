namespace SYVIRIO.Controllers.Products
{
    /// <summary>
    /// A catalog product that is installed on the site's clients, offered for a recommended products filter.
    /// </summary>
    public sealed class RecommendedProduct
    {
        public RecommendedProduct(string vendor, string displayName)
        {
            Vendor = vendor;
            DisplayName = displayName;
        }

        public string Vendor { get; }

        public string DisplayName { get; }

        /// <summary>
        /// Whether the product goes into the filter; every recommendation starts selected.
        /// </summary>
        public bool Selected { get; set; } = true;
    }
}
