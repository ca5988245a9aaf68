/*
 * Adds no behaviour to the representation-item mapper; it only gives topological item mappers a
 * shared base type.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class TopologicalRepresentationItemMapper<TItem> : RepresentationItemMapper<TItem>
        where TItem : class, new()
    {
    }
}
