/*
 * Byte-backed enum of display scale factors, each with a localised description key and a
 * percentage text.
 */
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Data {
	[DataContract]
	public enum Scale : byte {
		[LocalisableDescription("Scale_100", typeof(S))]
		[EnumMember]
		[Description("100%")]
		HundredPercent,

		[LocalisableDescription("Scale_125", typeof(S))]
		[EnumMember]
		[Description("125%")]
		HundredAndTwentyFivePercent,

		[LocalisableDescription("Scale_150", typeof(S))]
		[EnumMember]
		[Description("150%")]
		HundredAndFiftyPercent,

		[LocalisableDescription("Scale_175", typeof(S))]
		[EnumMember]
		[Description("175%")]
		HundredAndSeventyFivePercent,

		[LocalisableDescription("Scale_200", typeof(S))]
		[EnumMember]
		[Description("200%")]
		TwoHundredPercent,

		/// <summary>
		/// SeventyFivePercent is declared last, so its value is 5, after TwoHundredPercent at 4;
		/// numeric order does not follow percentage order.
		/// </summary>
		[LocalisableDescription("Scale_75", typeof(S))]
		[EnumMember]
		[Description("75%")]
		SeventyFivePercent,
	}
}
