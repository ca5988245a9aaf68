/*
 * Maps the geometry-side Representation (the alias chosen over the other Representation type in
 * scope) for the generic representation mapper. The name and the items live on the wrapped Rep and
 * are set through its Raw methods. The context of items is a property on the wrapper. Once the
 * item has been read, its Rep is registered in the file's item list.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.Items;
using Representation = GalriVo.RW.Geometry.Step.Items.Representation;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class RepresentationMapper : RepresentationBaseMapper<Representation, IRepresentationItem, RepresentationContext>
    {
        protected override void SetName(Representation inItem, string inName)
        {
            inItem.Rep.SetUserNameRaw(inName);
        }

        protected override void SetItems(Representation inItem, List<IRepresentationItem> inItems)
        {
            inItem.Rep.SetItemsRaw(inItems);
        }

        protected override void SetItem(Representation inItem, int inIndix, IRepresentationItem inRepresentationItem)
        {
            inItem.Rep.SetItemRaw(inIndix, inRepresentationItem);
        }

        protected override void SetContextOfItems(Representation inItem, RepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        /// <summary>
        /// After the base step, the inner Rep (not the wrapper) is appended to inFile.Items. Every
        /// call appends again, and nothing here checks whether Rep is already present, so a second
        /// call for the same item lists it twice.
        /// </summary>
        protected override void AfterReadingFileTyped(int inId, Representation inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            inFile.Items.Add(inItem.Rep);
        }

        protected override string GetName(Representation inItem)
        {
            return inItem.Rep.UserName;
        }

        protected override List<IRepresentationItem> GetItems(Representation inItem)
        {
            return inItem.Rep.Items;
        }

        protected override RepresentationContext GetContextOfItems(Representation inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
