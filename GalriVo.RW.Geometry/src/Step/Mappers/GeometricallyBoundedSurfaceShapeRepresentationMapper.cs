/*
 * Maps a GeometricallyBoundedSurfaceShapeRepresentation for the base mapper of that entity type.
 * Name and items are written through the representation's own SetName, SetItems and SetItem
 * methods, but they are read back from its Rep object. The context of items is a plain property.
 * After a file is read, the item's own AfterReadingFile is called with the file and the binder.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.Items;
using ItemMappers = GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class GeometricallyBoundedSurfaceShapeRepresentationMapper : ItemMappers.GeometricallyBoundedSurfaceShapeRepresentationBaseMapper<GeometricallyBoundedSurfaceShapeRepresentation, IRepresentationItem, RepresentationContext>
    {
        protected override void SetName(GeometricallyBoundedSurfaceShapeRepresentation inItem, string inName)
        {
            inItem.SetName(inName);
        }

        protected override void SetItems(GeometricallyBoundedSurfaceShapeRepresentation inItem, List<IRepresentationItem> inItems)
        {
            inItem.SetItems(inItems);
        }

        protected override void SetItem(GeometricallyBoundedSurfaceShapeRepresentation inItem, int inIndix, IRepresentationItem inRepresentationItem)
        {
            inItem.SetItem(inIndix, inRepresentationItem);
        }

        protected override void SetContextOfItems(GeometricallyBoundedSurfaceShapeRepresentation inItem, RepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        /// <summary>
        /// The base step runs first and the item's hook second, so AfterReadingFile sees the item
        /// as the base class left it. The hook takes the file before the binder, the reverse of
        /// this method's parameter order.
        /// </summary>
        protected override void AfterReadingFileTyped(int inId, GeometricallyBoundedSurfaceShapeRepresentation inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            inItem.AfterReadingFile(inFile, inBinder);
        }

        /// <summary>
        /// Reads the name from Rep.UserName rather than from a property on the wrapper, in the same
        /// way that GetItems reads Rep.Items.
        /// </summary>
        protected override string GetName(GeometricallyBoundedSurfaceShapeRepresentation inItem)
        {
            return inItem.Rep.UserName;
        }

        protected override List<IRepresentationItem> GetItems(GeometricallyBoundedSurfaceShapeRepresentation inItem)
        {
            return inItem.Rep.Items;
        }

        protected override RepresentationContext GetContextOfItems(GeometricallyBoundedSurfaceShapeRepresentation inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
