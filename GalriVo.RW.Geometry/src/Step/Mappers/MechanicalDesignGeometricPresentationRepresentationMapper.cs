/*
 * Maps STEP mechanical_design_geometric_presentation_representation entities onto wrapper objects
 * whose name and items live on a wrapped Rep, while the context of items is held on the wrapper.
 * After reading, the wrapped Rep is also added to the file's top-level items, so it can be reached
 * from the file apart from the wrapper. Writing reads the name and items back from that same Rep.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class MechanicalDesignGeometricPresentationRepresentationMapper : MechanicalDesignGeometricPresentationRepresentationBaseMapper<MechanicalDesignGeometricPresentationRepresentation,GalriVo.Geometry.Representations.IRepresentationItem, RepresentationContext>
	{
		protected override void SetName(MechanicalDesignGeometricPresentationRepresentation inItem, string inName) => inItem.Rep.SetUserNameRaw(inName);

		protected override void SetItems(MechanicalDesignGeometricPresentationRepresentation inItem, List<GalriVo.Geometry.Representations.IRepresentationItem> inItems) => inItem.Rep.SetItemsRaw(inItems);

		protected override void SetItem(MechanicalDesignGeometricPresentationRepresentation inItem, int inIndix, GalriVo.Geometry.Representations.IRepresentationItem inRepresentationItem) => inItem.Rep.SetItemRaw(inIndix, inRepresentationItem);

		protected override void SetContextOfItems(MechanicalDesignGeometricPresentationRepresentation inItem, RepresentationContext inContextOfItems) => inItem.ContextOfItems = inContextOfItems;

		/// <summary>
		/// The base post-read step runs first. The Rep is then appended to inFile.Items with no
		/// check for an existing entry, so running this twice for one item adds it twice.
		/// </summary>
		protected override void AfterReadingFileTyped(int inId, MechanicalDesignGeometricPresentationRepresentation inItem, IBinder inBinder, ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

			// Add the shape rep directly into file
			inFile.Items.Add(inItem.Rep);
		}

		protected override string GetName(MechanicalDesignGeometricPresentationRepresentation inItem) => inItem.Rep.UserName;

		protected override List<GalriVo.Geometry.Representations.IRepresentationItem> GetItems(MechanicalDesignGeometricPresentationRepresentation inItem) => inItem.Rep.Items;

		protected override RepresentationContext GetContextOfItems(MechanicalDesignGeometricPresentationRepresentation inItem) => inItem.ContextOfItems;
	}
}
