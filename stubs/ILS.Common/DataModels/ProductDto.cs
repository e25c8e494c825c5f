// Stand-in for the outside ILS.Common library: a product of the licence portal.
namespace ILS.Common.DataModels
{
    public class ProductDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string BrandName { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public int TypeId { get; set; }
        public bool Enabled { get; set; }
    }
}
