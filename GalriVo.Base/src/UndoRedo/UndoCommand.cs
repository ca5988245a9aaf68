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
    /// This type defines the 'Undo' command.
    /// </summary>
    public sealed class UndoCommand : Command
    {
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title => Resources.Command_Undo_Title;

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <value>The tool tip.</value>
        public override string ToolTip => Resources.Command_Undo_ToolTip;

        /// <summary>
        /// Gets the descr.
        /// </summary>
        /// <value>The descr.</value>
        public override string Descr => Resources.Command_Undo_Descr;

        /// <summary>
        /// Gets the speech.
        /// </summary>
        /// <value>The speech.</value>
        public override string Speech => Resources.Command_Undo_Speech;

        /// <summary>
        /// Gets the help identifier.
        /// </summary>
        /// <value>The help identifier.</value>
        public override string HelpId => "F843AA27-F8D1-4A8C-BE8F-CA3DD57819C1";

        /// <summary>
        /// Gets the image resource name.
        /// </summary>
        /// <value>The image resource name.</value>
        public override string ImageResourceName => "GalriVo.Base.Images.undo";

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoCommand"/> class.
        /// </summary>
        public UndoCommand()
            : base(typeof(UndoCommand).FullName, "Command_Category_Sytem")
        {
            // Each instance subscribes to the application-wide manager so its CanExecute state
            // follows undo availability from construction on.
            Shortcut = Keys.B | Keys.H | Keys.P | Keys.Control;
            ApplicationContext.Current.UndoRedoManager.PropertyChanged += UndoRedoManagerPropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoCommand"/> class.
        /// </summary>
        /// <param name="inCommandUndo">The <see cref="UndoCommand"/></param>
        public UndoCommand(UndoCommand inCommandUndo)
            : base(inCommandUndo)
        {
            // A copy makes its own subscription, bound to this instance.
            ApplicationContext.Current.UndoRedoManager.PropertyChanged += UndoRedoManagerPropertyChanged;
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="inContext">The invocation context.</param>
        /// <returns>The status.</returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // -1 means "one step". A missing, non-integer or negative parameter falls back to it;
            // only an int of zero or more is used as a level.
            int level = -1;
            if (inContext.Parameter is int && (int)inContext.Parameter >= 0)
            {
                level = (int)inContext.Parameter;
            }

            // The manager comes from the invocation context, which may differ from the
            // application-wide one used by CanExecute.
            IUndoRedoManager manager = GetUndoRedoManager(inContext);
            if (manager == null)
            {
                // With no manager nothing is undone and no macro action is recorded.
                return CommandReturns.Cancel;
            }
            else
            {
                if (level == -1)
                {
                    manager.Undo(1);
                }
                else
                {
                    manager.UndoTo(level);
                }

                // Recording happens after the undo has run. The stored level keeps -1 distinct
                // from an explicit level, so a replay reproduces the same request.
                if (inContext.Macro != null)
                {
                    inContext.Macro.Actions.Add(new UndoMacroAction(level));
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
            // The global manager is the default; an IUndoable parameter that has its own manager
            // takes precedence.
            IUndoRedoManager manager = ApplicationContext.Current.UndoRedoManager;

            IUndoable target = inParameter.GetFromParameter<IUndoable>();
            if (target != null && target.UndoRedoManager != null)
            {
                manager = target.UndoRedoManager;
            }

            // Cheap checks come first; base conditions are consulted only when an undo is actually
            // available.
            return manager != null && manager.CanUndo && base.CanExecute(inParameter);
        }

        /// <summary>
        /// Executes the macro action.
        /// </summary>
        /// <param name="inMacro">The macro.</param>
        /// <param name="inAction">The action.</param>
        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            // Only UndoMacroAction is handled; any other action completes without effect.
            if (!(inAction is UndoMacroAction))
            {
                return Task.CompletedTask;
            }

            // Replay has no context, so the manager is resolved from null and may not be the one
            // used when recording.
            IUndoRedoManager manager = GetUndoRedoManager(null);
            if (manager == null)
            {
                return Task.CompletedTask;
            }

            // -1 replays as a single undo; any other stored value goes to UndoTo as is.
            if ((inAction as UndoMacroAction).Level == -1)
            {
                manager.Undo(1);
            }
            else
            {
                manager.UndoTo((inAction as UndoMacroAction).Level);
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
            // Only a "CanUndo" change raises CanExecuteChanged. The match is ordinal and exact.
            if (string.Equals(inEvent.PropertyName, "CanUndo", StringComparison.Ordinal))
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
                                                  CommandOptions.SupportMacro;

        /// <summary>
        /// Same feature name as RedoCommand.
        /// </summary>
        protected override string GetSoftwareFeature() => "System";
    }
}
