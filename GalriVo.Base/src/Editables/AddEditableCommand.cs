using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// <see cref="Command"/> representing the add of an editable.
    /// </summary>
    public sealed class AddEditableCommand : Command
    {
        /// <summary>
        /// Gets a value representing the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_Editable_Add;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Editable_Add;
            }
        }

        /// <summary>
        /// Gets a value representing the speech of this instance.
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Editable_Add_Speech;
            }
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.add"; }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public AddEditableCommand()
            : base(typeof(AddEditableCommand).FullName)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inAddEditableCommand">The instance to clone.</param>
        public AddEditableCommand(AddEditableCommand inAddEditableCommand)
            : base(inAddEditableCommand)
        {
        }

        /// <summary>
        /// Determines whether whether this instance is available for the specified parameter.
        /// </summary>
        /// <param name="inParameter">The parameter of the command.</param>
        /// <returns>Whether this command is available with the specified parameter. Return false when the parameter is null.</returns>
        public override bool IsCommandAvailable(object inParameter)
        {
            // Availability requires the concrete Editable class, while CanExecute and Invoke
            // accept any IEditable; an IEditable that is not an Editable shows no add command.
            Editable sel = inParameter.GetFromParameter<Editable>();
            if (sel == null)
            {
                return false;
            }

            return base.IsCommandAvailable(inParameter);
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/>.</param>
        /// <returns>The <see cref="CommandReturns"/>.</returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            CommandReturns result = CommandReturns.None;

            IEditable sel = inContext.EditableFromParameter;
            if (sel == null)
            {
                return result;
            }

            // The editable itself decides what is added and returns the outcome; this command only
            // forwards the context.
            result = sel.Add(inContext);

            return result;
        }

        /// <summary>
        /// Determines whether whether this instance can be executed for the specified parameter.
        /// </summary>
        /// <param name="inParameter">The parameter of the command.</param>
        /// <returns>Whether this instance can be executed with the specified parameter. Returns false when the parameter is null.</returns>
        public override bool CanExecute(object inParameter)
        {
            IEditable sel = inParameter.GetFromParameter<IEditable>();
            // A read-only editable cannot be added to, so the command is disabled for it.
            if (sel == null || sel.IsReadOnly)
            {
                return false;
            }

            return base.CanExecute(inParameter);
        }
    }
}
