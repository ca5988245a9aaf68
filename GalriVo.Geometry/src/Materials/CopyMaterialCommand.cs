/*
 * Duplicates the material passed as the command parameter into the current scene document's scene
 * under a user name that no material in the scene already has. The copy is recorded in the macro
 * when one is present and left in the context Result for a following command. Invoke returns
 * Cancel when there is no scene document or scene, when the parameter is not an IMaterial, or when
 * the copy is not an IMaterial. ExecuteMacroActionAsync replays a recorded action by having it
 * create the material and adding that to the scene. It does all its work synchronously and returns
 * a completed task on every path.
 */
using GalriVo.Base;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;
using System.Reflection;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// This command copies a material in a scene document.
    /// </summary>
    public sealed class CopyMaterialCommand : Commands.SceneDocumentCommand
    {
        #region Properties
        public override string Title => Properties.Resources.Command_CopyMaterialCommand_Title;
        public override string ToolTip => Properties.Resources.Command_CopyMaterialCommand_ToolTip;
        public override string ImageResourceName => "GalriVo.Base.Images.copy";
        public override Assembly ResourceAssembly => typeof(Base.Stores).Assembly;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor of CopyMaterialCommand.
        /// </summary>
        public CopyMaterialCommand()
            : base(typeof(CopyMaterialCommand).FullName, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCopyMaterialCommand">Command to copy.</param>
        public CopyMaterialCommand(CopyMaterialCommand inCopyMaterialCommand) : base(inCopyMaterialCommand) { }
        #endregion

        #region Overridden methods
        public override Base.Commands.CommandOptions Options
        {
            get
            {
                return  Base.Commands.CommandOptions.OneClick |
                        Base.Commands.CommandOptions.ControlsForbidden |
                        Base.Commands.CommandOptions.NoHistory |
                        Base.Commands.CommandOptions.AutoAppendScene;
            }
        }

        protected override Base.Commands.CommandReturns Invoke(Base.Commands.ICommandContext inContext)
        {
            ISceneDocument lSceneDocument = Base.Documents.DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return (Base.Commands.CommandReturns.Cancel);

            IScene lScene = lSceneDocument.Scene;
            if (lScene == null)
                return (Base.Commands.CommandReturns.Cancel);

            IMaterial lMaterial = inContext.Parameter as IMaterial;
            if (lMaterial == null)
                return (Base.Commands.CommandReturns.Cancel);

            // A fresh CopyingInfos is used for each copy; the "as" cast turns a copy of any other
            // type into null, which cancels.
            IMaterial lMaterialCopy = lMaterial.Copy(new CopyingInfos()) as IMaterial;
            if (lMaterialCopy == null)
                return (Base.Commands.CommandReturns.Cancel);

            // We avoid giving the same username to the copy by appending a post-fix
            string lUserName = lMaterialCopy.UserName + Base.Properties.Resources.Editable_Copy_Username;
            // First candidate is the copy's name plus the plain copy suffix. Comparison is
            // current-culture and case-sensitive, so a name that differs only in letter case does
            // not count as taken.
            bool lNameAlreadyExists = false;
            foreach (IMaterial iScreenItem in lScene.MaterialList)
            {
                if (string.Equals(iScreenItem.UserName, lUserName, System.StringComparison.CurrentCulture))
                {
                    lNameAlreadyExists = true;
                    break;
                }
            }

            // Ok the name already exists then
            if (lNameAlreadyExists)
            {
                // Numbering starts at 2, the unnumbered suffix acting as the first copy; e.g. if
                // the plain-suffix name and the name formatted with 2 both exist, the name
                // formatted with 3 is used. Each attempt rescans the whole material list.
                int lCopyNumber = 2;
                while (true)
                {
                    lUserName = lMaterialCopy.UserName + string.Format(Base.Properties.Resources.Editable_Copy_X_Username, lCopyNumber);
                    lNameAlreadyExists = false;

                    foreach (IMaterial iScreenItem in lScene.MaterialList)
                    {
                        if (string.Equals(iScreenItem.UserName, lUserName, System.StringComparison.CurrentCulture))
                        {
                            lNameAlreadyExists = true;
                            break;
                        }
                    }

                    if (!lNameAlreadyExists)
                        break;

                    lCopyNumber++;
                }
            }

            // The unique name is set before the copy is added, so the scene only ever holds the
            // copy under its final name.
            lMaterialCopy.SetUserNameRaw(lUserName);

            lScene.AddMaterial(lMaterialCopy, true, Handles.HandleContext.Default, true);

            // Add the action to the macro.
            if (inContext.Macro != null)
                inContext.Macro.Actions.Add(lMaterialCopy.GetMacroAction());

            // Communicate result
            inContext.Result = lMaterialCopy;

            // The copy left in Result is what CopyAndEditMaterialCommand.FillNextCommandParameter
            // hands to EditMaterialCommand as its parameter.
            return (Base.Commands.CommandReturns.OK);
        }

        /// <summary>
        /// Replay does not rerun the name search. The material comes entirely from the action's
        /// CreateMaterial, and the action must be an IMaterialMacroAction or nothing happens.
        /// </summary>
        protected override System.Threading.Tasks.Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            ISceneDocument lSceneDocument = Base.Documents.DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return System.Threading.Tasks.Task.CompletedTask;

            IScene lScene = lSceneDocument.Scene;
            if (lScene == null)
                return System.Threading.Tasks.Task.CompletedTask;

            IMaterialMacroAction lAction = inAction as IMaterialMacroAction;
            if (lAction == null)
                return System.Threading.Tasks.Task.CompletedTask;

            IMaterial lShape = lAction.CreateMaterial(lSceneDocument);
            if (lShape == null)
                return System.Threading.Tasks.Task.CompletedTask;

            lScene.AddMaterial(lShape, true, Handles.HandleContext.Default, true);

            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion
    } // End of CopyMaterialCommand class
} // End of GalriVo.Geometry.Materials namespace
