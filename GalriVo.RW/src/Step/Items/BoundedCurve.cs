/*
 * Abstract curve layer with no members of its own; BSplineCurve derives from it.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class BoundedCurve : Curve
    {
        protected BoundedCurve() : base()
        { }
    }
}
