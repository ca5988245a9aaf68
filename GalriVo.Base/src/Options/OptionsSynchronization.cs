/*
 * Outcome of synchronising options with settings data, numbered Ok 0, Error 1, UpToDate 2; the
 * values are exclusive rather than flags, and each carries a localisable description key.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Properties;
using System;
using System.Runtime.Serialization;

namespace GalriVo.Base.Options
{
    /// <summary>
    /// Enum describing options synchronization
    /// </summary>
    [DataContract]
    public enum OptionsSynchronization
    {
        [LocalisableDescription("OptionsSynchronization_Ok", typeof(Resources))]
        [EnumMember]
        Ok = 0,

        [LocalisableDescription("OptionsSynchronization_Error", typeof(Resources))]
        [EnumMember]
        Error = 1,

        [LocalisableDescription("OptionsSynchronization_UpToDate", typeof(Resources))]
        [EnumMember]
        UpToDate = 2
    }
}
