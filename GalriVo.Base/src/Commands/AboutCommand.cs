/*
 * Exposes the application's about action as a system command. Its title, tooltip and speech text
 * come from resources. When invoked it calls the ApplicationContext.AboutApplication delegate. The
 * constructor records once whether that delegate exists, and CanExecute uses that record. Invoke
 * reads the delegate again and returns None if it is null at call time.
 */
using GalriVo.Base.Context;

namespace GalriVo.Base.Commands
{
    #region Class

    public sealed class AboutCommand : Command
    {
        #region Fields

        /// <summary>
        /// Recorded only in the constructors and never refreshed, so a delegate assigned after
        /// construction does not change the result of CanExecute.
        /// </summary>
        private bool delegateExists;

        #endregion

        #region Overrides

        public override string Title
        {
            get { return GalriVo.Base.Properties.Resources.Command_About; }
        }

        public override string ToolTip
        {
            get { return GalriVo.Base.Properties.Resources.Command_About; }
        }

        public override string Speech
        {
            get { return GalriVo.Base.Properties.Resources.Command_About_Speech; }
        }

        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.about"; }
        }

        #endregion

        #region Constructors

        public AboutCommand() : base(typeof(AboutCommand).FullName, "Command_Category_Sytem")
        {
            delegateExists = ApplicationContext.AboutApplication != null;
        }

        //copy Constructor
        public AboutCommand(AboutCommand inAboutCommand) : base(inAboutCommand)
        {
            delegateExists = ApplicationContext.AboutApplication != null;
        }

        #endregion

        #region Methods

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            var aboutApplication = ApplicationContext.AboutApplication;
            // The delegate is read into a local first, so the null check and the call both use the
            // same value.
            if (aboutApplication == null) return CommandReturns.None;
            aboutApplication();
            return CommandReturns.Ok;
        }

        public override bool CanExecute(object inParameter)
        {
            return delegateExists && base.CanExecute(inParameter);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The flags combine with bitwise OR, and this command takes no part in undo/redo,
        /// navigation or accept/reject handling.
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
