/*
 * Maps IFC face-based surface models onto ShapesAssembly for a shared base mapper. The model's
 * faces are stored as the assembly's shapes, and each one set individually is flagged as a
 * surface.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers;

/// <summary>
/// Mapper pour les ShapesAssembly de GalriVo
/// </summary>
internal class IfcFaceBasedSurfaceModelMapper : IfcFaceBasedSurfaceModelBaseMapper<ShapesAssembly, IShape>
{
    #region IfcFaceBasedSurfaceModelBaseMapper<ShapesAssembly, IShape>

    protected override void SetFbsmFaces(ShapesAssembly inItem, List<IShape> inFbsmFaces)
    {
        // The incoming list is copied into a new ObservableCollection, so later changes to
        // inFbsmFaces do not reach the assembly.
        inItem.SetShapeListRaw(new ObservableCollection<IShape>(inFbsmFaces));
    }

    protected override void SetFbsmFace(ShapesAssembly inItem, int inIndix, IShape inFbsmFace)
    {
        // Each non-null shape is marked as a surface before it is stored, while a null entry is
        // stored unmarked.
        if (inFbsmFace != null)
            inFbsmFace.SetIsSurfaceRaw(true);

        inItem.SetShapeAndParentRaw(inIndix, inFbsmFace);
    }

    protected override List<IShape> GetFbsmFaces(ShapesAssembly inItem)
    {
        // Builds a new list from the assembly in index order, sized to ShapesCount.
        List<IShape> shapes = new List<IShape>(inItem.ShapesCount);
        for (int i = 0; i < inItem.ShapesCount; i++)
        {
            shapes.Add(inItem.GetShape(i));
        }
        return shapes;
    }

    #endregion  IfcFaceBasedSurfaceModelBaseMapper<ShapesAssembly, IShape>
}
