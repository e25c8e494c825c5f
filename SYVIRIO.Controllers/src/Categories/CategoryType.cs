namespace SYVIRIO.Controllers.Categories
{
    /// <summary>
    /// The category type.
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// The values are explicit and not in declaration order; Product is 1 and ProductFamily is
        /// 2.
        /// </summary>
        Other = -1,
        Company = 0,
        Vendor = Company,
        ProductFamily = 2,
        Product = 1
    }
}
