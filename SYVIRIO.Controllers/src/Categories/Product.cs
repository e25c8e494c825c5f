using MELRERO.Core;

namespace SYVIRIO.Controllers.Categories
{
    /// <summary>
    /// A product row under its vendor in the categories dialog: the product's category, whether it
    /// is checked, and its subscription state as the dialog last changed it.
    /// </summary>
    public sealed class Product
    {
        public Product(Category category)
        {
            Argument.NotNull(category, nameof(category));

            Category = category;
            SubscriptionStatus = category.InitialStatus();
        }

        public bool Select { get; set; }

        public string Name => Category.Name;

        public string Status => SubscriptionStatus.ToText();

        public Category Category { get; }

        public SubscriptionStatus SubscriptionStatus { get; private set; }

        public void SetStatus(SubscriptionStatus status)
        {
            SubscriptionStatus = status;
        }
    }
}
