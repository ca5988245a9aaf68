/*
 * Abstract base for curves, usable both as an angle direction reference and as a geometric set
 * member.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class Curve :
        GeometricRepresentationItem,
        AngleDirectionReferenceSelect,
        GeometricSetSelect
    {
        protected Curve() : base()
        {
        }
    }
}
