/*
 * Event signature for changes that may affect whether the current command can be accepted; the
 * args carry the command involved, which can be null.
 */
using System;

namespace GalriVo.Base.Commands
{
    #region CanAcceptCurrentCommandsChangedEvents

    public delegate void CanAcceptCurrentCommandsChangedEventHandler(object inSender, CanAcceptCurrentCommandsChangedEventArgs inArgs);

    public class CanAcceptCurrentCommandsChangedEventArgs : EventArgs
    {
        public readonly ICommand Command;

        public CanAcceptCurrentCommandsChangedEventArgs(ICommand inCommand)
        {
            Command = inCommand;
        }
    }

    #endregion
}
