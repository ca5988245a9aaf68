using System.Reflection;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Meshes;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents a command to change the document rendering mode.
    /// </summary>
    public sealed class SetRenderingModeDocumentCommand : Command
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
                return Properties.Resources.Command_SetRenderingMode;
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
                return Properties.Resources.Command_SetRenderingMode_ToolTip;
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
                return "7DEAE028-19FA-483C-A2CD-27891A392644";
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
                return "GalriVo.Geometry.Images.renderingmode";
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
        /// Creates a new instance of the <see cref="SetRenderingModeDocumentCommand"/> class.
        /// </summary>
        public SetRenderingModeDocumentCommand() : base(typeof(SetRenderingModeDocumentCommand).FullName, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="SetRenderingModeDocumentCommand"/> class.
        /// </summary>
        /// <param name="inSetRenderingModeDocumentCommand">The command from which to copy the values.</param>
        public SetRenderingModeDocumentCommand(SetRenderingModeDocumentCommand inSetRenderingModeDocumentCommand)
            : base(inSetRenderingModeDocumentCommand)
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

            // A parameter that is not a RenderingMode, including null, returns an error instead of
            // throwing on the cast.
            if (!(inContext.Parameter is RenderingMode)) { return CommandReturns.Error; }

            // The false argument is forwarded to the document as is; no macro action is recorded
            // for this command.
            sceneDocument.SetRendering((RenderingMode)inContext.Parameter, false);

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
            // The same document and scene checks as Invoke keep the command disabled where Invoke
            // could only fail.
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return false; }

            GalriVo.Geometry.Scenes.IScene scene = sceneDocument.Scene;
            if (scene == null) { return false; }

            return base.CanExecute(inParameter);
        }
    }
}
