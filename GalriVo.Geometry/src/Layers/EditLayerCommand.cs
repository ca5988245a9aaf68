using JetBrains.Annotations;
using System.Reflection;
using System.Threading.Tasks;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	///   Provides a command to edit a layer.
	/// </summary>
	public sealed class EditLayerCommand : SceneDocumentCommand
	{
		/// <summary>
		///   Gets the title of this command.
		/// </summary>
		public override string Title
		{
			get { return Resources.Command_EditLayerCommand_Title; }
		}

		/// <summary>
		///   Gets the tool tip of this command.
		/// </summary>
		public override string ToolTip
		{
			get { return Resources.Command_EditLayerCommand_ToolTip; }
		}

		/// <summary>
		///   Gets the speech of this command.
		/// </summary>
		public override string Speech
		{
			get { return Resources.Command_EditLayerCommand_Speech; }
		}

		/// <summary>
		///   Gets the help id of this command.
		/// </summary>
		public override string HelpId
		{
			// Fixed help identifier. Help lookups depend on this exact string.
			get { return @"FFCF06E9-32C1-43E8-AE54-01392A632615"; }
		}

		/// <summary>
		///   Gets the resource name of the image to use on this command. May return <c>null</c>.
		/// </summary>
		[CanBeNull]
		public override string ImageResourceName
		{
			get { return @"GalriVo.Base.Images.edit"; }
		}

		/// <summary>
		///   Gets the resource assembly in which to look when there's a image resource name.
		/// </summary>
		[NotNull]
		public override Assembly ResourceAssembly
		{
			// The edit image is looked up in the base library's assembly, not in this one.
			get { return typeof (Base.Stores).GetTypeInfo().Assembly; }
		}

		/// <summary>
		///   Initialize a new instance of the <see cref="EditLayerCommand" /> class.
		/// </summary>
		public EditLayerCommand()
			: base(typeof(EditLayerCommand).FullName, null)
		{
		}

		/// <summary>
		///   Initialize a new instance of the <see cref="EditLayerCommand" /> class.
		/// </summary>
		public EditLayerCommand(EditLayerCommand inEditLayerCommand)
			: base(inEditLayerCommand)
		{
		}

		/// <summary>
		/// Gets the options for this command.
		/// </summary>
		public override CommandOptions Options
		{
			// Runs as a dialog, unlike the add command's instant invoke.
			get { return CommandOptions.Dialog | CommandOptions.KeepAlive | CommandOptions.UndoPerformed; }
		}

		/// <summary>
		/// Gets the software feature.
		/// </summary>
		protected override string GetSoftwareFeature()
		{
			return "SceneModification";
		}
		
		/// <summary>
		/// Creates the parameters.
		/// </summary>
		public override ICommandParameters CreateParameters()
		{
			return new LayerCommandParameters();
		}

		/// <summary>
		/// Determines if this command can be executed.
		/// </summary>
		/// <param name="inParameter">The parameter.</param>
		public override bool CanExecute(object inParameter)
		{
			// Only LayerCommandParameters carrying a layer that allows editing enable the command.
			var param = inParameter as LayerCommandParameters;
			if (param == null)
				return false;
			var layer = param.Layer;
			if (layer == null || !layer.CanEdit())
				return false;
			return base.CanExecute(inParameter);
		}

		/// <summary>
		/// Creates the view model.
		/// </summary>
		/// <param name="inContext">The context.</param>
		protected override Base.UI.ViewModels.IViewModel CreateViewModel(ICommandContext inContext)
		{
			// Returns null when no layer is supplied. CanExecute normally prevents this case.
			var param = inContext.OriginalParameter as LayerCommandParameters;
			if (param == null)
				return null;
			var layer = param.Layer;
			if (layer == null)
				return null;
			// The dialog works on the layer passed in, not on a copy.
			return new EditLayerViewModel(Title, layer);
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			return inContext.Edit();
		}

		/// <summary>
		/// Accept.
		/// </summary>
		public override CommandReturns Accept(ICommandContext inContext)
		{
			// Any missing view model, document or scene cancels the command.
			var vm = inContext.ViewModel as EditLayerViewModel;
			if (vm == null) return CommandReturns.Cancelled;
			var doc = DocumentsStore.Current.CurrentDocument as ISceneDocument;
			if (doc == null) return CommandReturns.Cancelled;
			var scene = doc.Scene;
			if (scene == null) return CommandReturns.Cancelled;
			var layer = vm.Editable;

			var macro = inContext.Macro;
			// The edited layer is exposed as the command result.
			inContext.Result = layer;
			return base.Accept(inContext);
		}

		/// <summary>
		/// Callback for macro execution.
		/// </summary>
		protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
		{
			// Macro replay performs no action for this command.
			return Task.CompletedTask;
		}
	}
}
