/*
 * Signed values BoundedNegative -1, Unbounded 0 and BoundedPositive 1; the default is Unbounded.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesPlaneBounding
    {
        BoundedNegative = -1,
        Unbounded = 0,
        BoundedPositive = 1
    }
}
