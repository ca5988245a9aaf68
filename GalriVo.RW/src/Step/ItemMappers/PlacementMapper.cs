/*
 * Declares the location accessors that placement mappings must supply, without reading or writing
 * the location itself and without naming a syntax.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    public abstract class PlacementMapper<TItem, TCartesianPoint> : RepresentationItemMapper<TItem>
        where TItem : class, new()
        where TCartesianPoint : class
    {
        protected abstract void SetLocation(TItem inItem, TCartesianPoint inLocation);
        
        protected abstract TCartesianPoint GetLocation(TItem inItem);
    }
}
