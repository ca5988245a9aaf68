/*
 * Lists image formats as a byte enum; most members carry an image resource and a localisable
 * description for display.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Types
{
	/// <summary>
	/// Values are explicit, so the stored number for each format stays fixed when members are added
	/// or reordered.
	/// </summary>
	[DataContract]
	public enum ImageBinaryType : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.png", typeof(Resources))]
		[LocalisableDescription("File_Png", typeof(Resources))]
		Unknown=0,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.bmp", typeof(Resources))]
		[LocalisableDescription("File_Bmp", typeof(Resources))]
		Bmp=1,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.png", typeof(Resources))]
		[LocalisableDescription("File_Png", typeof(Resources))]
		Png=2,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.jpg", typeof(Resources))]
		[LocalisableDescription("File_Jpg", typeof(Resources))]
		Jpg=3,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.tiff", typeof(Resources))]
		[LocalisableDescription("File_Tif", typeof(Resources))]
		Tif=4,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.file.gif", typeof(Resources))]
		[LocalisableDescription("File_Gif", typeof(Resources))]
		Gif=5,
		/// <summary>
		/// Jpeg has its own value, 6, distinct from Jpg at 3, and carries only EnumMember, so no
		/// image or description is attached to it.
		/// </summary>
		[EnumMember]
		Jpeg=6
	}
}
