/*
 * Declares three mapper types, each fixing more of the type arguments than the one before. The
 * two-argument class stores every attribute directly on an OverRidingStyledItem, and each setter
 * has a matching getter. Its overridden style is typed as a StyledItem with the same two
 * arguments. The one-argument class fixes the style assignment type to
 * PresentationStyleAssignment. The internal class also fixes the representation item type to
 * RepresentationItem and adds no members. The base mapper takes care of reading, writing and
 * listing references.
 */
using System.Collections.Generic;

using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// A closed form with no type arguments, for the case where both the representation item and
	/// the style assignment types are the concrete ones here.
	/// </summary>
	internal class OverRidingStyledItemMapper : OverRidingStyledItemMapper<RepresentationItem, PresentationStyleAssignment> { }

	/// <summary>
	/// Lets callers choose only the representation item type, while styles stay as
	/// PresentationStyleAssignment.
	/// </summary>
	public class OverRidingStyledItemMapper<TRepresentationItem> :
		OverRidingStyledItemMapper<TRepresentationItem, PresentationStyleAssignment>
		where TRepresentationItem : class
	{ }

	/// <summary>
	/// The overridden style type is built from the same two arguments, so the referenced styled
	/// item must match this item's representation and style types.
	/// </summary>
	public class OverRidingStyledItemMapper<TRepresentationItem, TPresentationStyleAssignment> :
		OverRidingStyledItemBaseMapper<OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment>, StyledItem<TRepresentationItem, TPresentationStyleAssignment>, TPresentationStyleAssignment, TRepresentationItem>
		where TRepresentationItem : class
		where TPresentationStyleAssignment : class
	{
		protected override void SetName(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, string inName) => inItem.Name = inName;

		protected override void SetStyles(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, List<TPresentationStyleAssignment> inStyles) => inItem.Styles = inStyles;

		/// <summary>
		/// Replaces an existing slot in the list that SetStyles attached, so that list must be set
		/// first and hold at least inIndix + 1 entries.
		/// </summary>
		protected override void SetStyle(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, int inIndix, TPresentationStyleAssignment inStyle) => inItem.Styles[inIndix] = inStyle;

		protected override void SetItem(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, TRepresentationItem inRepresentationItem) => inItem.Item = inRepresentationItem;

		protected override void SetOverRiddenStyle(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, StyledItem<TRepresentationItem, TPresentationStyleAssignment> inOverRiddenStyle) => inItem.OverRiddenStyle = inOverRiddenStyle;

		protected override string GetName(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem) => inItem.Name;

		protected override List<TPresentationStyleAssignment> GetStyles(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem) => inItem.Styles;

		protected override TRepresentationItem GetItem(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem) => inItem.Item;

		protected override StyledItem<TRepresentationItem, TPresentationStyleAssignment> GetOverRiddenStyle(OverRidingStyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem) => inItem.OverRiddenStyle;
	}
}
