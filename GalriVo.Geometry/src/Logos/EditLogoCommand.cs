using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Properties;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Logos
{
    /// <summary>
    /// Commande permettant d'éditer un logo
    /// </summary>
    public sealed class EditLogoCommand : SceneDocumentCommand
    {
        /// <summary>
        /// <see cref="ICommand.Title"/>
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_EditLogoCommand_Title;
            }
        }

        /// <summary>
        /// <see cref="ICommand.ToolTip"/>
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_EditLogoCommand_ToolTip;
            }
        }

        /// <summary>
        /// <see cref="ICommand.Speech"/>
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_EditLogoCommand_Speech;
            }
        }

        /// <summary>
        /// <see cref="ICommand.ImageResourceName"/>
        /// </summary>
        public override string ImageResourceName
        {
            get
            {
                return "GalriVo.Base.Images.edit";
            }
        }

        /// <summary>
        /// <see cref="ICommand.ResourceAssembly"/>
        /// </summary>
        public override Assembly ResourceAssembly
        {
            get
            {
                return typeof(Base.Stores).Assembly;
            }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        public EditLogoCommand() : base(typeof(EditLogoCommand).FullName, null) { }

        /// <summary>
        /// Constructeur par recopie
        /// </summary>
        /// <param name="inEditLogoCommand">commande à copier</param>
        public EditLogoCommand(EditLogoCommand inEditLogoCommand) : base(inEditLogoCommand) { }

        /// <summary>
        /// <see cref="ICommand.Options"/>
        /// </summary>
        public override CommandOptions Options
        {
            get
            {
                // These flags let the command run, enter the undo/redo list and be recorded in
                // macros.
                return CommandOptions.CanAddToUndoRedoList
                       | CommandOptions.Executable
                       | CommandOptions.CanAddToMacro;
            }
        }

        /// <summary>
        /// Retourne la feature requise pour pouvoir utiliser la commande
        /// </summary>
        /// <returns></returns>
        protected override string GetSoftwareFeature()
        {
            // Use of the command depends on this feature name being granted.
            return "SceneModification";
        }

        /// <summary>
        /// Création des paramètres
        /// </summary>
        /// <returns></returns>
        public override ICommandParameters CreateParameters()
        {
            return new LogoCommandParameters();
        }

        /// <summary>
        /// <see cref="ICommand.CanExecute(object)"/>
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            // Any parameter of another type, including null, makes the command unavailable rather
            // than throwing.
            LogoCommandParameters lLogoCommandParameters = inParameter as LogoCommandParameters;
            if (lLogoCommandParameters == null)
            {
                return false;
            }

            ILogo lLogo = lLogoCommandParameters.Logo;
            if (lLogo == null)
            {
                return false;
            }

            // A logo that exists but refuses editing blocks the command before the base checks
            // run, so the base rules are consulted only for an editable logo.
            if (!lLogo.CanEdit())
            {
                return false;
            }

            // All three local checks must pass before the base decides; the base can still refuse.
            return base.CanExecute(inParameter);
        }

        /// <summary>
        /// <see cref="Command.CreateViewModel"/>
        /// </summary>
        protected override IViewModel CreateViewModel(ICommandContext inContext)
        {
            // The view model is built from the original parameter, so a context without a logo
            // gets no view model at all.
            LogoCommandParameters lLogoCommandParameters = inContext.OriginalParameter as LogoCommandParameters;
            if (lLogoCommandParameters == null)
            {
                return null;
            }

            ILogo lLogo = lLogoCommandParameters.Logo;
            if (lLogo == null)
            {
                return null;
            }

            // The dialog title reuses the command title so both show the same resource text.
            return new EditLogoViewModel(Title) { Logo = lLogo};
        }

        /// <summary>
        /// Action de la commande : édition du logo
        /// </summary>
        /// <param name="inContext">contexte de la commande</param>
        /// <returns>retour de la commande <see cref="ICommand.Execute(object)"/> </returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // The edit itself is left to the context; the undo/redo and macro options above
            // describe how its result is recorded.
            return inContext.Edit();
        }

        /// <summary>
        /// <see cref="Command.ExecuteMacroActionAsync"/>
        /// </summary>
        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            // Replaying a macro action does nothing for this command and completes at once.
            return Task.CompletedTask;
        }
    }
}
