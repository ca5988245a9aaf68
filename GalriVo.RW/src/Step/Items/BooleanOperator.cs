/*
 * Three Boolean operators numbered 0 to 2; Union is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum BooleanOperator
    {
        Union = 0,
        Intersection = 1,
        Difference = 2
    }
}
