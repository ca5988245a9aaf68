/*
 * Abstract base for points, usable as a geometric set member.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class Point :
        GeometricRepresentationItem,
        GeometricSetSelect
    {
        protected Point() : base()
        { }
    }
}
