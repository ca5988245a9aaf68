/*
 * Values start at 1, so a zero default matches no named member.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesOffsetDistanceType
    {
        SingleUniformOffset = 1,
        VaryingLinearly = 2,
        FunctionSpecified = 3
    }
}
