/*
 * Binds a scene object to a scene object reference as a selection for a material. What is shown
 * for it is a default selection generated by the reference's owner. That selection is built lazily
 * on the first read of DisplayableSelection, given this selection's Color, and cached.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type material.
    /// </summary>
    public class MaterialSelection3D : Selection3D<ISceneObject, ISceneObjectReference>
    {
        /// <summary>
        /// Gets the material reference.
        /// </summary>
        public ISceneObjectReference MaterialReference => Reference;
 
        /// <summary>
        /// Default ctor.
        /// </summary>
        public MaterialSelection3D(ISceneObject inItem, ISceneObjectReference inReference)
            : base(inItem, inReference)
        {
            // No shown selection exists yet; the DisplayableSelection getter creates it on demand.
            displayableSelection = null;
        }

        /// <summary>
        /// Default ctor.
        /// </summary>
        public MaterialSelection3D(ISceneObject inItem, ISceneObjectReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
            displayableSelection = null;
        }

        #region Private Methods & Attributes

        /// <summary>
        /// Null until the first read of DisplayableSelection; after that, every read returns the
        /// same stored instance.
        /// </summary>
        private ISelection3D displayableSelection;

        public override ISelection3D DisplayableSelection
        {
            get
            {
                if(displayableSelection == null)
                {
                    // Needs a non-null Reference with a non-null Owner when first read; otherwise
                    // the getter throws.
                    displayableSelection = Reference.Owner.GenerateDefaultSelection();
                    // Copied once; a later change to Color is not applied to the cached selection.
                    displayableSelection.Color = Color;
                }
                return displayableSelection;
            }
        }

        #endregion Private Methods & Attributes
    }
}
