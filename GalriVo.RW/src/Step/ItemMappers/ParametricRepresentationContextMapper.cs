/*
 * Closes the parametric context mapper over ParametricRepresentationContext items, with
 * RepresentationContext as the main item.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ParametricRepresentationContextMapper
                 : ParametricRepresentationContextBaseMapper<ParametricRepresentationContext, RepresentationContext>
    {
    }
}
