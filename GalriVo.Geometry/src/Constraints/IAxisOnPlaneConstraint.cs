namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A distance constraint that keeps an axis on a destination plane.
    /// </summary>
    public interface IAxisOnPlaneConstraint : IDistanceConstraint
    {
    }
}
