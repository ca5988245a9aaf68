/*
 * Holds the current member session, reports whether a member is signed in, and persists the
 * session as DataContract JSON in the settings directory. Load reads that file. When reading
 * throws or returns nothing, it installs an empty session and saves it. Current must be set this
 * way before the connection properties, SignIn or SignOut are used, because they dereference it
 * without a check. SignIn and SignOut replace the data of the current session, then raise
 * CurrentMemberChanged and property changes for the derived connection state.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.ViewModels;
using System;

namespace GalriVo.Base.Sessions
{
    public sealed class MemberSessionManager : UnRWEditable, IMemberSessionManager, ISerializableToFile<MemberSession>
    {
        public MemberSessionManager()
        {
            current = null;
        }

        public MemberSessionManager(MemberSessionManager inMemberSessionManager)
            : this(inMemberSessionManager, null)
        {
            // The chained constructor has already assigned the same value.
            current = inMemberSessionManager.current;
        }

        public MemberSessionManager(MemberSessionManager inMemberSessionManager, CopyingInfos inInfos)
            : base(inMemberSessionManager, inInfos)
        {
            current = inMemberSessionManager.current;
        }

        public override string ToString()
        {
            return Properties.Resources.MemberSessionManager_Title;
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.member.session";
        }

        #region Accessors

        public MemberSession Current
        {
            get => current;

            private set
            {
                // Assigning the same instance does nothing. A new value raises the Current change
                // and CurrentMemberChanged, and the latter reads value.MemberData, so null must
                // not be assigned.
                if (ReferenceEquals(current, value))
                {
                    return;
                }
                current = value;
                OnPropertyChanged("Current", PropertyModifications.Data);
                OnCurrentMemberChanged(current.MemberData);
            }
        }
        private MemberSession current;
        #endregion

        /// <summary>
        /// A member counts as connected only with member data, a non-empty user name and a session
        /// that has not timed out.
        /// </summary>
        public bool IsConnected => current.MemberData != null && !string.IsNullOrEmpty(current.MemberData.UserName) && !IsTimeout;
        /// <summary>
        /// A session whose CreationDate is 31 days old exceeds the 30-day timeout and counts as
        /// timed out. Null session data also counts, which is the state SignOut leaves.
        /// </summary>
        public bool IsTimeout => current.SessionData == null || DateTime.UtcNow - current.SessionData.CreationDate > SessionTimeout;
        public string ConnectionMessage
        {
            get
            {
                if (IsConnected)
                {
                    // When connected, the message and the tooltip use the same format, with the
                    // user name and the email.
                    return string.Format(Properties.Resources.MemberSessionManager_MemberConnected_Tooltip_F2, current.MemberData.UserName, current.MemberData.Email);
                }
                return Properties.Resources.MemberSessionManager_SignIn;
            }
        }
        public string ConnectionTooltip
        {
            get
            {
                if (IsConnected)
                {
                    return string.Format(Properties.Resources.MemberSessionManager_MemberConnected_Tooltip_F2, current.MemberData.UserName, current.MemberData.Email);
                }
                // When not connected, the tooltip is formatted with the product name, while
                // ConnectionMessage uses an unformatted resource.
                return string.Format(Properties.Resources.MemberSessionManager_SignIn_Tooltip_F1, ApplicationContext.Current.ProductName);
            }
        }

        public bool SignIn(IMemberData inMemberData)
        {
            // Convert turns the incoming interface into a MemberData. A new SessionData replaces
            // the old one, so IsTimeout is measured against the new object.
            Current.MemberData = inMemberData.Convert();
            Current.SessionData = new SessionData();
            // The derived properties have no setters, so their changes are announced by name after
            // CurrentMemberChanged. The method returns true in every case.
            OnCurrentMemberChanged(Current.MemberData);
            OnPropertyChanged("IsConnected", PropertyModifications.Data);
            OnPropertyChanged("IsTimeout", PropertyModifications.Data);
            OnPropertyChanged("ConnectionMessage", PropertyModifications.Data);
            OnPropertyChanged("ConnectionTooltip", PropertyModifications.Data);
            return true;
        }

        public bool SignOut(IMemberData inMemberData)
        {
            // An empty MemberData rather than null keeps member data present, but IsConnected
            // fails on the empty user name. The null session data makes IsTimeout true.
            Current.MemberData = new MemberData();
            Current.SessionData = null;
            OnCurrentMemberChanged(Current.MemberData);
            OnPropertyChanged("IsConnected", PropertyModifications.Data);
            OnPropertyChanged("IsTimeout", PropertyModifications.Data);
            OnPropertyChanged("ConnectionMessage", PropertyModifications.Data);
            OnPropertyChanged("ConnectionTooltip", PropertyModifications.Data);
            return true;
        }

        public bool Load()
        {
            MemberSession memberSession;
            // Any exception from loading is logged and treated the same as having no saved
            // session.
            try
            {
                memberSession = this.LoadFromFile();
            }
            catch (Exception exc)
            {
                memberSession = null;
                LogHelper.Exception("MemberSessionManager.Load", exc);
            }
            if (memberSession is not null)
            {
                Current = memberSession;
                return true;
            }
            // The fallback empty session is saved at once, and the result of that save becomes the
            // return value.
            Current = new MemberSession();
            return this.SaveToFile();
        }

        public bool Save()
        {
            return this.SaveToFile();
        }

        #region IViewModel
        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new MemberSessionManagerViewModel(this);
        }
        #endregion

        #region Events

        public event CurrentMemberChangedEventHandler CurrentMemberChanged;

        private void OnCurrentMemberChanged(IMemberData inMemberData)
        {
            CurrentMemberChanged?.Invoke(this, new CurrentMemberChangedEventArgs(inMemberData));
        }
        #endregion

        #region ISerializableToFile
        /// <summary>
        /// These members describe the file that LoadFromFile and SaveToFile work with. The file is
        /// named by the constant below and lives in the application's settings directory.
        /// </summary>
        public string Filename => MemberSessionDoc;

        public string Directory => ApplicationContext.Current.SettingsDirectory;

        public SerializerType Format => SerializerType.DataContractJson;

        public MemberSession GetObjectToSerialize()
        {
            // The current session itself is what gets written, not a copy.
            return current;
        }
        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new MemberSessionManager(this);
        }
        #endregion

        #region ICopyable

        public override object Copy(CopyingInfos inInfos)
        {
            return new MemberSessionManager(this, inInfos);
        }
        #endregion

        /// <summary>
        /// Thirty days, the limit IsTimeout compares the session's age against.
        /// </summary>
        private static readonly TimeSpan SessionTimeout = new TimeSpan(30, 0, 0, 0);

        private const string MemberSessionDoc = "MemberSession";
    }
}
