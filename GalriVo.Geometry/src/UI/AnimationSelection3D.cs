using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type animation.
    /// </summary>
    public class AnimationSelection3D : Selection3D<ISceneObject, IAnimationReference>
    {
        /// <summary>
        /// Gets the animation reference.
        /// </summary>
        public IAnimationReference RigidGroupReference => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public AnimationSelection3D(ISceneObject inItem, IAnimationReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
        }
    }
}
