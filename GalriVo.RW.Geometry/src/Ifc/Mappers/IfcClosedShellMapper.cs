/*
 * Maps IFC closed shells onto ClosedShape. The face list can be set whole or one index at a time
 * through the base mapper, and is read back unchanged for writing.
 */
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.ItemMappers;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcClosedShellMapper : IfcClosedShellBaseMapper<ClosedShape, Face>
    {
        protected override void SetCfsFaces(ClosedShape inItem, System.Collections.Generic.List<Face> inCfsFaces)
        {
            inItem.SetFaceList(inCfsFaces, false);
        }

        /// <summary>
        /// Called for a single face position, unlike SetCfsFaces, which hands over the whole list
        /// at once.
        /// </summary>
        protected override void SetCfsFace(ClosedShape inItem, int inIndix, Face inCfsFace)
        {
            inItem.SetFace(inIndix, inCfsFace, false);
        }

        protected override System.Collections.Generic.List<Face> GetCfsFaces(ClosedShape inItem)
        {
            return inItem.FaceList;
        }
    }
}
