/*
 * Maps a geometric curve set onto a GeometryItemList. On read, the name and elements go through
 * the list's raw setters, and SetElement replaces one entry by index. On write, they are read back
 * from UserName and Items. Once the file is read, the list takes its color from any styled item
 * bound to the same entity id.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Step.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	class GeometricCurveSetMapper : GeometricCurveSetBaseMapper<GeometryItemList, IGeometryItem>
	{
		#region Protected methods

		protected override void SetName(GeometryItemList inItem, string inName)
		{
			inItem.SetUserNameRaw(inName);
		}

		protected override void SetElements(GeometryItemList inItem, List<IGeometryItem> inElements)
		{
			inItem.SetItemsRaw(inElements);
		}

		protected override void SetElement(GeometryItemList inItem, int inIndix, IGeometryItem inElement)
		{
			inItem.SetItemRaw(inIndix, inElement);
		}

		protected override void AfterReadingFileTyped(int inId, GeometryItemList inItem, IBinder inBinder, ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
			// Color is applied after the base step, keyed by the entity id inId.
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

		#endregion
	}
}
