using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;
using System.Reflection;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Configurations
{
	/// <summary>
	/// Represents a command that creates a new configuration.
	/// </summary>
	public sealed class AddConfigurationCommand : SceneDocumentCommand
	{
		#region Properties

		/// <summary>
		/// Gets the command's title.
		/// </summary>
		/// <value>The title.</value>
		public override string Title
		{
			// Resolved from the resource table on each access, so the title follows the current UI
			// culture rather than being cached.
			get { return Properties.Resources.Command_AddConfigurationCommand_Title; }
		}

		/// <summary>
		/// Gets the command's tool-tip that can be shown in the user interface.
		/// </summary>
		/// <value>The tool-tip.</value>
		public override string ToolTip
		{
			get { return Properties.Resources.Command_AddConfigurationCommand_ToolTip; }
		}

		/// <summary>
		/// Gets the command speech to be read by readers or by speech synthesizer.
		/// </summary>
		/// <value>The speech.</value>
		public override string Speech
		{
			get { return Properties.Resources.Command_AddConfigurationCommand_Speech; }
		}

		/// <summary>
		/// Gets the identifier of the command to show in the help application.
		/// </summary>
		/// <value>The help identifier.</value>
		public override string HelpId
		{
			// Fixed identifier the help application uses to find this command's page; changing it
			// breaks the link to existing help content.
			get { return "F764D10B-AC41-42DC-8292-0C8A014E3AD3"; }
		}

		/// <summary>
		/// Gets the command's resource image.
		/// </summary>
		/// <value>The resource name of the image that can be used by the user interface.</value>
		public override string ImageResourceName
		{
			get { return "GalriVo.Geometry.Images.configuration.add"; }
		}

		/// <summary>
		/// Gets the resource's assembly where images can be found in the assembly.
		/// </summary>
		/// <value>The assembly's containing resources.</value>
		public override System.Reflection.Assembly ResourceAssembly
		{
			// Images are looked up in the assembly that defines Stores, so the image resource name
			// must be embedded there.
			get { return typeof(Stores).GetTypeInfo().Assembly; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AddConfigurationCommand"/> class.
		/// </summary>
		public AddConfigurationCommand()
			: base(typeof(AddConfigurationCommand).FullName, null)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AddConfigurationCommand"/> class.
		/// </summary>
		/// <param name="inAddConfigurationCommand">A <see cref="AddConfigurationCommand"/> to copy.</param>
		public AddConfigurationCommand(AddConfigurationCommand inAddConfigurationCommand)
			: base(inAddConfigurationCommand)
		{

		}

		#endregion

		#region ICommand Members

		/// <summary>
		/// Gets the options of this command.
		/// </summary>
		/// <value>The options.</value>
		public override CommandOptions Options
		{
			// The command can be undone, repeated without limit, run outside a macro and invoked
			// while other commands are blocked.
			get { return CommandOptions.UseUnlimitedRepeats | CommandOptions.IsUndoable | CommandOptions.CanBeRepeated | CommandOptions.ExecuteOutsideMacro | CommandOptions.InvokeWithBlockedCommands; }
		}

		/// <summary>
		/// Gets the software features associated with this command.
		/// </summary>
		/// <value>The features.</value>
		protected override string GetSoftwareFeature()
		{
			return "SceneModification";
		}

		/// <summary>
		/// Creates the parameters for this command.
		/// </summary>
		/// <returns>A new instance of the <see cref="ICommandParameters"/>.</returns>
		public override ICommandParameters CreateParameters()
		{
			return new ConfigurationCommandParameters();
		}

		/// <summary>
		/// Creates the view model for this command.
		/// </summary>
		/// <returns>A view model based on this command.</returns>
		protected override IViewModel CreateViewModel(ICommandContext inContext)
		{
			// The view model wraps a fresh Configuration, so each invocation edits a new object
			// and Accept adds that object to the scene.
			return new AddConfigurationViewModel(Title, new Configuration());
		}

		/// <summary>
		/// Invokes this command within the specified context.
		/// </summary>
		/// <param name="inContext">The command's context.</param>
		/// <returns><c>OK</c> if command is done; or <c>Cancel</c> if it must be aborted.</returns>
		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Opens the editor; the scene is only changed later in Accept, once the user confirms.
			return inContext.Edit();
		}

		/// <summary>
		/// Accepts the changes of the specified context.
		/// </summary>
		/// <param name="inContext">The command's context.</param>
		/// <returns>Returns <c>OK</c> if the changes were accepted; otherwise, another value could be returned.</returns>
		public override CommandReturns Accept(ICommandContext inContext)
		{
			// Any other view model type means the context was not built by CreateViewModel, so
			// nothing is added.
			AddConfigurationViewModel viewModel = inContext.ViewModel as AddConfigurationViewModel;
			if (viewModel == null)
			{
				return CommandReturns.Error;
			}

			// Only scene documents can take a configuration; any other current document makes the
			// command fail without changing anything.
			ISceneDocument doc = DocumentsStore.Current.CurrentDocument as ISceneDocument;
			if (doc == null)
			{
				return CommandReturns.Error;
			}

			IScene scene = doc.Scene;
			if (scene == null)
			{
				return CommandReturns.Error;
			}

			// GetFrom must run before AddConfiguration so the configuration holds the scene's
			// current state when it is stored.
			Configuration conf = viewModel.Editable;
			conf.GetFrom(scene, false);
			scene.AddConfiguration(conf, true, null, true);

			IMacro macro = inContext.Macro;
			// The base Accept is reached only after the configuration has been added; every early
			// return above leaves the scene unchanged.
			return base.Accept(inContext);
		}

		/// <summary>
		/// Executes the specified macro action.
		/// </summary>
		/// <param name="inMacro">A macro.</param>
		/// <param name="inAction">An action.</param>
		/// <returns>A task.</returns>
		protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
		{
			// Nothing is replayed from macros; the command is allowed to run outside a macro
			// instead.
			return Task.CompletedTask;
		}

		#endregion
	}
}
