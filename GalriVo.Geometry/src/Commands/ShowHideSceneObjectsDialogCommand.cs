/*
 * Defines a scene command whose invocation opens a show/hide dialog and whose acceptance queues
 * the command that applies the choice. CreateViewModel supplies a ShowHideSceneObjectsViewModel
 * titled with the command title, and Invoke hands the context to Edit. Accept turns the dialog's
 * lists into a parameter for ShowHideSceneObjectsCommand and sets it as the next command. The base
 * requirement of one assembly and one shape in the scene is kept unchanged.
 */
using System.Reflection;

using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Commands
{
	#region Class ShowHideSceneObjectsDialogCommand

	/// <summary>
	/// Opens the dialog choosing the scene objects to show and to hide, then runs the command applying the choice.
	/// </summary>
	public sealed class ShowHideSceneObjectsDialogCommand : SceneDocumentCommand
	{
		#region Public Properties

		public override string Title
		{
			get { return Resources.Command_ShowHideSceneObjects_Title; }
		}

		public override string ToolTip
		{
			get { return Resources.Command_ShowHideSceneObjects_ToolTip; }
		}

		public override string Speech
		{
			get { return Resources.Command_ShowHideSceneObjects_Speech; }
		}

		public override string HelpId
		{
			get { return "AC129F31-0E5E-40F5-9DAE-5BFF96BBA304"; }
		}

		public override string ImageResourceName
		{
			get { return "GalriVo.Geometry.Images.show.hide.scene.object"; }
		}

		public override Assembly ResourceAssembly
		{
			// Resource lookups for this command use the assembly that defines Stores.
			get { return typeof(Stores).Assembly; }
		}

		public override CommandOptions Options
		{
			get { return (CommandOptions)642; }
		}

		#endregion

		#region Constructors

		public ShowHideSceneObjectsDialogCommand()
			: base(typeof(ShowHideSceneObjectsDialogCommand).FullName, null)
		{
		}

		public ShowHideSceneObjectsDialogCommand(ShowHideSceneObjectsDialogCommand inShowHideSceneObjectsDialogCommand)
			: base(inShowHideSceneObjectsDialogCommand)
		{
		}

		#endregion

		#region Protected Methods

		protected override string GetSoftwareFeature()
		{
			return "SceneModification";
		}

		protected override IViewModel CreateViewModel(ICommandContext inContext)
		{
			return new ShowHideSceneObjectsViewModel(Title);
		}

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Invocation does no scene work itself; it hands the context to Edit with default view
			// creation options.
			return inContext.Edit(default(ViewCreationOptions));
		}

		#endregion

		#region Public Methods

		public override CommandReturns Accept(ICommandContext inContext)
		{
			ShowHideSceneObjectsViewModel viewModel = inContext.ViewModel as ShowHideSceneObjectsViewModel;
			// If the context's view model is not the expected type, a fixed return code is given
			// and no next command is queued.
			if (viewModel == null)
				return (CommandReturns)4;

			// Either list may be null when the dialog never set it; the context's view, message
			// box and file dialog presenters are passed along with them.
			ShowHideSceneObjectsCommandParameter parameter = new ShowHideSceneObjectsCommandParameter(viewModel.GetSceneObjectsToHide(), viewModel.GetSceneObjectsToShow())
			{
				ViewPresenter = inContext.ViewPresenter,
				MessageBoxPresenter = inContext.MessageBoxPresenter,
				OpenFileDialogPresenter = inContext.OpenFileDialogPresenter
			};

			NextCommandArgs[] nextCommandArgs = new[]
			{
				new NextCommandArgs(typeof(ShowHideSceneObjectsCommand), true, parameter, inContext)
			};

			// The next command is set on the context before base.Accept runs, so it is already in
			// place when the base handles acceptance.
			inContext.NextCommand = new NextCommand(this, nextCommandArgs);

			return base.Accept(inContext);
		}

		#endregion
	}

	#endregion
}
