using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents a command to edit the material color transparency.
    /// </summary>
    public sealed class EditTransparencyCommand : SceneDocumentCommand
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
                return Properties.Resources.Command_EditTransparency_Title;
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
                return Properties.Resources.Command_EditTransparency_ToolTip;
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
                return Properties.Resources.Command_EditTransparency_Speech;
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
                return "A6A93839-1F19-4B4E-980B-441200E838F8";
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
                return "GalriVo.Geometry.Images.transparency";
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
                return typeof(Stores).Assembly;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="EditTransparencyCommand"/> class.
        /// </summary>
        public EditTransparencyCommand() : base(typeof(EditTransparencyCommand).FullName, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="EditTransparencyCommand"/> class.
        /// </summary>
        /// <param name="inEditTransparencyCommand">The command from which to copy the values.</param>
        public EditTransparencyCommand(EditTransparencyCommand inEditTransparencyCommand) : base(inEditTransparencyCommand)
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
                return CommandOptions.DockableView | CommandOptions.DocumentContext |
                    CommandOptions.DocumentCanBeChanged | CommandOptions.AllowMacroRecord;
            }
        }

        /// <summary>
        /// Gets the feature name used for license service validation.
        /// </summary>
        /// <returns>
        /// The feature name used for license service validation.
        /// </returns>
        protected override string GetSoftwareFeature()
        {
            return "SceneAttributes";
        }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        /// <returns>
        /// The view model.
        /// </returns>
        protected override IViewModel CreateViewModel(ICommandContext inContext)
        {
            // The view model starts at 255 and takes its value from the first usable shape only
            // when the parameter is an assembly; any other parameter leaves Colorable null and the
            // view with nothing to edit.
            EditTransparencyViewModel viewModel = new EditTransparencyViewModel(Title);

            viewModel.Colorable = inContext.Parameter as IAssembly;

            return viewModel;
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
            // The change itself is applied live by the view model while the user edits; this call
            // only opens the editing view.
            return inContext.Edit();
        }

        /// <summary>
        /// Accepts the result of this command.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        /// <returns>
        /// The command return value.
        /// </returns>
        public override CommandReturns Accept(ICommandContext inContext)
        {
            // The macro action is recorded at accept time with the final value, so a replay
            // applies one transparency rather than every intermediate step.
            if (inContext.Macro != null)
            {
                EditTransparencyViewModel viewModel = inContext.ViewModel as EditTransparencyViewModel;

                if (viewModel != null)
                {
                    // The recorded value comes from the view model, which holds the first shape's
                    // alpha; shapes that differed still all receive this one value on replay.
                    EditTransparencyMacroAction macroAction = new EditTransparencyMacroAction(viewModel.Colorable,
                        viewModel.Transparency);
                    inContext.Macro.Actions.Add(macroAction);
                }
            }

            return base.Accept(inContext);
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
            EditTransparencyMacroAction macroAction = inAction as EditTransparencyMacroAction;
            if (macroAction == null) { return Task.CompletedTask; }

            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return Task.CompletedTask; }

            IScene scene = sceneDocument.Scene;
            if (scene == null) { return Task.CompletedTask; }

            IAssembly assembly;
            // The assembly is looked up again by identifier because the recorded object may not
            // exist in the document that is current at replay; a failed lookup skips the action
            // silently.
            bool result = scene.TryGetAssembly(macroAction.SceneObjectIdentifier, true, out assembly);
            if (!result) { return Task.CompletedTask; }

            // Replay always manages undo/redo, so each replayed action can be undone in the scene.
            ApplyTransparency(assembly, macroAction.Transparency, true);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Applies material color transparency to the specified <see cref="IAssembly" />.
        /// </summary>
        /// <param name="inAssembly">The assembly.</param>
        /// <param name="inTransparency">The transparency.</param>
        /// <param name="inManageUndoRedo">Value indicating whether the undo/redo operation must be managed.</param>
        public static void ApplyTransparency(IAssembly inAssembly, byte inTransparency, bool inManageUndoRedo)
        {
            // Reference equality keeps a shape reached through several sub-assemblies from being
            // collected and changed twice.
            HashSet<IShape> shapes = new HashSet<IShape>((new SceneObjectReferenceEqualityComparer<IShape>()));
            inAssembly.GetShapesRecursively(shapes);

            ApplyTransparency(shapes, inTransparency, inManageUndoRedo);
        }

        /// <summary>
        /// Applies material color transparency to the specified <see cref="IShape" /> collection.
        /// </summary>
        /// <param name="inShapes">The shapes.</param>
        /// <param name="inTransparency">The transparency.</param>
        /// <param name="inManageUndoRedo">Value indicating whether the undo/redo operation must be managed.</param>
        public static void ApplyTransparency(HashSet<IShape> inShapes, byte inTransparency, bool inManageUndoRedo)
        {
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return; }

            IScene scene = sceneDocument.Scene;
            if (scene == null) { return; }

            IUndoRedoManager undoRedoManager = scene.UndoRedoManager;

            bool openedList = false;

            try
            {
                // Grouping is used only when the caller asks for it and the scene is recording and
                // can accept another action; otherwise the shapes are changed with no enclosing
                // list.
                bool manageUndoRedo = inManageUndoRedo && scene.UndoRedoRecording && (undoRedoManager != null) &&
                    undoRedoManager.CanPushAction();

                if (manageUndoRedo)
                {
                    // One list action wraps all shape changes, so a single undo restores every
                    // shape's alpha at once.
                    openedList = undoRedoManager.OpenListAction();
                }

                foreach (IShape shape in inShapes)
                {
                    GalriVo.Base.Geometry.Color color = shape.Color;
                    // A shape with no colour is treated as white, so setting transparency gives it
                    // a white colour with the new alpha.
                    if (color == null) { color = GalriVo.Base.Geometry.Color.White; }

                    // Shapes already at the requested alpha are skipped, so no empty undo entries
                    // or change events are produced for them.
                    if (color.A == inTransparency) { continue; }

                    // A copy of the colour is changed rather than the shared instance, so other
                    // holders of the old colour, such as the white default, are untouched.
                    shape.SetColor(new GalriVo.Base.Geometry.Color(color)
                    {
                        A = inTransparency
                    }, inManageUndoRedo);
                }
            }
            finally
            {
                // The list is closed in finally only if it was opened here, so an exception during
                // SetColor never leaves the undo manager inside an open list.
                if (openedList)
                {
                    undoRedoManager.CloseListAction();
                }
            }
        }

        /// <summary>
        /// Applies material color transparency to the specified <see cref="IAssembly" />.
        /// </summary>
        /// <param name="inAssembly">The assembly.</param>
        /// <param name="inTransparency">The transparency.</param>
        public static void ApplyTransparencyRaw(IAssembly inAssembly, byte inTransparency)
        {
            HashSet<IShape> shapes = new HashSet<IShape>((new SceneObjectReferenceEqualityComparer<IShape>()));
            inAssembly.GetShapesRecursively(shapes);

            ApplyTransparencyRaw(shapes, inTransparency);
        }

        /// <summary>
        /// Applies material color transparency to the specified <see cref="IShape" /> collection.
        /// </summary>
        /// <param name="inShapes">The shapes.</param>
        /// <param name="inTransparency">The transparency.</param>
        public static void ApplyTransparencyRaw(HashSet<IShape> inShapes, byte inTransparency)
        {
            // The raw variant changes colours with no undo/redo handling and does not need a
            // current scene document.
            foreach (IShape shape in inShapes)
            {
                GalriVo.Base.Geometry.Color color = shape.Color;
                if (color == null) { color = GalriVo.Base.Geometry.Color.White; }

                if (color.A == inTransparency) { continue; }

                shape.SetColorRaw(new GalriVo.Base.Geometry.Color(color)
                {
                    A = inTransparency
                });
            }
        }
    }
}
