/*
 * Three taper types; None is zero and the default for unset fields.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesTaperedOffsetType
    {
        None = 0,
        FunctionOfArcLength = 1,
        FunctionOfParameter = 2
    }
}
