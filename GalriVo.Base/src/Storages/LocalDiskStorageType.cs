/*
 * Lists the kinds of local storage source, from drive types to well-known system folders. Each
 * kind is paired with an embedded image resource name and a localisable description key for
 * display.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Storages
{
	/// <summary>
	/// The enum is backed by a byte, so values must stay within 0 to 255. With DataContract, only
	/// members marked EnumMember are serialized, and they are written by name, so renaming a member
	/// breaks stored data.
	/// </summary>
	[DataContract]
	public enum LocalDiskStorageType : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourceunknown", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_Unknown", typeof(Resources))]
		Unknown = 0,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourceremovable", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_Removable", typeof(Resources))]
		Removable = 1,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcefixed", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_Fixed", typeof(Resources))]
		Fixed = 2,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcenetwork", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_Network", typeof(Resources))]
		Network = 3,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcecdrom", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_CDRom", typeof(Resources))]
		CDRom = 4,
		/// <summary>
		/// From here on the values name system folders rather than drive kinds; a new member should
		/// take the next free number, 9.
		/// </summary>
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcepicturessystemfolder", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_PicturesSystemFolder", typeof(Resources))]
		PicturesSystemFolder = 5,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcemoviessystemfolder", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_MoviesSystemFolder", typeof(Resources))]
		MoviesSystemFolder = 6,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcemusicsystemfolder", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_MusicSystemFolder", typeof(Resources))]
		MusicSystemFolder = 7,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.file.explorer.sourcedigitalcameraimagesfolder", typeof(Resources))]
		[LocalisableDescription("LocalDiskStorageType_DigitalCameraImagesFolder", typeof(Resources))]
		DigitalCameraImagesFolder = 8
	}
}
