/*
 * Base class for application commands: it gates execution on license, navigator, current document
 * and room state, builds a context, runs the command body inside an undo/redo sequence, then
 * terminates by accepting or rejecting and closing that sequence. Execute runs InternalExecute on
 * the calling thread, while ExecuteAsync wraps it in a CommandTask that stays in the tasks
 * dictionary until its completion callback removes it. After a successful run, Terminate can chain
 * to the next command of a NextCommand or rerun a command. Macro replay follows the same
 * start-sequence and terminate shape through ExecuteMacroAsync and TerminateMacro. Every
 * constructor subscribes to license, navigator, document store and room service events, whose
 * handlers raise CanExecuteChanged only when the command's Options make that change relevant.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Licenses;
using GalriVo.Base.Macros;
using GalriVo.Base.Rooms;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Logs;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// A base class of command.
    /// </summary>
    public abstract class Command : ICommand, IDisplayable, IHelpIdProvider, INotifyPropertyChanged, IEquatable<Command>
    {
        //##################################
        #region Fields

        private static readonly LicenseType[] DefaultAllowedLicenseTypes = null;
        /// <summary>
        /// The not allowed license types.
        /// </summary>
        protected static readonly LicenseType[] DefaultNotAllowedLicenseTypes = new LicenseType[] { LicenseType.Free };
        /// <summary>
        /// The empty license types.
        /// </summary>
        protected static readonly LicenseType[] EmptyLicenseTypes = new LicenseType[] { };

        /// <summary>
        /// The identifier.
        /// </summary>
        protected int taskMaxId = 0;
        /// <summary>
        /// The tasks.
        /// </summary>
        protected ConcurrentDictionary<int, ICommandTask> tasks = new ConcurrentDictionary<int, ICommandTask>();

        //##############
        private readonly string identifier;
        private readonly string category;
        private bool isCheckable = false;
        private bool isChecked = false;
        /// <summary>
        /// Starts as Keys.None. Equals compares it, so two commands that differ only by shortcut
        /// are not equal.
        /// </summary>
        private Keys shortcut = Keys.None;
        private object commandParameter = null;
        /// <summary>
        /// Initial capacity of two. The copy constructor copies this list into a new list, so the
        /// items are shared but the list is not.
        /// </summary>
        private List<object> subItems = new List<object>(2);
        /// <summary>
        /// Set only through the private IsExecuting setter. CanExecute returns false while it is
        /// true, which keeps Execute from re-entering.
        /// </summary>
        private bool isExecuting = false;
        /// <summary>
        /// CreateContext walks the Decorator chain from here to its outermost link and asks that
        /// link for the context instance.
        /// </summary>
        private ICommandDecorator decorator = null;
        #endregion Fields

        //##################################
        #region ICommand Members

        /// <summary>
        /// Executes the command associated with a macro..
        /// </summary>
        public async Task ExecuteMacroAsync(IMacro inMacro)
        {
            // Without a valid license the method returns before any context exists, so nothing is
            // logged, CanQuit is untouched and Terminated is not raised.
            if (!ApplicationContext.Current.LicenseService.HasValidLicense)
                return;

            Log(this.ToString(), $"Starts {GetCommandType().FullName}.ExecuteMacroAsync", LogType.Debug);

            // Blocks quitting for the whole replay; the finally block of TerminateMacro sets it
            // back to true.
            ApplicationContext.Current.CanQuit = false;
            // No parameter, synchronous and no next-command arguments, so the view, message box
            // and file dialog presenters stay null. CreateContext also runs BeforeExecute and
            // FillContext on the new context.
            var context = CreateContext(null, false, null);
            // Flags are combined with bitwise OR through the run, so each step can only add flags;
            // the catch blocks below are the only places that replace the value.
            var ret = CommandReturns.None;

            try
            {
                ret |= context.BeforeInvoke(this);

                // The sequence opened here is accepted or rejected in TerminateMacro, so both
                // methods must agree on the DoNotSupportUndoRedo test and on the manager returned
                // by GetUndoRedoManager.
                if (!this.Options.Contains(CommandOptions.DoNotSupportUndoRedo))
                {
                    IUndoRedoManager undoRedoManager = this.GetUndoRedoManager(context);

                    if (undoRedoManager != null)
                        undoRedoManager.StartSequence(this, context);
                }

                // Actions are awaited strictly in list order. An exception from one action skips
                // the remaining ones and goes to the catch blocks. With an empty action list only
                // the sequence is opened and closed.
                for (int i = 0; i < inMacro.Actions.Count; i++)
                    await ExecuteMacroActionAsync(inMacro, inMacro.Actions[i]);
            }
            catch (OperationCanceledException e)
            {
                // Any accumulated flags are replaced with Cancel. TerminateMacro passes that value
                // to BeforeCloseSequence and copies it onto CancelEventArgs.Cancel.
                Log(this.ToString(), GetCommandType().FullName + ".ExecuteMacroAsync has been canceled : " + e, LogType.Debug);
                ret = CommandReturns.Cancel;
            }
            catch (Licenses.LicenseException e)
            {
                // A license failure is only logged: ret keeps whatever flags BeforeInvoke
                // produced, and no error view is shown.
                Log(this.ToString(), $"Exception during {GetCommandType().FullName}.ExecuteMacroAsync : {e}", LogType.Undefined);
            }
            catch (Exception e)
            {
                // Unlike the license case, this logs the error and, when a view presenter is
                // available, shows an error view to the user.
                ReportError(new LogItemData
                {
                    Area = CommandLogs.LogArea,
                    Date = DateTime.Now,
                    Title = ToString(),
                    Message = string.Format("Exception during {0}.{1} : {2}", GetCommandType().FullName, "ExecuteMacroAsync", e),
                    Type = LogType.Undefined,
                });

                ret = CommandReturns.Exception;
            }
            finally
            {
                // Runs on every path, including cancellation and exceptions, so the context is
                // always closed and destroyed and CanQuit is restored.
                this.TerminateMacro(context, ret);
                Log(this.ToString(), $"Ends {GetCommandType().FullName}.ExecuteMacroAsync", LogType.Debug);
            }
        }

        /// <summary>
        /// Closing counterpart of ExecuteMacroAsync. Unlike Terminate it calls neither Accept nor
        /// Reject, does not navigate, record a macro, chain a next command, rerun or quit the
        /// application.
        /// </summary>
        private void TerminateMacro(ICommandContext inContext, CommandReturns inCommandReturn)
        {
            Log(this.ToString(), $"Starts {GetCommandType().FullName}.TerminateMacro", LogType.Debug);

            var returns = inCommandReturn;

            try
            {
                // The context can add flags here. Because the following IsOk test reads the
                // combined value, a flag added here can turn an accept into a reject.
                returns |= inContext.BeforeCloseSequence(this, returns);

                ISequence sequence = null;

                if (!Options.Contains(CommandOptions.DoNotSupportUndoRedo))
                {
                    IUndoRedoManager undoRedoManager = this.GetUndoRedoManager(inContext);

                    if (undoRedoManager != null)
                    {
                        // IsOk on the combined flags chooses between AcceptSequence and
                        // RejectSequence, and the returned sequence is passed on to
                        // AfterCloseSequence.
                        if (returns.IsOk())
                            sequence = undoRedoManager.AcceptSequence(this, inContext);
                        else
                            sequence = undoRedoManager.RejectSequence(this, inContext);
                    }
                }

                // sequence is still null here when undo/redo is not supported or no manager was
                // found.
                returns |= inContext.AfterCloseSequence(this, returns, sequence);

                // Lets a caller that supplied cancellable event arguments learn whether the replay
                // ended with Cancel.
                if (inContext.CancelEventArgs != null)
                    inContext.CancelEventArgs.Cancel = returns.Contains(CommandReturns.Cancel);

                inContext.AfterExecute(this);
            }
            catch (OperationCanceledException e)
            {
                Log(this.ToString(), GetCommandType().FullName + ".TerminateMacro has been canceled : " + e, LogType.Debug);
                // Only the flags computed in this method are replaced; the caller's value is not
                // changed because it was passed by value.
                returns = CommandReturns.Cancel;
            }
            catch (Licenses.LicenseException e)
            {
                Log(this.ToString(), $"Exception during {GetCommandType().FullName}.TerminateMacro : {e}", LogType.Undefined);
            }
            catch (Exception e)
            {
                Log(this.ToString(), $"Exception during {GetCommandType().FullName}.TerminateMacro : {e}", LogType.Undefined);
                returns = CommandReturns.Exception;
            }
            finally
            {
                // Close, the CanQuit reset and Destroy run even if the try block threw. Terminated
                // is raised last, with the context's Result, after the context has been destroyed.
                inContext.Close(this);
                ApplicationContext.Current.CanQuit = true;
                inContext.Destroy(this);

                Log(this.ToString(), $"Ends {GetCommandType().FullName}.TerminateMacro", LogType.Debug);

                this.OnCommandTerminated(returns, inContext.Result);
            }
        }

        /// <summary>
        /// Execute the macro action async.
        /// </summary>
        protected virtual Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            // The base replays nothing, so a command must override this for ExecuteMacroAsync to
            // have any effect beyond opening and closing an undo sequence.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets or sets the tasks.
        /// </summary>
        protected ConcurrentDictionary<int, ICommandTask> Tasks
        {
            get => this.tasks;
            // Replacing the dictionary discards the tracked tasks of this command; a completion
            // callback of an old task then calls TryRemove on the new dictionary.
            set
            {
                this.tasks = value;
                this.OnPropertyChanged(nameof(this.Tasks));
            }
        }

        /// <summary>
        /// Exposes only the task values through the interface; the keys are the ids produced by
        /// Interlocked.Increment in ExecuteAsync.
        /// </summary>
        IEnumerable<ICommandTask> ICommand.Tasks => this.tasks.Values;
        #endregion ICommand Members

        //##################################
        #region IHelpIdProvider Members
        /// <summary>
        /// The help identifier.
        /// </summary>
        public string Identifier => identifier;

        /// <summary>
        /// Gets the type of the command.
        /// </summary>
        /// <returns></returns>
        public Type GetCommandType()
        {
            // Returns the runtime type, so log messages show the most derived class and CanExecute
            // compares concrete command types.
            return this.GetType();
        }
        #endregion IHelpIdProvider Members

        //##################################
        #region IDisplayable Members

        /// <summary>
        /// The category.
        /// </summary>
        public string Category => this.category;

        /// <summary>
        /// Gets the software feature. 
        /// </summary>
        public string SoftwareFeature => this.GetSoftwareFeature();

        /// <summary>
        /// Displayable license types.
        /// </summary>
        public virtual LicenseType[] AllowedLicenseTypes => DefaultAllowedLicenseTypes;

        /// <summary>
        /// Displayable license types.
        /// </summary>
        public virtual LicenseType[] NotAllowedLicenseTypes => DefaultNotAllowedLicenseTypes;

        /// <summary>
        /// The area path.
        /// </summary>
        public string AreaPath => this.GetAreaPath();

        /// <summary>
        /// The description.
        /// </summary>
        public virtual string Descr => string.Empty;

        /// <summary>
        /// The name of icons color.
        /// </summary>
        public string IconsColor => ApplicationContext.Current.GetApplicationThemeIconColorString();

        /// <summary>
        /// The image resource key.
        /// </summary>
        public virtual string ImageResourceName => "GalriVo.Base.Images.underconstruction";

        /// <summary>
        /// The image resource key.
        /// </summary>
        public string IcoResourceName => this.ImageResourceName + "." + this.IconsColor + ".ico";

        /// <summary>
        /// The image resource key.
        /// </summary>
        public string PngResourceName => this.ImageResourceName + "." + this.IconsColor + ".png";

        /// <summary>
        /// The resource assembly.
        /// </summary>
        public virtual Assembly ResourceAssembly => typeof(ICommand).GetTypeInfo().Assembly;

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title or the toolip.
        /// </value>
        public abstract string Title { get; }

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>
        /// The tool tip.
        /// </value>
        public abstract string ToolTip { get; }

        /// <summary>
        /// The is command checkable property.
        /// </summary>
        public bool IsCheckable
        {
            get => this.isCheckable;
            set
            {
                // Assigning the current value returns early, so PropertyChanged fires only on a
                // real change.
                if (value == this.isCheckable)
                    return;
                this.isCheckable = value;
                this.OnPropertyChanged(nameof(this.IsCheckable));
            }
        }

        /// <summary>
        /// The is checked property.
        /// </summary>
        public bool IsChecked
        {
            get => this.isChecked;
            set
            {
                // Same early return as IsCheckable: no notification when the value does not
                // change.
                if (value == this.isChecked)
                    return;
                this.isChecked = value;
                this.OnPropertyChanged(nameof(this.IsChecked));
            }
        }

        /// <summary>
        /// The shortcut.
        /// </summary>
        public Keys Shortcut
        {
            get => this.shortcut;
            set
            {
                // No notification when the same key combination is assigned again.
                if (value == this.shortcut)
                    return;
                this.shortcut = value;
                this.OnPropertyChanged(nameof(this.Shortcut));
            }
        }

        /// <summary>
        /// Text to speak in case of computer sound system is activated.
        /// </summary>
        public virtual string Speech => string.Empty;
        #endregion IDisplayable Members

        //##################################
        #region IHelpIdProvider Members

        /// <summary>
        /// Help identifier.
        /// </summary>
        public virtual string HelpId => string.Empty;
        #endregion IHelpIdProvider Members

        //##################################
        #region ICommand Members

        /// <summary>
        /// The command parameter.
        /// </summary>
        public object CommandParameter
        {
            get => this.commandParameter;
            set
            {
                // Unlike the flag properties, this raises PropertyChanged even when the same value
                // is assigned again.
                this.commandParameter = value;
                this.OnPropertyChanged(nameof(this.CommandParameter));
            }
        }

        /// <summary>
        /// The is accept command.
        /// </summary>
        public bool CanAcceptCommand(ICommandContext inContext)
        {
            // Public entry for the protected virtual CanAccept, which subclasses override.
            return this.CanAccept(inContext);
        }

        /// <summary>
        /// The is executing property.
        /// </summary>
        public bool IsExecuting
        {
            get => this.isExecuting;
            private set
            {
                // The setter is private; only Execute and ExecuteAsync change the flag.
                if (value == this.isExecuting)
                    return;

                this.isExecuting = value;
                this.OnPropertyChanged(nameof(this.IsExecuting));
                // CanExecute reads isExecuting, so a change here must also raise CanExecuteChanged
                // to refresh bound controls.
                this.OnCanExecuteChanged();
            }
        }


        /// <summary>
        /// The command decorator property.
        /// </summary>
        public ICommandDecorator Decorator
        {
            get => this.decorator;
            set
            {
                // Assigned without an equality check; CreateContext and GetNewInstance read it on
                // every execution.
                this.decorator = value;
                this.OnPropertyChanged(nameof(this.Decorator));
            }
        }

        /// <summary>
        /// The command options.
        /// </summary>
        public virtual CommandOptions Options => CommandOptions.None;

        /// <summary>
        /// The list of sub items property.
        /// </summary>
        public List<object> SubItems
        {
            get => this.subItems;
            set
            {
                // Can replace the list with any instance, including null; the copy constructor
                // tests for null before copying it.
                this.subItems = value;
                this.OnPropertyChanged(nameof(this.SubItems));
            }
        }
        #endregion ICommand Members

        //##################################
        #region CommandBase Members

        /// <summary>
        /// Create the command.
        /// </summary>
        protected Command()
        {
            // The parameterless constructor uses empty strings, while the other constructors keep
            // a null category when none is given.
            this.identifier = string.Empty;
            this.category = string.Empty;
            // Each handler only raises CanExecuteChanged, and only when the command's Options make
            // the event relevant to CanExecute.
            ApplicationContext.Current.LicenseService.LicenseLoaded += this.LicenseServiceLicenseLoaded;
            ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += this.CommandNavigatorCurrentCommandsChanged;
            ApplicationContext.Current.CommandNavigator.AcceptedCommandsDuringCurrentCommandChanged += this.CommandNavigatorAcceptedCommandsDuringCurrentCommandChanged;
            DocumentsStore.Current.CurrentDocumentIsModifyingChanged += this.DocumentsStoreCurrentCurrentDocumentIsModifyingChanged;
            DocumentsStore.Current.CurrentDocumentIsReadOnlyChanged += this.DocumentsStoreCurrentCurrentDocumentIsReadOnlyChanged;
            // If RoomService is null at construction, this command never receives room
            // notifications, even if a service is set later.
            if (ApplicationContext.Current.RoomService != null)
                ApplicationContext.Current.RoomService.PropertyChanged += this.RoomServicePropertyChanged;
        }

        /// <summary>
        /// Create the command.
        /// </summary>
        protected Command(string inIdentifier, string inCategory = null)
        {
            this.identifier = inIdentifier;
            // category defaults to null; GetHashCode maps a null to zero and string.Equals treats
            // two nulls as equal.
            this.category = inCategory;
            ApplicationContext.Current.LicenseService.LicenseLoaded += this.LicenseServiceLicenseLoaded;
            ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += this.CommandNavigatorCurrentCommandsChanged;
            ApplicationContext.Current.CommandNavigator.AcceptedCommandsDuringCurrentCommandChanged += this.CommandNavigatorAcceptedCommandsDuringCurrentCommandChanged;
            DocumentsStore.Current.CurrentDocumentIsModifyingChanged += this.DocumentsStoreCurrentCurrentDocumentIsModifyingChanged;
            DocumentsStore.Current.CurrentDocumentIsReadOnlyChanged += this.DocumentsStoreCurrentCurrentDocumentIsReadOnlyChanged;
            if (ApplicationContext.Current.RoomService != null)
                ApplicationContext.Current.RoomService.PropertyChanged += this.RoomServicePropertyChanged;
        }

        /// <summary>
        /// Create the command.
        /// </summary>
        protected Command(string inIdentifier, bool inIsChecked, string inCategory = null)
        {
            this.identifier = inIdentifier;
            this.category = inCategory;
            // This overload always makes the command checkable, with the initial checked state
            // taken from the argument.
            this.isCheckable = true;
            this.isChecked = inIsChecked;
            ApplicationContext.Current.LicenseService.LicenseLoaded += this.LicenseServiceLicenseLoaded;
            ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += this.CommandNavigatorCurrentCommandsChanged;
            ApplicationContext.Current.CommandNavigator.AcceptedCommandsDuringCurrentCommandChanged += this.CommandNavigatorAcceptedCommandsDuringCurrentCommandChanged;
            DocumentsStore.Current.CurrentDocumentIsModifyingChanged += this.DocumentsStoreCurrentCurrentDocumentIsModifyingChanged;
            DocumentsStore.Current.CurrentDocumentIsReadOnlyChanged += this.DocumentsStoreCurrentCurrentDocumentIsReadOnlyChanged;
            if (ApplicationContext.Current.RoomService != null)
                ApplicationContext.Current.RoomService.PropertyChanged += this.RoomServicePropertyChanged;
        }

        /// <summary>
        /// Create the command.
        /// </summary>
        protected Command(Command inCommand)
        {
            // Copies identity, check state, shortcut and decorator. commandParameter, tasks and
            // taskMaxId are not copied, so the copy starts with an empty task dictionary and ids
            // from one.
            this.identifier = inCommand.identifier;
            this.category = inCommand.category;
            this.isCheckable = inCommand.isCheckable;
            this.isChecked = inCommand.isChecked;
            this.shortcut = inCommand.shortcut;
            // A null list on the source becomes an empty list, so Equals on the copy has a list to
            // compare.
            this.subItems = inCommand.subItems != null ? new List<object>(inCommand.subItems) : new List<object>(2);
            this.decorator = inCommand.decorator;
            // The copy subscribes to the same services for itself; handlers attached to the
            // source's events are not copied.
            ApplicationContext.Current.LicenseService.LicenseLoaded += this.LicenseServiceLicenseLoaded;
            ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += this.CommandNavigatorCurrentCommandsChanged;
            ApplicationContext.Current.CommandNavigator.AcceptedCommandsDuringCurrentCommandChanged += this.CommandNavigatorAcceptedCommandsDuringCurrentCommandChanged;
            DocumentsStore.Current.CurrentDocumentIsModifyingChanged += this.DocumentsStoreCurrentCurrentDocumentIsModifyingChanged;
            DocumentsStore.Current.CurrentDocumentIsReadOnlyChanged += this.DocumentsStoreCurrentCurrentDocumentIsReadOnlyChanged;
            if (ApplicationContext.Current.RoomService != null)
                ApplicationContext.Current.RoomService.PropertyChanged += this.RoomServicePropertyChanged;
        }

        /// <summary>
        /// Return a text for debug or unit test purpose.
        /// </summary>
        public override string ToString()
        {
            // Logging uses this text as the log title, so Title must be usable before and during
            // execution.
            return this.Title;
        }

        #endregion CommandBase Members

        //##################################
        #region Object Members

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Any object that is not a Command casts to null and compares as unequal.
            return this.Equals(obj as Command);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses only identifier and category, which Equals also requires to match, so equal
            // commands always hash alike. Example: identifier "Save" and category null hash as
            // "Save".GetHashCode() XOR 0.
            return (this.identifier?.GetHashCode() ?? 0) ^ (this.category?.GetHashCode() ?? 0);
        }
        #endregion Object Members

        //##################################
        #region Methods

        /// <summary>
        /// Logs command informations.
        /// </summary>
        public static void Log(string inTitle, string inMessage, LogType inType)
        {
            // Every command log entry goes under CommandLogs.LogArea, with the given title and
            // type.
            ApplicationContext.Current.LogService.Log(CommandLogs.LogArea, inTitle, inMessage, inType);
        }

        /// <summary>
        /// Creates a command context.
        /// </summary>
        /// <param name="inParameter">The parameter.</param>
        /// <param name="inIsExecutedAsync">A value indicating whether the command is executed asynchronously.</param>
        /// <param name="inNextCommandArgs">The next command arguments.</param>
        public ICommandContext CreateContext(object inParameter, bool inIsExecutedAsync, NextCommandArgs inNextCommandArgs)
        {
            // Example: a command A decorated by B, itself decorated by C, ends this loop at C, and
            // C.GetNewInstance creates the context.
            ICommand command = this;

            while (command.Decorator != null)
                command = command.Decorator;

            ICommandContext ret = command.GetNewInstance(inIsExecutedAsync);
            // Both properties start with the same value; OriginalParameter keeps the parameter as
            // it was given.
            ret.OriginalParameter = inParameter;
            ret.Parameter = inParameter;
            // Without next-command arguments all three presenters are null.
            ret.ViewPresenter = inNextCommandArgs != null ? inNextCommandArgs.ViewPresenter : null;
            ret.MessageBoxPresenter = inNextCommandArgs != null ? inNextCommandArgs.MessageBoxPresenter : null;
            ret.OpenFileDialogPresenter = inNextCommandArgs != null ? inNextCommandArgs.OpenFileDialogPresenter : null;

            // BeforeExecute runs before FillContext, so the context is prepared before the view
            // model is created from it.
            ret.BeforeExecute(this);
            this.FillContext(ret);

            return ret;
        }

        public virtual ICommandContext GetNewInstance(bool inIsExecutedAsync)
            => new CommandContext(this.Decorator == null ? this : this.Decorator.DecoratedCommand) { IsExecutedAsync = inIsExecutedAsync };

        public virtual ICommandParameters CreateParameters()
            => new CommandParameters();

        /// <summary>
        /// Fills the context.
        /// </summary>
        protected virtual void FillContext(ICommandContext inContext)
        {
            // Filles the context from the application context fields.
            inContext.FillFrom(ApplicationContext.Current);
            // Application values are applied first and values from the parameter's context second,
            // so both feed the view model created below.
            IContext contextFromParameter = inContext.ContextFromParameter;
            if (contextFromParameter != null)
                inContext.FillFrom(contextFromParameter);

            // Creates the view model.
            inContext.ViewModel = this.CreateViewModel(inContext);
            // Without a view model, for instance when the parameter carries no editable, the
            // context keeps only the values from the FillFrom calls.
            if (inContext.ViewModel == null)
                return;

            // Fills the context from the view model.
            inContext.ViewModel.FillContext(inContext);
        }

        /// <summary>
        /// Creates the view model.
        /// </summary>
        protected virtual IViewModel CreateViewModel(ICommandContext inContext)
        {
            // The view model comes from the editable carried by the parameter; with none, no view
            // model is created.
            IEditable editable = inContext.EditableFromParameter;

            if (editable == null)
                return null;

            return editable.CreateViewModel(inContext, ViewModelCreationOptions.None);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public void Execute(object inParameter)
        {
            // For accept commands the navigator can require asynchronous execution. The task
            // returned by ExecuteAsync is discarded, and its CanExecute check still applies.
            if (this.Options.Contains(CommandOptions.IsAcceptCommand) && ApplicationContext.Current.CommandNavigator.IsAcceptMustBeAsync())
            {
                // When the command is accept, the execution must be asynchronous if the IsAcceptMustBeAsync is True.
                this.ExecuteAsync(inParameter);
                return;
            }

            // Same routing as for accept commands, driven by IsCancelMustBeAsync.
            if (this.Options.Contains(CommandOptions.IsCancelCommand) && ApplicationContext.Current.CommandNavigator.IsCancelMustBeAsync())
            {
                // When the command is cancel, the execution must be asynchronous if the IsCancelMustBeAsync is True.
                this.ExecuteAsync(inParameter);
                return;
            }

            try
            {
                // CanExecute receives the unwrapped parameter when inParameter is a NextCommand.
                // An exception from CanExecute is treated like a refusal and is not logged.
                if (!this.CanExecute(this.GetParameterFromNextCommand(inParameter, out var outCommandToExecute, out var _)))
                    return;
            }
            catch (Exception)
            {
                return;
            }

            try
            {
                // IsExecuting stays true for the whole synchronous InternalExecute, which makes
                // CanExecute refuse re-entry; the finally resets it even if InternalExecute
                // throws.
                this.IsExecuting = true;
                this.InternalExecute(inParameter, false);
            }
            finally
            {
                this.IsExecuting = false;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public ICommandTask ExecuteAsync(object inParameter)
        {
            // Overload without a completion callback.
            return this.ExecuteAsync(inParameter, null);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        public ICommandTask ExecuteAsync(object inParameter, Action<ICommandTask> inAfterExecute)
        {
            try
            {
                // Same gate as Execute: a refusal or an exception in CanExecute returns null
                // instead of a task.
                if (!this.CanExecute(this.GetParameterFromNextCommand(inParameter, out var outCommandToExecute, out var _)))
                    return null;
            }
            catch (Exception)
            {
                return null;
            }

            try
            {
                // IsExecuting is reset as soon as this method returns. After that, the tasks count
                // in CanExecute is what blocks further runs unless SupportMultipleAsyncTasks is
                // set.
                this.IsExecuting = true;

                // Ids come from Interlocked.Increment, so concurrent calls get distinct ids 1, 2,
                // 3 and so on for this command. The completion callback removes the task,
                // refreshes CanExecute and Tasks, then calls the caller's callback.
                var task = new CommandTask(Interlocked.Increment(ref this.taskMaxId), this.InternalExecute, t =>
                {
                    this.tasks.TryRemove(t.Id, out var removedTask);
                    this.OnCanExecuteChanged();
                    this.OnPropertyChanged(nameof(this.Tasks));

                    if (inAfterExecute != null)
                        inAfterExecute(t);
                });

                // The task is registered before Run, so a completion callback that fires during
                // Run still finds it and removes it.
                this.tasks.TryAdd(task.Id, task);
                this.OnPropertyChanged(nameof(this.Tasks));
                task.Run(inParameter);

                return task;
            }
            finally
            {
                this.IsExecuting = false;
            }
        }

        /// <summary>
        /// Internal execute.
        /// </summary>
        protected internal virtual void InternalExecute(object inParameter, bool inIsExecutedAsync)
        {
            // Same license check as CanExecute, repeated here because InternalExecute can be
            // reached without it, for example by a task. On failure it returns without logging or
            // notification.
            if (!ApplicationContext.Current.LicenseService.Check(ApplicationContext.Current.ProductName, ApplicationContext.Current.DeviceClientInfosHelper.Id,
                this.SoftwareFeature, AllowedLicenseTypes, NotAllowedLicenseTypes))
                return;

            Log(this.ToString(), $"Starts {GetCommandType().FullName}.Execute inIsExecutedAsync={inIsExecutedAsync}", LogType.Debug);

            // Quitting stays blocked until the finally block of Terminate sets CanQuit back to
            // true.
            ApplicationContext.Current.CanQuit = false;
            var parameter = this.GetParameterFromNextCommand(inParameter, out var nextCommand, out var nextCommandArgs);
            // A parameter that is already a command context is reused as is; otherwise a new
            // context is built with the unwrapped parameter and the next-command arguments.
            var context = parameter as ICommandContext;
            if (context == null)
                context = this.CreateContext(parameter, inIsExecutedAsync, nextCommandArgs);
            // NextCommand is null unless inParameter was a NextCommand; Terminate uses it to chain
            // the following command.
            context.NextCommand = nextCommand;
            // The navigator is told about the command before invocation, so other commands'
            // CanExecute checks see it as current. When the user cancels the interruption of the
            // current command, which stays current, this command does not run.
            if (!ApplicationContext.Current.CommandNavigator.PushCurrentCommand(this, context))
                return;
            // Combined with bitwise OR below, so BeforeInvoke, Invoke and Navigate each add flags.
            var returns = CommandReturns.None;

            try
            {
                // Flags returned before invocation are kept; the undo sequence starts after this
                // step.
                returns |= context.BeforeInvoke(this);

                if (!this.Options.Contains(CommandOptions.DoNotSupportUndoRedo))
                {
                    IUndoRedoManager undoRedoManager = this.GetUndoRedoManager(context);

                    if (undoRedoManager != null)
                        undoRedoManager.StartSequence(this, context);
                }

                // Invoke holds the subclass's work; the base returns None.
                returns |= this.Invoke(context);

                // Navigation is skipped when the command asks to Stay or can run during another
                // command's execution; Terminate applies the same test before
                // NavigateAfterExecute.
                if (!returns.Contains(CommandReturns.Stay) && !this.Options.Contains(CommandOptions.CanBeExecutedDuringAnotherCommandExecution))
                    returns |= ApplicationContext.Current.CommandNavigator.Navigate(this, context);
            }
            catch (OperationCanceledException e)
            {
                Log(this.ToString(), GetCommandType().FullName + ".Execute has been canceled : " + e, LogType.Debug);
                // Cancellation replaces every flag with Cancel, so IsOk on it drives Terminate to
                // Reject and to RejectSequence.
                returns = CommandReturns.Cancel;
            }
            catch (Licenses.LicenseException e)
            {
                // A license exception is only logged; returns keeps its earlier flags, so
                // Terminate decides accept or reject from them.
                Log(this.ToString(), $"Exception during {GetCommandType().FullName}.Execute : {e}", LogType.Undefined);
            }
            catch (Exception e)
            {
                ReportError(new LogItemData
                {
                    Area = CommandLogs.LogArea,
                    Date = DateTime.Now,
                    Title = ToString(),
                    Message = string.Format("Exception during {0}.{1} : {2}", GetCommandType().FullName, "Execute", e),
                    Type = LogType.Undefined,
                });

                // Replaces earlier flags, which makes Terminate take the reject path and close the
                // undo sequence with RejectSequence.
                returns = CommandReturns.Exception;
            }
            finally
            {
                // With StillActive the context, its undo sequence and the CanQuit flag stay open;
                // only Terminate closes them.
                if (!returns.Contains(CommandReturns.StillActive))
                    this.Terminate(context, returns);

                Log(this.ToString(), $"Ends {GetCommandType().FullName}.Execute > {returns}", LogType.Debug);
            }
        }

        /// <summary>
        /// Terminates the command.
        /// </summary>
        public CommandReturns Terminate(ICommandContext inContext, CommandReturns inCommandReturn)
        {
            // Closes a run: accept or reject, close the undo sequence, record the macro, then,
            // after cleanup, possibly chain the next command or a rerun. It returns the final
            // combined flags.
            Log(this.ToString(), $"Starts {GetCommandType().FullName}.Terminate > {inCommandReturn}", LogType.Debug);

            var returns = inCommandReturn;

            try
            {
                // IsOk on the incoming flags picks Accept or Reject; both default to Close, which
                // returns None.
                returns |= returns.IsOk() ? this.Accept(inContext) : this.Reject(inContext);
                // Flags from the context are added after Accept or Reject, so they can still turn
                // the sequence into a rejection.
                returns |= inContext.BeforeCloseSequence(this, returns);

                ISequence sequence = null;

                if (!Options.Contains(CommandOptions.DoNotSupportUndoRedo))
                {
                    IUndoRedoManager undoRedoManager = this.GetUndoRedoManager(inContext);

                    if (undoRedoManager != null)
                    {
                        // The undo manager is looked up again from the context, so it matches the
                        // one used by StartSequence when the context is unchanged.
                        if (returns.IsOk())
                            sequence = undoRedoManager.AcceptSequence(this, inContext);
                        else
                            sequence = undoRedoManager.RejectSequence(this, inContext);
                    }
                }

                // sequence is null when undo/redo is not supported or no manager exists.
                returns |= inContext.AfterCloseSequence(this, returns, sequence);

                if (inContext.CancelEventArgs != null)
                    inContext.CancelEventArgs.Cancel = returns.Contains(CommandReturns.Cancel);

                inContext.AfterExecute(this);

                // A macro is queued only when the command supports macros, the run is ok and the
                // context actually holds a macro.
                if (this.Options.Contains(CommandOptions.SupportMacro) && returns.IsOk() && inContext.Macro != null)
                    ApplicationContext.Current.MacroRecorderService.Enqueue(inContext.Macro);

                // When more steps remain, the chain's root command can set the next step's
                // parameter from this context before it starts.
                if (inContext.NextCommand != null && inContext.NextCommand.HasNext)
                    inContext.NextCommand.RootCommand.FillNextCommandParameter(inContext);
            }
            catch (OperationCanceledException e)
            {
                Log(this.ToString(), GetCommandType().FullName + ".Terminate has been canceled : " + e, LogType.Debug);
                // Cancel replaces all flags, which also keeps the next-command chaining below from
                // running.
                returns = CommandReturns.Cancel;
            }
            catch (Licenses.LicenseException e)
            {
                Log(this.ToString(), $"Exception during {GetCommandType().FullName}.Terminate : {e}", LogType.Undefined);
            }
            catch (Exception e)
            {
                Log(this.ToString(), $"Exception during {GetCommandType().FullName}.Terminate : {e}", LogType.Undefined);
                // An exception inside Terminate is only logged, not shown to the user, and the
                // returned flags become Exception.
                returns = CommandReturns.Exception;
            }
            finally
            {
                // Runs on every path: closes the context, lets the application quit again,
                // navigates, destroys the context and raises Terminated last.
                inContext.Close(this);
                ApplicationContext.Current.CanQuit = true;

                // Same condition as the Navigate call in InternalExecute, so commands that stay,
                // or that run during another command, leave the navigator as it is.
                if (!returns.Contains(CommandReturns.Stay) && !this.Options.Contains(CommandOptions.CanBeExecutedDuringAnotherCommandExecution))
                    ApplicationContext.Current.CommandNavigator.NavigateAfterExecute(this, returns);

                inContext.Destroy(this);

                Log(this.ToString(), $"Ends {GetCommandType().FullName}.Terminate > {returns}", LogType.Debug);

                // Example: flags holding only QuitSoftware call QuitApplication(false, null);
                // flags holding RestartSoftware call it with true.
                if (returns.Contains(CommandReturns.QuitSoftware) || returns.Contains(CommandReturns.RestartSoftware))
                    ApplicationContext.Current.QuitApplication(returns.Contains(CommandReturns.RestartSoftware), null);

                this.OnCommandTerminated(returns, inContext.Result);
            }

            // Runs after the finally block, so the next command starts only once this context is
            // destroyed and CanQuit is restored. A non-ok result stops the chain.
            if (inContext != null && inContext.NextCommand != null && returns.IsOk())
            {
                ICommand commandToStart;
                NextCommandArgs nextCommandArgs = inContext.NextCommand.GetNextCommandToExecute(out commandToStart);

                // The next command is checked with the parameter from its own arguments, but it is
                // given the whole NextCommand, which GetParameterFromNextCommand unwraps again.
                if (nextCommandArgs != null && commandToStart != null && commandToStart.CanExecute(nextCommandArgs.CommandParameter))
                {
                    if (nextCommandArgs.CommandExecuteAsync)
                        commandToStart.ExecuteAsync(inContext.NextCommand);
                    else
                        commandToStart.Execute(inContext.NextCommand);
                }
            }

            // A rerun goes through Execute, so it passes the usual CanExecute gate and may itself
            // be routed to ExecuteAsync.
            if (inContext.RerunCommand != null && inContext.RerunCommand.Options.Contains(CommandOptions.SupportRerun))
                inContext.RerunCommand.Execute(inContext.RerunParameter);

            // Callers get the flags after Accept or Reject and the context's close hooks, not the
            // flags they passed in.
            return returns;
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        protected virtual CommandReturns Invoke(ICommandContext inContext)
        {
            // The base command does no work; returning None leaves the result ok, so Terminate
            // accepts.
            return CommandReturns.None;
        }

        /// <summary>
        /// Accepts the command.
        /// </summary>
        public virtual CommandReturns Accept(ICommandContext inContext)
        {
            // Accept and Reject both end in Close by default; override one of them to tell success
            // from failure.
            return this.Close(inContext);
        }

        /// <summary>
        /// Rejects the command.
        /// </summary>
        public virtual CommandReturns Reject(ICommandContext inContext)
        {
            return this.Close(inContext);
        }

        /// <summary>
        /// Close the context.
        /// </summary>
        protected virtual CommandReturns Close(ICommandContext inContext)
        {
            // Common close step of Accept and Reject; by default it adds no flags.
            return CommandReturns.None;
        }

        /// <summary>
        /// Determines whether this instance can fill a context menu.
        /// </summary>
        public virtual bool CanFillContextMenu()
        {
            // By default the command does not fill context menus.
            return false;
        }

        /// <summary>
        /// Determines whether this instance can execute the command with the specified parameter.
        /// </summary>
        public virtual bool CanExecute(object inParameter)
        {
            // Finished tasks are pruned first, so a completed task no longer counts against the
            // single-task rule below. ConcurrentDictionary allows removing entries while it is
            // enumerated.
            bool isTaskRemoved = false;

            foreach (var task in this.tasks)
            {
                if (task.Value.Status == CommandTaskStatus.Finished)
                {
                    this.tasks.TryRemove(task.Key, out var taskRemove);
                    isTaskRemoved = true;
                }
            }

            // Raised at most once, however many finished tasks were removed.
            if (isTaskRemoved)
                this.OnPropertyChanged(nameof(this.Tasks));

            if (this.isExecuting)
                return false;

            // With another command current, this command can still run if a command of the same
            // runtime type is in the navigator's accepted list. The test compares types, not
            // instances.
            if (this.Options.Contains(CommandOptions.DoNotSupportAnotherCurrentCommand))
            {
                if (ApplicationContext.Current.CommandNavigator.CurrentCommmand != null)
                {
                    var supported = false;

                    foreach (var command in ApplicationContext.Current.CommandNavigator.AcceptedCommandsDuringCurrentCommandExecution)
                    {
                        if (command.GetCommandType() == this.GetCommandType())
                        {
                            supported = true;
                            break;
                        }
                    }

                    if (!supported)
                        return false;
                }
            }

            // Example: without SupportMultipleAsyncTasks, one task still running from ExecuteAsync
            // makes every further call return false until the task finishes.
            if (!this.Options.Contains(CommandOptions.SupportMultipleAsyncTasks) && this.tasks.Count > 0)
                return false;

            // Refused while the current document is in the middle of a modification; with no
            // current document this test passes.
            if (this.Options.Contains(CommandOptions.DoNotSupportCurrentDocumentModification) && DocumentsStore.Current.CurrentDocument != null && DocumentsStore.Current.CurrentDocument.IsModifying)
                return false;

            // A command that modifies the document is refused when the current document is
            // read-only.
            if (this.Options.Contains(CommandOptions.ModifyCurrentDocument) && DocumentsStore.Current.CurrentDocument != null && DocumentsStore.Current.CurrentDocument.IsReadOnly)
                return false;

            // In a connected room, a spectator role refuses any document-modifying command;
            // OnRoomServicePropertyChanged refreshes this test.
            if (this.Options.Contains(CommandOptions.ModifyCurrentDocument) && ApplicationContext.Current.RoomService != null && ApplicationContext.Current.RoomService.IsConnected &&
                ApplicationContext.Current.RoomService.Roles.HasFlag(RoomRoles.Spectator))
            {
                return false;
            }

            // The license check comes last, after the cheaper local tests.
            if (!ApplicationContext.Current.LicenseService.Check(ApplicationContext.Current.ProductName, ApplicationContext.Current.DeviceClientInfosHelper.Id,
                SoftwareFeature, AllowedLicenseTypes, NotAllowedLicenseTypes))
                return false;

            return true;
        }

        /// <summary>
        /// Determines whether this instance can accept the current operation.
        /// </summary>
        /// <param name="inContext">The command context.</param>
        protected virtual bool CanAccept(ICommandContext inContext)
        {
            // Commands marked Terminating never accept.
            if (this.Options.Contains(CommandOptions.Terminating))
                return false;

            return true;
        }

        /// <summary>
        /// Determines whether the command is available.
        /// </summary>
        public virtual bool IsCommandAvailable(object inParameter)
        {
            // By default the command is always available, whatever the parameter.
            return true;
        }

        /// <summary>
        /// Fill next command parameter.
        /// </summary>
        /// <param name="inCommandContext"></param>
        public virtual void FillNextCommandParameter(ICommandContext inCommandContext)
        {
        }

        /// <summary>
        /// Occurs when can execute changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Called when can execute has changed.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            // Raised with a new EventArgs each time; handlers are expected to call CanExecute
            // again.
            this.CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when can accept changed changed.
        /// </summary>
        public event EventHandler CanAcceptChanged;

        /// <summary>
        /// Called when can accept changed.
        /// </summary>
        protected virtual void OnCanAcceptChanged()
        {
            // Raises PropertyChanged with the name CanAcceptCommand, then CanAcceptChanged.
            this.OnPropertyChanged(nameof(this.CanAcceptCommand));
            this.CanAcceptChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when a command is terminated.
        /// </summary>
        public event CommandTerminatedEventHandler Terminated;

        /// <summary>
        /// Called when a command has been terminated.
        /// </summary>
        protected virtual void OnCommandTerminated(CommandReturns inReturns, object inResult)
        {
            // The event arguments carry this command, the final flags and the context's Result.
            this.Terminated?.Invoke(this, new CommandTerminatedEventArgs(this, inReturns, inResult));
        }

        /// <summary>
        /// Gets the software feature. 
        /// </summary>
        protected virtual string GetSoftwareFeature()
        {
            // The empty default is what InternalExecute and CanExecute pass to the license check
            // as the feature.
            return string.Empty;
        }

        /// <summary>
        /// Gets the area path.
        /// </summary>
        protected virtual string GetAreaPath()
        {
            // Backs the AreaPath property; empty by default.
            return string.Empty;
        }

        /// <summary>
        /// Gets the undo redo service.
        /// </summary>
        protected virtual IUndoRedoManager GetUndoRedoManager(ICommandContext inCommandContext)
        {
            // An undoable object carried by the parameter brings its own manager; otherwise the
            // application-wide manager is used, which may be null.
            return
                inCommandContext != null && inCommandContext.UndoableFromParameter != null ?
                    inCommandContext.UndoableFromParameter.UndoRedoManager : ApplicationContext.Current.UndoRedoManager;
        }

        /// <summary>
        /// Indicates whether the current Command is equal to another Command.
        /// </summary>
        public bool Equals(Command other)
        {
            // Compares identity and displayed state only; commandParameter, decorator and tasks
            // play no part in equality.
            if (other == null)
                return false;

            // Ordinal comparison; two null identifiers count as equal.
            if (!string.Equals(this.identifier, other.identifier, StringComparison.Ordinal))
                return false;

            if (!string.Equals(this.category, other.category, StringComparison.Ordinal))
                return false;

            if (this.isCheckable != other.isCheckable)
                return false;

            if (this.isChecked != other.isChecked)
                return false;

            if (this.shortcut != other.shortcut)
                return false;

            // Sub items are compared with the ListEquals extension.
            if (!this.subItems.ListEquals(other.subItems))
                return false;

            return true;
        }

        #endregion Methods

        //##################################
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string inPropertyName)
        {
            // PropertyChanged is raised with this command as sender.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }
        #endregion INotifyPropertyChanged Members

        //##################################
        #region Service methods

        /// <summary>
        /// Reports an error.
        /// </summary>
        /// <param name="inLogItemData">The log item data.</param>
        protected static void ReportError(LogItemData inLogItemData)
        {
            // The error is always logged first; an error view is shown only when a view presenter
            // exists and the log item can build one.
            ApplicationContext.Current.LogService.Log(inLogItemData);

            if (!ApplicationContext.Current.TryGetPresenter(out IViewPresenter viewPresenter))
                return;

            var errorView = inLogItemData.CreateErrorView();

            if (errorView == null)
                return;

            viewPresenter.Show(errorView);
        }

        /// <summary>
        /// Called when a room service property has changed.
        /// </summary>
        protected virtual void OnRoomServicePropertyChanged(string inPropertyName)
        {
            // Only document-modifying commands depend on room state in CanExecute, so the others
            // ignore room changes.
            if (!this.Options.Contains(CommandOptions.ModifyCurrentDocument))
                return;

            // Only IsConnected and Roles affect the spectator test in CanExecute; any other
            // property name is ignored.
            if (!string.Equals(inPropertyName, nameof(IRoomService.IsConnected), StringComparison.Ordinal) &&
                !string.Equals(inPropertyName, nameof(IRoomService.Roles), StringComparison.Ordinal))
            {
                return;
            }

            this.OnCanExecuteChanged();
        }

        /// <summary>
        /// Gets the parameter from the Next command.
        /// </summary>
        protected object GetParameterFromNextCommand(object inParameter, out NextCommand outNextCommand, out NextCommandArgs outNextCommandArgs)
        {
            // Example: a NextCommand with a Current argument set returns that argument's
            // CommandParameter. A NextCommand without Current is returned as is. Any other object
            // is returned unchanged with both outputs null.
            outNextCommandArgs = null;
            outNextCommand = inParameter as NextCommand;

            if (outNextCommand != null)
                outNextCommandArgs = outNextCommand.Current;

            return outNextCommandArgs != null ? outNextCommandArgs.CommandParameter : inParameter;
        }

        private void LicenseServiceLicenseLoaded(object inSender, LicenseLoadedEventArgs inEventArgs)
        {
            // A newly loaded license can change the license check in CanExecute, so bound controls
            // are refreshed.
            this.OnCanExecuteChanged();
        }

        private void CommandNavigatorCurrentCommandsChanged(object sender, CurrentCommandsChangedEventArgs e)
        {
            // Only commands that refuse another current command depend on the navigator's current
            // command.
            if (!this.Options.Contains(CommandOptions.DoNotSupportAnotherCurrentCommand))
                return;

            this.OnCanExecuteChanged();
        }

        private void CommandNavigatorAcceptedCommandsDuringCurrentCommandChanged(ICommandNavigator sender, AcceptedCommandsDuringCurrentCommandChangedEventArgs e)
        {
            // The accepted list decides whether such a command may run during another one, so a
            // change must refresh it.
            if (!this.Options.Contains(CommandOptions.DoNotSupportAnotherCurrentCommand))
                return;

            this.OnCanExecuteChanged();
        }

        private void DocumentsStoreCurrentCurrentDocumentIsModifyingChanged(object sender, CurrentDocumentIsModifyingChangedEventArgs e)
        {
            // Only commands that refuse to run while the document is modifying depend on this
            // state.
            if (!this.Options.Contains(CommandOptions.DoNotSupportCurrentDocumentModification))
                return;

            this.OnCanExecuteChanged();
        }

        private void DocumentsStoreCurrentCurrentDocumentIsReadOnlyChanged(object sender, CurrentDocumentIsReadOnlyChangedEventArgs e)
        {
            // Read-only state matters only to commands that modify the current document.
            if (!this.Options.Contains(CommandOptions.ModifyCurrentDocument))
                return;

            this.OnCanExecuteChanged();
        }

        private void RoomServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards the property name to the virtual handler, which subclasses can override.
            this.OnRoomServicePropertyChanged(e.PropertyName);
        }
        #endregion Service methods
    }
}
