/*
 * Adapts a faceted ManifoldSolidBrep and its ClosedShape outer shell to the generic faceted-brep
 * base mapper through name and outer-shell accessors. Every instance it creates is flagged as
 * faceted. An unnamed shell takes the solid's name. After the file is read, the solid takes its
 * color from a styled item and may be flagged as a surface.
 */
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	class FacetedBrepMapper : FacetedBrepBaseMapper<ManifoldSolidBrep, ClosedShape>
	{
		protected override ManifoldSolidBrep Instanciate(string inSyntax)
		{
			ManifoldSolidBrep item = base.Instanciate(inSyntax);
			item.SetIsFacetedRaw(true);
			return item;
		}

		protected override void SetName(ManifoldSolidBrep inItem, string inName)
		{
			inItem.SetUserNameRaw(inName);
		}

		protected override void SetOuter(ManifoldSolidBrep inItem, ClosedShape inOuter)
		{
			inItem.SetOuterRaw(inOuter);
			// The shell gets the solid's name as it stands at this call, so it inherits a name
			// only if SetName ran before SetOuter; a shell that already has a name keeps it.
			if (inOuter != null && string.IsNullOrEmpty(inOuter.UserName))
			{
				inOuter.SetUserNameRaw(inItem.UserName);
			}
		}

		protected override void AfterReadingFileTyped(int inId, ManifoldSolidBrep inItem, IBinder inBinder, ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
			// Si la couleur est définie via StyledItem
			inItem.SetColorFromStyledItem(inId, inBinder);
			// si les shapes doivent être interprétée en tant que surfaces
			if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
			{
				// The surface flag comes from the binder's simplifier setting, so one setting
				// applies to every solid read with that binder.
				inItem.SetIsSurfaceRaw(true);
			}
		}

		protected override string GetName(ManifoldSolidBrep inItem)
		{
			return inItem.UserName;
		}

		protected override ClosedShape GetOuter(ManifoldSolidBrep inItem)
		{
			return inItem.Outer;
		}		
	}
}
