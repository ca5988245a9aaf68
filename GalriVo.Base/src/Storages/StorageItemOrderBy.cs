/*
 * Gives the sort keys used when listing storage items, stored as one byte. Name, Size and
 * ModificationDate each carry an image resource and a localisable description. Path carries
 * neither, so attribute lookups find nothing for it.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.Storages
{
	[LocalisableDescription("OrderBy", typeof(Resources))]
	[DataContract]
	public enum StorageItemOrderBy : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.orderby.name", typeof(Resources))]
		[LocalisableDescription("OrderBy_Name", typeof(Resources))]
		Name=0,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.orderby.size", typeof(Resources))]
		[LocalisableDescription("OrderBy_Size", typeof(Resources))]
		Size=1,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.orderby.modificationdate", typeof(Resources))]
		[LocalisableDescription("OrderBy_ModificationDate", typeof(Resources))]
		ModificationDate=2,
		/// <summary>
		/// By path (no file property is read).
		/// </summary>
		[EnumMember]
		Path=3
	}
}
