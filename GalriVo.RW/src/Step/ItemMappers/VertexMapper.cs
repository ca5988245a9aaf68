/*
 * Empty vertex-level base between the topological item mapper and concrete vertex mappers such as
 * the vertex point mapper.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class VertexMapper<TItem> : TopologicalRepresentationItemMapper<TItem>
        where TItem : class, new()
    {
    }
}
