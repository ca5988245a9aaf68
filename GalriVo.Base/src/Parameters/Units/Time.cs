using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.Units
{
    /// <summary>
    /// Defines a <see cref="Parameter"/> unit for time.
    /// </summary>
	[DataContract]
    public enum Time : byte
    {
        /// <summary>
        /// Only member, so it is 0 and also the default value of the enum.
        /// </summary>
        [LocalisableDescription(nameof(Resources.Global_Second), typeof(Resources))]
        [EnumMember]
        Second
    }
}
