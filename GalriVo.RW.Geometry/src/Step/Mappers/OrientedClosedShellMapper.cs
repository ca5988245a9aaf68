/*
 * Maps an oriented closed shell onto an OrientedClosedShape. Name, faces and the underlying closed
 * shape pass through raw setters, and the file's orientation flag is stored inverted as
 * IsReversed. After the base after-read step, the face list is pruned with
 * RemoveFacesWithNullPointer. When the binder's geometry simplifier asks for shapes as surfaces,
 * the shape is also flagged as a surface.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class OrientedClosedShellMapper : OrientedClosedShellBaseMapper<OrientedClosedShape, Face, ClosedShape>
    {
        protected override void SetName(OrientedClosedShape inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetFaceList(OrientedClosedShape inItem, List<Face> inFaceList)
        {
            inItem.SetFaceListRaw(inFaceList);
        }

        protected override void SetFace(OrientedClosedShape inItem, int inIndix, Face inFace)
        {
            inItem.SetFaceRaw(inIndix, inFace);
        }

        protected override void SetClosedShellElement(OrientedClosedShape inItem, ClosedShape inClosedShellElement)
        {
            inItem.SetShapeRaw(inClosedShellElement);
        }

        /// <summary>
        /// Orientation true means not reversed, so true stores IsReversed false and false stores
        /// true. GetOrientation negates it back, so a value that is read and then written again
        /// comes out unchanged.
        /// </summary>
        protected override void SetOrientation(OrientedClosedShape inItem, bool inOrientation)
        {
            inItem.SetIsReversedRaw(!inOrientation);
        }

        protected override void AfterReadingFileTyped(int inId, OrientedClosedShape inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);

            // Pruning comes after the base step, so it sees the face list as the base step left
            // it.
            inItem.RemoveFacesWithNullPointer();
            // The flag is only set when the option is on; otherwise the surface flag is left as it
            // was.
            if (inBinder.GeometrySimplifier.ShapesAsSurfaces)
                inItem.SetIsSurfaceRaw(true);
        }

        protected override string GetName(OrientedClosedShape inItem)
        {
            return inItem.UserName;
        }

        protected override List<Face> GetFaceList(OrientedClosedShape inItem)
        {
            return inItem.FaceList;
        }

        protected override ClosedShape GetClosedShellElement(OrientedClosedShape inItem)
        {
            return inItem.Shape;
        }

        protected override bool GetOrientation(OrientedClosedShape inItem)
        {
            return !inItem.IsReversed;
        }
    }
}
