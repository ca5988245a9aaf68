using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Represent the verbosity of the log.
    /// </summary>
    [DataContract]
    public enum LogVerbosity
    {
        /// <summary>
        /// No log.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogVerbosity_Quiet), typeof(Properties.Resources))]
        [EnumMember]
        Quiet,

        /// <summary>
        /// Just error log.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogVerbosity_JustErrors), typeof(Properties.Resources))]
        [EnumMember]
        JustErrors,

        /// <summary>
        /// Normal, so all logs.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogVerbosity_Normal), typeof(Properties.Resources))]
        [EnumMember]
        Normal,

        /// <summary>All logs, debug logs included.</summary>
        [EnumMember]
        All,

        /// <summary>Minimal: no logs but those whose area bypasses the filter.</summary>
        [EnumMember]
        Minimal
    }
}
