using System.ComponentModel;
using MELRERO.Core;

namespace SYVIRIO.Controllers.Categories
{
    /// <summary>
    /// A vendor row of the categories dialog, with its products as the row's details. Checking the
    /// vendor (SelectAll) stands for all of its products.
    /// </summary>
    public sealed class Vendor
    {
        private SubscriptionStatus _status;

        public Vendor(Category category)
        {
            Argument.NotNull(category, nameof(category));

            Category = category;
            Products = new BindingList<Product>();
            _status = category.InitialStatus();
        }

        public bool SelectAll { get; set; }

        public string VendorName => Category.Company;

        public string Status => _status.ToText();

        public Category Category { get; }

        public BindingList<Product> Products { get; }

        public SubscriptionStatus GetSubscriptionStatus() => _status;

        public void SetStatus(SubscriptionStatus status)
        {
            _status = status;
        }
    }
}
