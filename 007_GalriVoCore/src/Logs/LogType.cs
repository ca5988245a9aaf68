using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Represent the type of log.
    /// </summary>
    [DataContract]
    public enum LogType
    {
        /// <summary>
        /// A information log.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogType_Info), typeof(Properties.Resources))]
        [EnumMember]
        Info = 0,

        /// <summary>
        /// A warning log.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogType_Warning), typeof(Properties.Resources))]
        [EnumMember]
        Warning = 1,

        /// <summary>
        /// A error log.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogType_Error), typeof(Properties.Resources))]
        [EnumMember]
        Error = 2,

        /// <summary>
        /// A failed check.
        /// </summary>
        [EnumMember]
        Assert = 3
    }
}
