/*
 * Lists the two targets a point can be projected onto, an axis or a plane, as a byte-backed enum
 * that is serialized as a data contract.
 */
namespace GalriVo.Geometry.Points
{
    using GalriVo.Base.Attributes;
    using GalriVo.Core.Attributes;
    using GalriVo.Geometry.Properties;
    using System.Runtime.Serialization;

    /// <summary>
    /// The data contract serializer writes only members marked with EnumMember, and it writes them
    /// by name. Each member also names an image resource and a localised description key through
    /// custom attributes.
    /// </summary>
    [DataContract]
    [LocalisableDescription("PointProjectionType", typeof(Resources))]
    public enum PointProjectionType : byte
    {
        [Resource("GalriVo.Geometry.Images.construction.points.projection.pointonaxis", typeof(Resources))]
        [LocalisableDescription("PointProjectionType_Axis", typeof(Resources))]
        [EnumMember]
        Axis = 0,

        [Resource("GalriVo.Geometry.Images.construction.points.projection.pointonplane", typeof(Resources))]
        [LocalisableDescription("PointProjectionType_Plane", typeof(Resources))]
        [EnumMember]
        Plane = 1,
    }
}
