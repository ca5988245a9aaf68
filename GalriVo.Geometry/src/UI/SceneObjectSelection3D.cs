/*
 * Holds a scene object together with a scene object reference as one selection. Its shown form is
 * a default selection generated by the referenced object's owner. That selection is created on the
 * first read of DisplayableSelection, colored with this selection's Color, and then returned
 * unchanged on each later read.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type scene object.
    /// </summary>
    public class SceneObjectSelection3D : Selection3D<ISceneObject, ISceneObjectReference>
    {
        /// <summary>
        /// Gets the scene object reference.
        /// </summary>
        public ISceneObjectReference SceneObject => Reference;
 
        /// <summary>
        /// Default ctor.
        /// </summary>
        public SceneObjectSelection3D(ISceneObject inItem, ISceneObjectReference inReference)
            : base(inItem, inReference)
        {
            // The cache starts empty; the shown selection is built only when DisplayableSelection
            // is first read.
            displayableSelection = null;
        }

        /// <summary>
        /// Default ctor.
        /// </summary>
        public SceneObjectSelection3D(ISceneObject inItem, ISceneObjectReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
            displayableSelection = null;
        }

        #region Private Methods & Attributes

        /// <summary>
        /// Filled on the first read of DisplayableSelection and reused from then on.
        /// </summary>
        private ISelection3D displayableSelection;

        public override ISelection3D DisplayableSelection
        {
            get
            {
                if(displayableSelection == null)
                {
                    // Reference and Reference.Owner must both be non-null at the first read, or
                    // this line throws.
                    displayableSelection = Reference.Owner.GenerateDefaultSelection();
                    // The color is set only when the cache is filled, so later changes to Color do
                    // not reach the cached selection.
                    displayableSelection.Color = Color;
                }
                return displayableSelection;
            }
        }

        #endregion Private Methods & Attributes
    }
}
