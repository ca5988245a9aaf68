using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type Direction.
    /// </summary>
    public class DirectionSelection3D : Selection3D<ISceneObject, IDirectionProviderReference>
    {
        /// <summary>
        /// Wrapped Direction.
        /// </summary>
        public IDirectionProviderReference Direction => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public DirectionSelection3D(ISceneObject inItem, IDirectionProviderReference inReference, SelectionColor inColor) : base(inItem, inReference, inColor)
        {
        }
    }
}
