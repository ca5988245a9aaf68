/*
 * Gives the sort direction for storage item listings as a byte. Increasing is 0 and therefore the
 * default value. Both members carry an image resource and a localisable description.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Storages
{
	[LocalisableDescription("OrderMethod", typeof(Resources))]
	[DataContract]
	public enum StorageItemOrderMethod : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.ordermethod.increasing", typeof(Resources))]
		[LocalisableDescription("OrderMethod_Increasing", typeof(Resources))]
		Increasing=0,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.ordermethod.decreasing", typeof(Resources))]
		[LocalisableDescription("OrderMethod_Decreasing", typeof(Resources))]
		Decreasing=1
	}
}
