using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Provides the camera mode.
    /// </summary>
    [LocalisableDescription(nameof(Resources.CameraMode), typeof(Resources)									)]
    [DataContract]
    public enum CameraMode : byte
    {
        /// <summary>
        /// Gets the 'visit' camera mode.
        /// </summary>
        [EnumMember]
        [Resource("GalriVo.Geometry.Images.CameraMode.Visit", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.CameraMode_Visit), typeof(Resources))]
        Visit,

        /// <summary>
        /// Gets the 'orbital' camera mode.
        /// </summary>
        [EnumMember]
        [Resource("GalriVo.Geometry.Images.CameraMode.Orbital", typeof(Resources))]
        [LocalisableDescription(nameof(Resources.CameraMode_Orbital), typeof(Resources))]
        Orbital
    }
}
