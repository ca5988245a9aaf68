using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Providers
{
    /// <summary>
    /// A referenceable object that provides planes: it can be held by reference and serialized by its reference identifier.
    /// </summary>
    public interface IPlaneRefProvider : IReferenceable, IPlaneProvider
    {
    }
}
