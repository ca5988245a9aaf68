/*
 * Defines a command that removes a layer from the scene of the current document. CreateParameters
 * supplies a LayerCommandParameters, and Invoke reads that same type back to find the layer to
 * remove. The scene is not carried in those parameters; it comes from whichever document is
 * current in DocumentsStore when Invoke runs. Replaying the command as a macro action does no
 * work, which fits its options marking it as excepted from macros.
 */
namespace GalriVo.Geometry.Layers
{
    using GalriVo.Base;
    using GalriVo.Base.Commands;
    using GalriVo.Base.Documents;
    using GalriVo.Base.Macros;
    using GalriVo.Geometry.Commands;
    using GalriVo.Geometry.Documents;
    using System.Reflection;
    using System.Threading.Tasks;

    public sealed class RemoveLayerCommand : SceneDocumentCommand
    {
        #region Constructors

        /// <summary>
        /// Passes the class's full type name to the base command, with null as the second argument.
        /// </summary>
        public RemoveLayerCommand()
            : base(typeof(RemoveLayerCommand).FullName, null)
        {
        }

        /// <summary>
        /// Copy constructor; all copied state is held by the base command.
        /// </summary>
        public RemoveLayerCommand(RemoveLayerCommand inRemoveLayerCommand)
            : base(inRemoveLayerCommand)
        {
        }

        #endregion
        #region Properties
        #region Start
        public override string Title
        {
            get
            {
                return Properties.Resources.Command_RemoveLayerCommand_Title;
            }
        }
        public override string ToolTip
        {
            get
            {
                return Properties.Resources.Command_RemoveLayerCommand_ToolTip;
            }
        }
        public override string Speech
        {
            get
            {
                return Properties.Resources.Command_RemoveLayerCommand_Speech;
            }
        }
        public override string ImageResourceName
        {
            get
            {
                return "GalriVo.Base.Images.remove";
            }
        }
        public override Assembly ResourceAssembly
        {
            get
            {
                // The image name points into GalriVo.Base.Images, so it is looked up in the
                // assembly that defines GalriVo.Base.Stores rather than in this one.
                return typeof(GalriVo.Base.Stores).GetTypeInfo().Assembly;
            }
        }

        /// <summary>Command's options : HasAtLeastOneValidEntityObserver, NeedsFrameAction and IsExceptedFromMacro properties are true</summary>
        public override CommandOptions Options
        {
            get
            {
                return CommandOptions.HasAtLeastOneValidEntityObserver | CommandOptions.NeedsFrameAction
                    | CommandOptions.IsExceptedFromMacro;
            }
        }
        #endregion

        #endregion
        #region Methods

        protected override string GetSoftwareFeature()
        {
            return "SceneModification";
        }

        #region CreateParameters        
        /// <summary>
        /// Create a new and empty ICommandParameters corresponding to the Command.
        /// </summary>
        /// <returns></returns>
        public override ICommandParameters CreateParameters()
        {
            // Invoke expects exactly this type; any other parameter object makes it abort.
            return new LayerCommandParameters();
        }        
        #endregion
        #region Invoke   
        /// <summary>
        /// Each check on the parameters, the layer, the current document and its scene returns
        /// Abort before anything changes, so a failed call leaves the scene untouched.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            LayerCommandParameters context = inContext.OriginalParameter as LayerCommandParameters;
            if (context == null)
                return CommandReturns.Abort;

            // Do command            
            Layer layer = context.Layer;
            if (layer == null)
                return CommandReturns.Abort;

            // A current document that is not an ISceneDocument aborts the command.
            ISceneDocument document = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (document == null)
                return CommandReturns.Abort;
            Scenes.IScene scene = document.Scene;
            if (scene == null)
                return CommandReturns.Abort;

            IMacro macro = inContext.Macro;

            // Desactivate highlight
            layer.IsSelected = false;
            
            // Selection is cleared on the line above first, so a removed layer does not stay
            // highlighted.
            scene.RemoveLayer(layer, true);

            // Return was made
            return CommandReturns.Ended;
        }
        /// <summary>
        /// Returns an already completed task, so replaying a macro action for this command does
        /// nothing.
        /// </summary>
        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            return Task.CompletedTask;
        }
        #endregion

        #endregion
    }
    
}
