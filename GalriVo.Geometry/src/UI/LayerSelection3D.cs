/*
 * Pairs a scene object with a layer provider reference as one selection, and shows it through a
 * default selection that the layer's owner generates. Either constructor leaves the cache empty.
 * The first read of DisplayableSelection builds the shown selection, tints it with this
 * selection's Color and stores it for every later read.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type layer.
    /// </summary>
    public class LayerSelection3D : Selection3D<ISceneObject, ILayerProviderReference>
    {
        /// <summary>
        /// Gets the layer reference.
        /// </summary>
        public ILayerProviderReference LayerReference => Reference;
 
        /// <summary>
        /// Default ctor.
        /// </summary>
        public LayerSelection3D(ISceneObject inItem, ILayerProviderReference inReference)
            : base(inItem, inReference)
        {
            // The cache starts empty so that building the shown selection waits for its first
            // read.
            displayableSelection = null;
        }

        /// <summary>
        /// Default ctor.
        /// </summary>
        public LayerSelection3D(ISceneObject inItem, ILayerProviderReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
            displayableSelection = null;
        }

        #region Private Methods & Attributes

        /// <summary>
        /// Set once by the DisplayableSelection getter and reused afterwards; only the constructors
        /// reset it to null.
        /// </summary>
        private ISelection3D displayableSelection;

        public override ISelection3D DisplayableSelection
        {
            get
            {
                if(displayableSelection == null)
                {
                    // At the first read, a null Reference or a null Reference.Owner makes this
                    // getter throw.
                    displayableSelection = Reference.Owner.GenerateDefaultSelection();
                    // The color is taken at this moment only; changing Color later leaves the
                    // cached selection's color unchanged.
                    displayableSelection.Color = Color;
                }
                return displayableSelection;
            }
        }

        #endregion Private Methods & Attributes
    }
}
