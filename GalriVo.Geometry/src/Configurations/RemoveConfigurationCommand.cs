/*
 * Removes a configuration from the scene of the current document, with options that register it
 * for undo/redo and macros. The configuration arrives in a ConfigurationCommandParameters made by
 * CreateParameters. Invoke checks it and finds the current scene document through
 * DocumentsStore.Current. It then deselects the configuration and asks the scene to remove it.
 * Failed checks end with DoneNotToBeAborted, and a completed removal ends with Done.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Macros;
using GalriVo.Base.Documents;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;
using System.Reflection;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Configurations
{
    public sealed class RemoveConfigurationCommand : SceneDocumentCommand
    {
        #region Properties

        public override string Title 
            => Resources.Command_RemoveConfigurationCommand_Title;

        public override string ToolTip 
            => Resources.Command_RemoveConfigurationCommand_ToolTip;

        public override string Speech 
            => Resources.Command_RemoveConfigurationCommand_Speech;

        public override string ImageResourceName 
            => "GalriVo.Base.Images.remove";

        public override Assembly ResourceAssembly 
            => typeof(Base.Stores).Assembly;

        /// <summary>
        /// This is the only one of the three configuration commands with CheckCanRemove, and the
        /// only one without LogEnabled.
        /// </summary>
        public override CommandOptions Options 
            => CommandOptions.RegisterInUndoRedo |
               CommandOptions.RegisterInMacro | 
               CommandOptions.RegisterMacroInUndoRedo | 
               CommandOptions.CheckApplicationOperationAllowed | 
               CommandOptions.CheckCanEdit | 
               CommandOptions.CheckCanRemove;

        #endregion

        #region Ctor

        public RemoveConfigurationCommand() : base(typeof(RemoveConfigurationCommand).FullName, null) { }

        public RemoveConfigurationCommand(RemoveConfigurationCommand inRemoveConfigurationCommand) : base(inRemoveConfigurationCommand) { }

        #endregion

        #region Overrides

        protected override string GetSoftwareFeature()
        {
            return "SceneModification";
        }

        public override ICommandParameters CreateParameters()
        {
            return new ConfigurationCommandParameters();
        }
        
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Guards run in order: parameter type, configuration, current scene document, scene.
            // The first check that fails leaves the scene untouched.
            if (!(inContext.OriginalParameter is ConfigurationCommandParameters param))
                return CommandReturns.DoneNotToBeAborted;
            
            var configuration = param.Configuration;
            if (configuration == null)
                return CommandReturns.DoneNotToBeAborted;

            if (!(DocumentsStore.Current.CurrentDocument is ISceneDocument sceneDocument))
                return CommandReturns.DoneNotToBeAborted;
            
            var scene = sceneDocument.Scene;
            if (scene == null)
                return CommandReturns.DoneNotToBeAborted;

            var macro = inContext.Macro;

            // Cleared before removal so the removed configuration does not stay marked as
            // selected.
            configuration.IsSelected = false;
            scene.RemoveConfiguration(configuration, true);

            return CommandReturns.Done;
        }

        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
