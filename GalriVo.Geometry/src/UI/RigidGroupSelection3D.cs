using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type <see cref="IRigidGroup"/>.
    /// </summary>
    public class RigidGroupSelection3D : Selection3D<ISceneObject, ISceneObjectReference>
    {
        /// <summary>
        /// Gets the rigid reference.
        /// </summary>
        public ISceneObjectReference RigidGroupReference => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public RigidGroupSelection3D(ISceneObject inItem, ISceneObjectReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
        }
    }
}
