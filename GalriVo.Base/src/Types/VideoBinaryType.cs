/*
 * Lists video formats as a byte. Unknown and Mp4 share the mp4 image and description, while None,
 * value 2, carries no display attributes.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Types
{
	[DataContract]
	public enum VideoBinaryType : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.mp4", typeof(Resources))]
		[LocalisableDescription("File_Mp4", typeof(Resources))]
		Unknown = 0,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.mp4", typeof(Resources))]
		[LocalisableDescription("File_Mp4", typeof(Resources))]
		Mp4 = 1,
		[EnumMember]
		None = 2
	}
}
