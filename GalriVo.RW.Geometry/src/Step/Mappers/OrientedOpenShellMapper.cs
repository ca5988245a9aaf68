/*
 * Maps an oriented open shell onto OrientedOpenShape, which holds its own face list plus the
 * OpenShape it refers to. The orientation is stored inverted as IsReversed: SetOrientation writes
 * its negation and GetOrientation negates it back, so true in the file means not reversed. The
 * post-read handling matches the open shell mapper: RemoveFacesWithNullPointer first, then the
 * surface flag when ShapesAsSurfaces is set.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class OrientedOpenShellMapper : GalriVo.RW.Step.ItemMappers.OrientedOpenShellBaseMapper<GalriVo.Geometry.Shapes.OrientedOpenShape, GalriVo.Geometry.Faces.Face, GalriVo.Geometry.Shapes.OpenShape>
    {
        protected override void SetName(GalriVo.Geometry.Shapes.OrientedOpenShape inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetFaceList(GalriVo.Geometry.Shapes.OrientedOpenShape inItem, System.Collections.Generic.List<GalriVo.Geometry.Faces.Face> inFaceList)
        {
            inItem.SetFaceListRaw(inFaceList);
        }

        protected override void SetFace(GalriVo.Geometry.Shapes.OrientedOpenShape inItem, int inIndix, GalriVo.Geometry.Faces.Face inFace)
        {
            inItem.SetFaceRaw(inIndix, inFace);
        }

        protected override void SetOpenShellElement(GalriVo.Geometry.Shapes.OrientedOpenShape inItem, GalriVo.Geometry.Shapes.OpenShape inOpenShellElement)
        {
            // The referenced open shell is stored as Shape and read back by GetOpenShellElement.
            inItem.SetShapeRaw(inOpenShellElement);
        }

        protected override void SetOrientation(GalriVo.Geometry.Shapes.OrientedOpenShape inItem, System.Boolean inOrientation)
        {
            // Example: an orientation of true gives IsReversed false, and false gives IsReversed
            // true.
            inItem.SetIsReversedRaw(!inOrientation);
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.Geometry.Shapes.OrientedOpenShape inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            inItem.RemoveFacesWithNullPointer();
            if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
            {
                inItem.SetIsSurfaceRaw(true);
            }
        }

        protected override System.String GetName(GalriVo.Geometry.Shapes.OrientedOpenShape inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<GalriVo.Geometry.Faces.Face> GetFaceList(GalriVo.Geometry.Shapes.OrientedOpenShape inItem)
        {
            return inItem.FaceList;
        }

        protected override GalriVo.Geometry.Shapes.OpenShape GetOpenShellElement(GalriVo.Geometry.Shapes.OrientedOpenShape inItem)
        {
            return inItem.Shape;
        }

        protected override System.Boolean GetOrientation(GalriVo.Geometry.Shapes.OrientedOpenShape inItem)
        {
            // Inverse of SetOrientation, so a value that is written and then read back comes out
            // unchanged.
            return !inItem.IsReversed;
        }
    }
}
