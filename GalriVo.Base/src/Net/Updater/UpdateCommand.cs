/*
 * Lets the user install a pending update through the application's updater service. Each instance
 * subscribes to the service's property changes when it is constructed, so that a change of
 * HaveUpdate raises CanExecuteChanged, and CanExecute stays false until the service reports an
 * update. When invoked, the command asks for confirmation. It then either starts the update
 * without quitting or runs the quit command with the updater service as its parameter.
 * Availability, CanExecute and Invoke all return early when there is no updater service.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.UI;
using GalriVo.Core.Net.Updater;
using System;
using System.ComponentModel;

namespace GalriVo.Base.Net.Updater
{
    public sealed class UpdateCommand : Command
    {
        #region Constructors

        /// <summary>
        /// The handler is attached only if a service exists at this moment, and this instance never
        /// attaches it later.
        /// </summary>
        public UpdateCommand() : base(typeof(UpdateCommand).FullName, "Command_Category_Update")
        {
            if(ApplicationContext.Current.UpdaterService is not null)
            {
                ApplicationContext.Current.UpdaterService.PropertyChanged += UpdaterServicePropertyChanged;
            }
        }

        /// <summary>
        /// The copy attaches its own handler, so its own CanExecuteChanged is raised when
        /// HaveUpdate changes.
        /// </summary>
        public UpdateCommand(UpdateCommand inUpdateCommand) : base(inUpdateCommand)
        {
            if(ApplicationContext.Current.UpdaterService is not null)
            {
                ApplicationContext.Current.UpdaterService.PropertyChanged += UpdaterServicePropertyChanged;
            }
        }
        #endregion

        #region Properties

        public override string Title => Properties.Resources.Command_Update;

        public override string ToolTip => Properties.Resources.Command_Update;

        public override string Speech => Properties.Resources.Command_Update_Speech;

        public override string ImageResourceName => "GalriVo.Base.Images.updater";

        #endregion

        #region Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            var updaterService = ApplicationContext.Current.UpdaterService;
            if(updaterService is null)
            {
                return CommandReturns.None;
            }
            // The Restart capability selects the flow. With it, the user is asked afterwards
            // whether to restart. Without it, the confirmation text gets a second paragraph
            // formatted with the product name.
            var canRestart = updaterService.Capabilities.Contains(GalriVo.Core.Net.Updater.UpdaterServiceCapabilities.Restart);
            var message = Properties.Resources.Command_Update_ConfirmInstall;
            if(!canRestart)
            {
                message += "\n\n" + string.Format(Properties.Resources.Command_Update_RestartAutomatic_F1, ApplicationContext.Current.ProductName);
            }
            // The default result is None. Any answer other than Ok cancels the command.
            var result = ApplicationContext.MessageBox(inContext.Owner, Properties.Resources.Command_Update_InstallNewVersion, message, MsgBoxButton.OkCancel, MsgBoxIcon.Question, MsgBoxReturn.None);
            if (result != MsgBoxReturn.Ok)
            {
                return CommandReturns.Cancel;
            }
            if(canRestart)
            {
                // Yes is the default answer. Only an explicit No starts the update without
                // quitting. Yes, or any other answer, falls through to the quit path.
                var restartResult = ApplicationContext.MessageBox(inContext.Owner, Properties.Resources.Command_Update_InstallNewVersion, Properties.Resources.Command_Update_RestartAfterUpdate, MsgBoxButton.YesNo, MsgBoxIcon.Question, MsgBoxReturn.Yes);
                if(restartResult == MsgBoxReturn.No)
                {
                    // The returned task is not awaited, so Ok is returned as soon as the update
                    // has been started.
                    updaterService.UpdateAsync();
                    return CommandReturns.Ok;
                }
            }
            // This is reached when the service cannot restart, or when the restart question was
            // not answered No.
            ApplicationContext.Current.CommandFactory.GetCommand<QuitCommand>().Execute(updaterService);
            return CommandReturns.Ok;
        }

        public override bool CanExecute(object inParameter)
        {
            var updaterService = ApplicationContext.Current.UpdaterService;
            if(updaterService is null)
            {
                return false;
            }
            // Both an available update and the base class's own conditions are required.
            return updaterService.HaveUpdate && base.CanExecute(inParameter);
        }

        /// <summary>
        /// Availability depends only on the service existing. The command can therefore be present
        /// while CanExecute is false because no update is pending.
        /// </summary>
        public override bool IsCommandAvailable(object inParameter)
        {
            return ApplicationContext.Current.UpdaterService is not null;
        }
        #endregion

        private void UpdaterServicePropertyChanged(object inSender, PropertyChangedEventArgs inEvent)
        {
            // The property name is compared ordinally, and changes to any other property are
            // ignored.
            if(string.Equals(inEvent.PropertyName, "HaveUpdate", StringComparison.Ordinal))
            {
                OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Keeps the command out of undo/redo, navigation and accept/reject handling.
        /// </summary>
        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;

        protected override string GetSoftwareFeature()
        {
            return "System";
        }
    }
}
