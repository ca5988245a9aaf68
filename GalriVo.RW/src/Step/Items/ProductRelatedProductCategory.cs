using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
	/// Item representing the STEP entity PRODUCT_RELATED_PRODUCT_CATEGORY.
	/// </summary>
    public class ProductRelatedProductCategory : ProductCategory
    {
        #region Properties

        /// <summary>
        /// Gets or sets the product list.
        /// </summary>
        /// <value>
        /// The product list.
        /// </value>
        public List<Product> ProductList { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Starts with an empty product list so callers can add products without a null check.
        /// </summary>
        public ProductRelatedProductCategory() : base()
        {
            ProductList = new List<Product>();
        }

        #endregion
    }
}
