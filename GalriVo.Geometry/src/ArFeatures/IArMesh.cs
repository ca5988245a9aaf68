/*
 * Declares an AR mesh: a rendering hybrid shape with faces, named by a mesh identifier string that
 * has a property, a flagged setter and a Raw setter.
 */
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
    public interface IArMesh
                    : IRenderingHybridShape,
                      IWithFacesShape
    {
        #region Properties ------------------------------------------

        string MeshIdentifier { get; set; }

        void SetMeshIdentifier(string inValue, bool inManageUndoRedo);

        void SetMeshIdentifierRaw(string inValue);

        #endregion
    }
}
