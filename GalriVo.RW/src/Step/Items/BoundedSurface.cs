/*
 * Abstract surface layer with no members of its own; BSplineSurface derives from it.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class BoundedSurface : Surface
    {
        protected BoundedSurface() : base()
        { }
    }
}
