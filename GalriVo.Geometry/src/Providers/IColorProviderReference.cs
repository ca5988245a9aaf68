/*
 * A reference to a color provider that exposes the color reference provider behind it.
 */
namespace GalriVo.Geometry.Providers
{
    public interface IColorProviderReference : IColorProvider, IProviderReference
    {
        IColorRefProvider ColorRefProvider { get; }
    }
}
