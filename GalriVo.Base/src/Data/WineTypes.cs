/*
 * Flags enum of wine kinds, each a distinct power of two with a localised description key and an
 * image resource, so several kinds can be stored in one integer value.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using System;
using System.Runtime.Serialization;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Data {
	[Flags]
	[DataContract]
	public enum WineTypes {
		/// <summary>
		/// Unlike None in MeasureTypes and UserRoles, this zero value carries its own description
		/// and image, so an empty selection can still be shown.
		/// </summary>
		[LocalisableDescription("WineType_None", typeof(S))]
		[Resource("GalriVo.Base.Images.none", typeof(S))]
		[EnumMember]
		None = 0,
		/// <summary>
		/// Every non-zero member shares the same bottle image; only the description key tells them
		/// apart.
		/// </summary>
		[LocalisableDescription("WineType_WhiteWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinBlanc = 1,
		[LocalisableDescription("WineType_RedWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinRouge = 2,
		[LocalisableDescription("WineType_PinkWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinRose = 4,
		[LocalisableDescription("WineType_SparklingWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinEffervescent = 8,
		[LocalisableDescription("WineType_SparklingPinkWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinEffervescentRose = 16,
		[LocalisableDescription("WineType_NaturalSweetWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinDouxNaturel = 32,
		[LocalisableDescription("WineType_StrawWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinDePaille = 64,
		/// <summary>
		/// VinJaune is the highest bit, so all eight kinds together equal 255.
		/// </summary>
		[LocalisableDescription("WineType_YellowWine", typeof(S))]
		[Resource("GalriVo.Base.Images.bottle", typeof(S))]
		[EnumMember]
		VinJaune = 128,
	}
}
