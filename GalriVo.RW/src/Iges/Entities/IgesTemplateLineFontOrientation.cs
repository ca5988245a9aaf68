/*
 * Two orientations, 0 and 1; AlignedToCurve is the zero default.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesTemplateLineFontOrientation
    {
        AlignedToCurve = 0,
        AlignedToTangent = 1
    }
}
