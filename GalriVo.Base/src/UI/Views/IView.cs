using System;

namespace GalriVo.Base.UI.Views
{
    #region delegates

    /// <summary>   An user interface view event handler. </summary>
    /// <param name="inView">   The in view. </param>
    /// <param name="inE">      A ViewEventArgs to process. </param>
    public delegate void ViewEventHandler(IView inView, ViewEventArgs inE);

    #endregion delegates

    /// <summary>   Interface for user interface view. </summary>
    /// <seealso cref="T:GalriVo.Base.Types.IAssociatedTypeProvider"/>
    /// <seealso cref="T:GalriVo.Base.UI.Views.IInformationsProvider"/>
    /// <seealso cref="T:GalriVo.Base.Types.IHelpIdProvider"/>
    public interface IView : GalriVo.Base.Types.IAssociatedTypeProvider, IInformationsProvider, GalriVo.Base.Types.IHelpIdProvider
    {
        /// <summary>   Gets the user interface item identifier. </summary>
        /// <returns>   The user interface item identifier. </returns>
        string GetUiItemIdentifier();

        /// <summary>   Gets or sets the options. </summary>
        /// <value> The options. </value>
        ViewCreationOptions Options { get; set; }

        /// <summary>   Gets or sets the user interface view model. </summary>
        /// <value> The user interface view model. </value>
        GalriVo.Base.UI.ViewModels.IViewModel ViewModel { get; set; }

        /// <summary>   Gets the result. </summary>
        /// <value> The result. </value>
        GalriVo.Base.Commands.CommandReturns Result { get; }

        /// <summary>   User interface view show command. </summary>
        /// <param name="inViewPresenter">  The in view presenter. </param>
        /// <returns>   A CommandReturns. </returns>
        GalriVo.Base.Commands.CommandReturns ViewShow(IViewPresenter inViewPresenter);

        /// <summary>   User interface view hide command. </summary>
        /// <param name="inViewPresenter">  The in view presenter. </param>
        /// <returns>   A CommandReturns. </returns>
        GalriVo.Base.Commands.CommandReturns ViewHide(IViewPresenter inViewPresenter);

        /// <summary>   User interface view load command. </summary>
        /// <returns>   A CommandReturns. </returns>
        GalriVo.Base.Commands.CommandReturns ViewLoad();

        /// <summary>   User interface view unloading command. </summary>
        /// <returns>   A CommandReturns. </returns>
        GalriVo.Base.Commands.CommandReturns ViewUnloading();

        /// <summary>   User interface view unload command. </summary>
        /// <returns>   A CommandReturns. </returns>
        GalriVo.Base.Commands.CommandReturns ViewUnload();

        /// <summary>   User interface view destroy command. </summary>
        /// <returns>   A CommandReturns. </returns>
        GalriVo.Base.Commands.CommandReturns ViewDestroy();

        /// <summary>   Event queue for all listeners interested in ViewLoadingBeforeBinding events. </summary>
        event ViewEventHandler ViewLoadingBeforeBinding;

        /// <summary>   Event queue for all listeners interested in ViewLoadingAfterBinding events. </summary>
        event ViewEventHandler ViewLoadingAfterBinding;

        /// <summary>   Event queue for all listeners interested in ViewClosing events. </summary>
        event ViewEventHandler ViewClosing;

        /// <summary>   Event queue for all listeners interested in ViewClosed events. </summary>
        event ViewEventHandler ViewClosed;

        /// <summary>   Gets a value indicating whether this object can accept. </summary>
        /// <value> True if this object can accept, false if not. </value>
        bool CanAccept { get; }

        /// <summary>   Event queue for all listeners interested in CanAcceptChanged events. </summary>
        event EventHandler CanAcceptChanged;

        /// <summary>   Gets a value indicating whether this object can cancel. </summary>
        /// <value> True if this object can cancel, false if not. </value>
        bool CanCancel { get; }

        /// <summary>   Event queue for all listeners interested in CanCancelChanged events. </summary>
        event EventHandler CanCancelChanged;

        /// <summary>   Opens a file dialog. </summary>
        /// <param name="inParameters"> Options for controlling the in. </param>
        /// <returns>   An array of string. </returns>
        string[] OpenFileDialog(OpenFileDialogParameters inParameters);
    }

    /// <summary>   Interface for user interface view factory. </summary>
    /// <seealso cref="T:GalriVo.Core.Types.IFactory"/>
    public interface IViewFactory : GalriVo.Core.Types.IFactory
    {
        /// <summary>   Query if 'inType' has view. </summary>
        /// <param name="inType">   Type of the in. </param>
        /// <returns>   True if view, false if not. </returns>
        bool HasView(Type inType);

        /// <summary>   Creates a new user interface view instance. </summary>
        /// <param name="inType">       Type of the in. </param>
        /// <param name="inOptions">    Options for controlling the in. </param>
        /// <returns>   The new user interface view instance. </returns>
        IView CreateViewInstance(Type inType, ViewCreationOptions inOptions);
    }

    /// <summary>   Interface for user interface view presenter. </summary>
    /// <seealso cref="T:GalriVo.Base.UI.Views.IPresenter"/>
    public interface IViewPresenter : IPresenter
    {
        /// <summary>   Gets the current view. </summary>
        /// <value> The current view. </value>
        IView CurrentView { get; }

        /// <summary>   Shows the given in view. </summary>
        /// <param name="inView">   The in view. </param>
        void Show(IView inView);

        /// <summary>   Hide the given in view. </summary>
        /// <param name="inView">   The in view. </param>
        void Hide(IView inView);
    }

    /// <summary>   Interface for user interface view provider. </summary>
    public interface IViewProvider
    {
        /// <summary>   Creates a new user interface view. </summary>
        /// <param name="inOptions">    Options for controlling the in. </param>
        /// <returns>   The new user interface view. </returns>
        IView CreateView(ViewCreationOptions inOptions);
    }

    /// <summary>   Values that represent ViewCreationOptions. </summary>
    [Flags]
    public enum ViewCreationOptions
    {
        /// <summary>
        /// None is 0 and is the default value of ViewCreationOptions.
        /// </summary>
        None = 0,
        /// <summary>
        /// ReadOnly is 1. This is a Flags enum, so any further option must be a power of two,
        /// starting at 2.
        /// </summary>
        ReadOnly = 1
    }
}
