using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Data
{
    /// <summary>
    /// The notification level
    /// </summary>
    [DataContract]
    public enum NotificationLevel
    {
        /// <summary>
        /// Define an informational message.
        /// </summary>
        [LocalisableDescription("NotificationType_Info", typeof(Properties.Resources))]
        [EnumMember()]
        Info = 0,

        /// <summary>
        /// Define a warning message.
        /// </summary>
        [LocalisableDescription("NotificationType_Warning", typeof(Properties.Resources))]
        [EnumMember()]
        Warning = 1,

        /// <summary>
        /// Define an error message.
        /// </summary>
        [LocalisableDescription("NotificationType_Error", typeof(Properties.Resources))]
        [EnumMember()]
        Error = 2,

        /// <summary>
        /// Same as <see cref="Info"/>.
        /// </summary>
        Information = Info,
    }
}
