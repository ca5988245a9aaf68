/*
 * A geometry provider that tells, for each axis selector, whether an axis exists, and returns it
 * in relative coordinates, either unbounded or bounded within linear and angular tolerances.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IAxisProvider : IGeometryProvider
    {
        bool HasAxis(ProvidedAxisType inAxisType);

        Axis GetRelativeAxis(ProvidedAxisType inAxisType);

        BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance);
    }
}
