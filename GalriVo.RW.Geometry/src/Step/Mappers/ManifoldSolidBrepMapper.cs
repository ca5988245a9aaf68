/*
 * Maps STEP manifold solid breps onto ManifoldSolidBrep objects that have a ClosedShape as their
 * outer shell. After the file is read, the solid takes its colour from a styled item bound to its
 * id. If the simplifier requests shapes as surfaces, the solid is also flagged as a surface.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class ManifoldSolidBrepMapper : ManifoldSolidBrepBaseMapper<ManifoldSolidBrep, ClosedShape>
	{
		protected override void SetName(ManifoldSolidBrep inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetOuter(ManifoldSolidBrep inItem, ClosedShape inOuter)
		{
			inItem.SetOuterRaw(inOuter);
			// The outer shell takes the solid's name only when it has none of its own, and it gets
			// whatever name the solid holds at the moment of this call.
			if (inOuter != null && string.IsNullOrEmpty(inOuter.UserName) == true)
				inOuter.SetUserNameRaw(inItem.UserName);
		}

		protected override void AfterReadingFileTyped(int inId, ManifoldSolidBrep inItem, IBinder inBinder, Express.ExpressFile inFile)
		{
			base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
			inItem.SetColorFromStyledItem(inId, inBinder);

			if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
			{
				inItem.SetIsSurfaceRaw(true);
			}
		}

		protected override string GetName(ManifoldSolidBrep inItem) => inItem.UserName;

		protected override ClosedShape GetOuter(ManifoldSolidBrep inItem) => inItem.Outer;
	}
}
