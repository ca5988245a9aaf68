/*
 * Drives a custom selection dialog on the current scene document. CreateViewModel builds a
 * CustomSelectionViewModel over the current document's scene, and Invoke passes control to the
 * context's Edit. Accept then takes the view model found on the context as the command's result
 * before deferring to the base Accept. The Options flags mark the command as undoable and as
 * having views.
 */
using System.Reflection;
using GalriVo.Base.Commands;
using GalriVo.Base.Documents;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Commands
{
    public sealed class CustomSelectionCommand : SceneDocumentCommand
    {
        public override string Title
        {
            get { return Resources.Command_CustomSelectionCommand_Title; }
        }

        public override string ToolTip
        {
            get { return Resources.Command_CustomSelectionCommand_ToolTip; }
        }

        public override string HelpId
        {
            get { return "77CC4BF5-3EB7-47A1-ADE8-C973A70D6536"; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Geometry.Images.customselection"; }
        }

        public override Assembly ResourceAssembly
        {
            get { return typeof (Stores).Assembly; }
        }

        public CustomSelectionCommand()
            : base(typeof(CustomSelectionCommand).FullName, null)
        {
        }

        /// <summary>
        /// Copy Constructor of a <see cref="CustomSelectionCommand"/>.
        /// </summary>
        /// <param name="inCustomSelectionCommand">The Custom Selection Command to copy.</param>
        public CustomSelectionCommand(CustomSelectionCommand inCustomSelectionCommand)
            : base(inCustomSelectionCommand)
        {
        }

        public override CommandOptions Options
        {
            get { return CommandOptions.Undoable | CommandOptions.HasViews; }
        }

        protected override IViewModel CreateViewModel(ICommandContext inContext)
        {
            // With no current document, or one that is not an ISceneDocument, no view model is
            // built and null is returned.
            var sceneDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (sceneDocument == null)
                return null;

            return new CustomSelectionViewModel(Title, sceneDocument.Scene);
        }

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // The command does no work itself here; the outcome is whatever the context's Edit
            // returns.
            return inContext.Edit();
        }

        public override CommandReturns Accept(ICommandContext inContext)
        {
            // A missing or differently typed view model yields Error without calling base.Accept.
            // Otherwise the view model instance itself becomes the context's Result.
            var viewModel = inContext.ViewModel as CustomSelectionViewModel;
            if (viewModel == null)
                return CommandReturns.Error;

            inContext.Result = viewModel;
            return base.Accept(inContext);
        }
    }
}
