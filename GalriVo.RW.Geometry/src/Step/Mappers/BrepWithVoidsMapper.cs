/*
 * Maps a solid boundary representation with voids onto ManifoldSolidBrepWithVoids, which holds an
 * outer ClosedShape plus a list of OrientedClosedShape voids. The setters store the name, outer
 * shell and voids through raw setters, and the getters read them back. After a file has been read,
 * the item is flagged as a surface when the binder's geometry simplifier has ShapesAsSurfaces set.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class BrepWithVoidsMapper : GalriVo.RW.Step.ItemMappers.BrepWithVoidsBaseMapper<GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids, GalriVo.Geometry.Shapes.OrientedClosedShape, GalriVo.Geometry.Shapes.ClosedShape>
    {
        protected override void SetName(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetOuter(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem, GalriVo.Geometry.Shapes.ClosedShape inOuter)
        {
            inItem.SetOuterRaw(inOuter);
            // An outer shell without its own name takes the solid's UserName as it stands at this
            // call, so the result depends on whether SetName has already run. A null or already
            // named outer shell is left as is.
            if (inOuter != null && string.IsNullOrEmpty(inOuter.UserName))
            {
                inOuter.SetUserNameRaw(inItem.UserName);
            }
        }

        protected override void SetVoids(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem, System.Collections.Generic.List<GalriVo.Geometry.Shapes.OrientedClosedShape> inVoids)
        {
            inItem.SetVoidListRaw(inVoids);
        }

        protected override void SetVoid(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem, int inIndix, GalriVo.Geometry.Shapes.OrientedClosedShape inVoid)
        {
            inItem.SetVoidRaw(inIndix, inVoid);
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // When ShapesAsSurfaces is false, the surface flag is not touched and keeps its
            // current value.
            if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
            {
                inItem.SetIsSurfaceRaw(true);
            }
        }

        protected override System.String GetName(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem)
        {
            return inItem.UserName;
        }

        protected override GalriVo.Geometry.Shapes.ClosedShape GetOuter(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem)
        {
            return inItem.Outer;
        }

        protected override System.Collections.Generic.List<GalriVo.Geometry.Shapes.OrientedClosedShape> GetVoids(GalriVo.Geometry.Shapes.ManifoldSolidBrepWithVoids inItem)
        {
            return inItem.VoidList;
        }
    }
}
