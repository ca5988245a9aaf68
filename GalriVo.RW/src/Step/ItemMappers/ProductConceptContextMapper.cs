/*
 * Implements the accessors of ProductConceptContextBaseMapper for ProductConceptContext, with
 * ApplicationContext as the frame-of-reference type. Each accessor assigns or returns the Name,
 * FrameOfReference or MarketSegmentType property directly. This class converts, checks and orders
 * nothing itself; it only links the base's abstract setters and getters to the item.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    class ProductConceptContextMapper : ProductConceptContextBaseMapper<ProductConceptContext, ApplicationContext>
    {
        protected override void SetName(ProductConceptContext inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFrameOfReference(ProductConceptContext inItem, ApplicationContext inFrameOfReference)
        {
            inItem.FrameOfReference = inFrameOfReference;
        }

        protected override void SetMarketSegmentType(ProductConceptContext inItem, string inMarketSegmentType)
        {
            inItem.MarketSegmentType = inMarketSegmentType;
        }

        protected override string GetName(ProductConceptContext inItem)
        {
            return inItem.Name;
        }

        protected override ApplicationContext GetFrameOfReference(ProductConceptContext inItem)
        {
            return inItem.FrameOfReference;
        }

        protected override string GetMarketSegmentType(ProductConceptContext inItem)
        {
            return inItem.MarketSegmentType;
        }
    }
}
