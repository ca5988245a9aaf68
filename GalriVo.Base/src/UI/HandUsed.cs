/*
 * Lists which hands the user works with, each with an image resource and a description key. As a
 * byte enum with implicit numbering, BothHands is 0 and so the default.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.UI
{
	[LocalisableDescription("HandUsed", typeof(Resources))]
	[DataContract]
	public enum HandUsed : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.handused.bothhands", typeof(Resources))]
		[LocalisableDescription("HandUsed_BothHands", typeof(Resources))]
		BothHands,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.handused.righthand", typeof(Resources))]
		[LocalisableDescription("HandUsed_RightHand", typeof(Resources))]
		RightHand,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.handused.lefthand", typeof(Resources))]
		[LocalisableDescription("HandUsed_LeftHand", typeof(Resources))]
		LeftHand
	}
}
