/*
 * Lists the desktop view camera modes, each with an image resource and a localisable description
 * key. As a byte enum with implicit numbering, HMD is 0 and so the default. Inserting a member
 * before DesktopScreen would change its number.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.UI
{
	[LocalisableDescription("DesktopViewCameraMode", typeof(Resources))]
	[DataContract]
	public enum DesktopViewCameraMode : byte
	{
		[EnumMember]
			[Resource("GalriVo.Base.Images.desktopviewcameramode.hmd", typeof(global::GalriVo.Base.Properties.Resources))]
		[GalriVo.Core.Attributes.LocalisableDescription("DesktopViewCameraMode_HMD", typeof(global::GalriVo.Base.Properties.Resources))]
		HMD,
		[EnumMember]
			[Resource("GalriVo.Base.Images.desktopviewcameramode.desktopscreen", typeof(global::GalriVo.Base.Properties.Resources))]
		[GalriVo.Core.Attributes.LocalisableDescription("DesktopViewCameraMode_DesktopScreen", typeof(global::GalriVo.Base.Properties.Resources))]
		DesktopScreen
	}
}
