using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Extensions;
using GalriVo.Base.Services;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Properties;
using System.Reflection;

namespace GalriVo.Geometry.Anchors
{
    /// <summary>
    ///     <para>
    ///         Represents an 'Edit WorldAnchor' command.
    ///     </para>
    /// </summary>
    public sealed class EditWorldAnchorCommand : SceneDocumentCommand
    {
        /// <summary>
        ///     <para>
        ///         Gets the localized title.
        ///     </para>
        /// </summary>
        public override string Title
        {
            get
            {
                // Title also labels the edit view model created by this command.
                return Resources.Command_EditWorldAnchorCommand_Title;
            }
        }
        /// <summary>
        ///     <para>
        ///         Gets the localized tooltip.
        ///     </para>
        /// </summary>
        public override string ToolTip
        {
            get
            {
                // Text is taken from the Geometry resources.
                return Resources.Command_EditWorldAnchorCommand_ToolTip;
            }
        }
        /// <summary>
        ///     <para>
        ///         Gets the localized speech text.
        ///     </para>
        /// </summary>
        public override string Speech
        {
            get
            {
                // Speech text comes from the same resource set as the title.
                return Resources.Command_EditWorldAnchorCommand_Speech;
            }
        }
        /// <summary>
        ///     <para>
        ///         Gets the embedded image resource name.
        ///     </para>
        /// </summary>
        public override string ImageResourceName
        {
            get
            {
                // The image name belongs to GalriVo.Base, which is why ResourceAssembly points at
                // the Base assembly and not at Geometry.
                return "GalriVo.Base.Images.edit";
            }
        }
        /// <summary>
        ///     <para>
        ///         Gets the resource assembly.
        ///     </para>
        /// </summary>
        public override Assembly ResourceAssembly
        {
            get
            {
                // Must name the assembly that embeds the image from ImageResourceName; the lookup
                // uses the two values together.
                return typeof(GalriVo.Base.Stores).Assembly;
            }
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="EditWorldAnchorCommand"/> class.
        ///     </para>
        /// </summary>
        public EditWorldAnchorCommand()
            : base(typeof(EditWorldAnchorCommand).FullName)
        { }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="EditWorldAnchorCommand"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inEditWorldAnchorCommand">The <see cref="EditWorldAnchorCommand"/> to copy.</param>
        public EditWorldAnchorCommand(EditWorldAnchorCommand inEditWorldAnchorCommand)
            : base(inEditWorldAnchorCommand)
        { }

        /// <summary>
        ///     <para>
        ///         Gets an enumeration indicating the behavior of the command during its execution, using <see cref="GalriVo.Geometry.Actions.CameraManipulationAction"/>s for instance.
        ///     </para>
        /// </summary>
        public override CommandOptions Options
        {
            get
            {
                // The command changes the document: it is recorded in history, marks the document
                // dirty, and shows in the title.
                return CommandOptions.AffectHistory | CommandOptions.AffectDirtyState | CommandOptions.DisplayInTitle;
            }
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="ICommandParameters"/> class.
        ///     </para>
        /// </summary>
        /// <returns>A new instance of <see cref="WorldAnchorCommandParameters"/>.</returns>
        public override ICommandParameters CreateParameters()
        {
            // This is the parameter type that CreateViewModel and Accept cast the original
            // parameter to. Any other type makes them fail.
            return new WorldAnchorCommandParameters();
        }

        /// <summary>
        ///     <para>
        ///         Creates a <see cref="IViewModel"/> for the current <see cref="ICommand{TFinalReturn}"/> execution.
        ///     </para>
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/> used for the <see cref="ICommand{TFinalReturn}"/> execution.</param>
        /// <returns>The created <see cref="IViewModel"/> for the <see cref="ICommand{TFinalReturn}"/> execution.</returns>
        protected override IViewModel CreateViewModel(ICommandContext inContext)
        {
            // A missing or wrong parameter type yields no view model instead of throwing.
            var parameters = inContext.OriginalParameter as WorldAnchorCommandParameters;
            if (parameters == null)
                return null;
            var worldAnchor = parameters.WorldAnchor;
            if (worldAnchor == null)
                return null;
            // The view model edits the anchor held in the parameters, not a copy made here.
            return new EditWorldAnchorViewModel(Title, worldAnchor);
        }

        /// <summary>
        ///     <para>
        ///         Invokes the <see cref="ICommand{TFinalReturn1}"/> execution.
        ///     </para>
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/> used for the <see cref="ICommand{TFinalReturn}"/> execution.</param>
        /// <returns>A <see cref="CommandReturns"/> indicatig how the <see cref="ICommand{TFinalReturn}"/> ended its execution.</returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Hands execution to the context's edit flow; completion comes through Accept or
            // another end action.
            return inContext.Edit();
        }
        /// <summary>
        ///     <para>
        ///         Ends the command execution with a "Accept" action.
        ///     </para>
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/> used for the <see cref="ICommand{TFinalReturn}"/> execution.</param>
        /// <returns>A <see cref="CommandReturns"/> indicatig how the <see cref="ICommand{TFinalReturn}"/> ended its execution.</returns>
        public override CommandReturns Accept(ICommandContext inContext)
        {
            // The checks repeat those in CreateViewModel, because Accept can run without a view
            // model having been built.
            var parameters = inContext.OriginalParameter as WorldAnchorCommandParameters;
            if (parameters == null)
                return CommandReturns.InvalidParameter;
            var worldAnchor = parameters.WorldAnchor;
            if (worldAnchor == null)
                return CommandReturns.InvalidParameter;
            // The base class finishes the accept only when a WorldAnchor is present.
            return base.Accept(inContext);
        }
    }
}
