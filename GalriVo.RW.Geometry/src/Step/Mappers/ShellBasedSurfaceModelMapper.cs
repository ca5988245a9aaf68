/*
 * Maps a shell-based surface model onto a ShapesAssembly whose shapes are the model's boundary
 * shells. A shell placed by index is flagged as a surface before it is attached. The getter
 * rebuilds a plain list from the assembly's indexed shapes.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class ShellBasedSurfaceModelMapper : GalriVo.RW.Step.ItemMappers.ShellBasedSurfaceModelBaseMapper<GalriVo.Geometry.Assemblies.ShapesAssembly, GalriVo.Geometry.Shapes.IShape>
    {
        protected override void SetName(GalriVo.Geometry.Assemblies.ShapesAssembly inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetSbsmBoundaryList(GalriVo.Geometry.Assemblies.ShapesAssembly inItem, System.Collections.Generic.List<GalriVo.Geometry.Shapes.IShape> inSbsmBoundaryList)
        {
            // The list is copied into a new ObservableCollection, so later changes to
            // inSbsmBoundaryList do not reach the assembly.
            inItem.SetShapeListRaw(new System.Collections.ObjectModel.ObservableCollection<GalriVo.Geometry.Shapes.IShape>(inSbsmBoundaryList));
        }

        protected override void SetSbsmBoundary(GalriVo.Geometry.Assemblies.ShapesAssembly inItem, int inIndix, GalriVo.Geometry.Shapes.IShape inSbsmBoundary)
        {
            // Only this indexed path sets the surface flag. A null entry skips the flag but is
            // still handed to SetShapeAndParentRaw.
            if (inSbsmBoundary != null)
            {
                inSbsmBoundary.SetIsSurfaceRaw(true);
            }

            inItem.SetShapeAndParentRaw(inIndix, inSbsmBoundary);
        }

        protected override System.String GetName(GalriVo.Geometry.Assemblies.ShapesAssembly inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<GalriVo.Geometry.Shapes.IShape> GetSbsmBoundaryList(GalriVo.Geometry.Assemblies.ShapesAssembly inItem)
        {
            // Capacity is preset to ShapesCount; with zero shapes the method returns an empty
            // list, not null.
            var list = new System.Collections.Generic.List<GalriVo.Geometry.Shapes.IShape>(inItem.ShapesCount);
            for (int i = 0; i < inItem.ShapesCount; i++)
            {
                list.Add(inItem.GetShape(i));
            }

            return list;
        }
    }
}
