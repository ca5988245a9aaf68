/*
 * Flags describing what an option change requires; None is 0 and RestartRequired is bit 0 (value
 * 1), so values combine with bitwise OR and are tested with HasFlag.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Properties;
using System;
using System.Runtime.Serialization;

namespace GalriVo.Base.Options
{
    /// <summary>
    /// Enum describing option modifications
    /// </summary>
    [Flags]
    [DataContract]
    public enum OptionModifications : byte
    {
        [LocalisableDescription("OptionModification_None", typeof(Resources))]
        [EnumMember]
        None = 0,

        [LocalisableDescription("OptionModification_RestartRequired", typeof(Resources))]
        [EnumMember]
        RestartRequired = 1 << 0,
    }
}
