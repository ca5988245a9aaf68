/*
 * Lists how the user moves by default, as a byte enum. By implicit numbering Teleportation is 0
 * and so the default, and Walk is 1.
 */
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Types
{
	[LocalisableDescription("DefaultUserMovementsMode", typeof(Resources))]
	[DataContract]
	public enum DefaultUserMovementsMode : byte
	{
		[EnumMember]
		[LocalisableDescription("DefaultUserMovementsMode_Teleportation", typeof(Resources))]
		Teleportation,
		[EnumMember]
		[LocalisableDescription("DefaultUserMovementsMode_Walk", typeof(Resources))]
		Walk
	}
}
