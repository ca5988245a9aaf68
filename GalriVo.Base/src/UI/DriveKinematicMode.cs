/*
 * Lists kinematic drive modes as a byte enum with implicit numbering: None is 0 and the default,
 * All is 1 and Joint is 2. DataContract serialization writes members by name, so renaming one
 * breaks stored data even if its number stays the same.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Properties;
using GalriVo.Core.Attributes;
using System.Runtime.Serialization;

namespace GalriVo.Base.UI
{
	[DataContract]
	public enum DriveKinematicMode : byte
	{
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.visibility.filter.show.all.items", typeof(Resources))]
		[LocalisableDescription("VisibilityFilter_ShowAllItems", typeof(Resources))]
		None,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.visibility.filter.show.only.visible.items", typeof(Resources))]
		[LocalisableDescription("VisibilityFilter_ShowOnlyVisibleItems", typeof(Resources))]
		All,
		[EnumMember]
		[Resource(@"GalriVo.Base.Images.visibility.filter.show.only.hidden.items", typeof(Resources))]
		[LocalisableDescription("VisibilityFilter_ShowOnlyHiddenItems", typeof(Resources))]
		Joint
	}
}
