using GalriVo.Base.Context;
using GalriVo.Core.Net.Updater;

namespace GalriVo.Base.Commands
{
    #region Class

    /// <summary>
    /// Command that quits the application through ApplicationContext.QuitApplication. When its
    /// parameter is an updater service, the quit path installs the update, and the application is
    /// restarted when that updater can restart it.
    /// </summary>
    public sealed class QuitCommand : Command
    {
        #region Overrides

        public override string Title
        {
            get { return GalriVo.Base.Properties.Resources.Command_Quit; }
        }

        public override string ToolTip
        {
            get { return GalriVo.Base.Properties.Resources.Command_Quit; }
        }

        public override string Speech
        {
            get { return GalriVo.Base.Properties.Resources.Command_Quit_Speech; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.quit"; }
        }

        #endregion

        #region Constructors

        public QuitCommand() : base(typeof(QuitCommand).FullName, "Command_Category_Sytem")
        {
        }

        //copy Constructor
        public QuitCommand(QuitCommand inQuitCommand) : base(inQuitCommand)
        {
        }

        #endregion

        #region Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            IUpdaterService updaterService = inContext.Parameter as IUpdaterService;
            bool restart = updaterService != null && updaterService.Capabilities.Contains(UpdaterServiceCapabilities.Restart);
            return ApplicationContext.Current.QuitApplication(restart, updaterService);
        }

        /// <summary>
        /// Disabled while the application context forbids quitting.
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            return ApplicationContext.Current.CanQuit && base.CanExecute(inParameter);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Opts out of undo/redo, navigation and accept/reject, so it runs as a one-shot action.
        /// </summary>
        public override CommandOptions Options => CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject;

        protected override string GetSoftwareFeature()
        {
            return "System";
        }
        #endregion
    }

    #endregion
}
