/*
 * Wraps a scene object and a color provider reference as one selection, and shows it through a
 * selection produced by the reference's owner. The two constructors differ only in whether a
 * SelectionColor is passed to the base. The shown selection is built on the first read of
 * DisplayableSelection, then reused.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
    /// <summary>
    /// Defines a selection of type <see cref="GalriVoStandardColor"/>.
    /// </summary>
    public class ColorSelection3D : Selection3D<ISceneObject, IColorProviderReference>
    {
        /// <summary>
        /// Gets the color reference.
        /// </summary>
        public IColorProviderReference ColorReference => Reference;
 
        /// <summary>
        /// Default ctor.
        /// </summary>
        public ColorSelection3D(ISceneObject inItem, IColorProviderReference inReference)
            : base(inItem, inReference)
        {
            // No shown selection is cached yet; it is created on the first read of
            // DisplayableSelection.
            displayableSelection = null;
        }

        /// <summary>
        /// Default ctor.
        /// </summary>
        public ColorSelection3D(ISceneObject inItem, IColorProviderReference inReference, SelectionColor inColor)
            : base(inItem, inReference, inColor)
        {
            displayableSelection = null;
        }

        #region Private Methods & Attributes

        /// <summary>
        /// Null until DisplayableSelection is first read, then kept for the life of this instance.
        /// </summary>
        private ISelection3D displayableSelection;

        public override ISelection3D DisplayableSelection
        {
            get
            {
                if(displayableSelection == null)
                {
                    // Reference and its Owner must be non-null by the first read, or this line
                    // throws.
                    displayableSelection = Reference.Owner.GenerateDefaultSelection();
                    // Color is copied only once, when the cache is filled, so a later change to
                    // this selection's Color does not reach the cached selection.
                    displayableSelection.Color = Color;
                }
                return displayableSelection;
            }
        }

        #endregion Private Methods & Attributes
    }
}
