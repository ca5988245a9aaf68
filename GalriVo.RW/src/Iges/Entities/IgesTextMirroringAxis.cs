/*
 * Three mirroring choices valued 0 to 2, with None as the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesTextMirroringAxis
    {
        None = 0,
        PerpendicularToTextBase = 1,
        TextBase = 2
    }
}
