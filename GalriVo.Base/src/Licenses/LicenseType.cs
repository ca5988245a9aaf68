using System.Runtime.Serialization;
using GalriVo.Core.Attributes;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Licenses
{
    /// <summary>
    /// Represents the types of license.
    /// </summary>
    [DataContract]
    public enum LicenseType : byte
    {
        /// <summary>
        /// A trial license.
        /// </summary>
        [LocalisableDescription("LicenseType_Trial", typeof(Resources))]
        [EnumMember]
        Trial = 0,

        /// <summary>
        /// A student license.
        /// </summary>
        [LocalisableDescription("LicenseType_Student", typeof(Resources))]
        [EnumMember]
        Student = 1,

        /// <summary>
        /// A standard license.
        /// </summary>
        [LocalisableDescription("LicenseType_Standard", typeof(Resources))]
        [EnumMember]
        Standard = 2,

        /// <summary>
        /// A professional license.
        /// </summary>
        [LocalisableDescription("LicenseType_Pro", typeof(Resources))]
        [EnumMember]
        Pro = 3,

        /// <summary>
        /// A full license.
        /// </summary>
        [LocalisableDescription("LicenseType_Full", typeof(Resources))]
        [EnumMember]
        Full = 4,

        /// <summary>
        /// A free license.
        /// </summary>
        [LocalisableDescription("LicenseType_Free", typeof(Resources))]
        [EnumMember]
        Free = 5,
    }
}
