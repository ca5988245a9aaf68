using GalriVo.Core.Attributes;
using System;
using System.Runtime.Serialization;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Define some options for a log.
    /// </summary>
    [Flags]
    [DataContract]
    public enum LogOptions
    {
        /// <summary>
        /// Nothing special.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogOptions_None), typeof(Properties.Resources))]
        [EnumMember]
        None = 0,

        /// <summary>
        /// Disable output (this log will not posted to user interface).
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogOptions_DisableOutput), typeof(Properties.Resources))]
        [EnumMember]
        DisableOutput = 1,

        /// <summary>
        /// Disable saving in file.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogOptions_DisableSaving), typeof(Properties.Resources))]
        [EnumMember]
        DisableSaving = 2,

        /// <summary>
        /// The log is output whatever the verbosity.
        /// </summary>
        [EnumMember]
        FloodControlBypass = 4,

        /// <summary>
        /// The log is saved.
        /// </summary>
        [EnumMember]
        SaveBypass = 8
    }
}
