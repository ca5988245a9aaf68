/*
 * Lists avatar choices: two defaults or a custom one.
 */
using System.Runtime.Serialization;

namespace GalriVo.Base.Data {
	[DataContract]
	public enum MemberAvatar {
		[EnumMember]
		DefaultMale,
		[EnumMember]
		DefaultFemale,
		[EnumMember]
		Custom
	}
}
