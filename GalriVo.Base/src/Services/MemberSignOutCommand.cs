using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Licenses;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// Member Sign Out Command
    /// </summary>
    public sealed class MemberSignOutCommand : Command
    {
        /// <summary>
        /// Title
        /// </summary>
        public override string Title
        {
            get
            {
                // Localized title taken from the resource table.
                return Resources.Command_Member_SignOut;
            }
        }

        /// <summary>
        /// Command tooltip 
        /// </summary>
        public override string ToolTip
        {
            get
            {
                return Resources.Command_Member_SignOut_Tooltip;
            }
        }

        /// <summary>
        /// Speech
        /// </summary>
        public override string Speech
        {
            get
            {
                return Resources.Command_Member_SignOut_Speech;
            }
        }
        /// <summary>
        /// Image resource name
        /// </summary>
        public override string ImageResourceName
        {
            get
            {
                // The embedded image key is an exact string and must match a resource in the
                // assembly.
                return "GalriVo.Base.Images.member.signout";
            }
        }

        /// <summary>
        /// Gets the license types not allowed to run this command
        /// </summary>
        public override LicenseType[] NotAllowedLicenseTypes
        {
            get
            {
                // No license type blocks sign-out.
                return EmptyLicenseTypes;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MemberSignOutCommand()
            : base(typeof(MemberSignOutCommand).FullName, "Command_Category_OnlineAccount")
        {
            // The subscription is made only if the member service exists at construction; a
            // command built before the service exists never refreshes CanExecute.
            if (ApplicationContext.Current.MemberService != null)
            {
                ApplicationContext.Current.MemberService.PropertyChanged += MemberServicePropertyChanged;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MemberSignOutCommand(MemberSignOutCommand inMemberSignOutCommand)
            : base(inMemberSignOutCommand)
        {
            // A copy subscribes on its own, so each instance receives its own CanExecuteChanged
            // notifications.
            if (ApplicationContext.Current.MemberService != null)
            {
                ApplicationContext.Current.MemberService.PropertyChanged += MemberServicePropertyChanged;
            }
        }

        /// <summary>
        /// Invoke
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Sign-out is started and not awaited, so Ok is returned before it completes and its
            // failures are not seen here.
            ApplicationContext.Current.MemberService.SignOutAsync();

            return CommandReturns.Ok;
        }

        /// <summary>
        /// Can execute
        /// </summary>
        public override bool CanExecute(object inParameter)
        {
            // Cannot execute if member service is not running or if not signed in.
            return
                ApplicationContext.Current.MemberService != null
                && ApplicationContext.Current.MemberService.IsSignedIn
                && base.CanExecute(inParameter);
        }

        /// <summary>
        /// Options
        /// </summary>
        public override CommandOptions Options
        {
            get
            {
                // Signing out is not an editing action, so it is excluded from undo/redo,
                // navigation and accept/reject.
                return
                    CommandOptions.DoNotSupportUndoRedo |
                    CommandOptions.DoNotSupportNavigation |
                    CommandOptions.DoNotSupportAcceptReject;
            }
        }

        /// <summary>
        /// Gets the software feature
        /// </summary>
        protected override string GetSoftwareFeature()
        {
            // The feature key passed to the base command.
            return "OnlineAccount";
        }

        /// <summary>
        /// Handles the member service property changed
        /// </summary>
        private void MemberServicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Raise can execute changed.
            if (string.Equals(e.PropertyName, nameof(ApplicationContext.Current.MemberService.IsSignedIn), System.StringComparison.Ordinal))
            {
                // Raise can execute.
                OnCanExecuteChanged();
            }
        }
    }
}
