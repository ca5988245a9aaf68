using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using System.Linq;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// <see cref="Command"/> representing the removal of a (sub)editable from the editable tree.
    /// </summary>
    public sealed class DeleteEditableCommand : Command
    {
        /// <summary>
        /// Gets a value representing the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                return Resources.Command_Editable_Delete;
            }
        }

        /// <summary>
        /// Gets a value representing the tooltip of this instance.
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Editable_Delete;
            }
        }

        /// <summary>
        /// Gets a value representing the speech of this instance.
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Editable_Delete_Speech;
            }
        }

        /// <summary>
        /// Gets a value representing the image resource name of this instance.
        /// </summary>
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.remove"; }
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public DeleteEditableCommand()
            : base(typeof(DeleteEditableCommand).FullName)
        {
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="inDeleteEditableCommand">The instance to clone.</param>
        public DeleteEditableCommand(DeleteEditableCommand inDeleteEditableCommand)
            : base(inDeleteEditableCommand)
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
            if (sel == null)
            {
                return result;
            }

            // The editable performs its own removal from the tree and returns the outcome.
            result = sel.Delete(inContext);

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
            // A read-only editable cannot be deleted, so the command is disabled for it.
            if (sel == null || sel.IsReadOnly)
            {
                return false;
            }

            return base.CanExecute(inParameter);
        }
    }
}
