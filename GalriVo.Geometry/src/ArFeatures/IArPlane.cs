/*
 * Declares an AR plane: an exact shape with faces that carries a plane identifier, a surface frame
 * and a 2D range. The identifier has a flagged setter and a Raw setter.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
    public interface IArPlane
                        : IExactShape,
                        IWithFacesShape
    {
        #region Properties -------------------------------------------

        string PlaneIdentifier { get; set; }

        void SetPlaneIdentifier(string inValue, bool inManageUndoRedo);

        void SetPlaneIdentifierRaw(string inValue);


        FrameRef SurfaceFrame { get; set; }

        Range2D Range { get; set; }

        #endregion
    }
}
