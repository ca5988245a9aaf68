using System.Reflection;
using System.Threading.Tasks;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Documents;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents a command to clean the scene document.
    /// </summary>
    public sealed class CleanCurrentSceneDocumentCommand : Command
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
                return Properties.Resources.Command_CleanScene;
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
                return Properties.Resources.Command_CleanScene;
            }
        }

        /// <summary>
        /// Gets the text that is spoken by a screen reader when this command gets the keyboard focus.
        /// </summary>
        /// <value>
        /// The text that is spoken by a screen reader when this command gets the keyboard focus.
        /// </value>
        public override string Speech
        {
            get
            {
                return Properties.Resources.Command_CleanScene_Speech;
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
                return "404A8C8D-1DF2-4527-9AFC-37DD973EAF4A";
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
                return "GalriVo.Geometry.Images.clean.scene";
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
        /// Creates a new instance of the <see cref="CleanCurrentSceneDocumentCommand"/> class.
        /// </summary>
        public CleanCurrentSceneDocumentCommand() : base(typeof(CleanCurrentSceneDocumentCommand).FullName, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="CleanCurrentSceneDocumentCommand"/> class.
        /// </summary>
        /// <param name="inCleanCurrentSceneDocumentCommand">The command from which to copy the values.</param>
        public CleanCurrentSceneDocumentCommand(CleanCurrentSceneDocumentCommand inCleanCurrentSceneDocumentCommand)
            : base(inCleanCurrentSceneDocumentCommand)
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
                return CommandOptions.DocumentContext |
                    CommandOptions.DocumentCanBeChanged | CommandOptions.AllowMacroRecord;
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

            // The scene is cleaned before the macro action is recorded, so the action is added
            // only after the clean returned normally.
            sceneDocument.CleanScene();

            if (inContext.Macro != null)
            {
                // The action carries no data: replay cleans whatever document is current at that
                // time.
                inContext.Macro.Actions.Add(new CleanCurrentSceneDocumentMacroAction());
            }

            return CommandReturns.OK;
        }

        /// <summary>
        /// Executes the specified <see cref="IMacroAction" /> asynchronously.
        /// </summary>
        /// <param name="inMacro">The <see cref="IMacro"/> containing the <see cref="IMacroAction" /> to execute.</param>
        /// <param name="inAction">The <see cref="IMacroAction" /> to execute.</param>
        /// <returns>
        /// The task.
        /// </returns>
        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            // Replay acts on the current document, not the one recorded, and a missing document
            // skips the action silently.
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return Task.CompletedTask; }

            CleanCurrentSceneDocumentMacroAction macroAction = inAction as CleanCurrentSceneDocumentMacroAction;
            if (macroAction == null) { return Task.CompletedTask; }

            sceneDocument.CleanScene();

            return Task.CompletedTask;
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
            // The base checks run first, so the document lookups are skipped when the command is
            // already disabled.
            if (!base.CanExecute(inParameter)) { return false; }

            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return false; }

            GalriVo.Geometry.Scenes.IScene scene = sceneDocument.Scene;
            if (scene == null) { return false; }

            // Cleaning is disabled for a scene with no children, where it would have nothing to
            // remove.
            if (scene.ChildrenCount == 0) { return false; }

            return true;
        }
    }
}
