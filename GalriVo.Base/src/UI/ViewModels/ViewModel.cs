using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI.ViewModels
{
    /// <summary>
    /// Represents the base class to implement an <see cref="IViewModel"/>.
    /// </summary>
    public abstract class ViewModel : IViewModel
    {
        #region Properties

        /// <summary>
        /// The title
        /// </summary>
        protected string title = null;

        /// <summary>
        /// The attached views
        /// </summary>
        protected List<IView> AttachedViews;

        /// <summary>
        /// The errors
        /// </summary>
        protected readonly ConcurrentDictionary<string, List<ValidationResult>> Errors = new ConcurrentDictionary<string, List<ValidationResult>>();

        /// <summary>
        /// Gets the title of the viewmodel.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public virtual string Title
        {
            get
            {
                return title;
            }

            protected set
            {
                // Uses ordinal string equality, so setting the same title again raises no
                // PropertyChanged.
                if (string.Equals(title, value))
                {
                    return;
                }

                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public ICommandContext Context { get; protected set; }

        /// <summary>
        /// Gets all master commands.
        /// </summary>
        /// <value>
        /// All master commands.
        /// </value>
        public IEnumerable<ICommand> Commands
        {
            get
            {
                // Evaluated lazily on every enumeration, so each enumeration reflects the
                // availability of the commands at that moment.
                var allCommands = ApplicationContext.Current.CommandFactory.GetAllCommands();
                foreach (var command in allCommands)
                {
                    // Commands are left out by exact, case-sensitive category names, so a category
                    // spelled any other way is not filtered.
                    if (command.IsCommandAvailable() && !string.Equals(command.Category, "Command_Category_Sytem", StringComparison.Ordinal) && !string.Equals(command.Category, "Command_Category_Navigation", StringComparison.Ordinal))
                    {
                        yield return command;
                    }
                }
            }
        }

        /// <summary>
        /// The accept cancel interceptor
        /// </summary>
        private IAcceptCancelInterceptor acceptCancelInterceptor = null;

        /// <summary>
        /// Gets or sets the accept cancel interceptor.
        /// </summary>
        /// <value>
        /// The accept cancel interceptor.
        /// </value>
        public IAcceptCancelInterceptor AcceptCancelInterceptor
        {
            get
            {
                return acceptCancelInterceptor;
            }

            set
            {
                // Reference comparison: assigning the same interceptor raises no change event.
                if (acceptCancelInterceptor == value)
                {
                    return;
                }

                var oldAcceptCancelInterceptor = acceptCancelInterceptor;
                acceptCancelInterceptor = value;

                OnAcceptCancelInterceptorChanged(oldAcceptCancelInterceptor, value);
            }
        }

        /// <summary>
        /// Occurs when the accept/cancel interceptor has changed.
        /// </summary>
        public event AcceptCancelInterceptorChangedHandler AcceptCancelInterceptorChanged;

        /// <summary>
        /// Called when the accept/cancel interceptor has changed.
        /// </summary>
        /// <param name="inOldInterceptor">The old interceptor.</param>
        /// <param name="inNewInterceptor">The new interceptor.</param>
        protected virtual void OnAcceptCancelInterceptorChanged(IAcceptCancelInterceptor inOldInterceptor, IAcceptCancelInterceptor inNewInterceptor)
        {
            AcceptCancelInterceptorChanged?.Invoke(this, new AcceptCancelInterceptorChangedArgs(inOldInterceptor, inNewInterceptor));
        }

        #endregion Properties

        #region Initialize

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModel"/> class.
        /// </summary>
        protected ViewModel()
        {
            // Capacity is only a starting size; any number of views can be attached.
            AttachedViews = new List<IView>(2);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModel"/> class.
        /// </summary>
        /// <param name="inTitle">The title.</param>
        protected ViewModel(string inTitle)
        {
            title = inTitle;
            AttachedViews = new List<IView>(2);
        }

        #endregion Initialize

        #region IViewModel

        /// <summary>
        /// Fills the context.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        public virtual void FillContext(ICommandContext inContext)
        {
            // An existing Sequence is kept, so filling the context again does not replace a
            // sequence already in progress.
            if (inContext.Sequence == null)
            {
                inContext.Sequence = new Actions.Sequence(inContext.Command, inContext.Macro);
            }

            Context = inContext;
        }

        /// <summary>
        /// Closes the context.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        public virtual void CloseContext(ICommandContext inContext)
        {
            // The next view is detached only when this view model owns the context; a context
            // owned by another view model is simply dropped.
            if (ReferenceEquals(inContext.ViewModel, this) && inContext.NextView != null)
            {
                DetachView(inContext.NextView);
            }

            // Context is cleared even when no view was detached.
            Context = null;
        }

        /// <summary>
        /// Destroys the context.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        public virtual void DestroyContext(ICommandContext inContext)
        {
            // Unlike CloseContext this does not detach the view or clear Context; it only destroys
            // the next view when this view model owns the context.
            if (ReferenceEquals(inContext.ViewModel, this) && inContext.NextView != null)
            {
                inContext.NextView.ViewDestroy();
            }
        }

        /// <summary>
        /// Attach the view model to a view, and do a binding between the <see cref="IViewModel"/> and the specified <see cref="IView"/>
        /// </summary>
        /// <param name="inView">The view to attach.</param>
        /// <returns>True if the attaching succeed, otherwise, False</returns>
        public virtual bool AttachView(IView inView)
        {
            // Attaching an already attached view succeeds without loading it again or adding
            // duplicate handlers.
            if (AttachedViews.Contains(inView))
            {
                return true;
            }

            try
            {
                // The view is bound, hooked and added to the list before ViewLoad, because
                // DetachView only undoes views found in AttachedViews.
                inView.ViewModel = this;
                inView.ViewLoadingBeforeBinding += ViewOnViewLoadingBeforeBinding;
                inView.ViewLoadingAfterBinding += ViewOnViewLoadingAfterBinding;
                inView.ViewClosing += ViewOnViewClosing;
                inView.ViewClosed += ViewOnViewClosed;
                inView.CanAcceptChanged += ViewCanAcceptChanged;
                inView.CanCancelChanged += ViewCanCancelChanged;

                AttachedViews.Add(inView);

                var result = inView.ViewLoad();
                if (result.IsOk())
                {
                    return true;
                }

                // A failed load is rolled back through DetachView, which also calls ViewUnload on
                // the half-loaded view.
                DetachView(inView);
            }
            catch (Exception ex)
            {
                LogHelper.Exception("ViewModel.AttachView", ex);
                DetachView(inView);
                // After the rollback the original exception is rethrown; if DetachView itself
                // throws, that exception replaces it.
                throw;
            }

            return false;
        }

        /// <summary>
        /// Detach the view from the view model.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <returns> True if detaching succeed, otherwise, False.</returns>
        public virtual bool DetachView(IView inView)
        {
            // Detaching a view that is not attached counts as success.
            if (!AttachedViews.Contains(inView))
            {
                return true;
            }

            try
            {
                // Unbinding runs in finally, so a view whose ViewUnload throws is still unhooked
                // and removed before the exception goes on.
                inView.ViewUnload();
            }
            finally
            {
                inView.ViewModel = null;
                inView.ViewLoadingBeforeBinding -= ViewOnViewLoadingBeforeBinding;
                inView.ViewLoadingAfterBinding -= ViewOnViewLoadingAfterBinding;
                inView.ViewClosing -= ViewOnViewClosing;
                inView.ViewClosed -= ViewOnViewClosed;
                inView.CanAcceptChanged -= ViewCanAcceptChanged;
                inView.CanCancelChanged -= ViewCanCancelChanged;
                AttachedViews.Remove(inView);

                // Context is cleared on every detach, even when other views remain attached.
                Context = null;
            }

            return true;
        }

        /// <summary>
        /// Called when view loading before binding.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        protected virtual void OnViewLoadingBeforeBinding(IView inView, ViewEventArgs inE)
        {
        }

        /// <summary>
        /// Called when view loading after binding.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        protected virtual void OnViewLoadingAfterBinding(IView inView, ViewEventArgs inE)
        {
        }

        /// <summary>
        /// Called when view is closing.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        protected virtual void OnViewClosing(IView inView, ViewEventArgs inE)
        {
        }

        /// <summary>
        /// Called when view is closed.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        protected virtual void OnViewClosed(IView inView, ViewEventArgs inE)
        {
        }

        #endregion IViewModel

        #region INotifyDataErrorInfo

        /// <summary>
        /// Gets a value that indicates whether the entity has validation errors.
        /// </summary>
        /// <returns>true if the entity currently has validation errors; otherwise, false.</returns>
        public bool HasErrors => Errors.Count > 0;

        /// <summary>
        /// Gets the validation errors for a specified property or for the entire entity.
        /// </summary>
        /// <param name="propertyName">The name of the property to retrieve validation errors for; or null or <see cref="string.Empty" />, to retrieve entity-level errors.</param>
        /// <returns>The validation errors for the property or entity.</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // A null name returns null rather than entity-level errors; an empty name is looked up
            // like any other key and usually returns null.
            if (propertyName == null)
            {
                return null;
            }

            Errors.TryGetValue(propertyName, out var result);
            return result;
        }

        /// <summary>
        /// Occurs when the validation errors have changed for a property or for the entire entity.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Called when the errors has changed on a property.
        /// </summary>
        /// <param name="inPropertyName">Name of the in property.</param>
        protected virtual void OnErrorsChanged(string inPropertyName)
        {
            // CanAcceptChanged is raised before ErrorsChanged, because CanAccept depends on
            // HasErrors.
            OnCanAcceptChanged();
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(inPropertyName));
        }

        #endregion INotifyDataErrorInfo

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="inPropertyName">Name of the in property.</param>
        protected virtual void OnPropertyChanged(string inPropertyName)
        {
            // Raised with this view model as sender, unlike the overload below, which passes on
            // the original sender.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }

        #endregion INotifyPropertyChanged

        #region ICanAcceptCancel

        /// <summary>
        /// a value indicating the view model can be accepted.
        /// </summary>
        public bool CanAccept => !isOpenFileDialogOpen && !HasErrors;

        /// <summary>
        /// Occurs when <see cref="CanAccept" /> changes.
        /// </summary>
        public event EventHandler CanAcceptChanged;

        /// <summary>
        /// The is open file dialog open
        /// </summary>
        private bool isOpenFileDialogOpen = false;

        /// <summary>
        /// Occurs when [opened file dialog].
        /// </summary>
        public void OpenFileDialog()
        {
            // While a file dialog is open, both accept and cancel are blocked. The flag is a
            // single bool, so nested dialogs are not counted.
            isOpenFileDialogOpen = true;
            OnCanAcceptChanged();
            OnCanCancelChanged();
        }

        /// <summary>
        /// Occurs when [closed file dialog].
        /// </summary>
        public void CloseFileDialog()
        {
            isOpenFileDialogOpen = false;
            OnCanAcceptChanged();
            OnCanCancelChanged();
        }

        /// <summary>
        /// Called when [CanAccept] changed.
        /// </summary>
        protected virtual void OnCanAcceptChanged()
        {
            CanAcceptChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Gets a value indicating whether this instance can cancel.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can cancel; otherwise, <c>false</c>.
        /// </value>
        public bool CanCancel => !isOpenFileDialogOpen;

        /// <summary>
        /// Occurs when <see cref="CanCancel" /> changes.
        /// </summary>
        public event EventHandler CanCancelChanged;

        /// <summary>
        /// Called when [can cancel changed].
        /// </summary>
        protected virtual void OnCanCancelChanged()
        {
            CanCancelChanged?.Invoke(this, new EventArgs());
        }

        #endregion ICanAcceptCancel

        #region Events handler

        /// <summary>
        /// Views the on view loading before binding.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        private void ViewOnViewLoadingBeforeBinding(IView inView, ViewEventArgs inE)
        {
            OnViewLoadingBeforeBinding(inView, inE);
        }

        /// <summary>
        /// Views the on view loading after binding.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        private void ViewOnViewLoadingAfterBinding(IView inView, ViewEventArgs inE)
        {
            OnViewLoadingAfterBinding(inView, inE);
        }

        /// <summary>
        /// Views the on view closing.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        private void ViewOnViewClosing(IView inView, ViewEventArgs inE)
        {
            OnViewClosing(inView, inE);
        }

        /// <summary>
        /// Views the on view closed.
        /// </summary>
        /// <param name="inView">The view.</param>
        /// <param name="inE">The <see cref="ViewEventArgs"/> instance containing the event data.</param>
        private void ViewOnViewClosed(IView inView, ViewEventArgs inE)
        {
            OnViewClosed(inView, inE);
        }

        /// <summary>
        /// Handles the CanAcceptChanged event of the ViewOnSelectionChanged control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ViewCanAcceptChanged(object sender, EventArgs e)
        {
            // A view's CanAccept change is only relayed; the view model's own CanAccept does not
            // read the view.
            OnCanAcceptChanged();
        }

        /// <summary>
        /// Handles the CanCancelChanged event of the ViewOnSelectionChanged control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ViewCanCancelChanged(object sender, EventArgs e)
        {
            OnCanCancelChanged();
        }

        #endregion Events handler
    }
}
