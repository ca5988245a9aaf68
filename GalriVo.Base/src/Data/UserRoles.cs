/*
 * Flags enum of user roles; a user may hold several at once.
 */
using GalriVo.Core.Attributes;
using System;
using System.Runtime.Serialization;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Data {
	[Flags]
	[DataContract]
	public enum UserRoles {
		/// <summary>
		/// None is zero; a combination like Admin | Customer equals 1 + 4 = 5.
		/// </summary>
		[EnumMember]
		None = 0,
		[LocalisableDescription("UserRoles_Admin", typeof(S))]
		[EnumMember]
		Admin = 1,
		[LocalisableDescription("UserRoles_CustomerAdmin", typeof(S))]
		[EnumMember]
		CustomerAdmin = 2,
		[LocalisableDescription("UserRoles_Customer", typeof(S))]
		[EnumMember]
		Customer = 4,
	}
}
