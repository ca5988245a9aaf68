/*
 * Maps an open shell onto OpenShape, a named list of Face items. Faces arrive either as a whole
 * list or one at a time by index, and both paths store them through raw setters. After reading,
 * RemoveFacesWithNullPointer is called on the shape. The shape is then flagged as a surface when
 * the geometry simplifier's ShapesAsSurfaces option is on.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class OpenShellMapper : GalriVo.RW.Step.ItemMappers.OpenShellBaseMapper<GalriVo.Geometry.Shapes.OpenShape, GalriVo.Geometry.Faces.Face>
    {
        protected override void SetName(GalriVo.Geometry.Shapes.OpenShape inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetFaceList(GalriVo.Geometry.Shapes.OpenShape inItem, System.Collections.Generic.List<GalriVo.Geometry.Faces.Face> inFaceList)
        {
            inItem.SetFaceListRaw(inFaceList);
        }

        protected override void SetFace(GalriVo.Geometry.Shapes.OpenShape inItem, int inIndix, GalriVo.Geometry.Faces.Face inFace)
        {
            inItem.SetFaceRaw(inIndix, inFace);
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.Geometry.Shapes.OpenShape inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // Runs after the base post-read step and before the surface flag is applied.
            inItem.RemoveFacesWithNullPointer();
            if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
            {
                inItem.SetIsSurfaceRaw(true);
            }
        }

        protected override System.String GetName(GalriVo.Geometry.Shapes.OpenShape inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<GalriVo.Geometry.Faces.Face> GetFaceList(GalriVo.Geometry.Shapes.OpenShape inItem)
        {
            return inItem.FaceList;
        }
    }
}
