using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Represent the description of a log.
    /// </summary>
    [DataContract]
    public enum LogDescription
    {
        /// <summary>
        /// The light description.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogDescription_Light), typeof(Properties.Resources))]
        [EnumMember]
        Light,

        /// <summary>
        /// The normal description.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogDescription_Normal), typeof(Properties.Resources))]
        [EnumMember]
        Normal,

        /// <summary>
        /// The full description.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.LogDescription_Full), typeof(Properties.Resources))]
        [EnumMember]
        Full
    }
}
