/*
 * Replaces one material with another, or with none, in the current scene document. CreateViewModel
 * seeds a ReplaceMaterialViewModel with the parameter material and Invoke opens it for editing.
 * Accept reads both materials back, adds the new one to the scene if it is missing, runs Replace
 * on the old material, records a ReplaceMaterialMacroAction and returns base Accept's result.
 * ExecuteMacroActionAsync repeats the same steps from the identifiers stored in the action.
 */
using GalriVo.Base;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;
using System.Collections.Generic;
using System.Reflection;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Represents a command replacing a material in the current scene document.
    /// </summary>
    public sealed class ReplaceMaterialCommand : Commands.SceneDocumentCommand
    {
        #region Properties
        public override string Title => Properties.Resources.Command_ReplaceMaterialCommand_Title;
        public override string ToolTip => Properties.Resources.Command_ReplaceMaterialCommand_ToolTip;
        public override string Speech => Properties.Resources.Command_ReplaceMaterialCommand_Speech;
        public override string ImageResourceName => "GalriVo.Geometry.Images.material.replace";
        public override Assembly ResourceAssembly => typeof(Stores).Assembly;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor of ReplaceMaterialCommand.
        /// </summary>
        public ReplaceMaterialCommand()
            : base(typeof(ReplaceMaterialCommand).FullName, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inReplaceMaterialCommand">Command to copy.</param>
        public ReplaceMaterialCommand(ReplaceMaterialCommand inReplaceMaterialCommand) : base(inReplaceMaterialCommand) { }
        #endregion

        #region Overridden Methods
        public override Base.Commands.CommandOptions Options
        {
            get
            {
                return  Base.Commands.CommandOptions.OneClick |
                        Base.Commands.CommandOptions.ControlsForbidden |
                        Base.Commands.CommandOptions.AutoAppendScene;
            }
        }

        protected override IViewModel CreateViewModel(Base.Commands.ICommandContext inContext)
        {
            IMaterial lMaterialToReplace = inContext.Parameter as IMaterial;

            // NewMaterial starts null; the view is what sets it before Accept runs.
            return (new ReplaceMaterialViewModel(Title) { MaterialToReplace = lMaterialToReplace });
        }

        /// <summary>
        /// Invoke only opens the view and returns whatever Edit returns; the replacement itself
        /// happens in Accept.
        /// </summary>
        protected override Base.Commands.CommandReturns Invoke(Base.Commands.ICommandContext inContext)
        {
            // View
            return inContext.Edit(ViewCreationOptions.None);
        }

        public override Base.Commands.CommandReturns Accept(Base.Commands.ICommandContext inContext)
        {
            ReplaceMaterialViewModel lViewModel = inContext.ViewModel as ReplaceMaterialViewModel;
            if (lViewModel == null)
                return (Base.Commands.CommandReturns.Cancel);

            ISceneDocument lSceneDocument = Base.Documents.DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return (Base.Commands.CommandReturns.Cancel);

            IScene lScene = lSceneDocument.Scene;
            if (lScene == null)
                return (Base.Commands.CommandReturns.Cancel);

            IMaterial lMaterialToReplace = lViewModel.MaterialToReplace;
            if (lMaterialToReplace == null)
                return (Base.Commands.CommandReturns.Cancel);

            IMaterial lNewMaterial = lViewModel.NewMaterial;
            // A null new material is allowed: Replace is then called with null and the macro
            // stores Guid.Empty for it.
            if (lNewMaterial != null)
            {
                // The Contains check keeps a material the user picked from the scene's own list
                // from being added a second time.
                if (!lScene.MaterialList.Contains(lNewMaterial))
                    lScene.AddMaterial(lNewMaterial, true, Handles.HandleContext.Default, true);
            }

            // Find all objects depending on the replaced material.
            // We start by the scene that is always a back reference of a material
            HashSet<IReplaceable> lReplacedObjects =
                    new HashSet<IReplaceable>(new ReferenceEqualityComparer<IReplaceable>()) { lScene };
            // The set compares by reference, so two distinct objects that are Equals are both
            // tracked. Replace receives it through ReplacingInfos already holding the scene.
            lMaterialToReplace.Replace(lNewMaterial, new ReplacingInfos(true, lReplacedObjects));

            // Add an action to the macro
            if (inContext.Macro != null)
            {
                // Both identifiers are taken after Replace, from the same two objects the view
                // model supplied.
                ReplaceMaterialMacroAction lAction = new ReplaceMaterialMacroAction(lMaterialToReplace, lNewMaterial);
                inContext.Macro.Actions.Add(lAction);
            }

            // Base.
            return (base.Accept(inContext));
        }

        protected override System.Threading.Tasks.Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            ISceneDocument lSceneDocument = Base.Documents.DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return System.Threading.Tasks.Task.CompletedTask;

            IScene lScene = lSceneDocument.Scene;
            if (lScene == null)
                return System.Threading.Tasks.Task.CompletedTask;

            ReplaceMaterialMacroAction lAction = inAction as ReplaceMaterialMacroAction;
            if (lAction == null)
                return System.Threading.Tasks.Task.CompletedTask;

            IMaterial lMaterialToReplace;
            // Without the material to replace, replay stops here and does nothing else.
            if (!lSceneDocument.Scene.TryGetIdentifiable<IMaterial>(lAction.MaterialToReplaceIdentifier, out lMaterialToReplace))
                return System.Threading.Tasks.Task.CompletedTask;

            if (lMaterialToReplace == null)
                return System.Threading.Tasks.Task.CompletedTask;

            IMaterial lNewMaterial;
            // Unlike the lookup above, a failed lookup does not stop replay; only a null result
            // skips the add, and Replace still runs with whatever was found.
            lSceneDocument.Scene.TryGetIdentifiable<IMaterial>(lAction.NewMaterialIdentifier, out lNewMaterial);
            if (lNewMaterial != null)
            {
                if (!lScene.MaterialList.Contains(lNewMaterial))
                    lScene.AddMaterial(lNewMaterial, true, Handles.HandleContext.Default, true);
            }

            // Find all objects depending on the replaced material.
            // We start by the scene that is always a back reference of a material
            HashSet<IReplaceable> lReplacedObjects =
                    new HashSet<IReplaceable>(new ReferenceEqualityComparer<IReplaceable>()) { lScene };
            lMaterialToReplace.Replace(lNewMaterial, new ReplacingInfos(true, lReplacedObjects));

            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion
    } // End of ReplaceMaterialCommand class
} // End of GalriVo.Geometry.Materials namespace
