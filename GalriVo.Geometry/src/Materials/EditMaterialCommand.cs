/*
 * Offers a command that opens an edit view for one material and records the accepted edit into a
 * macro. The material comes through the command parameter, either directly or wrapped in an
 * ICommandParameters, and TryGetMaterialFromParameter unwraps it the same way for CanExecute,
 * CreateViewModel and Accept. Invoke asks the context to open the edit view, whose view model
 * comes from CreateViewModel. On acceptance, Accept appends the material's macro action to the
 * context's macro, if there is one, and sets the material as the result. On replay,
 * ExecuteMacroActionAsync finds the material by identifier in the current scene document and
 * copies the recorded user name onto it.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using System;
using System.Threading.Tasks;
using System.Reflection;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Command that edits the properties of a material.
    /// </summary>
    public sealed class EditMaterialCommand : SceneDocumentCommand
    {
        #region Properties

        /// <summary>
        /// Title, tool tip and speech text come from the localized resources; Title is also handed
        /// to EditMaterialViewModel when the view model is built.
        /// </summary>
        public override String Title
        {
            get { return Properties.Resources.Command_EditMaterialCommand_Title; }
        }
        public override String ToolTip
        {
            get { return Properties.Resources.Command_EditMaterialCommand_ToolTip; }
        }
        public override String Speech
        {
            get { return Properties.Resources.Command_EditMaterialCommand_Speech; }
        }
        public override String HelpId
        {
            get { return "B4E3D320-6136-41B8-BD49-B83152177534"; }
        }
        public override String ImageResourceName
        {
            get { return "GalriVo.Base.Images.edit"; }
        }
        /// <summary>
        /// The image named above is looked up in the GalriVo.Base assembly, reached through the
        /// Stores type, not in this assembly.
        /// </summary>
        public override Assembly ResourceAssembly
        {
            get { return typeof(global::GalriVo.Base.Stores).Assembly; }
        }

        /// <summary>
        /// The behaviour flags are combined bitwise, so the command carries all four at once.
        /// </summary>
        public override CommandOptions Options
        {
            get { return CommandOptions.NoDocument | CommandOptions.RequiresSelection | CommandOptions.EnableUndo | CommandOptions.RecordMacro; }
        }

        #endregion

        #region Builders

        /// <inheritdoc />
        public EditMaterialCommand()
            : base(typeof(EditMaterialCommand).FullName, null)
        { }

		#endregion
		
		public EditMaterialCommand(EditMaterialCommand inEditMaterialCommand):
            base(inEditMaterialCommand)
        { }
        #region Command members

        /// <summary>
        /// Returns false with outMaterial null when the value, or the wrapped Parameter, is null or
        /// not an IMaterial. For example, a bare IMaterial passes straight through, while an
        /// ICommandParameters whose Parameter is a string yields false.
        /// </summary>
        public static Boolean TryGetMaterialFromParameter(Object inParameter, out IMaterial outMaterial)
        {
            ICommandParameters lParser = inParameter as ICommandParameters;
            Object lParameter = lParser == null ? inParameter : lParser.Parameter;

            outMaterial = lParameter as IMaterial;

            return outMaterial != null;
        }

        /// <summary>
        /// Checks run cheapest first: a material must be present, then it must be editable, and
        /// only then are the base command's own conditions consulted.
        /// </summary>
        public override Boolean CanExecute(Object inParameter)
        {
            IMaterial lMaterial;
            if (!TryGetMaterialFromParameter(inParameter, out lMaterial))
                return false;

            if (!lMaterial.CanEdit())
                return false;
            
            return base.CanExecute(inParameter);
        }

        /// <summary>
        /// Without a material there is no view model, so null is returned instead of an empty
        /// editor.
        /// </summary>
        protected override IViewModel CreateViewModel(Base.Commands.ICommandContext inContext)
        {
            IMaterial lMaterial;
            if (!TryGetMaterialFromParameter(inContext.Parameter, out lMaterial))
                return null;

            return new EditMaterialViewModel(Title)
            {
                Material = lMaterial
            };
        }

        /// <summary>
        /// The whole edit round trip is delegated to the context; its result is passed back
        /// unchanged.
        /// </summary>
        protected override CommandReturns Invoke(Base.Commands.ICommandContext inContext)
        {
            return inContext.Edit(ViewCreationOptions.None);
        }

        /// <summary>
        /// Without a material the accept fails with Error before anything is recorded. The macro
        /// step and the Result assignment both happen before base.Accept runs.
        /// </summary>
        public override CommandReturns Accept(Base.Commands.ICommandContext inContext)
        {
            IMaterial lMaterial;
            if (!TryGetMaterialFromParameter(inContext.Parameter, out lMaterial))
                return CommandReturns.Error;

            // We add the record to the macro.
            if (inContext.Macro != null)
            {
                // The action is taken from the material at accept time, so it captures the edited
                // state.
                IMaterialMacroAction lMacroAction = lMaterial.GetMacroAction();
                inContext.Macro.Actions.Add(lMacroAction);
            }
            
            inContext.Result = lMaterial;
            return base.Accept(inContext);
        }

        /// <summary>
        /// Any missing piece ends quietly with an already completed task: no current scene
        /// document, no scene, an action that is not an IMaterialMacroAction, or no material with
        /// the recorded identifier. When the material is found, only UserName is copied from the
        /// action, and the work is done synchronously.
        /// </summary>
        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            var lSceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lSceneDocument == null)
                return Task.CompletedTask;

            var lScene = lSceneDocument.Scene;
            if (lScene == null)
                return Task.CompletedTask;

            var lEditMaterialMacroAction = inAction as IMaterialMacroAction;
            if (lEditMaterialMacroAction != null)
            {
                //Retrieving the material in the scene
                IMaterial lMaterial;
                if (!lSceneDocument.Scene.TryGetIdentifiable<IMaterial>(lEditMaterialMacroAction.Identifier, out lMaterial))
                    return Task.CompletedTask;

                if (lMaterial == null)
                    return Task.CompletedTask;

                lMaterial.UserName = lEditMaterialMacroAction.UserName;
                return Task.CompletedTask;
            }

            return Task.CompletedTask;
        }

        #endregion
    }
}
