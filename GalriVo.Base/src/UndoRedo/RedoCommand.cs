using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Properties;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace GalriVo.Base.UndoRedo
{
    /// <summary>
    /// This type defines the 'Redo' command.
    /// </summary>
    public sealed class RedoCommand : Command
    {
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title => Resources.Command_Redo_Title;

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public override string ToolTip => Resources.Command_Redo_ToolTip;

        /// <summary>
        /// Gets the descr.
        /// </summary>
        /// <value>The descr.</value>
        public override string Descr => Resources.Command_Redo_Descr;

        /// <summary>
        /// Gets the speech.
        /// </summary>
        /// <value>The speech.</value>
        public override string Speech => Resources.Command_Redo_Speech;

        /// <summary>
        /// Gets the help identifier.
        /// </summary>
        /// <value>The help identifier.</value>
        public override string HelpId => "4CAC14CE-475C-4DCF-88FD-CE07996CF748";

        /// <summary>
        /// Gets the image resource name.
        /// </summary>
        /// <value>The image resource name.</value>
        public override string ImageResourceName => "GalriVo.Base.Images.redo";

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoCommand"/> class.
        /// </summary>
        public RedoCommand()
            : base(typeof(RedoCommand).FullName, "Command_Category_Sytem")
        {
            // Each instance subscribes to the application-wide manager, so its CanExecute state
            // follows that manager's redo availability from construction on.
            Shortcut = Keys.A | Keys.H | Keys.P | Keys.Control;
            ApplicationContext.Current.UndoRedoManager.PropertyChanged += UndoRedoManagerPropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RedoCommand"/> class.
        /// </summary>
        /// <param name="inCommandRedo">The <see cref="RedoCommand"/></param>
        public RedoCommand(RedoCommand inCommandRedo)
            : base(inCommandRedo)
        {
            // A copy makes its own subscription; the handler is bound to this instance, not to the
            // command it was copied from.
            ApplicationContext.Current.UndoRedoManager.PropertyChanged += UndoRedoManagerPropertyChanged;
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="inContext">The invocation context.</param>
        /// <returns>The status.</returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // -1 means "one step". A missing, non-integer or negative parameter all fall back to
            // it, so a level is only honoured when it is an int of zero or more.
            int level = -1;
            if (inContext.Parameter is int && (int)inContext.Parameter >= 0)
            {
                level = (int)inContext.Parameter;
            }

            // The manager is resolved from the invocation context, which may differ from the
            // application-wide one that CanExecute falls back to.
            IUndoRedoManager manager = GetUndoRedoManager(inContext);
            if (manager == null)
            {
                // With no manager there is nothing to redo, and no macro action is recorded.
                return CommandReturns.Cancel;
            }
            else
            {
                if (level == -1)
                {
                    // A single step forward. Level -1 always maps here, both when invoked and when
                    // a recorded macro is replayed.
                    manager.Redo(1);
                }
                else
                {
                    manager.RedoTo(level);
                }

                // The action is recorded only after the redo has run, and it stores -1 or the
                // explicit level, so a replay repeats the same kind of request.
                if (inContext.Macro != null)
                {
                    inContext.Macro.Actions.Add(new RedoMacroAction(level));
                }

                return CommandReturns.Ok;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the command can execute given the <paramref name="inParameter"/>.
        /// </summary>
        /// <param name="inParameter">The parameter.</param>
        /// <returns>A value indicating whether the command can execute.</returns>
        public override bool CanExecute(object inParameter)
        {
            // The global manager is the default; a parameter that yields an IUndoable with its own
            // manager overrides it.
            IUndoRedoManager manager = ApplicationContext.Current.UndoRedoManager;

            IUndoable target = inParameter.GetFromParameter<IUndoable>();
            if (target != null && target.UndoRedoManager != null)
            {
                manager = target.UndoRedoManager;
            }

            // Base conditions are checked last, so a missing manager or nothing to redo disables
            // the command without consulting them.
            return manager != null && manager.CanRedo && base.CanExecute(inParameter);
        }

        /// <summary>
        /// Executes the macro action.
        /// </summary>
        /// <param name="inMacro">The macro.</param>
        /// <param name="inAction">The action.</param>
        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            // Actions of any other type are ignored and complete at once, so a foreign action
            // never triggers a redo.
            if (!(inAction is RedoMacroAction))
            {
                return Task.CompletedTask;
            }

            // Replay has no invocation context, so the manager is resolved from null rather than
            // from the original target.
            IUndoRedoManager manager = GetUndoRedoManager(null);
            if (manager == null)
            {
                return Task.CompletedTask;
            }

            // Same mapping as Invoke: -1 is one step, any other value is passed to RedoTo
            // unchanged.
            if ((inAction as RedoMacroAction).Level == -1)
            {
                manager.Redo(1);
            }
            else
            {
                manager.RedoTo((inAction as RedoMacroAction).Level);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the PropertyChanged event of the UndoRedoManager.
        /// </summary>
        /// <param name="inSender">The sender.</param>
        /// <param name="inEvent">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void UndoRedoManagerPropertyChanged(object inSender, PropertyChangedEventArgs inEvent)
        {
            // Ordinal match on "CanRedo"; other property changes must not raise CanExecuteChanged,
            // and renaming the property would silently stop re-enabling the command.
            if (string.Equals(inEvent.PropertyName, "CanRedo", StringComparison.Ordinal))
            {
                OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets the options.
        /// </summary>
        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo |
                                                  CommandOptions.DoNotSupportNavigation |
                                                  CommandOptions.DoNotSupportAcceptReject |
                                                  CommandOptions.DoNotNavigateAfterExecute |
                                                  CommandOptions.ModifyCurrentDocument |
                                                  CommandOptions.DoNotSupportCurrentDocumentModification |
                                                  CommandOptions.SupportMacro;

        /// <summary>
        /// Both undo and redo report the same feature name.
        /// </summary>
        protected override string GetSoftwareFeature() => "System";
    }
}
