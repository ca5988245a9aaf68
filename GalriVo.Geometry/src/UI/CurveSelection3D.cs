using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type curve.
    /// </summary>
    public class CurveSelection3D : Selection3D<ISceneObject, ICurveProviderReference>
    {
        /// <summary>
        /// Wrapped curve.
        /// </summary>
        public ICurveProviderReference Curve => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public CurveSelection3D(ISceneObject inItem, ICurveProviderReference inReference, SelectionColor inColor) : base(inItem, inReference, inColor)
        {
        }
    }
}
