using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;

namespace GalriVo.Geometry.Anchors
{
    /// <summary>
    ///     <para>
    ///         Represents the view model for editing a <see cref="WorldAnchor" />.
    ///     </para>
    /// </summary>
    public sealed class EditWorldAnchorViewModel : EditableViewModel<WorldAnchor>
    {
        #region Constructors

        /// <summary>
        /// <para>
        /// Initializes a new instance of the <see cref="EditWorldAnchorViewModel"/> class.
        /// </para>
        /// </summary>
        public EditWorldAnchorViewModel(string inTitle, WorldAnchor inWorldAnchor)
            : base(inTitle, inWorldAnchor)
        { }

        #endregion
    }
}
