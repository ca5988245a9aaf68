using JetBrains.Annotations;
using System.Reflection;
using System.Threading.Tasks;
using GalriVo.Base.Extensions;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	/// Provides a command to add a layer.
	/// </summary>
	public sealed class AddLayerCommand : SceneDocumentCommand
	{
		/// <summary>
		/// Gets the title of this command.
		/// </summary>
		public override string Title
		{
			get { return Resources.Command_AddLayerCommand_Title; }
		}

		/// <summary>
		/// Gets the tool tip of this command.
		/// </summary>
		public override string ToolTip
		{
			get { return Resources.Command_AddLayerCommand_ToolTip; }
		}

		/// <summary>
		/// Gets the speech of this command.
		/// </summary>
		public override string Speech
		{
			get { return Resources.Command_AddLayerCommand_Speech; }
		}

		/// <summary>
		/// Gets the help id of this command.
		/// </summary>
		public override string HelpId
		{
			// Fixed help identifier. Help lookups depend on this exact string.
			get { return "65EBC3C2-3A70-47C2-B1AD-2AB66FF1C638"; }
		}

		/// <summary>
		/// Gets the resource name of the image to use on this command. May return <c>null</c>.
		/// </summary>
		[CanBeNull]
		public override string ImageResourceName
		{
			get { return @"GalriVo.Geometry.Images.layer.add"; }
		}
		
		/// <summary>
		/// Gets the resource assembly in which to look when there's a image resource name.
		/// </summary>
		[NotNull]
		public override Assembly ResourceAssembly
		{
			// The image named above lives in this assembly, located through a type from it.
			get { return typeof (Stores).GetTypeInfo().Assembly; }
		}
		/// <summary>
		/// Initialize a new instance of the <see cref="AddLayerCommand" /> class.
		/// </summary>
		public AddLayerCommand()
			: base(typeof(AddLayerCommand).FullName, null)
		{
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="AddLayerCommand" /> class.
		/// </summary>
		public AddLayerCommand(AddLayerCommand inAddLayerCommand)
			: base(inAddLayerCommand)
		{
		}

		/// <summary>
		/// Gets the options for this command.
		/// </summary>
		public override CommandOptions Options
		{
			// InstantInvoke without Dialog, unlike the edit command.
			get { return CommandOptions.KeepAlive | CommandOptions.InstantInvoke | CommandOptions.UndoPerformed; }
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
		/// Creates the view model.
		/// </summary>
		/// <param name="inContext">The context.</param>
		protected override Base.UI.ViewModels.IViewModel CreateViewModel(ICommandContext inContext)
		{
			// Each run starts from a fresh Layer, so accepting always adds a new one rather than
			// reusing an existing one.
			var vm = new AddLayerViewModel(Title, new Layer());

			// An optional scene object in the parameters is placed into the new layer up front.
			var param = inContext.OriginalParameter as LayerCommandParameters;
			if (param != null && param.SceneObject != null)
				vm.Editable.AddSceneObject(param.SceneObject, false);

			return vm;
		}

		/// <summary>
		/// Invoke.
		/// </summary>
		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Invoking opens the edit step. The layer is only added to the scene in Accept.
			return inContext.Edit();
		}

		/// <summary>
		/// Accept.
		/// </summary>
		public override CommandReturns Accept(ICommandContext inContext)
		{
			var vm = inContext.ViewModel as AddLayerViewModel;
			// A missing view model, document or scene cancels without touching any scene.
			if (vm == null) return CommandReturns.Cancelled;
			var doc = DocumentsStore.Current.CurrentDocument as ISceneDocument;
			if (doc == null) return CommandReturns.Cancelled;
			var scene = doc.Scene;
			if (scene == null) return CommandReturns.Cancelled;
			var layer = vm.Editable;

			// The layer is added before base.Accept runs, and the context result holds it for
			// callers.
			scene.AddLayer(layer);

			var macro = inContext.Macro;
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
