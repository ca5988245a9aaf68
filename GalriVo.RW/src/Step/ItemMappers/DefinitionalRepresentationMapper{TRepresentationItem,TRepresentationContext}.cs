/*
 * Supplies the accessors a DefinitionalRepresentation base mapper needs for the representation
 * entity. The item stores its attributes in two places: the name and the item list sit on the
 * nested Rep object, while the context of items sits directly on the item. Each setter has a
 * matching getter on the same member, so a value stored while reading comes back unchanged when
 * writing. The class keeps no state of its own, and every method works only on the item passed in.
 */
using System.Collections.Generic;

using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	public class DefinitionalRepresentationMapper<TRepresentationItem, TRepresentationContext> :
		DefinitionalRepresentationBaseMapper<DefinitionalRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext>
		where TRepresentationItem : class
		where TRepresentationContext : class
	{
		/// <summary>
		/// Writes through Rep, so Rep must already exist on the item before any setter here runs.
		/// </summary>
		protected override void SetName(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName) =>
			inItem.Rep.Name = inName;

		protected override void SetItems(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems) =>
			inItem.Rep.Items = inItems;

		/// <summary>
		/// Replaces a slot in the list that SetItems attached, so that list must be set first and
		/// be long enough. For example, index 2 needs a list of at least three entries, or the List
		/// indexer throws.
		/// </summary>
		protected override void SetItem(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem) =>
			inItem.Rep.Items[inIndix] = inRepresentationItem;

		/// <summary>
		/// Unlike the name and items, the context is stored on the outer item and not on Rep.
		/// </summary>
		protected override void SetContextOfItems(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems) =>
			inItem.ContextOfItems = inContextOfItems;

		protected override string GetName(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem) =>
			inItem.Rep.Name;

		protected override List<TRepresentationItem> GetItems(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem) =>
			inItem.Rep.Items;

		protected override TRepresentationContext GetContextOfItems(DefinitionalRepresentation<TRepresentationItem, TRepresentationContext> inItem) =>
			inItem.ContextOfItems;
	}
}
