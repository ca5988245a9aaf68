/*
 * Adds nothing to TopologicalRepresentationItemMapper; the EDGE_LOOP mapper derives from it.
 */
namespace GalriVo.RW.Step.ItemMappers
{
	public abstract class LoopMapper<TItem> : TopologicalRepresentationItemMapper<TItem> where TItem : class, new()
	{
	}
}
