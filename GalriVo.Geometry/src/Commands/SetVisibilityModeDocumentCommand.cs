using System.Reflection;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Documents;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents a command to change the document visibility mode.
    /// </summary>
    public sealed class SetVisibilityModeDocumentCommand : Command
    {
        /// <summary>
        /// Gets the command title shown in the UI.
        /// </summary>
        /// <value>
        /// The command title shown in the UI.
        /// </value>
        public override string Title
        {
            get
            {
                return Properties.Resources.Command_SetVisibilityMode;
            }
        }

        /// <summary>
        /// Gets the command tool-tip short description shown in the UI.
        /// </summary>
        /// <value>
        /// The command tool-tip short description shown in the UI.
        /// </value>
        public override string ToolTip
        {
            get
            {
                return Properties.Resources.Command_SetVisibilityMode_ToolTip;
            }
        }

        /// <summary>
        /// Gets the command help identifier.
        /// </summary>
        /// <value>
        /// The command help identifier.
        /// </value>
        public override string HelpId
        {
            get
            {
                return "8DA1D6BE-C47C-4E56-B593-62E70A480E6B";
            }
        }

        /// <summary>
        /// Gets the resource name of the image used as the command icon.
        /// </summary>
        /// <value>
        /// The resource name of the image used as the command icon.
        /// </value>
        public override string ImageResourceName
        {
            get
            {
                return "GalriVo.Geometry.Images.visibilitymode";
            }
        }

        /// <summary>
        /// Gets the assembly containing the resources.
        /// </summary>
        /// <value>
        /// The assembly containing the resources.
        /// </value>
        public override Assembly ResourceAssembly
        {
            get
            {
                return typeof(Stores).GetTypeInfo().Assembly;
            }
        }

        /// <summary>
        /// Gets the <see cref="GalriVo.Base.Licenses.LicenseType" />(s) for which the command cannot be used.
        /// </summary>
        /// <value>
        /// The <see cref="GalriVo.Base.Licenses.LicenseType" />(s) for which the command cannot be used.
        /// </value>
        public override GalriVo.Base.Licenses.LicenseType[] NotAllowedLicenseTypes
        {
            get
            {
                return EmptyLicenseTypes;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SetVisibilityModeDocumentCommand"/> class.
        /// </summary>
        public SetVisibilityModeDocumentCommand() : base(typeof(SetVisibilityModeDocumentCommand).FullName, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="SetVisibilityModeDocumentCommand"/> class.
        /// </summary>
        /// <param name="inSetVisibilityModeDocumentCommand">The command from which to copy the values.</param>
        public SetVisibilityModeDocumentCommand(SetVisibilityModeDocumentCommand inSetVisibilityModeDocumentCommand)
            : base(inSetVisibilityModeDocumentCommand)
        {

        }

        /// <summary>
        /// Gets the command options.
        /// </summary>
        /// <value>
        /// The command options.
        /// </value>
        public override CommandOptions Options
        {
            get
            {
                // The mode arrives as the command parameter, and the options mark the command as
                // view-only, without macro recording.
                return CommandOptions.RequiresParameter | CommandOptions.ViewOnly;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        /// <returns>
        /// The command return value.
        /// </returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return CommandReturns.Error; }

            GalriVo.Geometry.Scenes.IScene scene = sceneDocument.Scene;
            if (scene == null) { return CommandReturns.Error; }

            // A boxed parameter of any other type, including null, fails the command instead of
            // throwing on the cast.
            if (!(inContext.Parameter is VisibilityMode)) { return CommandReturns.Error; }

            // The false argument is forwarded to the document as is; the mode change is not
            // recorded in a macro.
            sceneDocument.SetVisibility((VisibilityMode)inContext.Parameter, false);

            return CommandReturns.OK;
        }

        /// <summary>
        /// Queries whether or not the command can be executed.
        /// </summary>
        /// <param name="inParameter">The current command parameter.</param>
        /// <returns>
        /// Value indicating whether or not the command can be executed.
        /// </returns>
        public override bool CanExecute(object inParameter)
        {
            // The command is disabled whenever there is no scene document or it has no scene,
            // before the base checks run.
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return false; }

            GalriVo.Geometry.Scenes.IScene scene = sceneDocument.Scene;
            if (scene == null) { return false; }

            return base.CanExecute(inParameter);
        }
    }
}
