/*
 * Three bounding choices valued 0 to 2; BoundOnBothSides is the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesLineBounding
    {
        BoundOnBothSides = 0,
        BoundOnStart = 1,
        Unbounded = 2
    }
}
