/*
 * Lists the two passthrough modes, each with an image resource and a localisable description. As a
 * byte enum with implicit numbering, Underlay is 0 and so the default, and Overlay is 1.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Types
{
	[DataContract]
	[LocalisableDescription("PassthroughMode", typeof(Resources))]
	public enum PassthroughMode : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.passthrough.mode.underlay", typeof(Resources))]
		[LocalisableDescription("PassthroughMode_Underlay", typeof(Resources))]
		Underlay,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.passthrough.mode.overlay", typeof(Resources))]
		[LocalisableDescription("PassthroughMode_Overlay", typeof(Resources))]
		Overlay
	}
}
