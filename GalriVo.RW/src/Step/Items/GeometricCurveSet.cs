/*
 * GeometricSet subtype that adds no members and only forwards to its base constructor.
 */
namespace GalriVo.RW.Step.Items
{
    public class GeometricCurveSet<TGeometricSetSelect> : GeometricSet<TGeometricSetSelect> where TGeometricSetSelect : class
    {
        public GeometricCurveSet()
            : base()
        {
        }
    }
}
