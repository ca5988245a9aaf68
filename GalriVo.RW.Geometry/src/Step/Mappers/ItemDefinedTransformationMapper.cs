using GalriVo.Geometry;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Mapper for <see cref="ItemDefinedTransformation"/>.
    /// </summary>
    internal class ItemDefinedTransformationMapper : ItemDefinedTransformationBaseMapper<ItemDefinedTransformation, IRepresentationItem>
    {
        /// <summary>
        /// Sets the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inName">Name value.</param>
        protected override void SetName(ItemDefinedTransformation inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }
        /// <summary>
        /// Sets the Description of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inDescription">Description value.</param>
        protected override void SetDescription(ItemDefinedTransformation inItem, string inDescription)
        {
            inItem.SetUserDescrRaw(inDescription);
        }

        /// <summary>
        /// Sets the TransformItem1 of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inTransformItem1">TransformItem1 element.</param>
        protected override void SetTransformItem1(ItemDefinedTransformation inItem, IRepresentationItem inTransformItem1)
        {
            // The raw setter is used while reading, before the referenced item may be complete.
            inItem.SetTransformItem1Raw(inTransformItem1);
        }
        /// <summary>
        /// Sets the TransformItem2 of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inTransformItem2">TransformItem2 element.</param>
        protected override void SetTransformItem2(ItemDefinedTransformation inItem, IRepresentationItem inTransformItem2)
        {
            // The raw setter is used while reading, before the referenced item may be complete.
            inItem.SetTransformItem2Raw(inTransformItem2);
        }

        /// <summary>
        /// Returns the value of the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override string GetName(ItemDefinedTransformation inItem)
        {
            return inItem.UserName;
        }
        /// <summary>
        /// Returns the value of the Description of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override string GetDescription(ItemDefinedTransformation inItem)
        {
            return inItem.UserDescr;
        }

        /// <summary>
        /// Returns the TransformItem1 
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override IRepresentationItem GetTransformItem1(ItemDefinedTransformation inItem)
        {
            // Item 1 and item 2 are written back in the same order they were read.
            return inItem.TransformItem1;
        }
        /// <summary>
        /// Returns the TransformItem2.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override IRepresentationItem GetTransformItem2(ItemDefinedTransformation inItem)
        {
            return inItem.TransformItem2;
        }
    }
}
