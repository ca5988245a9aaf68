using System.Runtime.Serialization;

namespace GalriVo.Core.Data
{
    /// <summary>
    /// The notification retention
    /// </summary>
    [DataContract]
    public enum NotificationRetention
    {
        /// <summary>
        /// Visble until the end of the session.
        /// </summary>
        [EnumMember]
        Session = 0,

        /// <summary>
        /// Visible during a time.
        /// </summary>
        [EnumMember]
        Timer = 1,

        /// <summary>
        /// Visble until the user see it and approve it.
        /// </summary>
        [EnumMember]
        SeeByUser = 2,

        /// <summary>
        /// No retention.
        /// </summary>
        [EnumMember]
        None = 3,

        /// <summary>
        /// Kept for a number of days.
        /// </summary>
        [EnumMember]
        NumberOfDays = 4,
    }
}
