/*
 * Carries two product counts, published and new, fixed at construction because both setters are
 * private.
 */
namespace SYVIRIO.Controllers.Licensing
{
    public sealed class TrialLicenseInfo
    {
        public TrialLicenseInfo(int publishedProducts, int newProducts)
        {
            this.PublishedProducts = publishedProducts;
            this.NewProducts = newProducts;
        }

        public int NewProducts { get; private set; }

        public int PublishedProducts { get; private set; }
    }
}
