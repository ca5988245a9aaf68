/*
 * Tracks two kinds of state: a stack of commands still executing, each with its context, and a
 * browser-like history of backward and forward stacks around a single most recently closed entry.
 * PushCurrentCommand and PopCurrentCommand bracket a command's execution, and popping records the
 * command into history through Push. Accept, cancel and navigation requests act on the top of the
 * executing stack, deferring first to the view model's accept/cancel interceptor when one is set.
 * Backward and Forward replay a stored command and mark it as pending, so that Push reshuffles the
 * stacks when that replay closes. Change events tell listeners to re-query acceptability.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GalriVo.Base.Context;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// A <see cref="ICommandNavigator"/> implementation
    /// </summary>
    public class CommandNavigator : ICommandNavigator, INotifyPropertyChanged
    {
        #region private Fields

        /// <summary>
        /// The backward navigation stack
        /// </summary>
        private readonly Stack<KeyValuePair<ICommand, object>> backwardCommands;
        /// <summary>
        /// The forward navigation stack
        /// </summary>
        private readonly Stack<KeyValuePair<ICommand, object>> forwardCommands;

        /// <summary>
        /// The current command stack for commands which are executed above the last current execution
        /// </summary>
        private readonly Stack<KeyValuePair<ICommand, ICommandContext>> currentCommmands;
        /// <summary>
        /// The navigation stack
        /// </summary>
        private readonly Stack<KeyValuePair<ICommand, object>> currentClosedCommands;
        /// <summary>
        /// The list of commands being backwarded during current command execution
        /// </summary>
        private readonly List<ICommand> currentBackwardCommands;
        /// <summary>
        /// The list of commands being forwarded during current command execution
        /// </summary>
        private readonly List<ICommand> currentForwardCommands;

        /// <summary>
        /// The commands accepted during execution of current command
        /// </summary>
        private IList<ICommand> acceptedCommandsDuringCurrentCommandExecution;

        #endregion

        #region constructors

        /// <summary>
        /// All collections start empty, and the accepted-commands list starts null, which the
        /// enumerating property treats as no commands.
        /// </summary>
        public CommandNavigator()
        {
            backwardCommands = new Stack<KeyValuePair<ICommand, object>>();
            forwardCommands = new Stack<KeyValuePair<ICommand, object>>();
            currentCommmands = new Stack<KeyValuePair<ICommand, ICommandContext>>();
            currentClosedCommands = new Stack<KeyValuePair<ICommand, object>>();
            currentBackwardCommands = new List<ICommand>(2);
            currentForwardCommands = new List<ICommand>(2);
            acceptedCommandsDuringCurrentCommandExecution = null;
        }

        #endregion

        #region ICommandNavigator Member

        /// <summary>
        /// Returns false only when an interruptive command's interruption is refused; null
        /// commands, commands allowed during another execution, and Terminating commands return
        /// true without being pushed, so they never become CurrentCommmand.
        /// </summary>
        public bool PushCurrentCommand(ICommand inCommand, ICommandContext inContext)
        {
            if (inCommand == null)
            {
                return true;
            }
            if(inCommand.Options.Contains(CommandOptions.CanBeExecutedDuringAnotherCommandExecution)) return true;

            // Interrupting runs BeforeNavigate, which may terminate every current command after
            // asking the user; if the user cancels, the push stops here.
            if (inCommand.Options.Contains(CommandOptions.Interuptive))
            {
                if (!InterruptCurrentCommand(inContext).IsOk())
                {
                    return false;
                }
            }
            // Terminating commands act on the command already on top, so they may interrupt but
            // are never stacked themselves.
            if (inCommand.Options.Contains(CommandOptions.Terminating))
            {
                return true;
            }
            // Each subscription here has a matching unsubscription in PopCurrentCommand; the
            // handlers re-raise acceptability events for whatever command is on top.
            inCommand.CanAcceptChanged += CurrentCommandCanAcceptChanged;
            if (inContext?.ViewModel != null)
            {
                inContext.ViewModel.CanAcceptChanged += ViewModelCanAcceptChanged;
                inContext.ViewModel.CanCancelChanged += ViewModelCanCancelChanged;
                inContext.ViewModel.AcceptCancelInterceptorChanged += ViewModelAcceptCancelInterceptorChanged;
                // Only the interceptor present at push time is wired here; later replacements are
                // rewired by ViewModelAcceptCancelInterceptorChanged.
                if (inContext.ViewModel.AcceptCancelInterceptor != null)
                {
                    inContext.ViewModel.AcceptCancelInterceptor.CanAcceptChanged += ViewModelCanAcceptChanged;
                    inContext.ViewModel.AcceptCancelInterceptor.CanCancelChanged += ViewModelCanCancelChanged;
                }
            }
            currentCommmands.Push(new KeyValuePair<ICommand, ICommandContext>(inCommand, inContext));
            // This also raises CanAcceptCurrentCommandsChanged, because acceptability depends on
            // the new top command.
            OnCurrentCommandsChanged(inCommand);
            return true;
        }

        /// <summary>
        /// Removes the top executing command, detaches the handlers attached at push time, and
        /// gives the command with its context's OriginalParameter to Push so it enters history;
        /// returns null on an empty stack or a null entry.
        /// </summary>
        public ICommand PopCurrentCommand()
        {
            if (currentCommmands.Count == 0)
            {
                return null;
            }
            var ret = currentCommmands.Pop();
            var retCmd = ret.Key;
            if (retCmd == null)
            {
                return null;
            }
            retCmd.CanAcceptChanged -= CurrentCommandCanAcceptChanged;
            if (ret.Value?.ViewModel != null)
            {
                ret.Value.ViewModel.CanAcceptChanged -= ViewModelCanAcceptChanged;
                ret.Value.ViewModel.CanCancelChanged -= ViewModelCanCancelChanged;
                ret.Value.ViewModel.AcceptCancelInterceptorChanged -= ViewModelAcceptCancelInterceptorChanged;
                if (ret.Value.ViewModel.AcceptCancelInterceptor != null)
                {
                    ret.Value.ViewModel.AcceptCancelInterceptor.CanAcceptChanged -= ViewModelCanAcceptChanged;
                    ret.Value.ViewModel.AcceptCancelInterceptor.CanCancelChanged -= ViewModelCanCancelChanged;
                }
            }
            // History is updated before listeners are notified, so handlers already see the new
            // navigation state.
            Push(retCmd, ret.Value?.OriginalParameter);
            OnCurrentCommandsChanged(retCmd);
            return retCmd;
        }

        public ICommand CurrentCommmand
        {
            get
            {
                if (currentCommmands.Count == 0)
                {
                    return null;
                }
                return currentCommmands.Peek().Key;
            }
        }

        public ICommandContext CurrentCommmandContext
        {
            get
            {
                if (currentCommmands.Count == 0)
                {
                    return null;
                }
                return currentCommmands.Peek().Value;
            }
        }

        public bool CanNavigateBackward
        {
            get { return backwardCommands.Count > 0; }
        }

        public bool CanNavigateForward
        {
            get { return forwardCommands.Count > 0; }
        }

        /// <summary>
        /// Order matters: the command's own CanAcceptCommand is asked before the null-context
        /// check, so it can receive a null context. A view model and then its interceptor can each
        /// veto; with neither present, a non-null context is enough.
        /// </summary>
        public bool CanAcceptCurrentCommand
        {
            get
            {
                if (CurrentCommmand == null) return false;
                if (!CurrentCommmand.CanAcceptCommand(CurrentCommmandContext)) return false;
                if (CurrentCommmandContext == null) return false;
                if (CurrentCommmandContext.ViewModel != null && !CurrentCommmandContext.ViewModel.CanAccept) return false;
                if (CurrentCommmandContext.ViewModel != null && CurrentCommmandContext.ViewModel.AcceptCancelInterceptor != null && !CurrentCommmandContext.ViewModel.AcceptCancelInterceptor.CanAccept)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same chain as CanAcceptCurrentCommand minus the command-level check: cancelling depends
        /// only on the context, the view model and the interceptor.
        /// </summary>
        public bool CanCancelCurrentCommand
        {
            get
            {
                if (CurrentCommmand == null) return false;
                if (CurrentCommmandContext == null) return false;
                if (CurrentCommmandContext.ViewModel != null && !CurrentCommmandContext.ViewModel.CanCancel) return false;
                if (CurrentCommmandContext.ViewModel != null && CurrentCommmandContext.ViewModel.AcceptCancelInterceptor != null && !CurrentCommmandContext.ViewModel.AcceptCancelInterceptor.CanCancel)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A lazy iterator: it reads the stored list at enumeration time and skips null entries, so
        /// a list of [A, null, B] yields A then B, and a null list yields nothing.
        /// </summary>
        public IEnumerable<ICommand> AcceptedCommandsDuringCurrentCommandExecution
        {
            get
            {
                if (acceptedCommandsDuringCurrentCommandExecution == null)
                {
                    yield break;
                }
                for (var idx = 0; idx < acceptedCommandsDuringCurrentCommandExecution.Count; idx++)
                {
                    var cmd = acceptedCommandsDuringCurrentCommandExecution[idx];
                    if (cmd == null)
                    {
                        continue;
                    }
                    yield return cmd;
                }
            }
        }

        /// <summary>
        /// The event is suppressed only when the value stays null; setting the same non-null list
        /// again still raises it.
        /// </summary>
        public void SetAcceptedCommandsDuringCurrentCommandExecution(IList<ICommand> inCommands)
        {
            if (acceptedCommandsDuringCurrentCommandExecution == null && inCommands == null)
            {
                return;
            }
            acceptedCommandsDuringCurrentCommandExecution = inCommands;
            OnAcceptedCommandsDuringCurrentCommandChanged();
        }

        /// <summary>
        /// currentClosedCommands holds the latest closed entry, which moves to backwardCommands
        /// when another command closes. Example: closing A then B gives backward [A] with B
        /// current; Backward replays A, and when A closes here it is found in
        /// currentBackwardCommands, so B moves to forwardCommands and A becomes current. Replays
        /// are matched before the DoNotSupportNavigation check, so they always re-enter history.
        /// </summary>
        public virtual void Push(ICommand inCommand, object inParameter)
        {
            if (inCommand == null)
            {
                return;
            }
            if (currentBackwardCommands.Contains(inCommand))
            {
                currentBackwardCommands.Remove(inCommand);
                // Removing the command from the pending list means a replay is recognised once; a
                // later close of the same command is treated as ordinary history.
                if (currentClosedCommands.Count > 0)
                {
                    var item = currentClosedCommands.Pop();
                    forwardCommands.Push(item);
                    OnPropertyChanged("CanNavigateForward");
                }
                //should be done after popping currentClosedCommands so we get actual ref instead of current one 
                currentClosedCommands.Push(new KeyValuePair<ICommand, object>(inCommand, inParameter));
                return;
            }
            if (currentForwardCommands.Contains(inCommand))
            {
                currentForwardCommands.Remove(inCommand);
                if (currentClosedCommands.Count > 0)
                {
                    var item = currentClosedCommands.Pop();
                    backwardCommands.Push(item);
                    OnPropertyChanged("CanNavigateBackward");
                }
                //should be done after popping currentClosedCommands so we get actual ref instead of current one 
                currentClosedCommands.Push(new KeyValuePair<ICommand, object>(inCommand, inParameter));
                return;
            }
            // The current closed entry also stays unchanged here, so the command that closed
            // before remains the one Backward would move away from.
            if (inCommand.Options.Contains(CommandOptions.DoNotSupportNavigation))
            {
                //Do not push the command onto the navigation list
                return;
            }
            if (currentClosedCommands.Count > 0)
            {
                var item = currentClosedCommands.Pop();
                backwardCommands.Push(item);
                OnPropertyChanged("CanNavigateBackward");
            }
            //should be done after popping currentClosedCommands so we get actual ref instead of current one 
            currentClosedCommands.Push(new KeyValuePair<ICommand, object>(inCommand, inParameter));
        }

        /// <summary>
        /// An interceptor, when present, decides alone; otherwise the command's AcceptMustBeAsync
        /// option decides. Returns false when nothing is executing.
        /// </summary>
        public bool IsAcceptMustBeAsync()
        {
            var cmd = CurrentCommmand;
            if (cmd == null)
                return false;
            var interceptor = CurrentCommmandContext != null && CurrentCommmandContext.ViewModel != null ? CurrentCommmandContext.ViewModel.AcceptCancelInterceptor : null;
            if (interceptor != null)
            {
                return interceptor.IsAcceptMustBeAsync();
            }
            return cmd.Options.Contains(CommandOptions.AcceptMustBeAsync);
        }

        /// <summary>
        /// An interceptor veto yields Ok|Stay, which is handled but does not terminate. Otherwise
        /// Ok|NavigateHome is merged with the next view's ViewUnloading result. Example: if
        /// ViewUnloading returns flags containing Cancel, the merged value fails IsOk, Cancel is
        /// returned and the command keeps running. Otherwise Terminate receives the merged flags,
        /// including any extra flags the view added.
        /// </summary>
        public virtual CommandReturns AcceptCurrentCommand()
        {
            var cmd = CurrentCommmand;
            if (cmd == null)
                return CommandReturns.Cancel;
            var interceptor = CurrentCommmandContext != null && CurrentCommmandContext.ViewModel != null ? CurrentCommmandContext.ViewModel.AcceptCancelInterceptor : null;
            if (interceptor != null)
            {
                //OnInvokeAcceptCurrentCmdCommand returns a value indicating whether processing can continue
                if (!interceptor.OnInvokeAcceptCurrentCmdCommand())
                {
                    return CommandReturns.Ok | CommandReturns.Stay;
                }
            }
            var ret = CommandReturns.Ok | CommandReturns.NavigateHome;
            var curCtx = CurrentCommmandContext;
            if (curCtx != null)
            {
                var nxtView = curCtx.NextView;
                if (nxtView != null)
                {
                    ret |= nxtView.ViewUnloading();
                    if (!ret.IsOk())
                    {
                        return CommandReturns.Cancel;
                    }
                }
            }
            return cmd.Terminate(CurrentCommmandContext, ret);
        }

        /// <summary>
        /// Mirrors IsAcceptMustBeAsync, using the interceptor's cancel hook and the
        /// CancelMustBeAsync option.
        /// </summary>
        public bool IsCancelMustBeAsync()
        {
            var cmd = CurrentCommmand;
            if (cmd == null)
                return false;
            var interceptor = CurrentCommmandContext != null && CurrentCommmandContext.ViewModel != null ? CurrentCommmandContext.ViewModel.AcceptCancelInterceptor : null;
            if (interceptor != null)
            {
                return interceptor.IsCancelMustBeAsync();
            }
            return cmd.Options.Contains(CommandOptions.CancelMustBeAsync);
        }

        /// <summary>
        /// Unlike accepting, cancelling does not ask the view to unload: unless the interceptor
        /// vetoes, the command is terminated with Cancel|NavigateHome.
        /// </summary>
        public virtual CommandReturns CancelCurrentCommand()
        {
            var cmd = CurrentCommmand;
            if (cmd == null)
                return CommandReturns.Cancel;
            var interceptor = CurrentCommmandContext != null && CurrentCommmandContext.ViewModel != null ? CurrentCommmandContext.ViewModel.AcceptCancelInterceptor : null;
            if (interceptor != null)
            {
                //OnInvokeCancelCurrentCmdCommand returns a value indicating whether processing can continue
                if (!interceptor.OnInvokeCancelCurrentCmdCommand())
                {
                    return CommandReturns.Ok | CommandReturns.Stay;
                }
            }
            return cmd.Terminate(CurrentCommmandContext, CommandReturns.Cancel | CommandReturns.NavigateHome);
        }

        /// <summary>
        /// Shows the current context's NextView and returns None in every case. Terminating
        /// commands and contexts without a view do nothing. A context without a presenter is logged
        /// and the application's presenter is used; if none is found, nothing is shown.
        /// </summary>
        public virtual CommandReturns Navigate(ICommand inCommand, ICommandContext inContext)
        {
            if (inCommand.Options.Contains(CommandOptions.Terminating)) return CommandReturns.None;
            var curCtx = CurrentCommmandContext;
            if (curCtx == null) return CommandReturns.None;
            var curView = curCtx.NextView;
            if (curView == null) return CommandReturns.None;
            var viewPresenter = curCtx.ViewPresenter;
            if (viewPresenter == null)
            {
                LogHelper.Log("CommandNavigator", "ViewPresenter must be set in CommandContext !", GalriVo.Core.Logs.LogType.Error);
                if (!ApplicationContext.Current.TryGetPresenter(out viewPresenter))
                {
                    LogHelper.Log("CommandNavigator", "ViewPresenter can not be founded !!!", GalriVo.Core.Logs.LogType.Error);
                }
            }
            viewPresenter?.Show(curView);

            return CommandReturns.None;
        }

        /// <summary>
        /// Runs after a command finishes. It hides the view of the top context as it was before
        /// popping, pops the finished command, then either reshows the parent command's view or
        /// follows the navigation flags in inCommandReturn. The same presenter, with the
        /// application presenter as fallback, serves both the hide and the show.
        /// </summary>
        public virtual void NavigateAfterExecute(ICommand inCommand, CommandReturns inCommandReturn)
        {
            var curCtx = CurrentCommmandContext;
            var viewPresenter = curCtx?.ViewPresenter;

            if (viewPresenter == null)
            {
                if (curCtx != null)
                {
                    // Only a context that lacks a presenter is logged; with no context at all, the
                    // application presenter is still looked up.
                    LogHelper.Log("CommandNavigator", "ViewPresenter must be set in CommandContext ! " + inCommand.GetCommandType().FullName, GalriVo.Core.Logs.LogType.Error);
                }
                if (!ApplicationContext.Current.TryGetPresenter(out viewPresenter))
                {
                    LogHelper.Log("CommandNavigator", "ViewPresenter can not be founded !!!", GalriVo.Core.Logs.LogType.Error);
                }
            }
            // DoNotNavigateAfterExecute suppresses hiding as well as all of the navigation below.
            if (!inCommand.Options.Contains(CommandOptions.DoNotNavigateAfterExecute) && viewPresenter != null && curCtx != null)
            {
                var curView = curCtx.NextView;
                if (curView != null)
                {
                    viewPresenter.Hide(curView);
                }
            }
            // Terminating commands were never pushed, so there is nothing of theirs to pop.
            // Otherwise the popped command must be the same instance, so commands must finish
            // top-down; a mismatch throws after that other command has already been popped into
            // history.
            if (!inCommand.Options.Contains(CommandOptions.Terminating))
            {
                var poppedCommand = PopCurrentCommand();
                if (poppedCommand != null && !ReferenceEquals(poppedCommand, inCommand))
                {
                    throw new NotSupportedException("You can not terminate a command which is not the current command! CurrentCommand : " + poppedCommand.Identifier + " ; inCommand : " + inCommand.Identifier);
                }
            }
            if (inCommand.Options.Contains(CommandOptions.DoNotNavigateAfterExecute))
            {
                return;
            }
            // A parent command that is still executing takes precedence over any navigation flag:
            // its view is shown again and the flags are ignored.
            if (CurrentCommmand != null && CurrentCommmandContext != null)
            {
                var curView = CurrentCommmandContext.NextView;
                if (curView != null && viewPresenter != null)
                {
                    viewPresenter.Show(curView);
                    return;
                }
            }
            // Precedence is NavigateHome, then NavigateBackward, then NavigateForward, and an
            // unavailable direction falls back to Home. Example: Ok|NavigateBackward with an empty
            // backward stack sets fallback, skips the forward check and goes Home. With no
            // navigation flag nothing happens.
            var fallback = inCommandReturn.Contains(CommandReturns.NavigateHome);
            if (!fallback && inCommandReturn.Contains(CommandReturns.NavigateBackward))
            {
                if (CanNavigateBackward)
                {
                    // A null context skips BeforeNavigate, so no remaining executing command is
                    // terminated or prompted for.
                    Backward(null);
                    return;
                }
                fallback = true;
            }
            if (!fallback && inCommandReturn.Contains(CommandReturns.NavigateForward))
            {
                if (CanNavigateForward)
                {
                    Forward(null);
                    return;
                }
                fallback = true;
            }
            if (fallback)
            {
                Home(null);
                return;
            }
        }

        /// <summary>
        /// Returns Cancel when no NavigateHome delegate is set. With a context, every executing
        /// command is first terminated through BeforeNavigate and a refusal is returned as is; a
        /// null context navigates without touching them.
        /// </summary>
        public virtual CommandReturns Home(ICommandContext inContext)
        {
            if (NavigateHome == null)
            {
                return CommandReturns.Cancel;
            }
            if (inContext != null)
            {
                var ret = BeforeNavigate(inContext);
                if (!ret.IsOk())
                {
                    return ret;
                }
            }
            NavigateHome();
            return CommandReturns.Ok;
        }

        /// <summary>
        /// Recording the command in currentBackwardCommands lets Push recognise the replay when
        /// that command closes; Execute receives the parameter stored when it first closed.
        /// </summary>
        public virtual CommandReturns Backward(ICommandContext inContext)
        {
            if (backwardCommands.Count == 0)
            {
                return CommandReturns.Cancel;
            }
            var item = backwardCommands.Pop();
            if (item.Key == null)
            {
                return CommandReturns.Cancel;
            }
            if (inContext != null)
            {
                var ret = BeforeNavigate(inContext);
                if (!ret.IsOk())
                {
                    return ret;
                }
            }
            currentBackwardCommands.Add(item.Key);
            item.Key.Execute(item.Value);
            return CommandReturns.Ok;
        }

        /// <summary>
        /// Mirrors Backward over forwardCommands; the entry in currentForwardCommands makes Push
        /// move the previously closed entry onto backwardCommands when the replay closes.
        /// </summary>
        public virtual CommandReturns Forward(ICommandContext inContext)
        {
            if (forwardCommands.Count == 0)
            {
                return CommandReturns.Cancel;
            }
            var item = forwardCommands.Pop();
            if (item.Key == null)
            {
                return CommandReturns.Cancel;
            }
            if (inContext != null)
            {
                var ret = BeforeNavigate(inContext);
                if (!ret.IsOk())
                {
                    return ret;
                }
            }
            currentForwardCommands.Add(item.Key);
            item.Key.Execute(item.Value);
            return CommandReturns.Ok;
        }

        /// <summary>
        /// Always returns Cancel here; because the method is virtual, derived navigators can supply
        /// URI navigation.
        /// </summary>
        public virtual CommandReturns NavigateUri(Uri inUri, ICommandContext inContext)
        {
            return CommandReturns.Cancel;
        }

        /// <summary>
        /// Always returns Cancel, as NavigateUri does.
        /// </summary>
        public virtual CommandReturns NavigatePath(string inPath, ICommandContext inContext)
        {
            return CommandReturns.Cancel;
        }

        #endregion

        #region INavigable Member

        public NavigateBackwardDelegate NavigateBackward { get; set; }
        public NavigateForwardDelegate NavigateForward { get; set; }
        /// <summary>
        /// Invoked by Home; while this is null, Home returns Cancel without navigating.
        /// </summary>
        public NavigateHomeDelegate NavigateHome { get; set; }

        #endregion
        
        #region navigation helpers

        /// <summary>
        /// Interrupts the current command execution
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/></param>
        protected virtual CommandReturns InterruptCurrentCommand(ICommandContext inContext)
        {
            // Interrupting is exactly BeforeNavigate: every executing command is terminated,
            // possibly after a single prompt.
            return BeforeNavigate(inContext);
        }

        /// <summary>
        /// To be invoked at the start of navigation
        /// </summary>
        /// <param name="inContext">The <see cref="ICommandContext"/></param>
        protected virtual CommandReturns BeforeNavigate(ICommandContext inContext)
        {
            // The user is asked at most once, for the first command with a positive undo/redo
            // count, and that answer decides every later termination: Yes terminates with Undo,
            // anything else with Redo, and Cancel aborts with Cancel. Commands flagged
            // DoNotSupportAcceptReject are never counted.
            var processedUndo = false;
            var lastMessageBoxReturn = MsgBoxReturn.No;
            // This reads the application navigator rather than this instance; the loop ends only
            // once the Terminate calls leave no current command there.
            while (ApplicationContext.Current.CommandNavigator.CurrentCommmand != null)
            {
                var curCmd = ApplicationContext.Current.CommandNavigator.CurrentCommmand;
                if (curCmd != null )
                {
                    if(!curCmd.Options.Contains(CommandOptions.DoNotSupportAcceptReject))
                    {
                        int undoRedoItemCount;
                        // Only the out count matters here: a positive count triggers the prompt.
                        ApplicationContext.Current.UndoRedoManager.HaveStartedSequence(curCmd, out undoRedoItemCount);
                        if (!processedUndo && undoRedoItemCount > 0)
                        {
                            lastMessageBoxReturn = ApplicationContext.MessageBox(inContext?.Owner,
                                GalriVo.Base.Properties.Resources.TerminateCurrentCommand_Title,
                                undoRedoItemCount > 0 ? GalriVo.Base.Properties.Resources.TerminateCurrentCommand_Modifications_Text : GalriVo.Base.Properties.Resources.TerminateCurrentCommand_Text,
                                undoRedoItemCount > 0 ? MsgBoxButton.YesNoCancel : MsgBoxButton.OkCancel,
                                MsgBoxIcon.Question);
                            processedUndo = true;
                            if (lastMessageBoxReturn == MsgBoxReturn.Cancel || (undoRedoItemCount == 0 && lastMessageBoxReturn == MsgBoxReturn.No))
                            {
                                return CommandReturns.Cancel;
                            }
                        }
                    }
                    // Example: with two commands stacked and the top one reporting three undo/redo
                    // items, one prompt appears, and answering Yes terminates both with Undo.
                    curCmd.Terminate(ApplicationContext.Current.CommandNavigator.CurrentCommmandContext,
                        lastMessageBoxReturn == MsgBoxReturn.Yes ? CommandReturns.Undo : CommandReturns.Redo);
                }
            }
            return CommandReturns.Ok;
        }

        #endregion
 
        #region events

        /// <summary>
        /// Called when the current commands changed
        /// </summary>
        public event CurrentCommandsChangedEventHandler CurrentCommandsChanged;
        /// <summary>
        /// Invokes the CurrentCommandsChanged delegate
        /// </summary>
        /// <param name="inCommand">current command</param>
        protected virtual void OnCurrentCommandsChanged(ICommand inCommand)
        {
            // Listeners of CurrentCommandsChanged are notified first, and the acceptability event
            // follows because it depends on the top command.
            CurrentCommandsChanged?.Invoke(this, new CurrentCommandsChangedEventArgs(inCommand));
            OnCanAcceptCurrentCommandsChanged(inCommand);
        }

        public event CanAcceptCurrentCommandsChangedEventHandler CanAcceptCurrentCommandsChanged;
        protected virtual void OnCanAcceptCurrentCommandsChanged(ICommand inCommand)
        {
            CanAcceptCurrentCommandsChanged?.Invoke(this,
                new CanAcceptCurrentCommandsChangedEventArgs(inCommand));
        }

        public event CanCancelCurrentCommandsChangedEventHandler CanCancelCurrentCommandsChanged;
        protected virtual void OnCanCancelCurrentCommandsChanged(ICommand inCommand)
        {
            CanCancelCurrentCommandsChanged?.Invoke(this,
                new CanCancelCurrentCommandsChangedEventArgs(inCommand));
        }

        public event AcceptedCommandsDuringCurrentCommandChangedEventHandler AcceptedCommandsDuringCurrentCommandChanged;
        protected virtual void OnAcceptedCommandsDuringCurrentCommandChanged()
        {
            // The args carry no data; handlers read AcceptedCommandsDuringCurrentCommandExecution.
            AcceptedCommandsDuringCurrentCommandChanged?.Invoke(this, new AcceptedCommandsDuringCurrentCommandChangedEventArgs());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string inPropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }

        /// <summary>
        /// The sender is ignored, and the current top command is reported, even when the change
        /// came from a command lower in the stack.
        /// </summary>
        private void CurrentCommandCanAcceptChanged(object sender, EventArgs e)
        {
            OnCanAcceptCurrentCommandsChanged(CurrentCommmand);
        }

        private void ViewModelCanAcceptChanged(object sender, EventArgs e)
        {
            OnCanAcceptCurrentCommandsChanged(CurrentCommmand);
        }

        private void ViewModelCanCancelChanged(object sender, EventArgs e)
        {
            OnCanCancelCurrentCommandsChanged(CurrentCommmand);
        }

        /// <summary>
        /// Moves the CanAccept/CanCancel subscriptions from the old interceptor to the new one,
        /// then raises both events so listeners re-query. If the new interceptor is not the one on
        /// the current view model, the change is logged and the subscriptions stay as they were.
        /// </summary>
        private void ViewModelAcceptCancelInterceptorChanged(object sender, AcceptCancelInterceptorChangedArgs e)
        {
            var ctx = CurrentCommmandContext;
            if (ctx == null) return;
            if (ctx.ViewModel == null) return;
            if (!ReferenceEquals(ctx.ViewModel.AcceptCancelInterceptor, e.NewInterceptor))
            {
                LogHelper.Log("CommandNavigator", "You nust change IViewModel.AcceptCancelInterceptor only when current", GalriVo.Core.Logs.LogType.Error);
                return;
            }
            if (e.OldInterceptor != null)
            {
                e.OldInterceptor.CanAcceptChanged -= ViewModelCanAcceptChanged;
                e.OldInterceptor.CanCancelChanged -= ViewModelCanCancelChanged;
            }
            if (e.NewInterceptor != null)
            {
                e.NewInterceptor.CanAcceptChanged += ViewModelCanAcceptChanged;
                e.NewInterceptor.CanCancelChanged += ViewModelCanCancelChanged;
                var cc = CurrentCommmand;
                if (cc != null)
                {
                    OnCanAcceptCurrentCommandsChanged(cc);
                    OnCanCancelCurrentCommandsChanged(cc);
                }
            }
        }
        #endregion
    }
}
