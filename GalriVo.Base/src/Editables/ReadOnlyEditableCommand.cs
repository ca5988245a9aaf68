using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// <see cref="Command"/> representing the read-only state of an editable.
    /// </summary>
    public class ReadOnlyEditableCommand : Command
    {
        /// <summary>
        /// Gets a value representing the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_Editable_ReadOnly;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Editable_ReadOnly;
            }
        }

        /// <summary>
        /// Gets a value representing the speech of this instance.
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Editable_ReadOnly_Speech;
            }
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.lockreadonly"; }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ReadOnlyEditableCommand()
            : base(typeof(ReadOnlyEditableCommand).FullName)
        {
            // The command acts as a toggle whose checked state mirrors the editable's read-only
            // flag.
            this.IsCheckable = true;
            this.IsChecked = false;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inReadOnlyEditableCommand">The instance to clone.</param>
        public ReadOnlyEditableCommand(ReadOnlyEditableCommand inReadOnlyEditableCommand)
            : base(inReadOnlyEditableCommand)
        {
            // Checkable is set again in the copy; the checked state is refreshed from the editable
            // in IsCommandAvailable and CanExecute.
            this.IsCheckable = true;
        }

        /// <summary>
        /// Determines whether whether this instance is available for the specified parameter.
        /// </summary>
        /// <param name="inParameter">The parameter of the command.</param>
        /// <returns>Whether this command is available with the specified parameter. Return false when the parameter is null.</returns>
        public override bool IsCommandAvailable(object inParameter)
        {
            IEditable sel = inParameter.GetFromParameter<IEditable>();
            if (sel == null)
            {
                return false;
            }

            // The checked state is updated as a side effect of the availability query so the
            // toggle shows the current flag.
            this.IsChecked = sel.IsReadOnly;
            return base.IsCommandAvailable(inParameter);
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/>.</param>
        /// <returns>The <see cref="CommandReturns"/>.</returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            IEditable sel = inContext.EditableFromParameter;
            if (sel == null)
            {
                return CommandReturns.None;
            }

            // Flips the flag each time, so two invocations restore the original state; this
            // applies even to read-only editables, since unlocking must stay possible.
            sel.IsReadOnly = !sel.IsReadOnly;

            return CommandReturns.Ok;
        }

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

            // Refreshed again here because CanExecute may be queried without IsCommandAvailable.
            this.IsChecked = sel.IsReadOnly;
            return base.CanExecute(inParameter);
        }
    }
}
