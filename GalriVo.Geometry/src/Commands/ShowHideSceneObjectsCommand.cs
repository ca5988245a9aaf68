using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading.Tasks;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Commands
{
    /// <summary>
    /// Represents a command to show/hide the specified scene object.
    /// </summary>
    public sealed class ShowHideSceneObjectsCommand : Command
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
                return Properties.Resources.Command_ShowHideSceneObjects_Title;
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
                return Properties.Resources.Command_ShowHideSceneObjects_ToolTip;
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
                return "GalriVo.Geometry.Images.show.hide.scene.object";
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
        /// Gets the <see cref="GalriVo.Base.Licenses.LicenseType" />(s) for which the command cannot be used.
        /// </summary>
        /// <value>
        /// The <see cref="GalriVo.Base.Licenses.LicenseType" />(s) for which the command cannot be used.
        /// </value>
        public override GalriVo.Base.Licenses.LicenseType[] NotAllowedLicenseTypes
        {
            get
            {
                // The product name is compared exactly; only under that name does the command
                // allow every license type.
                if (string.Equals(ApplicationContext.Current.ProductName, "GalriVo'View", StringComparison.InvariantCulture))
                {
                    return EmptyLicenseTypes;
                }

                return base.NotAllowedLicenseTypes;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ShowHideSceneObjectsCommand"/> class.
        /// </summary>
        public ShowHideSceneObjectsCommand() : base(typeof(ShowHideSceneObjectsCommand).FullName, null)
        {

        }

        /// <summary>
        /// Creates a new instance of the <see cref="ShowHideSceneObjectsCommand"/> class.
        /// </summary>
        /// <param name="inShowHideSceneObjectsCommand">The command from which to copy the values.</param>
        public ShowHideSceneObjectsCommand(ShowHideSceneObjectsCommand inShowHideSceneObjectsCommand)
            : base(inShowHideSceneObjectsCommand)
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
                return CommandOptions.SceneDocumentContext | CommandOptions.AllowMacroRecord;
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

            ShowHideSceneObjectsCommandParameter commandParameter = inContext.Parameter as
                ShowHideSceneObjectsCommandParameter;
            // A null or wrong-typed parameter, or one with both lists null, fails the command and
            // records no macro action.
            if (!DoTheJob(commandParameter, sceneDocument)) { return CommandReturns.Error; }

            if (inContext.Macro != null)
            {
                // The macro action is built from the parameter, so replay looks the objects up
                // again by identifier.
                inContext.Macro.Actions.Add(new ShowHideSceneObjectsMacroAction(commandParameter));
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
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null) { return Task.CompletedTask; }

            ShowHideSceneObjectsMacroAction macroAction = inAction as ShowHideSceneObjectsMacroAction;
            if (macroAction == null) { return Task.CompletedTask; }

            // Identifiers that cannot be resolved become null entries, which DoTheJob skips.
            var commandParameter = new ShowHideSceneObjectsCommandParameter(sceneDocument, macroAction);

            // The result is ignored on replay: an action that changes nothing does not stop the
            // macro.
            DoTheJob(commandParameter, sceneDocument);

            return Task.CompletedTask;
        }

        private static bool DoTheJob(ShowHideSceneObjectsCommandParameter inCommandParameter,
            ISceneDocument inSceneDocument)
        {
            if (inCommandParameter == null) { return false; }

            IList<ISceneObject> toHide = inCommandParameter.SceneObjectsToHide;
            IList<ISceneObject> toShow = inCommandParameter.SceneObjectsToShow;

            // Empty lists, unlike null ones, still count as a successful call that changes
            // nothing.
            if (toHide == null && toShow == null) { return false; }

            bool anyChanged = false;

            if (toHide != null)
            {
                for (int i = 0; i < toHide.Count; i++)
                {
                    ISceneObject sceneObject = toHide[i];

                    if (sceneObject == null) { continue; }
                    // Objects already in the target state are skipped, so they get no undo entry
                    // and no selection change.
                    if (!sceneObject.IsVisible) { continue; }

                    sceneObject.SetIsVisible(false, inCommandParameter.ManageUndoRedo);

                    // A hidden object is deselected, so a selection can never hold invisible
                    // objects.
                    sceneObject.IsSelected = false;

                    anyChanged = true;
                }
            }

            // Hiding runs first, so an object in both lists ends up visible.
            if (toShow != null)
            {
                for (int i = 0; i < toShow.Count; i++)
                {
                    ISceneObject sceneObject = toShow[i];

                    if (sceneObject == null) { continue; }
                    if (sceneObject.IsVisible) { continue; }

                    sceneObject.SetIsVisible(true, inCommandParameter.ManageUndoRedo);

                    sceneObject.IsSelected = false;

                    anyChanged = true;
                }
            }

            // The document's visibility mode is reapplied to the scene only when at least one
            // object changed, so the shown result reflects the new per-object flags.
            if (anyChanged) { inSceneDocument.Scene.SetVisibilityMode(inSceneDocument.Visibility); }

            return true;
        }
    }
}
