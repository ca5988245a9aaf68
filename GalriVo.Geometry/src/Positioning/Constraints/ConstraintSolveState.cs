/*
 * A three-state solve result: Unknown is -1, so default(ConstraintSolveState) is No, not Unknown.
 */
namespace GalriVo.Geometry.Positioning.Constraints
{
    public enum ConstraintSolveState
    {
        Unknown = -1,
        No = 0,
        Yes = 1
    }
}
