/*
 * Lists XR modes as a byte, each with an image resource and a description key. Unlike
 * XRCapabilities, these values are not flags: Passthrough is 3, which does not mean VR combined
 * with AR. Compare values directly; never mask them.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Types
{
	[DataContract]
	[LocalisableDescription("XRMode", typeof(Resources))]
	public enum XRMode : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.xrmode.unknown", typeof(Resources))]
		[LocalisableDescription("XRMode_Unknown", typeof(Resources))]
		Unknown=0,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.xrmode.vr", typeof(Resources))]
		[LocalisableDescription("XRMode_VR", typeof(Resources))]
		VR=1,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.xrmode.ar", typeof(Resources))]
		[LocalisableDescription("XRMode_AR", typeof(Resources))]
		AR=2,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.xrmode.passthrough", typeof(Resources))]
		[LocalisableDescription("XRMode_Passthrough", typeof(Resources))]
		Passthrough=3
	}
}
