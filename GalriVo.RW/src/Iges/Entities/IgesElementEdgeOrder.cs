/*
 * Four edge orders valued 0 to 3, with NotApplicable as the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesElementEdgeOrder
    {
        NotApplicable = 0,
        Linear = 1,
        Parabolic = 2,
        Cubic = 3
    }
}
