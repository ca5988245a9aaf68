namespace GalriVo.RW.Express
{
    /// <summary>
    /// Settings the geometry mappers read while converting express items.
    /// </summary>
    public interface IGeometrySimplifier
    {
        bool ShapesAsSurfaces { get; }
        bool SimplifyCurves { get; }
        bool SimplifySurfaces { get; }
        double LinearTolerance { get; }
    }
}
