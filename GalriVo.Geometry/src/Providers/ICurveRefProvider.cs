using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Providers
{
    /// <summary>
    /// A referenceable object that provides curves: it can be held by reference and serialized by its reference identifier.
    /// </summary>
    public interface ICurveRefProvider : IReferenceable, ICurveProvider
    {
    }
}
