using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI.ViewModels
{
    #region delegates

    /// <summary>   Callback, called when the accept cancel interceptor changed. </summary>
    /// <param name="sender">   Source of the event. </param>
    /// <param name="e">        Event information. </param>
    public delegate void AcceptCancelInterceptorChangedHandler(object sender, AcceptCancelInterceptorChangedArgs e);

    #endregion delegates

    /// <summary>   Interface for collection from editable view model. </summary>
    /// <typeparam name="TItem">    Type of the item. </typeparam>
    /// <seealso cref="T:GalriVo.Base.UI.ViewModels.IEditableViewModel"/>
    /// <seealso cref="T:System.ComponentModel.INotifyDataErrorInfo"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    public interface ICollectionFromEditableViewModel<TItem> : GalriVo.Base.UI.ViewModels.IEditableViewModel, GalriVo.Base.UI.ViewModels.IViewModel, INotifyDataErrorInfo, INotifyPropertyChanged where TItem : IEditable
    {
        #region public methods

        /// <summary>   Gets the items. </summary>
        /// <value> The items. </value>
        System.Collections.ObjectModel.ObservableCollection<TItem> Items { get; }

        /// <summary>   Gets or sets the filter. </summary>
        /// <value> The filter. </value>
        GalriVo.Base.Editables.FilterDelegate<TItem> Filter { get; set; }

        /// <summary>   Gets or sets the sort. </summary>
        /// <value> The sort. </value>
        GalriVo.Base.Editables.SortDelegate<TItem> Sort { get; set; }

        #endregion public methods
    }

    /// <summary>   Interface for collection from queryable view model. </summary>
    /// <seealso cref="T:GalriVo.Base.UI.ViewModels.IEditableViewModel"/>
    /// <seealso cref="T:System.ComponentModel.INotifyDataErrorInfo"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    public interface ICollectionFromQueryableViewModel : GalriVo.Base.UI.ViewModels.IEditableViewModel, GalriVo.Base.UI.ViewModels.IViewModel, System.ComponentModel.INotifyDataErrorInfo, System.ComponentModel.INotifyPropertyChanged
    {
        #region public methods

        /// <summary>   Gets or sets the query. </summary>
        /// <value> The query. </value>
        GalriVo.Base.Parameters.Queries.IQuery Query { get; set; }

        /// <summary>   Gets the number of records pages. </summary>
        /// <value> The number of records pages. </value>
        int RecordsPagesCount { get; }

        /// <summary>   Gets or sets the current records page. </summary>
        /// <value> The current records page. </value>
        int CurrentRecordsPage { get; set; }

        #endregion public methods
    }

    /// <summary>   Interface for collection from queryable view model. </summary>
    /// <typeparam name="TItem">    Type of the item. </typeparam>
    /// <seealso cref="T:GalriVo.Base.UI.ViewModels.IEditableViewModel"/>
    /// <seealso cref="T:System.ComponentModel.INotifyDataErrorInfo"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    public interface ICollectionFromQueryableViewModel<TItem> : ICollectionFromQueryableViewModel, GalriVo.Base.UI.ViewModels.IEditableViewModel, GalriVo.Base.UI.ViewModels.IViewModel, System.ComponentModel.INotifyDataErrorInfo, System.ComponentModel.INotifyPropertyChanged where TItem : IEditable
    {
        #region public methods

        /// <summary>   Gets the items. </summary>
        /// <value> The items. </value>
        System.Collections.ObjectModel.ObservableCollection<TItem> Items { get; }

        /// <summary>   Gets the set. </summary>
        /// <value> The set. </value>
        System.Linq.IQueryable<TItem> Set { get; }

        #endregion public methods
    }

    /// <summary>   Interface for editable view model. </summary>
    /// <seealso cref="T:GalriVo.Base.UI.ViewModels.IViewModel"/>
    public interface IEditableViewModel : GalriVo.Base.UI.ViewModels.IViewModel, INotifyDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>   Gets the editable. </summary>
        /// <value> The editable. </value>
        IEditable Editable { get; }

        /// <summary>   Gets the type of the edited editable. </summary>
        /// <value> The type of the edited editable. </value>
        System.Type EditedEditableType { get; }
    }

    /// <summary>   Interface for view model. </summary>
    /// <seealso cref="T:System.ComponentModel.INotifyDataErrorInfo"/>
    /// <seealso cref="T:System.ComponentModel.INotifyPropertyChanged"/>
    public interface IViewModel : INotifyDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>   Gets the title. </summary>
        /// <value> The title. </value>
        string Title { get; }

        /// <summary>   Gets the context. </summary>
        /// <value> The context. </value>
        GalriVo.Base.Commands.ICommandContext Context { get; }

        /// <summary>   Fill context. </summary>
        /// <param name="inContext">    Context for the in. </param>
        void FillContext(ICommandContext inContext);

        /// <summary>   Attach view. </summary>
        /// <param name="inView">   The in view. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        bool AttachView(IView inView);

        /// <summary>   Detach view. </summary>
        /// <param name="inView">   The in view. </param>
        /// <returns>   True if it succeeds, false if it fails. </returns>
        bool DetachView(IView inView);

        /// <summary>   Close context. </summary>
        /// <param name="inContext">    Context for the in. </param>
        void CloseContext(ICommandContext inContext);

        /// <summary>   Destroy context. </summary>
        /// <param name="inContext">    Context for the in. </param>
        void DestroyContext(ICommandContext inContext);

        /// <summary>   Gets the commands. </summary>
        /// <value> The commands. </value>
        IEnumerable<ICommand> Commands { get; }

        /// <summary>   Gets a value indicating whether this object can accept. </summary>
        /// <value> True if this object can accept, false if not. </value>
        bool CanAccept { get; }

        /// <summary>   Event queue for all listeners interested in CanAcceptChanged events. </summary>
        event System.EventHandler CanAcceptChanged;

        /// <summary>   Gets a value indicating whether this object can cancel. </summary>
        /// <value> True if this object can cancel, false if not. </value>
        bool CanCancel { get; }

        /// <summary>   Event queue for all listeners interested in CanCancelChanged events. </summary>
        event System.EventHandler CanCancelChanged;

        /// <summary>   Gets or sets the accept cancel interceptor. </summary>
        /// <value> The accept cancel interceptor. </value>
        IAcceptCancelInterceptor AcceptCancelInterceptor { get; set; }

        /// <summary>   Event queue for all listeners interested in AcceptCancelInterceptorChanged events. </summary>
        event AcceptCancelInterceptorChangedHandler AcceptCancelInterceptorChanged;

        /// <summary>   Opens a file dialog. </summary>
        void OpenFileDialog();
    }

    /// <summary>   Interface for view model provider. </summary>
    public interface IViewModelProvider
    {
        /// <summary>   Creates a view model. </summary>
        /// <param name="inContext">    Context for the in. </param>
        /// <param name="inOptions">    Options for controlling the operation. </param>
        /// <returns>   The new view model. </returns>
        IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions);
    }

    /// <summary>   Values that represent ViewModelCreationOptions. </summary>
    [System.Flags]
    public enum ViewModelCreationOptions
    {
        /// <summary>
        /// None is 0 and is the default value of ViewModelCreationOptions.
        /// </summary>
        None = 0,
        /// <summary>
        /// ReadOnly is 1. This is a Flags enum, so the next option must be 2. The values mirror
        /// ViewCreationOptions, and the two enums stay separate types.
        /// </summary>
        ReadOnly = 1
    }
}
