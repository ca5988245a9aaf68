using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// Reference to a curve object: gives the target's curve.
    /// </summary>
    public interface ICurveReference : ISceneObjectReference, ICurveProviderReference
    {
    }
}
