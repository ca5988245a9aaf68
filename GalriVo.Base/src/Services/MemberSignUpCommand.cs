/*
 * Starts online account creation through the application's member service. The command is offered
 * only when a member service exists and nobody is signed in. It watches the service's IsSignedIn
 * changes so its enabled state updates after sign-in or sign-out. It belongs to the online account
 * command category, reports "OnlineAccount" as its software feature, and opts out of undo/redo,
 * navigation and accept/reject.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Commands;
using GalriVo.Base.Licenses;
using System;
using System.ComponentModel;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// Represents a command used to create a new account.
    /// </summary>
    public sealed class MemberSignUpCommand : Command
    {
        public override string Title
        {
            get { return Properties.Resources.Command_Member_SignUp; }
        }
        public override string ToolTip
        {
            get { return Properties.Resources.Command_Member_SignUp_Tooltip; }
        }
        public override string Speech
        {
            get { return Properties.Resources.Command_Member_SignUp_Speech; }
        }
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.member.signup"; }
        }
        public override LicenseType[] NotAllowedLicenseTypes
        {
            get { return EmptyLicenseTypes; }
        }
        /// <summary>
        /// Passes the command's full type name as its identifier and
        /// "Command_Category_OnlineAccount" as its category.
        /// </summary>
        public MemberSignUpCommand()
            : base(typeof(MemberSignUpCommand).FullName, "Command_Category_OnlineAccount")
        {
            // Only a member service present at construction is watched.
            if (ApplicationContext.Current.MemberService != null)
                ApplicationContext.Current.MemberService.PropertyChanged += MemberServicePropertyChanged;
        }
        public MemberSignUpCommand(MemberSignUpCommand inMemberSignUpCommand)
            : base(inMemberSignUpCommand)
        {
            if (ApplicationContext.Current.MemberService != null)
                ApplicationContext.Current.MemberService.PropertyChanged += MemberServicePropertyChanged;
        }
        /// <summary>
        /// The result of SignUpAsync is neither awaited nor inspected, so Ok means the sign-up was
        /// started, not that it finished.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            ApplicationContext.Current.MemberService.SignUpAsync();
            return CommandReturns.Ok;
        }
        public override bool CanExecute(object inParameter)
        {
            if (ApplicationContext.Current.MemberService == null)
                return false;
            // A signed-in user cannot create another account from here.
            if (ApplicationContext.Current.MemberService.IsSignedIn)
                return false;
            return base.CanExecute(inParameter);
        }
        public override CommandOptions Options
        {
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
        }
        protected override string GetSoftwareFeature()
        {
            return "OnlineAccount";
        }
        private void MemberServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ordinal match; once sign-in state changes, the UI is told to re-evaluate CanExecute.
            if (string.Equals(e.PropertyName, "IsSignedIn", StringComparison.Ordinal))
                OnCanExecuteChanged();
        }
    }
}
