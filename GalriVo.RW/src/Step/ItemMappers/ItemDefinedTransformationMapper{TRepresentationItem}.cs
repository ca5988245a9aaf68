/*
 * Maps ItemDefinedTransformation<TRepresentationItem> objects by copying the name, the description
 * and both transform items directly to and from their properties. The base mappers call the
 * setters while reading and the getters while writing. Because TRepresentationItem is left open,
 * this class can serve any reference type that a subclass fixes.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public class ItemDefinedTransformationMapper<TRepresentationItem> : ItemDefinedTransformationBaseMapper<ItemDefinedTransformation<TRepresentationItem>, TRepresentationItem>
		where TRepresentationItem : class
    {
        protected override void SetName(ItemDefinedTransformation<TRepresentationItem> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ItemDefinedTransformation<TRepresentationItem> inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// Each slot has its own setter because the base resolves the two references in separate
        /// binder callbacks.
        /// </summary>
        protected override void SetTransformItem1(ItemDefinedTransformation<TRepresentationItem> inItem, TRepresentationItem inTransformItem1)
        {
            inItem.TransformItem1 = inTransformItem1;
        }

        protected override void SetTransformItem2(ItemDefinedTransformation<TRepresentationItem> inItem, TRepresentationItem inTransformItem2)
        {
            inItem.TransformItem2 = inTransformItem2;
        }

        protected override string GetName(ItemDefinedTransformation<TRepresentationItem> inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ItemDefinedTransformation<TRepresentationItem> inItem)
        {
            return inItem.Description;
        }

        /// <summary>
        /// Returns whatever the slot holds, so an item whose binding never completed hands null to
        /// the writer.
        /// </summary>
        protected override TRepresentationItem GetTransformItem1(ItemDefinedTransformation<TRepresentationItem> inItem)
        {
            return inItem.TransformItem1;
        }

        protected override TRepresentationItem GetTransformItem2(ItemDefinedTransformation<TRepresentationItem> inItem)
        {
            return inItem.TransformItem2;
        }
    }
}
