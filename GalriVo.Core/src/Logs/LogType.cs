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

        /// <summary>A critical error log.</summary>
        [EnumMember]
        Critical = 3,

        /// <summary>A debug log.</summary>
        [EnumMember]
        Debug = 4,

        /// <summary>No log type.</summary>
        [EnumMember]
        None = 5,

        /// <summary>A trace log.</summary>
        [EnumMember]
        Trace = 6,

        /// <summary>A log of an undefined type.</summary>
        [EnumMember]
        Undefined = 7,

        /// <summary>
        /// A failed check.
        /// </summary>
        [EnumMember]
        Assert = 8,

        /// <summary>Same as Warning (the name the mesh makers use).</summary>
        LOGTYPE_WARNING = Warning,

        /// <summary>Same as Info (the name the mesh makers use).</summary>
        LOGTYPE_INFO = Info
    }
}
