/*
 * Binds FacetedBrepShapeRepresentation to its generic base mapper. The setters store the name, the
 * item list, single items by index and the context on the representation. The getters read the
 * name and items back from its inner Rep and the context from the representation itself. After the
 * file is read, the base post-read step runs first, then the representation's own AfterReadingFile
 * receives the file and binder.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	class FacetedBrepShapeRepresentationMapper : FacetedBrepShapeRepresentationBaseMapper<FacetedBrepShapeRepresentation, IRepresentationItem, RepresentationContext>
	{
		protected override void SetName(FacetedBrepShapeRepresentation inItem, string inName)
		{
			inItem.SetName(inName);
		}

		protected override void SetItems(FacetedBrepShapeRepresentation inItem, List<IRepresentationItem> inItems)
		{
			inItem.SetItems(inItems);
		}

		protected override void SetItem(FacetedBrepShapeRepresentation inItem, int inIndix, IRepresentationItem inRepresentationItem)
		{
			inItem.SetItem(inIndix, inRepresentationItem);
		}

		protected override void SetContextOfItems(FacetedBrepShapeRepresentation inItem, RepresentationContext inContextOfItems)
		{
			inItem.ContextOfItems = inContextOfItems;
		}

		protected override void AfterReadingFileTyped(int inId, FacetedBrepShapeRepresentation inItem, IBinder inBinder, ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
			// Runs after the base step, so the representation's own post-read work sees whatever
			// the base step has set up.
			inItem.AfterReadingFile(inFile, inBinder);
		}

		protected override string GetName(FacetedBrepShapeRepresentation inItem)
		{
			// The name is read from the inner Rep, not through the representation's SetName path.
			return inItem.Rep.UserName;
		}

		protected override List<IRepresentationItem> GetItems(FacetedBrepShapeRepresentation inItem)
		{
			return inItem.Rep.Items;
		}

		protected override RepresentationContext GetContextOfItems(FacetedBrepShapeRepresentation inItem)
		{
			return inItem.ContextOfItems;
		}
	}
}
