using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Core.Geometry
{
    /// <summary>
    /// Represent the up vector of the coordinate system.
    /// </summary>
    [DataContract]
    [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector), typeof(Properties.Resources))]
    public enum CoordinateSystemUpVector : byte
    {
        /// <summary>
        /// Up Z.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector_Z), typeof(Properties.Resources))]
        [EnumMember]
        Z,

        /// <summary>
        /// Up ZDown.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector_ZDown), typeof(Properties.Resources))]
        [EnumMember]
        ZDown,

        /// <summary>
        /// Up Y.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector_Y), typeof(Properties.Resources))]
        [EnumMember]
        Y,

        /// <summary>
        /// Up YDown.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector_YDown), typeof(Properties.Resources))]
        [EnumMember]
        YDown,

        /// <summary>
        /// Up X.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector_X), typeof(Properties.Resources))]
        [EnumMember]
        X,

        /// <summary>
        /// Up XDown.
        /// </summary>
        [LocalisableDescription(nameof(Properties.Resources.CoordinateSystemUpVector_XDown), typeof(Properties.Resources))]
        [EnumMember]
        XDown,

        /// <summary>Same as <see cref="X"/>.</summary>
        Xup = X,

        /// <summary>Same as <see cref="XDown"/>.</summary>
        minusXup = XDown,

        /// <summary>Same as <see cref="Y"/>.</summary>
        Yup = Y,

        /// <summary>Same as <see cref="YDown"/>.</summary>
        minusYup = YDown,

        /// <summary>Same as <see cref="Z"/>.</summary>
        Zup = Z,

        /// <summary>Same as <see cref="ZDown"/>.</summary>
        minusZup = ZDown,
    }
}
