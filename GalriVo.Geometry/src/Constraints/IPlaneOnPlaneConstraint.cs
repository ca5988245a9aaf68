namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A distance constraint that keeps an item on a destination plane.
    /// </summary>
    public interface IPlaneOnPlaneConstraint : IOnPlaneConstraint
    {
    }
}
