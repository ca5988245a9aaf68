using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// <see cref="Command"/> representing the edition of an editable.
    /// </summary>
    public class EditEditableCommand : Command
    {
        /// <summary>
        /// Gets a value representing the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_Editable_Edit;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Editable_Edit;
            }
        }

        /// <summary>
        /// Gets a value representing the speech of this instance.
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Editable_Edit_Speech;
            }
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.modify"; }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public EditEditableCommand()
            : base(typeof(EditEditableCommand).FullName)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inIdentifier">The identifier.</param>
        /// <param name="inCategory">The category.</param>
        protected EditEditableCommand(string inIdentifier, string inCategory = null)
            : base(inIdentifier, inCategory)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inEditEditableCommand">The instance to clone.</param>
        public EditEditableCommand(EditEditableCommand inEditEditableCommand)
            : base(inEditEditableCommand)
        {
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
            // CanEdit is checked again at invocation because the state may have changed since
            // CanExecute was evaluated; this returns None without editing.
            if (sel == null || !sel.CanEdit())
            {
                return result;
            }

            result = sel.Edit(inContext);

            return result;
        }

        /// <summary>
        /// Gets whether the command needs an editable that can be edited.
        /// </summary>
        protected virtual bool RequiresCanEdit => true;

        /// <summary>
        /// Determines whether whether this instance can be executed for the specified parameter.
        /// </summary>
        /// <param name="inParameter">The parameter of the command.</param>
        /// <returns>Whether this instance can be executed with the specified parameter. Returns false when the parameter is null.</returns>
        public override bool CanExecute(object inParameter)
        {
            IEditable sel = inParameter.GetFromParameter<IEditable>();
            // CanEdit gates execution here, unless the command only views the editable.
            if (sel == null || (!sel.CanEdit() && RequiresCanEdit))
            {
                return false;
            }

            return base.CanExecute(inParameter);
        }
    }
}
