using GalriVo.Core.Attributes;
using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Flags: returns combine, for example Ok | NavigateBackward is 0x41; None has no bit set.
    /// </summary>
    [Flags]
    public enum CommandReturns
    {
        None = 0x0000,
        Ok = 0x0001,
        Cancel = 0x0002,
        Error = 0x0004,
        Exception = 0x0008,
        StillActive = 0x0010,
        NavigateHome = 0x0020,
        NavigateBackward = 0x0040,
        NavigateForward = 0x0080,
        QuitSoftware = 0x0100,
        RestartSoftware = 0x0200,
        Stay = 0x0400,
        /// <summary>
        /// The command ends with its changes undone; it carries Cancel, so the command is rejected.
        /// </summary>
        Undo = 0x0800 | Cancel,
        /// <summary>
        /// The command ends with its changes kept.
        /// </summary>
        Redo = 0x1000,

        // Other-version names of existing returns, same meaning (callers elsewhere use these names).
        // Base has no disabling of a failed command, so FailedAndDisable is Error.
        OK = Ok,
        Success = Ok,
        Done = Ok,
        DoneNotToBeAborted = Ok,
        Ended = Ok,
        Yes = Ok,
        Cancelled = Cancel,
        Abort = Cancel,
        Refuse = Cancel,
        Failed = Error,
        FailedAndDisable = Error,
        InvalidParameters = Error,
        InvalidParameter = Error,
        InvalidInputParameter = Error
    }
}
