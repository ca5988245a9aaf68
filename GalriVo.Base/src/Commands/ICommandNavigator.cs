/*
 * Tracks the current command with its context and moves between commands backward, forward, home,
 * or to a URI or path. PushCurrentCommand and PopCurrentCommand set and remove the current
 * command; AcceptCurrentCommand and CancelCurrentCommand end it, and IsAcceptMustBeAsync and
 * IsCancelMustBeAsync tell the caller whether that step must run asynchronously. Events report
 * changes to the current commands, to whether accept or cancel is possible, and to the commands
 * allowed while one runs.
 */
using GalriVo.Base.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalriVo.Base.Commands
{
    public interface ICommandNavigator : INotifyPropertyChanged
    {
        /// <summary>
        /// Paired with PopCurrentCommand, which returns the command it removes. Returns false when
        /// the user cancels the interruption of the current command; the command must then not run.
        /// </summary>
        bool PushCurrentCommand(ICommand inCommand, ICommandContext inContext);
        ICommand PopCurrentCommand();
        ICommand CurrentCommmand { get; }
        ICommandContext CurrentCommmandContext { get; }
        bool CanNavigateBackward { get; }
        bool CanNavigateForward { get; }
        bool CanAcceptCurrentCommand { get; }
        bool CanCancelCurrentCommand { get; }
        IEnumerable<ICommand> AcceptedCommandsDuringCurrentCommandExecution { get; }
        /// <summary>
        /// Replaces the allowed commands read back through
        /// AcceptedCommandsDuringCurrentCommandExecution and announced by its change event.
        /// </summary>
        void SetAcceptedCommandsDuringCurrentCommandExecution(IList<ICommand> inCommands);
        void Push(ICommand inCommand, object inParameter);
        CommandReturns Home(ICommandContext inContext);
        CommandReturns Backward(ICommandContext inContext);
        CommandReturns Forward(ICommandContext inContext);
        CommandReturns NavigateUri(Uri inUri, ICommandContext inContext);
        CommandReturns NavigatePath(string inPath, ICommandContext inContext);
        event CurrentCommandsChangedEventHandler CurrentCommandsChanged;
        event CanAcceptCurrentCommandsChangedEventHandler CanAcceptCurrentCommandsChanged;
        event CanCancelCurrentCommandsChangedEventHandler CanCancelCurrentCommandsChanged;
        event AcceptedCommandsDuringCurrentCommandChangedEventHandler AcceptedCommandsDuringCurrentCommandChanged;
        /// <summary>
        /// Settable delegates supplying the backward, forward and home behaviour, each returning
        /// CommandReturns.
        /// </summary>
        NavigateBackwardDelegate NavigateBackward { get; set; }
        NavigateForwardDelegate NavigateForward { get; set; }
        NavigateHomeDelegate NavigateHome { get; set; }
        bool IsAcceptMustBeAsync();
        CommandReturns AcceptCurrentCommand();
        bool IsCancelMustBeAsync();
        CommandReturns CancelCurrentCommand();
        CommandReturns Navigate(ICommand inCommand, ICommandContext inContext);
        /// <summary>
        /// Receives the return of a finished command, so navigation can follow from flags such as
        /// NavigateBackward.
        /// </summary>
        void NavigateAfterExecute(ICommand inCommand, CommandReturns inCommandReturn);
    }
}
