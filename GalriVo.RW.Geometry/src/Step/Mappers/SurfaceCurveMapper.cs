/*
 * Maps a surface curve onto SurfaceCurve, storing its name and 3D curve. The master representation
 * is always reported as the 3D curve. After reading, every parent item that the binder lists for
 * this entity id is asked to point at the bare 3D curve instead of the surface curve.
 */
using GalriVo.Geometry.Curves;
using GalriVo.RW.Step.Items;
using Curve = GalriVo.Geometry.Curves.Curve;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class SurfaceCurveMapper : GalriVo.RW.Step.ItemMappers.SurfaceCurveBaseMapper<GalriVo.Geometry.Curves.SurfaceCurve, Curve, GalriVo.Base.Editables.Referenceable, GalriVo.RW.Step.Items.PreferredSurfaceCurveRepresentation>
    {
        protected override void SetName(GalriVo.Geometry.Curves.SurfaceCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetCurve3d(GalriVo.Geometry.Curves.SurfaceCurve inItem, Curve inCurve3d)
        {
            inItem.Curve = inCurve3d;
        }

        protected override void SetAssociatedGeometryList(GalriVo.Geometry.Curves.SurfaceCurve inItem, System.Collections.Generic.List<GalriVo.Base.Editables.Referenceable> inAssociatedGeometryList)
        {
        }

        protected override void SetAssociatedGeometry(GalriVo.Geometry.Curves.SurfaceCurve inItem, int inIndix, GalriVo.Base.Editables.Referenceable inAssociatedGeometry)
        {
        }

        protected override void SetMasterRepresentation(GalriVo.Geometry.Curves.SurfaceCurve inItem, GalriVo.RW.Step.Items.PreferredSurfaceCurveRepresentation inMasterRepresentation)
        {
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.Geometry.Curves.SurfaceCurve inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // A single ReplacingInfos instance, built with false, is shared by every parent in the
            // loop.
            var replacingInfos = new GalriVo.Base.Editables.ReplacingInfos(false);
            // The 3D curve is read once up front, so each parent receives the same replacement
            // object.
            var curve3d = inItem.Curve;

            // Each parent returned for inId is asked to swap its reference from inItem to curve3d;
            // if there are no parents, nothing changes.
            foreach (var item in inBinder.GetParentItems<GalriVo.Base.Editables.IEditable>(inId))
            {
                item.ReplaceReference(inItem, curve3d, replacingInfos);
            }
        }

        protected override string GetName(GalriVo.Geometry.Curves.SurfaceCurve inItem)
        {
            return inItem.UserName;
        }

        protected override Curve GetCurve3d(GalriVo.Geometry.Curves.SurfaceCurve inItem)
        {
            return inItem.Curve;
        }

        protected override System.Collections.Generic.List<GalriVo.Base.Editables.Referenceable> GetAssociatedGeometry(GalriVo.Geometry.Curves.SurfaceCurve inItem)
        {
            return default;
        }

        protected override GalriVo.RW.Step.Items.PreferredSurfaceCurveRepresentation GetMasterRepresentation(GalriVo.Geometry.Curves.SurfaceCurve inItem)
        {
            // A constant result that does not depend on the item.
            return PreferredSurfaceCurveRepresentation.Curve_3d;
        }
    }
}
