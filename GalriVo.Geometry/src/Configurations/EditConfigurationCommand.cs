/*
 * Edits a configuration through a view model and, on acceptance, recaptures the configuration's
 * states from the scene of the current document. CanExecute requires a
 * ConfigurationCommandParameters holding a configuration whose CanEdit is true. CreateViewModel
 * wraps that configuration in an EditConfigurationViewModel titled with the command's title, and
 * Invoke hands control to the context's Edit. Accept takes the edited configuration back out of
 * the view model and calls GetFrom on the current scene before deferring to the base Accept.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;
using System.Reflection;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Configurations
{
    public sealed class EditConfigurationCommand : SceneDocumentCommand
    {
        #region Properties

        public override string Title 
            => Resources.Command_EditConfigurationCommand_Title;

        public override string ToolTip 
            => Resources.Command_EditConfigurationCommand_ToolTip;

        public override string Speech 
            => Resources.Command_EditConfigurationCommand_Speech;

        public override string HelpId 
            => "6DFB9157-C93C-4B32-9866-24C41A1875DA";

        public override string ImageResourceName 
            => "GalriVo.Base.Images.edit";

        public override Assembly ResourceAssembly 
            => typeof(Base.Stores).GetTypeInfo().Assembly;

        /// <summary>
        /// Same option set as the apply command, except that Renewable is absent.
        /// </summary>
        public override CommandOptions Options 
            => CommandOptions.LogEnabled |
               CommandOptions.RegisterInUndoRedo | 
               CommandOptions.RegisterInMacro | 
               CommandOptions.RegisterMacroInUndoRedo |
               CommandOptions.CheckApplicationOperationAllowed | 
               CommandOptions.CheckCanEdit;

        #endregion

        #region Ctor

        public EditConfigurationCommand() : base(typeof(EditConfigurationCommand).FullName, null) { }

        public EditConfigurationCommand(EditConfigurationCommand inEditConfigurationCommand) : base(inEditConfigurationCommand) { }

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
        /// Each local check runs before base.CanExecute. A missing or non-editable configuration
        /// therefore disables the command without consulting the base rules.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            if (!(inParameter is ConfigurationCommandParameters param))
                return false;

            var configuration = param.Configuration;
            if (configuration == null)
                return false;

            if (!configuration.CanEdit())
                return false;

            return base.CanExecute(inParameter);
        }

        protected override IViewModel CreateViewModel(ICommandContext inContext)
        {
            // Returns null when the parameter or its configuration is missing, so no view model is
            // built.
            var parameters = inContext.OriginalParameter as ConfigurationCommandParameters;
            if (parameters == null)
                return null;

            var configuration = parameters.Configuration;
            if (configuration == null)
                return null;

            return new EditConfigurationViewModel(Title, configuration);
        }

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Returns whatever the context's Edit returns; no scene change happens in this method.
            return inContext.Edit();
        }

        public override CommandReturns Accept(ICommandContext inContext)
        {
            // Any missing piece ends the acceptance with DoneNotToBeAborted and skips base.Accept.
            if (!(inContext.ViewModel is EditConfigurationViewModel editConfigurationViewModel))
                return CommandReturns.DoneNotToBeAborted;

            if (!(DocumentsStore.Current.CurrentDocument is ISceneDocument sceneDocument))
                return CommandReturns.DoneNotToBeAborted;

            var scene = sceneDocument.Scene;
            if (scene == null)
                return CommandReturns.DoneNotToBeAborted;

            // Captures the scene's current states into the configuration held by the view model
            // before base.Accept completes the command.
            var configuration = editConfigurationViewModel.Editable;
            configuration.GetFrom(scene, true);

            var macro = inContext.Macro;

            return base.Accept(inContext);
        }

        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            return Task.CompletedTask;
        }

        #endregion
    }
}
