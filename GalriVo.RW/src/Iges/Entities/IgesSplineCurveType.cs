/*
 * Six curve types; Custom is 0 and the others are numbered 1 to 5.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesSplineCurveType
    {
        Custom = 0,
        Line = 1,
        CircularArc = 2,
        EllipticalArc = 3,
        ParabolicArc = 4,
        HyperbolicArc = 5
    }
}
