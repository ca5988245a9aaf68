using GalriVo.Base.Editables;

namespace GalriVo.Base.UI.ViewModels
{
    /// <summary>
    /// Represents the base class to implement a view model base on <see cref="IEditable"/>.
    /// </summary>
    /// <typeparam name="TEditable">The type of the <see cref="IEditable"/>.</typeparam>
    public class EditableViewModel<TEditable> : EditableBaseViewModel<TEditable> where TEditable : class, IEditable
    {
        #region Properties

        /// <summary>
        /// The editable
        /// </summary>
        protected TEditable editable;

        /// <summary>
        /// Gets the edited <see cref="IEditable"/>.
        /// </summary>
        /// <value>
        /// The edited <see cref="IEditable"/>.
        /// </value>
        protected override TEditable GetEditable()
        {
            // May be null; the base class then skips the editable hooks in AttachView and
            // DetachView.
            return editable;
        }

        #endregion Properties

        #region Initialize

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableViewModel{TEditable}"/> class.
        /// </summary>
        /// <param name="inEditable">The editable.</param>
        public EditableViewModel(TEditable inEditable) : this(inEditable.Title, inEditable)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableViewModel{TEditable}"/> class.
        /// </summary>
        /// <param name="inTitle">The title.</param>
        /// <param name="inEditable">The editable.</param>
        public EditableViewModel(string inTitle, TEditable inEditable) : base(inTitle)
        {
            // The editable is not checked for null here, but the one-argument constructor reads
            // its Title and so throws on null.
            editable = inEditable;
        }

        #endregion Initialize
    }
}
