/*
 * Enumerates membership tiers, each with a localised description key.
 */
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Data {
	[DataContract]
	public enum MemberLevel {
		/// <summary>
		/// Underlying values follow declaration order: Free 0, Premium 1, Professional 2.
		/// </summary>
		[LocalisableDescription("MemberLevel_Free", typeof(S))]
		[EnumMember]
		Free,
		[LocalisableDescription("MemberLevel_Premium", typeof(S))]
		[EnumMember]
		Premium,
		[LocalisableDescription("MemberLevel_Professional", typeof(S))]
		[EnumMember]
		Professional
	}
}
