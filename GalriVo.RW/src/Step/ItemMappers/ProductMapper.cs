/*
 * Binds Product items to the product mapping, with ProductContext as the frame-of-reference type.
 * Id, name, description and the context list are each stored directly in the item's properties.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class ProductMapper : ProductBaseMapper<Product, ProductContext>
    {
        protected override void SetId(Product inItem, string inId)
        {
            inItem.Id = inId;
        }

        protected override void SetName(Product inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(Product inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// Stores the list instance itself, so later indexed writes from the binder callbacks land
        /// in the list the Product holds.
        /// </summary>
        protected override void SetFrameOfReference(Product inItem, List<ProductContext> inFrameOfReference)
        {
            inItem.ProductContextList = inFrameOfReference;
        }

        /// <summary>
        /// Writes through the List indexer, which throws if inIndix is not below the list's current
        /// Count.
        /// </summary>
        protected override void SetFrameOfReference(Product inItem, int inIndix, ProductContext inFrameOfReference)
        {
            inItem.ProductContextList[inIndix] = inFrameOfReference;
        }
    
        protected override string GetId(Product inItem)
        {
            return inItem.Id;
        }

        protected override string GetName(Product inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(Product inItem)
        {
            return inItem.Description;
        }
    
        protected override List<ProductContext> GetFrameOfReference(Product inItem)
        {
            return inItem.ProductContextList;
        }
    }
}
