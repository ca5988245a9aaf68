/*
 * A command, bound to the Enter key, that accepts whatever command is currently executing by
 * handing the request to the application's command navigator. The two constructors that take an
 * identifier subscribe to the navigator's stack and acceptability events, so the enabled state is
 * re-queried whenever either changes. CanExecute combines the current command's options with the
 * navigator's acceptance rules. The command's own options keep it off the executing stack and out
 * of navigation history.
 */
using System;
using System.Linq;
using GalriVo.Base.Context;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Commands
{
    #region AcceptCurrentCmdGeneriCommand

    /// <summary>
    /// Command to accept current command execution
    /// </summary>
    public class AcceptCurrentCmdCommand : Command
    {
        #region overrides

        public override String Title
        {
            get { return Resources.Command_AcceptCurrentCmd; }
        }

        public override String ToolTip
        {
            get { return Resources.Command_AcceptCurrentCmd; }
        }

        public override String Speech
        {
            get { return Resources.Command_AcceptCurrentCmd_Speech; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.ok"; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Subscribing to both navigator events lets UI bindings re-query CanExecute, which reads
        /// nothing but navigator state, whenever the executing stack or its acceptability changes.
        /// </summary>
        public AcceptCurrentCmdCommand()
            : base(typeof(AcceptCurrentCmdCommand).FullName, "Command_Category_Sytem")
        {
            Shortcut = Keys.Enter;
            ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += CommandNavigatorOnCurrentCommandsChanged;
            ApplicationContext.Current.CommandNavigator.CanAcceptCurrentCommandsChanged += CommandNavigatorOnCanAcceptCurrentCommandsChanged;

        }

        protected AcceptCurrentCmdCommand(string inIdentifier, string inCategory = null)
            : base(inIdentifier, inCategory)
        {
            Shortcut = Keys.Enter;
            ApplicationContext.Current.CommandNavigator.CurrentCommandsChanged += CommandNavigatorOnCurrentCommandsChanged;
            ApplicationContext.Current.CommandNavigator.CanAcceptCurrentCommandsChanged += CommandNavigatorOnCanAcceptCurrentCommandsChanged;
        }

        public AcceptCurrentCmdCommand(AcceptCurrentCmdCommand inCurrentCmdTerminateCommand)
            : base(inCurrentCmdTerminateCommand)
        {

        }

        #endregion

        #region commands core

        /// <summary>
        /// The navigator consults any interceptor and the next view's unloading result before
        /// terminating the current command, and its flags become this command's result unchanged.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            return ApplicationContext.Current.CommandNavigator.AcceptCurrentCommand();
        }

        #endregion

        /// <summary>
        /// Checks run cheapest first: with no current command, or one flagged
        /// DoNotSupportAcceptReject, the command is disabled without consulting the navigator's
        /// acceptance chain or the base checks.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            var cc = ApplicationContext.Current.CommandNavigator.CurrentCommmand;
            if (cc == null)
            {
                return false;
            }
            if (cc.Options.Contains(CommandOptions.DoNotSupportAcceptReject))
            {
                return false;
            }
            return ApplicationContext.Current.CommandNavigator.CanAcceptCurrentCommand && base.CanExecute(inParameter);
        }

        private void CommandNavigatorOnCurrentCommandsChanged(object sender, CurrentCommandsChangedEventArgs currentCommandsChangedEventArgs)
        {
            OnCanExecuteChanged();
        }

        private void CommandNavigatorOnCanAcceptCurrentCommandsChanged(object sender, CanAcceptCurrentCommandsChangedEventArgs canAcceptCurrentCommandsChangedEventArgs)
        {
            OnCanExecuteChanged();
        }

        /// <summary>
        /// Terminating makes PushCurrentCommand return before stacking this command above the one
        /// it accepts, and it makes NavigateAfterExecute skip popping it; DoNotSupportNavigation
        /// keeps it out of history.
        /// </summary>
        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotNavigateAfterExecute | CommandOptions.Terminating | CommandOptions.IsAcceptCommand;

        protected override string GetSoftwareFeature() => "System";
    }

    #endregion


}
