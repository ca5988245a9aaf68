/*
 * Constraint status values; Unknown is 0, the enum's default value.
 */
namespace GalriVo.Geometry.Mechanisms
{
    public enum ConstraintState : byte
    {
        Unknown = 0,
        UnderConstrained = 1,
        FullyConstrained = 2,
        OverConstrained = 3,
        Fixed = 4
    }
}
