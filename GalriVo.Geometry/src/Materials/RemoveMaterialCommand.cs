/*
 * Removes the material passed as the command parameter from the current scene document's scene.
 * When the scene is the material's only back reference, the material is removed directly.
 * Otherwise the user must confirm first, and DoRemoveMaterial clears the material from every shape
 * that refers to it before removing it, within one undo/redo list action when that call opens one.
 * Invoke records a RemoveMaterialMacroAction before removing. ExecuteMacroActionAsync finds the
 * material again by the recorded identifier and calls DoRemoveMaterial without asking.
 */
using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.UI;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using System.Reflection;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// This is a command that removes a material from a scene document.
    /// </summary>
    public sealed class RemoveMaterialCommand : Commands.SceneDocumentCommand
    {
        #region Properties
        public override string Title => Properties.Resources.Command_RemoveMaterialCommand_Title;
        public override string ToolTip => Properties.Resources.Command_RemoveMaterialCommand_ToolTip;
        public override string Speech => Properties.Resources.Command_RemoveMaterialCommand_Speech;
        public override string ImageResourceName => "GalriVo.Base.Images.remove";
        public override Assembly ResourceAssembly => typeof(Base.Stores).Assembly;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor of RemoveMaterialCommand.
        /// </summary>
        public RemoveMaterialCommand()
            : base(typeof(RemoveMaterialCommand).FullName, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inRemoveMaterialCommand">Command to copy.</param>
        public RemoveMaterialCommand(RemoveMaterialCommand inRemoveMaterialCommand) : base(inRemoveMaterialCommand) { }
        #endregion

        #region Overridden methods
        public override Base.Commands.CommandOptions Options
        {
            get
            {
                return  Base.Commands.CommandOptions.OneClick |
                        Base.Commands.CommandOptions.ControlsForbidden |
                        Base.Commands.CommandOptions.NoHistory;
            }
        }

        protected override Base.Commands.CommandReturns Invoke(Base.Commands.ICommandContext inContext)
        {
            IMaterial lMaterial = inContext.Parameter as IMaterial;
            if (lMaterial == null)
                return (Base.Commands.CommandReturns.Cancel);

            ISceneDocument lSceneDocument = Base.Documents.DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return (Base.Commands.CommandReturns.Cancel);

            IScene lScene = lSceneDocument.Scene;
            if (lScene == null)
                return (Base.Commands.CommandReturns.Cancel);

            // Support
            bool lSceneIsTheOnlyBackReference = 
                lMaterial.BackReferencesCount == 1 && 
                lMaterial.GetBackReference(0).Editable == lScene;
            // Example: with one back reference that is the scene, no dialog is shown; with two,
            // such as the scene and a shape, it is. The && keeps GetBackReference(0) from being
            // called unless the count is 1, and a count of 0 also leads to the dialog.
            if (!lSceneIsTheOnlyBackReference)
            {
                MsgBoxParameters lParams = new MsgBoxParameters()
                {
                    Title = Properties.Resources.Command_RemoveMaterialCommand_Title,
                    Text = string.Format(Properties.Resources.Command_RemoveMaterialCommand_Confirm_F1, lMaterial.GetDescription()),
                    Button = MsgBoxButton.YesNo,
                    Icon = MsgBoxIcon.Question,
                    DefaultButton = MsgBoxReturn.None,
                    CustomTextFirstButton = null,
                    CustomTextSecondButton = null,
                    CustomTextThirdButton = null,
                    MessageBoxPresenter = inContext.MessageBoxPresenter
                };
                MsgBoxReturn lReturn = ApplicationContext.MessageBox(inContext.Owner, lParams);
                // Any answer other than Yes returns Refuse before anything is recorded in the
                // macro or removed.
                if (lReturn != MsgBoxReturn.Yes) return Base.Commands.CommandReturns.Refuse;
            }

            // Add the action to the macro.
            if (inContext.Macro != null)
                inContext.Macro.Actions.Add(new RemoveMaterialMacroAction(lMaterial));

            // Do remove
            DoRemoveMaterial(lScene, lMaterial, true);

            // OK is returned once DoRemoveMaterial has run; that method reports nothing back to
            // check.
            return (Base.Commands.CommandReturns.OK);
        }

        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            RemoveMaterialMacroAction lAction = inAction as RemoveMaterialMacroAction;
            if (lAction == null)
                return Task.CompletedTask;

            ISceneDocument lSceneDocument = Base.Documents.DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return Task.CompletedTask;

            IScene lScene = lSceneDocument.Scene;
            if (lScene == null)
                return Task.CompletedTask;

            IMaterial lMaterial;
            // The material is found again by the identifier stored in the action; if the scene has
            // no such material, replay does nothing and does not report it.
            if (!lSceneDocument.Scene.TryGetIdentifiable<IMaterial>(lAction.SceneObjectIdentifier, out lMaterial))
                return Task.CompletedTask;

            if (lMaterial == null)
                return Task.CompletedTask;

            // Replay skips the confirmation dialog even when shapes still use the material.
            DoRemoveMaterial(lScene, lMaterial, true);

            return Task.CompletedTask;
        }
        #endregion

        #region Heavy Public methods
        /// <summary>
        /// The back-reference test is repeated here because macro replay reaches this method
        /// without going through Invoke.
        /// </summary>
        private void DoRemoveMaterial(IScene inScene, IMaterial inMaterial, bool inManageUndoRedo)
        {
            bool lSceneIsTheOnlyBackReference =
                inMaterial.BackReferencesCount == 1 &&
                inMaterial.GetBackReference(0).Editable == inScene;

            // Fast delete if it is the only back reference.
            if (lSceneIsTheOnlyBackReference)
            {
                // The scene is the only holder, so no shape needs its material cleared and no list
                // action is opened.
                inScene.RemoveMaterial(inMaterial, inManageUndoRedo);
                return;
            }

            // Start the operation at this stage.
            // We need to replace the material on all its back references.
            IUndoRedoManager lUndoRedoManager = inScene.UndoRedoManager;
            bool lManageUndoRedoOwned = false;

            try
            {
                bool lPushAction = inScene.UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();

                // We manage undo redo.
                if (inManageUndoRedo)
                {
                    // OpenListAction returns whether this call now owns an open list action; only
                    // then does the finally block close it, so a list already opened by a caller
                    // is left to that caller.
                    lManageUndoRedoOwned = lUndoRedoManager.OpenListAction();
                }

                // Replace the material by null in all shapes
                for (int i = inMaterial.BackReferencesCount - 1; i >= 0; --i)
                {
                    // Clearing a shape's material removes its back reference; walking from the end
                    // keeps the entries still to visit at their index.
                    IShape lShape = inMaterial.GetBackReference(i).Editable as IShape;
                    // Back references that are not shapes, such as the scene, are skipped here;
                    // the scene's reference goes with RemoveMaterial below.
                    if (lShape == null)
                    {
                        continue;
                    }

                    // Set material to null.
                    lShape.SetMaterial(null, inManageUndoRedo);
                }

                // Remove the material.
                inScene.RemoveMaterial(inMaterial, inManageUndoRedo);
            }
            finally
            {
                // Stop undo/redo management.
                if (lManageUndoRedoOwned)
                {
                    // Closing in finally keeps the list action from being left open if SetMaterial
                    // or RemoveMaterial throws.
                    lUndoRedoManager.CloseListAction();
                }
            }
        }
        #endregion
    } // End of RemoveMaterialCommand class
} // End of GalriVo.Geometry.Materials namespace
