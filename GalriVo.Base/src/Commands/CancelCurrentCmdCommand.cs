/*
 * Cancels the command that the application's command navigator is currently running, and is bound
 * to the Escape key. The default constructor subscribes to the navigator's current-commands and
 * can-cancel events, and each of those events raises CanExecuteChanged so bound UI asks CanExecute
 * again. CanExecute refuses when nothing is running or when the running command opts out of
 * accept/reject. Otherwise it follows the navigator's CanCancelCurrentCommand. Invoke passes the
 * work to the navigator and returns its result unchanged.
 */
using System;

namespace GalriVo.Base.Commands
{
    #region Class

    public sealed class CancelCurrentCmdCommand : Command
    {
        #region Overrides

        public override string Title
        {
            get { return GalriVo.Base.Properties.Resources.Command_CancelCurrentCmd_Title; }
        }

        public override string ToolTip
        {
            get { return GalriVo.Base.Properties.Resources.Command_CancelCurrentCmd_ToolTip; }
        }

        public override string Speech
        {
            get { return GalriVo.Base.Properties.Resources.Command_CancelCurrentCmd_Speech; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.cancel"; }
        }

        #endregion

        #region Constructors

        public CancelCurrentCmdCommand()
            : base(typeof (CancelCurrentCmdCommand).FullName, "Command_Category_Sytem")
        {
            // Escape is assigned only in this constructor, and the copy constructor below does not
            // set Shortcut itself.
            Shortcut = Keys.Escape;

            // These subscriptions need ApplicationContext.Current and its CommandNavigator to
            // exist when the command is built. Only the default constructor subscribes, so a
            // copied instance raises no CanExecuteChanged from these events.
            GalriVo.Base.Context.ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += CommandNavigatorOnCurrentCommandsChanged;
            GalriVo.Base.Context.ApplicationContext.Current.CommandNavigator.CanCancelCurrentCommandsChanged += CommandNavigatorOnCanCancelCurrentCommandsChanged;
        }

        public CancelCurrentCmdCommand(CancelCurrentCmdCommand inCancelCurrentCmdCommand) : base(inCancelCurrentCmdCommand)
        {
        }

        #endregion

        #region Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            return GalriVo.Base.Context.ApplicationContext.Current.CommandNavigator.CancelCurrentCommand();
        }

        public override bool CanExecute(object inParameter)
        {
            var currentCommand = GalriVo.Base.Context.ApplicationContext.Current.CommandNavigator.CurrentCommmand;
            if (currentCommand == null) return false;
            // A running command flagged DoNotSupportAcceptReject cannot be cancelled through this
            // command, even when the navigator reports that cancelling is possible.
            if (currentCommand.Options.Contains(Base.Commands.CommandOptions.DoNotSupportAcceptReject)) return false;

            return GalriVo.Base.Context.ApplicationContext.Current.CommandNavigator.CanCancelCurrentCommand && base.CanExecute(inParameter);
        }

        private void CommandNavigatorOnCurrentCommandsChanged(object sender, CurrentCommandsChangedEventArgs currentCommandsChangedEventArgs)
        {
            OnCanExecuteChanged();
        }

        private void CommandNavigatorOnCanCancelCurrentCommandsChanged(object sender, CanCancelCurrentCommandsChangedEventArgs canCancelCurrentCommandsChangedEventArgs)
        {
            OnCanExecuteChanged();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Compared with the about command, this adds DoNotNavigateAfterExecute, Terminating and
        /// IsCancelCommand. It omits DoNotSupportAcceptReject, so these Options would pass the
        /// check in CanExecute.
        /// </summary>
        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotNavigateAfterExecute | CommandOptions.Terminating | CommandOptions.IsCancelCommand;

        protected override string GetSoftwareFeature()
        {
            return "System";
        }
        #endregion
    }

    #endregion
}
