/*
 * Drives member sign-in and sign-out from the UI on behalf of a MemberSessionManager. SignIn
 * hashes the password with SHA-256, asks the member service whether the member exists and blocks
 * until the answer arrives, with Connecting set while it waits. It then shows a success or error
 * message and passes the member data to the manager only on success. SignOut asks for confirmation
 * before delegating to the manager.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Extensions;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Sessions
{
    public class MemberSessionManagerViewModel : EditableViewModel<MemberSessionManager>
    {
        public MemberSessionManagerViewModel(MemberSessionManager inEditable)
            : base(inEditable)
        {
            connecting = false;
        }

        public bool Connecting
        {
            get { return connecting; }
            set
            {
                connecting = value;
                OnPropertyChanged("Connecting");
            }
        }
        private bool connecting;

        public void SignIn(string inUserName, string inPassword)
        {
            // A call made while a check is in progress returns silently.
            if (Connecting)
            {
                return;
            }
            MemberData memberData;
            try
            {
                Connecting = true;
                var hashedPassword = inPassword.HashSha256();
                var checkTask = ApplicationContext.Current.MemberService.CheckMemberExistsAsync(ApplicationContext.Current.ApplicationDomain, inUserName, hashedPassword);
                // Wait blocks the calling thread. If the task faults, the AggregateException
                // propagates after the finally block resets Connecting, and no message is shown.
                checkTask.Wait();
                memberData = checkTask.Result;
            }
            finally
            {
                Connecting = false;
            }
            // A null result from the service is treated as a failed sign-in.
            ApplicationContext.MessageBox(this, Properties.Resources.MemberSessionManagerViewModel_SignIn_Title, memberData is not null ? string.Format(Properties.Resources.MemberSessionManagerViewModel_SignIn_Success, ApplicationContext.Current.ProductName) : Properties.Resources.MemberSessionManagerViewModel_SignIn_Error, MsgBoxButton.Ok, memberData is not null ? MsgBoxIcon.Information : MsgBoxIcon.Error, MsgBoxReturn.Ok);
            if (memberData is not null)
            {
                Editable.SignIn(memberData);
            }
        }

        public void SignOut()
        {
            // The data is captured before the dialog so that the same object is passed to the
            // manager.
            var memberData = Editable.Current.MemberData;
            var result = ApplicationContext.MessageBox(this, Properties.Resources.MemberSessionManagerViewModel_SignOut_Title, string.Format(Properties.Resources.MemberSessionManagerViewModel_SignOut_Confirm, memberData.UserName), MsgBoxButton.YesNo, MsgBoxIcon.Question, MsgBoxReturn.No);
            // No is the default answer, and anything other than Yes leaves the member signed in.
            if(result != MsgBoxReturn.Yes)
            {
                return;
            }
            Editable.SignOut(memberData);
        }
    }
}
