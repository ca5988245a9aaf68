using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI.ViewModels
{
    /// <summary>
    /// Represents the base class to implement a view model base on <see cref="IEditable"/>.
    /// </summary>
    /// <typeparam name="TEditable">The type of the <see cref="IEditable"/>.</typeparam>
    public abstract class EditableBaseViewModel<TEditable> : ViewModel, IEditableViewModel where TEditable : class, IEditable
    {
        #region Properties

        /// <summary>
        /// Gets the edited <see cref="IEditable"/>.
        /// </summary>
        /// <value>
        /// The edited <see cref="IEditable"/>.
        /// </value>
        protected abstract TEditable GetEditable();

        /// <summary>
        /// Gets the edited <see cref="IEditable"/>.
        /// </summary>
        /// <value>
        /// The edited <see cref="IEditable"/>.
        /// </value>
        public TEditable Editable => GetEditable();

        /// <summary>
        /// Gets the edited <see cref="IEditable"/>.
        /// </summary>
        /// <value>
        /// The edited <see cref="IEditable"/>.
        /// </value>
        IEditable IEditableViewModel.Editable => GetEditable();

        /// <summary>
        /// Gets the type of the edited <see cref="IEditable"/>.
        /// </summary>
        /// <value>
        /// The type of the edited editable.
        /// </value>
        public Type EditedEditableType => typeof(TEditable);

        #endregion Properties

        #region Initialize

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableBaseViewModel{TEditable}"/> class.
        /// </summary>
        protected EditableBaseViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableBaseViewModel{TEditable}"/> class.
        /// </summary>
        /// <param name="inTitle">The title.</param>
        protected EditableBaseViewModel(string inTitle) : base(inTitle)
        {
        }

        #endregion Initialize

        #region IViewModel methods

        /// <summary>
        /// Attach the view model to a view, and do a binding between the <see cref="IViewModel"/> and the specified <see cref="IView"/>
        /// </summary>
        /// <param name="inView">The view to attach.</param>
        /// <returns>True if the attaching succeed, otherwise, False</returns>
        public override bool AttachView(IView inView)
        {
            // Editable is read once and reused, so the subscriptions below and the base attach act
            // on the same instance even if GetEditable returns different objects over time.
            var editable = Editable;
            if (editable != null)
            {
                // The editable is flagged as edited and its events are hooked before the base
                // attach loads the view, so changes raised during loading are already seen.
                editable.IsEdited = true;
                editable.PropertyChanged += EditablePropertyChanged;

                // Parameters are read at attach time only; a parameter added to the editable later
                // gets no validation or error tracking from this view model.
                foreach (var parameter in editable.GetParameters())
                {
                    parameter.ParameterValueChanged += OnParameterValueChanged;
                    parameter.ValidationResultsChanged += OnValidationResultsChanged;
                }
            }

            // Attaching a second view hooks every handler again, because this override subscribes
            // before the base decides the view is already attached, so each event then runs once
            // per attach.
            return base.AttachView(inView);
        }

        /// <summary>
        /// Detach the view from the view model.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <returns>
        /// True if detaching succeed, otherwise, False.
        /// </returns>
        public override bool DetachView(IView inView)
        {
            // The view is detached from the base first, so it is unloaded while the editable still
            // reports itself as edited.
            bool result = base.DetachView(inView);

            var editable = Editable;
            if (editable != null)
            {
                // IsEdited is cleared on every detach, even when other views of this view model
                // are still attached.
                editable.IsEdited = false;
                editable.PropertyChanged -= EditablePropertyChanged;

                // Unsubscribing must cover the same parameter set hooked in AttachView; if
                // GetParameters returns different parameters now, the old ones keep their
                // handlers.
                foreach (var parameter in editable.GetParameters())
                {
                    parameter.ParameterValueChanged -= OnParameterValueChanged;
                    parameter.ValidationResultsChanged -= OnValidationResultsChanged;
                }
            }

            return result;
        }

        /// <summary>
        /// Called when the editable property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnEditablePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Forwards the editable's own sender and arguments unchanged, so listeners of the view
            // model see property names that belong to the editable.
            OnPropertyChanged(sender, e);
        }

        #endregion IViewModel methods

        #region Event handler

        /// <summary>
        /// Handles the PropertyChanged event of the Element control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void EditablePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnEditablePropertyChanged(sender, e);
        }

        /// <summary>
        /// Raised by parameter when a value changed.
        /// Validate the value.
        /// </summary>
        /// <param name="inSender">The sender.</param>
        /// <param name="inE">The <see cref="ParameterValueChangedEventArgs"/> instance containing the event data.</param>
        private static async void OnParameterValueChanged(IParameter inSender, ParameterValueChangedEventArgs inE)
        {
            // Validation runs on a thread pool thread, so ValidationResultsChanged and therefore
            // ErrorsChanged and CanAcceptChanged may be raised off the UI thread. Being async
            // void, an exception thrown by Validate is not returned to the raiser of the event.
            await Task.Run(() => inSender.Validate()).ConfigureAwait(false);
        }

        /// <summary>
        /// Raised by parameter when a value validation is done, and result has changed.
        /// Compute the change in parent view model.
        /// </summary>
        /// <param name="inSender">The sender.</param>
        /// <param name="inValidationResultsChangedEventArgs">The <see cref="ValidationResultsChangedEventArgs"/> instance containing the event data.</param>
        private void OnValidationResultsChanged(object inSender, ValidationResultsChangedEventArgs inValidationResultsChangedEventArgs)
        {
            var parameter = inSender as IParameter;
            if (parameter == null)
            {
                return;
            }

            // Errors are keyed by the parameter type's property name, so two parameters sharing
            // that name overwrite each other's results.
            var key = parameter.ParameterType.Property.Name;

            // The entry is removed before being re-added, so for a short moment HasErrors and
            // GetErrors may not include this key.
            Errors.TryRemove(key, out _);
            // The stored list is the one carried by the event arguments. An empty list still
            // counts as an entry, so HasErrors stays true until the key is removed.
            Errors.AddOrUpdate(key, inValidationResultsChangedEventArgs.Results, (key1, existingVal) =>
            {
                return inValidationResultsChangedEventArgs.Results;
            });

            // Always raised, even when the new results equal the old ones, and it also raises
            // CanAcceptChanged.
            OnErrorsChanged(key);
        }

        #endregion Event handler
    }
}
