/*
 * Abstract curve base shared by Circle and Ellipse; it has no members of its own.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class Conic : Curve
    {
        protected Conic() : base()
        { }
    }
}
