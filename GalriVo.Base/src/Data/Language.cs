/*
 * Byte-backed enum of three interface languages, each tagged with a localised description key, an
 * image resource and a two-letter code text.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Data {
	[DataContract]
	public enum Language : byte {
		/// <summary>
		/// Underlying values follow declaration order (Fr 0, En 1, De 2), so reordering members
		/// changes their numbers.
		/// </summary>
		[LocalisableDescription("Language_fr", typeof(S))]
		[Resource("GalriVo.Base.Images.notification.info", typeof(S))]
		[Description("fr")]
		[EnumMember]
		Fr,
		[LocalisableDescription("Language_en", typeof(S))]
		[Resource("GalriVo.Base.Images.notification.warning", typeof(S))]
		[Description("en")]
		[EnumMember]
		En,
		[LocalisableDescription("Language_de", typeof(S))]
		[Resource("GalriVo.Base.Images.notification.error", typeof(S))]
		[Description("de")]
		[EnumMember]
		De
	}
}
