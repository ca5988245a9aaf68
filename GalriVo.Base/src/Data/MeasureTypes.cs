/*
 * Flags enum of measurement kinds, each a distinct power of two so a set of kinds fits in one
 * integer; every member except None carries a localised description key and an image resource.
 */
using GalriVo.Base.Attributes;
using GalriVo.Core.Attributes;
using System;
using System.Runtime.Serialization;
using S = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Data {
	/// <summary>
	/// Because of Flags, combined values such as Temperature | Hygrometry (2 + 4 = 6) are valid,
	/// and a single kind is tested with bitwise AND.
	/// </summary>
	[Flags]
	[DataContract]
	public enum MeasureTypes {
		/// <summary>
		/// None is zero, meaning no kind at all; it has no description or image.
		/// </summary>
		[EnumMember]
		None = 0,
		[LocalisableDescription("MeasureType_Unknown", typeof(S))]
		[Resource("GalriVo.Base.Images.unknown", typeof(S))]
		[EnumMember]
		Unknown = 1,
		[LocalisableDescription("MeasureType_Temperature", typeof(S))]
		[Resource("GalriVo.Base.Images.temperature", typeof(S))]
		[EnumMember]
		Temperature = 2,
		[LocalisableDescription("MeasureType_Hygrometry", typeof(S))]
		[Resource("GalriVo.Base.Images.hygrometry", typeof(S))]
		[EnumMember]
		Hygrometry = 4,
		[LocalisableDescription("MeasureType_Pressure", typeof(S))]
		[Resource("GalriVo.Base.Images.pressure", typeof(S))]
		[EnumMember]
		Pressure = 8,
		[LocalisableDescription("MeasureType_GpsCoordinates", typeof(S))]
		[Resource("GalriVo.Base.Images.gpscoordinates", typeof(S))]
		[EnumMember]
		GpsCoordinates = 16,
		[LocalisableDescription("MeasureType_GsmData", typeof(S))]
		[Resource("GalriVo.Base.Images.gsmdata", typeof(S))]
		[EnumMember]
		GsmData = 32,
		[LocalisableDescription("MeasureType_RfidData", typeof(S))]
		[Resource("GalriVo.Base.Images.rfiddata", typeof(S))]
		[EnumMember]
		RfidData = 64,
	}
}
