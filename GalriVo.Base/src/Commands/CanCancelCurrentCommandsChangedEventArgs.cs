using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Event agurements for <see cref="ICommandNavigator.CanCancelCurrentCommandsChanged">ICommandNavigator.CanCancelCurrentCommandsChanged</see> event.
    /// </summary>
    /// <seealso cref="EventArgs"/>
    public class CanCancelCurrentCommandsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the command.
        /// </summary>
        public readonly ICommand Command;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanCancelCurrentCommandsChangedEventArgs"/> class.
        /// </summary>
        public CanCancelCurrentCommandsChangedEventArgs(ICommand inCommand)
        {
            // The command is stored as given, with no null check.
            this.Command = inCommand;
        }
    }
}
