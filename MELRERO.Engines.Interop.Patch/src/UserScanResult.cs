using System.Collections.Generic;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Represents one user found on a machine along with the product information found in that user's
    /// portion of the registry.
    /// </summary>
    public sealed class UserScanResult
    {
        private readonly string _userId;
        private readonly string _userName;
        private readonly IReadOnlyCollection<ProductResult> _productsResult;

        /// <summary>
        /// No arguments are validated, so UserId, UserName and ProductsResult may be null.
        /// </summary>
        internal UserScanResult(
            string userId,
            string userName,
            IReadOnlyCollection<ProductResult> productsResult)
        {
            _userId = userId;
            _userName = userName;
            _productsResult = productsResult;
        }

        /// <summary>
        /// User's SID.
        /// </summary>
        public string UserId { get { return _userId; } }

        /// <summary>
        /// Windows ID of the user.
        /// </summary>
        public string UserName { get { return _userName; } }

        /// <summary>
        /// Products and their patches for this user.
        /// </summary>
        public IReadOnlyCollection<ProductResult> ProductsResult { get { return _productsResult; } }
    }
}
