using GalriVo.Geometry;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Mapper for <see cref="ShapeRepresentation"/>.
    /// </summary>
    internal class ShapeRepresentationMapper : ShapeRepresentationBaseMapper<ShapeRepresentation, IRepresentationItem, RepresentationContext>
    {
        /// <summary>
        /// Sets the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inName">Name value.</param>
        protected override void SetName(ShapeRepresentation inItem, string inName)
        {
            // The name is set on the item while reading, but GetName returns Rep.UserName when
            // writing.
            inItem.SetName(inName);
        }

        /// <summary>
        /// Sets the Items of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inItems">A list of representation items.</param>
        protected override void SetItems(ShapeRepresentation inItem, List<IRepresentationItem> inItems)
        {
            // A whole list and single indexed items can each be set; the base mapper picks which
            // one it calls.
            inItem.SetItems(inItems);
        }
        /// <summary>
        /// Sets a single Item of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inIndix">The index of the representation item to set.</param>
        /// <param name="inRepresentationItem">A representation item.</param>
        protected override void SetItem(ShapeRepresentation inItem, int inIndix, IRepresentationItem inRepresentationItem)
        {
            inItem.SetItem(inIndix, inRepresentationItem);
        }

        /// <summary>
        /// Sets the ContextOfItems of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inContextOfItems">An <see cref="RepresentationContext"/> entity.</param>
        protected override void SetContextOfItems(ShapeRepresentation inItem, RepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override void AfterReadingFileTyped(int inId, ShapeRepresentation inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // The base step runs first, then the item's own post-read work, which can use the file
            // and the binder.
            inItem.AfterReadingFile(inFile, inBinder);
        }

        /// <summary>
        /// Returns the value of the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override string GetName(ShapeRepresentation inItem)
        {
            return inItem.Rep.UserName;
        }

        /// <summary>
        /// Returns the representation items of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<IRepresentationItem> GetItems(ShapeRepresentation inItem)
        {
            // The list is returned as it is held in Rep.
            return inItem.Rep.Items;
        }

        /// <summary>
        /// Returns the ContextOfItems of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override RepresentationContext GetContextOfItems(ShapeRepresentation inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
