/*
 * Adds nothing to the curve mapper; the ellipse mapper derives from it.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ConicMapper<TItem> : CurveMapper<TItem>
        where TItem:class, new()
    {
    }
}
