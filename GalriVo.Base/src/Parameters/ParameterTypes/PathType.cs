/*
 * Says whether a path parameter names a file (0) or a directory (implicitly 1); each member has a
 * description key and an image resource for display.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using System.Runtime.Serialization;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    [DataContract]
    public enum PathType : int
    {
        [LocalisableDescription("PathType_File", typeof(Resources))]
        [Resource("GalriVo.Base.Images.pathtype.file", typeof(Resources))]
        [EnumMember]
        File = 0,

        [LocalisableDescription("PathType_Directory", typeof(Resources))]
        [Resource("GalriVo.Base.Images.pathtype.directory", typeof(Resources))]
        [EnumMember]
        Directory
    }
}
