/*
 * Applies a stored configuration to the scene of the current document, with options that register
 * it for undo/redo and macros. The configuration travels in a ConfigurationCommandParameters made
 * by CreateParameters. Invoke reads it from the context's original parameter and finds the current
 * scene document through DocumentsStore.Current. It then hands both the document and its scene to
 * Configuration.SetTo. Each missing piece ends the command early with DoneNotToBeAborted instead
 * of Done.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;
using System.Reflection;

namespace GalriVo.Geometry.Configurations
{
    using GalriVo.Geometry;

    public sealed class ApplyConfigurationCommand : SceneDocumentCommand
    {
        #region Properties
        
        public override string Title 
            => Resources.Command_ApplyConfigurationCommand_Title;

        public override string ToolTip 
            => Resources.Command_ApplyConfigurationCommand_ToolTip;

        public override string Speech 
            => Resources.Command_ApplyConfigurationCommand_Speech;

        public override string ImageResourceName 
            => "GalriVo.Geometry.Images.configuration.apply";

        public override Assembly ResourceAssembly 
            => typeof(Stores).Assembly;

        /// <summary>
        /// Unlike the edit and remove configuration commands, this set includes Renewable. It
        /// shares LogEnabled with the edit command; the remove command leaves LogEnabled out.
        /// </summary>
        public override CommandOptions Options 
            => CommandOptions.LogEnabled |
               CommandOptions.Renewable | 
               CommandOptions.RegisterInUndoRedo | 
               CommandOptions.RegisterInMacro | 
               CommandOptions.RegisterMacroInUndoRedo | 
               CommandOptions.CheckApplicationOperationAllowed | 
               CommandOptions.CheckCanEdit;
        
        #endregion

        #region Ctor

        public ApplyConfigurationCommand() : base(typeof(ApplyConfigurationCommand).FullName, null) { }

        public ApplyConfigurationCommand(ApplyConfigurationCommand inApplyConfigurationCommand) : base(inApplyConfigurationCommand) { }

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

        /// <summary>
        /// Guards run in order: parameter type, configuration, current scene document, scene.
        /// Example: when CurrentDocument is null, the third check fails and nothing is applied.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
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

            // Only a true result from SetTo yields Done. A false result is reported the same way
            // as a missing input.
            if (!configuration.SetTo(sceneDocument, scene, true))
                return CommandReturns.DoneNotToBeAborted;

            return CommandReturns.Done;
        }

        #endregion
    }
}
