/*
 * Supplies plain property accessors that let the offset surface mapping copy the name, the basis
 * surface, the distance and the self-intersect flag to and from an OffsetSurface item.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    internal class OffsetSurfaceMapper : OffsetSurfaceBaseMapper<OffsetSurface, Surface>
    {
        protected override void SetName(OffsetSurface inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// Called only from the binder callback in the base Read, and it receives the value already
        /// cast to Surface.
        /// </summary>
        protected override void SetBasisSurface(OffsetSurface inItem, Surface inBasisSurface)
        {
            inItem.BasisSurface = inBasisSurface;
        }
        
        protected override void SetDistance(OffsetSurface inItem, double inDistance)
        {
            inItem.Distance = inDistance;
        }
        
        protected override void SetSelfIntersect(OffsetSurface inItem, bool inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }
                
        protected override string GetName(OffsetSurface inItem)
        {
            return inItem.Name;
        }

        /// <summary>
        /// Its result is both listed as a referenced item and written as a reference, so it feeds
        /// two paths in the base class.
        /// </summary>
        protected override Surface GetBasisSurface(OffsetSurface inItem)
        {
            return inItem.BasisSurface;
        }
        
        protected override double GetDistance(OffsetSurface inItem)
        {
            return inItem.Distance;
        }
        
        protected override bool GetSelfIntersect(OffsetSurface inItem)
        {
            return inItem.SelfIntersect;
        }
    }
}
