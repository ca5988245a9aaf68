using System.Runtime.Serialization;
using GalriVo.Core.Attributes;

namespace GalriVo.Base.Sessions
{
    /// <summary>
    /// SignInResult enumeration.
    /// Lists the type of result of a user account login.
    /// </summary>
    [DataContract]
    public enum SignInResult
    {
        /// <summary>
        /// The user is properly signed in.
        /// </summary>
        [EnumMember]
        Success,
        /// <summary>
        /// An error occurred during the process.
        /// </summary>
        [EnumMember]
        Error,
        /// <summary>
        /// The user doesn't exist.
        /// </summary>
        [EnumMember]
        MemberDoesntExists,
        /// <summary>
        /// The user is not approved.
        /// </summary>
        [EnumMember]
        MemberNotApproved,
        /// <summary>
        /// The user is locked out.
        /// </summary>
        [EnumMember]
        MemberLockedOut,
        /// <summary>
        /// The password is not good.
        /// </summary>
        [EnumMember]
        PasswordNotGood,
    }
}
