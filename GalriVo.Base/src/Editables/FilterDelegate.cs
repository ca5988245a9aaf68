/*
 * Predicate deciding whether an item passes a filter; contravariant in T.
 */
namespace GalriVo.Base.Editables {
	public delegate bool FilterDelegate<in T>(T inItem);
}
