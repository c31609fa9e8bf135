using Exodus.Types;

namespace Exodus.Core
{
    /// <summary>
    /// Interface for ProductId
    /// </summary>
    internal interface IProductIdProvider
    {
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>The product id.</value>
        LicenseProductId ProductId
        {
            get;
        }
    }
}
