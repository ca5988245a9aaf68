/*
 * Two direction values, 0 and 1; FirstToFirst_LastToLast is the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesRuledSurfaceDirection
    {
        FirstToFirst_LastToLast = 0,
        FirstToLast_LastToFirst = 1
    }
}
