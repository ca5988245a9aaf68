/*
 * Binds GeometricallyBoundedWireframeShapeRepresentation to its generic base mapper in the same
 * way as the other shape-representation mappers. The setters put the name, items, single items and
 * context on the representation. The getters take the name and items from its inner Rep and the
 * context from the representation. After reading, the base post-read step runs before the
 * representation's own AfterReadingFile.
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
	class GeometricallyBoundedWireframeShapeRepresentationMapper : GeometricallyBoundedWireframeShapeRepresentationBaseMapper<GeometricallyBoundedWireframeShapeRepresentation, IRepresentationItem, RepresentationContext>
	{
		protected override void SetName(GeometricallyBoundedWireframeShapeRepresentation inItem, string inName)
		{
			inItem.SetName(inName);
		}

		protected override void SetItems(GeometricallyBoundedWireframeShapeRepresentation inItem, List<IRepresentationItem> inItems)
		{
			inItem.SetItems(inItems);
		}

		protected override void SetItem(GeometricallyBoundedWireframeShapeRepresentation inItem, int inIndix, IRepresentationItem inRepresentationItem)
		{
			inItem.SetItem(inIndix, inRepresentationItem);
		}

		protected override void SetContextOfItems(GeometricallyBoundedWireframeShapeRepresentation inItem, RepresentationContext inContextOfItems)
		{
			inItem.ContextOfItems = inContextOfItems;
		}

		protected override void AfterReadingFileTyped(int inId, GeometricallyBoundedWireframeShapeRepresentation inItem, IBinder inBinder, ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
			// Comes after the base step so the representation works on items and context already
			// filled in during reading.
			inItem.AfterReadingFile(inFile, inBinder);
		}

		protected override string GetName(GeometricallyBoundedWireframeShapeRepresentation inItem)
		{
			// Reads the name from Rep rather than from the representation, so it reflects whatever
			// SetName stored there.
			return inItem.Rep.UserName;
		}

		protected override List<IRepresentationItem> GetItems(GeometricallyBoundedWireframeShapeRepresentation inItem)
		{
			return inItem.Rep.Items;
		}

		protected override RepresentationContext GetContextOfItems(GeometricallyBoundedWireframeShapeRepresentation inItem)
		{
			return inItem.ContextOfItems;
		}
	}
}
