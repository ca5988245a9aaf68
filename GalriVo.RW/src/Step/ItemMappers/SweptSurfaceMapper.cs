/*
 * Concrete mapper for a plain SweptSurface with a Curve. It implements only the name and swept
 * curve hooks of SweptSurfaceBaseMapper as direct property access, so it reads and writes whatever
 * attributes that base mapper defines.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class SweptSurfaceMapper : SweptSurfaceBaseMapper<SweptSurface, Curve>
    {
        protected override void SetName(SweptSurface inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetSweptCurve(SweptSurface inItem, Curve inSweptCurve)
        {
            inItem.SweptCurve = inSweptCurve;
        }

        protected override string GetName(SweptSurface inItem)
        {
            return inItem.Name;
        }

        protected override Curve GetSweptCurve(SweptSurface inItem)
        {
            return inItem.SweptCurve;
        }
    }
}
