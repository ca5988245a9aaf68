/*
 * The common base of the provider references, giving the kind of element referenced and the scene
 * object that owns it.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Editables;
    using GalriVo.Geometry.Scenes;

    public interface IProviderReference : IReference
    {
        ProviderReferenceType ReferenceType { get; }

        ISceneObject Owner { get; }
    }
}
