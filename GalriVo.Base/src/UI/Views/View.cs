using System;
using System.ComponentModel;
using System.Reflection;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.UI.Views
{
	/// <summary>
	/// Base view bound to one editable type. Result tracks the lifecycle outcome, and Accept and
	/// Cancel are blocked while a file dialog opened through this view is showing.
	/// </summary>
	public abstract class View<TEditable> : IView, IAssociatedTypeProvider, IInformationsProvider, IHelpIdProvider
		where TEditable : IEditable
	{
		/// <summary>
		/// Contient l'éditable ouvert.
		/// </summary>
		protected TEditable Editable;

		#region Fields

		CommandReturns result;
		IViewModel viewModel;
		bool isOpenFileDialogOpen;

		#endregion

		#region Properties

		/// <inheritdoc/>
		public virtual Type AssociatedType
		{
			get
			{
				return typeof(TEditable);
			}
		}

		/// <inheritdoc/>
		public virtual bool IsAvailable
		{
			get
			{
				return true;
			}
		}

		/// <inheritdoc/>
		public virtual Type[] OverridedTypes
		{
			get
			{
				return null;
			}
		}

		/// <inheritdoc/>
		public virtual ViewCreationOptions Options { get; set; }

		/// <inheritdoc/>
		public IViewModel ViewModel
		{
			get
			{
				return viewModel;
			}

			set
			{
				// Same instance: handlers stay attached once and no PropertyChanged is raised.
				if (value == viewModel)
				{
					return;
				}

				// Detach from the previous view model first so it no longer raises this view's
				// CanAccept and CanCancel events.
				if (viewModel != null)
				{
					viewModel.CanAcceptChanged -= ViewModelOnCanAcceptChanged;
					viewModel.CanCancelChanged -= ViewModelOnCanCancelChanged;
				}

				viewModel = value;

				if (viewModel != null)
				{
					viewModel.CanAcceptChanged += ViewModelOnCanAcceptChanged;
					viewModel.CanCancelChanged += ViewModelOnCanCancelChanged;
				}

				OnPropertyChanged(nameof(ViewModel));
			}
		}

		/// <inheritdoc/>
		public CommandReturns Result
		{
			get
			{
				return result;
			}

			protected set
			{
				if (value == result)
				{
					return;
				}

				result = value;
				OnPropertyChanged(nameof(Result));
			}
		}
		#endregion

		#region Contructors

		/// <summary>
		/// Initializes a new instance of the <see cref="View{TEditable}"/> class.
		/// </summary>
		protected View()
		{
			viewModel = null;
			// None until ViewLoad or ViewUnloading sets a real outcome.
			result = CommandReturns.None;
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public virtual string GetUiItemIdentifier()
		{
			return GetType().Name;
		}

		/// <inheritdoc/>
		public CommandReturns ViewShow(IViewPresenter inViewPresenter)
		{
			return CommandReturns.Ok;
		}

		/// <inheritdoc/>
		public CommandReturns ViewHide(IViewPresenter inViewPresenter)
		{
			return CommandReturns.Ok;
		}

		/// <inheritdoc/>
		public CommandReturns ViewLoad()
		{
			// On appelle le OnViewLoadingBeforeBinding
			Result = BeforeBind() ? CommandReturns.Ok : CommandReturns.Cancel;

			// The BeforeBind outcome is overwritten by Bind below, so only the Bind result reaches
			// the caller. This event still sees the BeforeBind value.
			OnViewLoadingBeforeBinding();

			// On effectue les Binding.
			Result = Bind() ? CommandReturns.Ok : CommandReturns.Cancel;

			// On appelle le OnViewLoadingAfterBinding.
			OnViewLoadingAfterBinding();

			// StillActive is combined into a successful result, so callers can tell the view stays
			// open, for example Ok becomes Ok with StillActive.
			if (Result.IsOk())
			{
				Result |= CommandReturns.StillActive;
			}

			return result;
		}

		/// <inheritdoc/>
		public CommandReturns ViewUnloading()
		{
			Result = CommandReturns.Ok;

			// A view that cannot accept reports Cancel to ViewClosing handlers.
			if (!CanAccept)
			{
				Result = CommandReturns.Cancel;
			}

			// On appelle le OnViewUnloading.
			OnViewUnloading();

			return result;
		}

		/// <inheritdoc/>
		public CommandReturns ViewUnload()
		{
			// On appelle le Unbind.
			Result = Unbind() ? CommandReturns.Ok : CommandReturns.Cancel;

			// On appelle le AfterUnbind.
			Result = AfterUnbind() ? CommandReturns.Ok : CommandReturns.Cancel;

			// On appelle le OnViewUnload.
			OnViewUnload();

			return result;
		}

		/// <inheritdoc/>
		public CommandReturns ViewDestroy()
		{
			// No needhere that the inheriting class might not implements
			// Disposable and IDisposable pattern : just inherits.
			return CommandReturns.Ok;
		}

		/// <inheritdoc/>
		public bool CanAccept
		{
			get
			{
				// While the dialog is open, both Accept and Cancel are refused whatever the view
				// model says.
				if (isOpenFileDialogOpen)
				{
					return false;
				}

				// Requires a view model; with none set this throws.
				return ViewModel.CanAccept;
			}
		}

		/// <inheritdoc/>
		public bool CanCancel
		{
			get
			{
				if (isOpenFileDialogOpen)
				{
					return false;
				}

				return ViewModel.CanCancel;
			}
		}
		#endregion

		#region Informations

		/// <inheritdoc/>
		public virtual Tuple<Assembly, string> InformationIcon
		{
			get
			{
				// Each information property returns null when the view model, its context or its
				// command is missing, and never throws.
				if (viewModel == null)
				{
					return null;
				}

				if (viewModel.Context == null)
				{
					return null;
				}

				if (viewModel.Context.Command == null)
				{
					return null;
				}

				return new Tuple<Assembly, string>(viewModel.Context.Command.ResourceAssembly, viewModel.Context.Command.PngResourceName);
			}
		}

		/// <inheritdoc/>
		public virtual string InformationTitle
		{
			get
			{
				if (viewModel == null)
				{
					return null;
				}

				if (viewModel.Context == null)
				{
					return null;
				}

				if (viewModel.Context.Command == null)
				{
					return null;
				}

				return viewModel.Context.Command.Title;
			}
		}

		/// <inheritdoc/>
		public virtual string InformationDescription
		{
			get
			{
				if (viewModel == null)
				{
					return null;
				}

				if (viewModel.Context == null)
				{
					return null;
				}

				if (viewModel.Context.Command == null)
				{
					return null;
				}

				return viewModel.Context.Command.Descr;
			}
		}

		/// <inheritdoc/>
		public virtual string InformationVoiceCommand
		{
			get
			{
				if (viewModel == null)
				{
					return null;
				}

				if (viewModel.Context == null)
				{
					return null;
				}

				if (viewModel.Context.Command == null)
				{
					return null;
				}

				return viewModel.Context.Command.Speech;
			}
		}
		#endregion

		/// <inheritdoc/>
		public virtual string HelpId
		{
			get
			{
				if (viewModel == null)
				{
					return null;
				}

				if (viewModel.Context == null)
				{
					return null;
				}

				if (viewModel.Context.Command == null)
				{
					return null;
				}

				return viewModel.Context.Command.HelpId;
			}
		}

		// Methods

		#region Binding

		/// <summary>
		/// Called after the <see cref="IView.ViewLoad"/>.
		/// </summary>
		/// <returns>
		/// If the binding was failed, must return false.
		/// </returns>
		protected virtual bool BeforeBind()
		{
			return true;
		}

		/// <summary>
		/// Launch the Binding.
		/// </summary>
		/// <returns>
		/// If the binding was failed, must return false.
		/// </returns>
		protected virtual bool Bind()
		{
			return true;
		}

		/// <summary>
		/// Launch the Unbinding.
		/// </summary>
		/// <returns>
		/// If the binding was failed, must return false.
		/// </returns>
		protected virtual bool Unbind()
		{
			return true;
		}

		/// <summary>
		/// Called after the <see cref="IView.ViewUnload"/>.
		/// </summary>
		/// <returns>
		/// If the binding was failed, must return false.
		/// </returns>
		protected virtual bool AfterUnbind()
		{
			return true;
		}
		#endregion

		#region Events

		// Delegate declaration
		/// <summary>
		/// Called just before launched the binding.
		/// </summary>
		public event ViewEventHandler ViewLoadingBeforeBinding;
		/// <summary>
		/// Appelle l'<see cref="ViewLoadingBeforeBinding"/>.
		/// </summary>
		protected virtual void OnViewLoadingBeforeBinding()
		{
			ViewLoadingBeforeBinding?.Invoke(this, new ViewEventArgs(result));
		}

		/// <summary>
		/// Called after launched the binding.
		/// </summary>
		public event ViewEventHandler ViewLoadingAfterBinding;
		/// <summary>
		/// Call the <see cref="ViewLoadingAfterBinding"/>.
		/// </summary>
		protected virtual void OnViewLoadingAfterBinding()
		{
			ViewLoadingAfterBinding?.Invoke(this, new ViewEventArgs(result));
		}

		/// <summary>
		/// Called just before launched the unbinding.
		/// </summary>
		public event ViewEventHandler ViewClosing;
		/// <summary>
		/// Call the <see cref="ViewClosing"/>.
		/// </summary>
		protected virtual void OnViewUnloading()
		{
			ViewClosing?.Invoke(this, new ViewEventArgs(result));
		}

		/// <summary>
		/// Called after launched the unbinding.
		/// </summary>
		public event ViewEventHandler ViewClosed;
		/// <summary>
		/// Call the <see cref="ViewClosed"/>.
		/// </summary>
		protected virtual void OnViewUnload()
		{
			ViewClosed?.Invoke(this, new ViewEventArgs(result));
		}

		/// <summary>
		/// Called when the <see cref="ViewModel.CanAcceptChanged"/> is raised.
		/// </summary>
		public event EventHandler CanAcceptChanged;
		/// <summary>
		/// Call the <see cref="CanAcceptChanged"/>.
		/// </summary>
		protected virtual void OnCanAcceptChanged()
		{
			CanAcceptChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Called when the <see cref="ViewModel.CanCancelChanged"/> is raised.
		/// </summary>
		public event EventHandler CanCancelChanged;
		/// <summary>
		/// Call the <see cref="CanCancelChanged"/>.
		/// </summary>
		protected virtual void OnCanCancelChanged()
		{
			CanCancelChanged?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// Open the OpenFileDialog.
		/// </summary>
		/// <param name="inParameters">The Parameters.</param>
		/// <returns>The selected files.</returns>
		public string[] OpenFileDialog(OpenFileDialogParameters inParameters)
		{
			ApplicationContext.OpenFileDialogDelegate openFileDialogDelegate = ApplicationContext.OpenFileDialog;

			// With no dialog handler registered on the application context, no dialog is shown and
			// null is returned.
			if (openFileDialogDelegate == null)
			{
				return null;
			}

			try
			{
				// Raise the change events before showing the dialog so bound Accept and Cancel
				// controls disable first.
				isOpenFileDialogOpen = true;
				OnCanAcceptChanged();
				OnCanCancelChanged();
				return openFileDialogDelegate(inParameters);
			}
			finally
			{
				// Runs even if the dialog throws, so Accept and Cancel are never left blocked.
				isOpenFileDialogOpen = false;
				OnCanAcceptChanged();
				OnCanCancelChanged();
			}
		}

		/// <inheritdoc/>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Called when a property is changed.
		/// </summary>
		/// <param name="inPropertyName">The property name.</param>
		protected virtual void OnPropertyChanged(string inPropertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
		}

#pragma warning disable RCS1163 // Unused parameter. false positive : this is a method link in a delegate.
		void ViewModelOnCanAcceptChanged(object inSender, EventArgs inEventArgs)
		{
			OnCanAcceptChanged();
		}
#pragma warning restore RCS1163 // Unused parameter.

#pragma warning disable RCS1163 // Unused parameter. false positive : this is a method link in a delegate.
		void ViewModelOnCanCancelChanged(object inSender, EventArgs inEventArgs)
		{
			OnCanCancelChanged();
		}
		#endregion

#pragma warning restore RCS1163 // Unused parameter.

	}
}
