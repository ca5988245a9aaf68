using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type Joint.
    /// </summary>
    public class JointSelection3D : Selection3D<ISceneObject, ISceneObjectReference>
    {
        /// <summary>
        /// Gets the scene object reference.
        /// </summary>
        public ISceneObjectReference JointReference => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public JointSelection3D(ISceneObject inItem, ISceneObjectReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
        }
    }
}
