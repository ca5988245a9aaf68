/*
 * Six spline types valued 1 to 6; zero matches no named member.
 */
namespace GalriVo.RW.Iges.Entities
{
    public enum IgesSplineType
    {
        Linear = 1,
        Quadratic = 2,
        Cubic = 3,
        WilsonFowler = 4,
        ModifiedWilsonFowler = 5,
        BSpline = 6
    }
}
