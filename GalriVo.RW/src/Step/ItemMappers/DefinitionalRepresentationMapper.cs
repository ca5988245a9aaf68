/*
 * Fixes type arguments only: the internal form uses RepresentationItem items and
 * RepresentationContext, and the generic form fixes just the context.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    internal class DefinitionalRepresentationMapper : DefinitionalRepresentationMapper<RepresentationItem, RepresentationContext>
    {
    }

    public class DefinitionalRepresentationMapper<TRepresentationItem> : DefinitionalRepresentationMapper<TRepresentationItem, RepresentationContext>
        where TRepresentationItem : class
    {
    }
}
