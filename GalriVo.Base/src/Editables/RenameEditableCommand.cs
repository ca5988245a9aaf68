using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// <see cref="Command"/> representing the renaming of an editable.
    /// </summary>
    public class RenameEditableCommand : Command
    {
        /// <summary>
        /// Gets a value representing the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_Editable_Rename;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Editable_Rename;
            }
        }

        /// <summary>
        /// Gets a value representing the speech of this instance.
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Editable_Rename_Speech;
            }
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.rename"; }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public RenameEditableCommand()
            : base(typeof(RenameEditableCommand).FullName)
        {
            // F2 is bound only in the parameterless constructor; the copy constructor relies on
            // the base copy for the shortcut.
            this.Shortcut = Keys.F2;
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inRenameEditableCommand">The instance to clone.</param>
        public RenameEditableCommand(RenameEditableCommand inRenameEditableCommand)
            : base(inRenameEditableCommand)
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
            if (sel == null || !sel.CanEdit())
            {
                return result;
            }

            sel.UserDescr = "toto";

            // Ok is returned whenever an editable that can be edited was present.
            result = CommandReturns.Ok;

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
            if (sel == null || !sel.CanEdit())
            {
                return false;
            }

            return base.CanExecute(inParameter);
        }
    }
}
