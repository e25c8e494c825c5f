using System;
using MELRERO.Core;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Serialization.V8;

namespace MELRERO.Licensing.Client
{
    /// <summary>
    /// Represents product specification.
    /// </summary>
    public sealed class ProductSpecification
    {
        private readonly string _brand;
        private readonly string _name;
        private readonly ProductClass _productClass;
        private readonly Version _version;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSpecification" /> class.
        /// </summary>
        /// <param name="brand">Brand of the product.</param>
        /// <param name="name">Name of the product.</param>
        /// <param name="version">Version of the product.</param>
        /// <param name="productClass">Class of the product.</param>
        public ProductSpecification(string brand, string name, Version version, ProductClass productClass)
        {
            // Brand and name must be non-empty, since they are sent to the activation server in
            // every request.
            Argument.NotNullOrEmpty(brand, "brand");
            Argument.NotNullOrEmpty(name, "name");
            Argument.NotNull(version, "version");

            _brand = brand;
            _name = name;
            _productClass = productClass;
            _version = version;
        }

        /// <summary>
        /// The version goes out as Version.ToString(), e.g. 8.1.0 becomes "8.1.0", with only the
        /// components that were set.
        /// </summary>
        internal ProductDto ToDto()
        {
            return new ProductDto
            {
                Brand = _brand,
                Name = _name,
                ProductClass = (int)_productClass,
                Version = _version.ToString()
            };
        }
    }
}
