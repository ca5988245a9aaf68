using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Event arguments for <see cref="ICommandNavigator"/>'s CurrentCommandsChanged event.
    /// </summary>
    public class CurrentCommandsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The command that became current; may be null when no command is current.
        /// </summary>
        public readonly ICommand Command;

        public CurrentCommandsChangedEventArgs(ICommand inCommand)
        {
            this.Command = inCommand;
        }
    }
}
