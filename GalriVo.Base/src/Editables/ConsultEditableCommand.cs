using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// <see cref="Command"/> representing the consulting of an edit command.
    /// From <see cref="EditEditableCommand"/>, it does not allow the edition of the editable.
    /// </summary>
    public sealed class ConsultEditableCommand : EditEditableCommand
    {
        /// <summary>
        /// Gets a value representing the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_Editable_Consult;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Editable_Consult;
            }
        }

        /// <summary>
        /// Gets a value representing the speech of this instance.
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Editable_Consult_Speech;
            }
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.consult"; }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ConsultEditableCommand()
            : base(typeof(ConsultEditableCommand).FullName)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inConsultEditableCommand">The instance to clone.</param>
        public ConsultEditableCommand(ConsultEditableCommand inConsultEditableCommand)
            : base(inConsultEditableCommand)
        {
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/>.</param>
        /// <returns>The <see cref="CommandReturns"/>.</returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            CommandReturns result = CommandReturns.None;

            // The editable is taken from the invocation context, not from the parameter checked in
            // CanExecute.
            IEditable sel = inContext.EditableFromParameter;
            if (sel == null)
            {
                return result;
            }

            // Same Edit call as the edit command but with the read-only view option, so the
            // editable can be viewed without being changed.
            result = sel.Edit(inContext, ViewCreationOptions.ReadOnly);

            return result;
        }

        /// <summary>
        /// Consulting only views the editable, so it need not be editable.
        /// </summary>
        protected override bool RequiresCanEdit => false;

        /// <summary>
        /// Determines whether whether this instance can be executed for the specified parameter.
        /// </summary>
        /// <param name="inParameter">The parameter of the command.</param>
        /// <returns>Whether this instance can be executed with the specified parameter. Returns false when the parameter is null.</returns>
        public override bool CanExecute(object inParameter)
        {
            IEditable sel = inParameter.GetFromParameter<IEditable>();
            if (sel == null)
            {
                return false;
            }

            // Consulting does not change the editable, so RequiresCanEdit is false, the base command
            // skips its CanEdit check and an editable that cannot be edited can still be consulted.
            return base.CanExecute(inParameter);
        }

        /// <summary>
        /// Returns a value indicating the options of this command.
        /// </summary>
        public override CommandOptions Options
        {
            get
            {
                // Viewing changes nothing, so the command takes part in neither undo and redo nor
                // accept and reject.
                return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportAcceptReject;
            }
        }
    }
}
