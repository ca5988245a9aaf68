using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type Frame.
    /// </summary>
    public class FrameSelection3D : Selection3D<ISceneObject, IFrameProviderReference>
    {
        /// <summary>
        /// Wrapped Frame.
        /// </summary>
        public IFrameProviderReference Frame => Reference;

        /// <summary>
        /// Ctor.
        /// </summary>
        public FrameSelection3D(ISceneObject inItem, IFrameProviderReference inReference)
            : base(inItem, inReference)
        {
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        public FrameSelection3D(ISceneObject inItem, IFrameProviderReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
        }
    }
}
