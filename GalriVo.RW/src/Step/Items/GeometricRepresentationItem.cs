/*
 * Abstract base for geometric items, also usable as a shape representation item; one constructor
 * forwards a name to the base.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class GeometricRepresentationItem :
        RepresentationItem,
        ShapeRepresentationItem
    {
        protected GeometricRepresentationItem() : base()
        {
        }

        protected GeometricRepresentationItem(string inName)
            : base(inName)
        {
        }
    }
}
