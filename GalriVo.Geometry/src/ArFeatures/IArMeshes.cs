/*
 * Declares the assembly and shape container that holds AR meshes in an ObservableCollection, so
 * adding, removing or replacing items in the list raises CollectionChanged. The whole list and a
 * single mesh at an index each have a setter with an inManageUndoRedo flag and a Raw setter, and
 * single meshes also have an AndParent Raw form.
 */
using System.Collections.ObjectModel;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
    public interface IArMeshes
                        : IAssembly,
                        IShapesContainer
    {
        #region Properties -------------------------------------------

        ObservableCollection<IArMesh> ArMeshList { get; set; }

        void SetArMeshList(ObservableCollection<IArMesh> inValue,
                           bool inManageUndoRedo);

        void SetArMeshListRaw(ObservableCollection<IArMesh> inValue);

        void SetArMesh(int inIndix,
                       IArMesh inShape,
                       bool inManageUndoRedo);

        void SetArMeshRaw(int inIndix,
                          IArMesh inArMesh);

        void SetArMeshAndParentRaw(int inIndix,
                                   IArMesh inArMesh);

        #endregion
    }
}
