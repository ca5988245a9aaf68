/*
 * Maps STEP advanced_brep_shape_representation entities onto AdvancedBrepShapeRepresentation
 * objects by supplying the typed setters and getters that the generic base mapper calls during
 * reading and writing. The item list and the name that is written back are held by the wrapped
 * Rep, while the context of items lives on the wrapper itself. After the file is read, the base
 * post-read step runs and then the item's own AfterReadingFile, which receives the file and the
 * binder.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class AdvancedBrepShapeRepresentationMapper : AdvancedBrepShapeRepresentationBaseMapper<AdvancedBrepShapeRepresentation,IRepresentationItem,RepresentationContext>
	{
		protected override void SetName(AdvancedBrepShapeRepresentation inItem, string inName) => inItem.SetName(inName);

		protected override void SetItems(AdvancedBrepShapeRepresentation inItem, List<IRepresentationItem> inItems) => inItem.Rep.SetItemsRaw(inItems);

		protected override void SetItem(AdvancedBrepShapeRepresentation inItem, int inIndix, IRepresentationItem inRepresentationItem) => inItem.SetItem(inIndix, inRepresentationItem);

		protected override void SetContextOfItems(AdvancedBrepShapeRepresentation inItem, RepresentationContext inContextOfItems) => inItem.ContextOfItems = inContextOfItems;

		/// <summary>
		/// The base post-read step is called before the item's own AfterReadingFile, so any state
		/// the base sets up for this id is already in place when the item runs its pass.
		/// </summary>
		protected override void AfterReadingFileTyped(int inId, AdvancedBrepShapeRepresentation inItem, Express.Syntaxes.IBinder inBinder, Express.ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

			inItem.AfterReadingFile(inFile, inBinder);
		}

		protected override string GetName(AdvancedBrepShapeRepresentation inItem) => inItem.Rep.UserName;

		protected override List<IRepresentationItem> GetItems(AdvancedBrepShapeRepresentation inItem) => inItem.Rep.Items;

		protected override RepresentationContext GetContextOfItems(AdvancedBrepShapeRepresentation inItem) => inItem.ContextOfItems;
	}
}
