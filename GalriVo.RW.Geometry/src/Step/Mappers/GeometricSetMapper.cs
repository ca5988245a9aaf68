/*
 * Maps a geometric set onto a GeometryItemList. The name and the element list go in through raw
 * setters and come back out through UserName and Items. After the base after-read step has run,
 * the list is also passed its file id and the binder through SetColorFromStyledItem.
 */
using System.Collections.Generic;
using GalriVo.Geometry;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class GeometricSetMapper : GeometricSetBaseMapper<GeometryItemList, IGeometryItem>
    {
        protected override void SetName(GeometryItemList inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetElements(GeometryItemList inItem, List<IGeometryItem> inElements)
        {
            inItem.SetItemsRaw(inElements);
        }

        /// <summary>
        /// Sets one element by index, as opposed to SetElements, which hands over the whole list.
        /// </summary>
        protected override void SetElement(GeometryItemList inItem, int inIndix, IGeometryItem inElement)
        {
            inItem.SetItemRaw(inIndix, inElement);
        }

        protected override void AfterReadingFileTyped(int inId, GeometryItemList inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            // Runs only once the base after-read step has finished with the item.
            inItem.SetColorFromStyledItem(inId, inBinder);
        }

        protected override string GetName(GeometryItemList inItem)
        {
            return inItem.UserName;
        }

        protected override List<IGeometryItem> GetElements(GeometryItemList inItem)
        {
            return inItem.Items;
        }
    }
}
