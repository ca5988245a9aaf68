/*
 * Maps IFC connected face sets onto OpenShape for a shared base mapper, exchanging the face list
 * either as a whole or one face at a time.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers;

/// <summary>
/// Mapper pour les ConnectedFaceSets de GalriVo
/// </summary>
internal class IfcConnectedFaceSetMapper : IfcConnectedFaceSetBaseMapper<OpenShape, Face>
{
    #region IfcConnectedFaceSetBaseMapper<OpenShape, Face>

    protected override void SetCfsFaces(OpenShape inItem, List<Face> inCfsFaces)
    {
        inItem.FaceList = inCfsFaces;
    }

    protected override void SetCfsFace(OpenShape inItem, int inIndix, Face inCfsFace)
    {
        // Writes into the existing FaceList by index, so SetCfsFaces must first have installed a
        // list that already holds that index; a shorter list throws.
        inItem.FaceList[inIndix] = inCfsFace;
    }

   protected override List<Face> GetCfsFaces(OpenShape inItem)
   {
       return inItem.FaceList;
   }

    #endregion  IfcConnectedFaceSetBaseMapper<OpenShape, Face>
}
