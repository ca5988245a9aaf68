/*
 * Declares the assembly and shape container for AR planes, with the same layout as the mesh
 * container. Its ObservableCollection raises CollectionChanged when items in the list are added,
 * removed or replaced. The whole list and one plane at an index each have an inManageUndoRedo
 * setter and a Raw setter, plus an AndParent Raw form for single planes.
 */
using System.Collections.ObjectModel;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
    public interface IArPlanes
                        : IAssembly,
                        IShapesContainer
    {
        #region Properties -------------------------------------------

        ObservableCollection<IArPlane> ArPlaneList { get; set; }

        void SetArPlaneList(ObservableCollection<IArPlane> inValue,
                            bool inManageUndoRedo);

        void SetArPlaneListRaw(ObservableCollection<IArPlane> inValue);

        void SetArPlane(int inIndix,
                        IArPlane inShape,
                        bool inManageUndoRedo);

        void SetArPlaneRaw(int inIndix,
                           IArPlane inArPlane);

        void SetArPlaneAndParentRaw(int inIndix,
                                    IArPlane inArPlane);

        #endregion
    }
}
