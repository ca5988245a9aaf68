/*
 * Edits a scene object's attributes and layer through a dialog and replays the same edit from
 * recorded macros. CanExecute requires parameters carrying an editable scene object,
 * CreateViewModel wraps that object, and Invoke hands control to the context's edit step. On
 * Accept the object is moved from its current layer to the layer picked in the view model, its
 * attributes are pushed to all descendants, and a macro action is recorded when a macro is active.
 * Replay resolves the object and layer by identifier in the current scene document and repeats the
 * same steps.
 */
namespace GalriVo.Geometry.Scenes
{
    using GalriVo.Base.Commands;
    using GalriVo.Base.Context;
    using GalriVo.Base.Documents;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.Macros;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.UI.ViewModels;
    using GalriVo.Base.UI.Views;
    using GalriVo.Geometry.Commands;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Macros;
    using System;
    using System.Reflection;
    using System.Threading.Tasks;

    public sealed class EditSceneObjectPropertiesCommand : SceneDocumentCommand
    {
        public override string Title
        {
            get { return Properties.Resources.Command_EditSceneObjectPropertiesCommand_Title; }
        }

        public override string ToolTip
        {
            get { return Properties.Resources.Command_EditSceneObjectPropertiesCommand_ToolTip; }
        }

        public override string Speech
        {
            get { return Properties.Resources.Command_EditSceneObjectPropertiesCommand_Speech; }
        }

        public override string HelpId
        {
            get { return "C2B0433F-A86E-4454-B8CD-68E3C4494029"; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Geometry.Images.sceneobject.properties.edit"; }
        }

        public override Assembly ResourceAssembly
        {
            get { return typeof(Stores).GetTypeInfo().Assembly; }
        }

        public EditSceneObjectPropertiesCommand()
            : base(typeof(EditSceneObjectPropertiesCommand).FullName, null)
        { }

        public EditSceneObjectPropertiesCommand(EditSceneObjectPropertiesCommand inEditSceneObjectPropertiesCommand)
            : base(inEditSceneObjectPropertiesCommand)
        { }

        public override CommandOptions Options
        {
            get { return CommandOptions.System | CommandOptions.Multioccurence | CommandOptions.UndoRedo | CommandOptions.RefreshViewports | CommandOptions.RefreshDocuments | CommandOptions.RefreshLayers | CommandOptions.Writable; }
        }

        protected override string GetSoftwareFeature()
        {
            return "SceneModification";
        }

        public override ICommandParameters CreateParameters()
        {
            return new EditSceneObjectPropertiesCommandParameters();
        }

        public override bool CanExecute(object inParameter)
        {
            EditSceneObjectPropertiesCommandParameters commandParameters = inParameter as EditSceneObjectPropertiesCommandParameters;
            if (commandParameters == null)
            {
                return false;
            }

            ISceneObject sceneObject = commandParameters.SceneObject;
            if (sceneObject == null)
            {
                return false;
            }

            // Objects that refuse editing disable the command before the base checks run.
            if (!sceneObject.CanEdit())
            {
                return false;
            }

            return base.CanExecute(inParameter);
        }

        protected override IViewModel CreateViewModel(ICommandContext inContext)
        {
            EditSceneObjectPropertiesCommandParameters commandParameters = inContext.OriginalParameter as EditSceneObjectPropertiesCommandParameters;
            if (commandParameters == null)
            {
                return null;
            }

            ISceneObject sceneObject = commandParameters.SceneObject;
            if (sceneObject == null)
            {
                return null;
            }

            return new EditSceneObjectPropertiesViewModel(Title, sceneObject);
        }

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            return inContext.Edit();
        }

        public override CommandReturns Accept(ICommandContext inContext)
        {
            EditSceneObjectPropertiesViewModel viewModel = inContext.ViewModel as EditSceneObjectPropertiesViewModel;
            if (viewModel == null)
            {
                return CommandReturns.Abort;
            }

            // The view model's setters have already written the attributes onto this object, so
            // only the layer choice and the spread to children remain.
            var sceneObject = viewModel.Editable;
            var oldLayer = sceneObject.GetLayer();
            if(oldLayer != null)
            {
                // The object is removed from its old layer first, even when the chosen layer is
                // the same one, and is then added to the chosen layer; a null choice leaves it on
                // no layer.
                oldLayer.RemoveSceneObject(viewModel.Editable, true);
            }
            if(viewModel.Layer != null)
            {
                viewModel.Layer.AddSceneObject(viewModel.Editable, true);
            }

            // The object's own attributes are the source, so each descendant receives the parent's
            // full flag set.
            ApplyRecursively(viewModel.Editable, viewModel.Editable.Attributes, true);

            if (inContext.Macro != null)
            {
                // The macro stores the object and its attributes after the move and update above.
                EditSceneObjectPropertiesMacroAction action = new EditSceneObjectPropertiesMacroAction(sceneObject, sceneObject.Attributes);
                inContext.Macro.Actions.Add(action);
            }

            return base.Accept(inContext);
        }

        /// <summary>
        /// Walks depth first, setting a node before its children. For example, a parent with two
        /// children that each have one child gets five SetAttributes calls, all with the same
        /// flags; a null child is skipped.
        /// </summary>
        private static void ApplyRecursively(ISceneObject inSceneObject, SceneObjectAttributes inAttributes, bool inManageUndoRedo)
        {
            if (inSceneObject == null)
            {
                return;
            }

            inSceneObject.SetAttributes(inAttributes, inManageUndoRedo);
            for (int i = 0; i < inSceneObject.ChildrenCount; i++)
            {
                ApplyRecursively(inSceneObject.GetChild(i), inAttributes, inManageUndoRedo);
            }
        }

        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            EditSceneObjectPropertiesMacroAction editSceneObjectPropertiesMacroAction = inAction as EditSceneObjectPropertiesMacroAction;
            if (editSceneObjectPropertiesMacroAction == null)
            {
                return Task.CompletedTask;
            }

            // Replay works against whichever document is current, and each failed lookup ends the
            // replay quietly with a completed task.
            ISceneDocument sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null)
            {
                return Task.CompletedTask;
            }

            IScene scene = sceneDocument.Scene;
            if (scene == null)
            {
                return Task.CompletedTask;
            }

            ISceneObject sceneObject;
            if (!sceneDocument.Scene.TryGetIdentifiable(editSceneObjectPropertiesMacroAction.SceneObjectIdentifier, out sceneObject))
            {
                return Task.CompletedTask;
            }

            if (sceneObject == null)
            {
                return Task.CompletedTask;
            }

            var oldLayer = sceneObject.GetLayer();
            if(oldLayer != null)
            {
                oldLayer.RemoveSceneObject(sceneObject, true);
            }

            Layers.Layer newLayer;
            // An empty layer identifier, or one not found in the scene, leaves the object without
            // a layer after the removal above.
            if(editSceneObjectPropertiesMacroAction.LayerIdentifier != Guid.Empty && sceneDocument.Scene.TryGetIdentifiable(editSceneObjectPropertiesMacroAction.LayerIdentifier, out newLayer))
            {
                newLayer.AddSceneObject(sceneObject, true);
            }

            ApplyRecursively(sceneObject, editSceneObjectPropertiesMacroAction.Attributes, true);

            // All the work is synchronous, so the returned task is already complete.
            return Task.CompletedTask;
        }
    }
}
