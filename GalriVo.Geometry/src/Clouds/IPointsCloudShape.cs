using GalriVo.Base.Geometry;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Clouds
{
    /// <summary>
    /// Interface describing a shape that displays a set of points.
    /// </summary>
    public interface IPointsCloudShape : Shapes.IShape, IBRepGeometry, Geometry.Assemblies.IAssemblyItem, Geometry.Meshes.IMeshGenerator, Geometry.Representations.IRepresentationItem, IColorable, IGeometricalInformationsProvider, GalriVo.Base.Geometry.Meshes.IReadableMeshFProvider, IColorRefProvider
    {
        /// <summary>
        /// Returns a point from the point list by its index.
        /// </summary>
        /// <param name="inIndex">Index of the point to retrieve.</param>
        /// <returns>Returns the point.</returns>
        PointF GetPoint(int inIndex);

        /// <summary>
        /// Tries to retrieve a reference of points that may be near the given coordinate.
        /// </summary>
        /// <param name="inOwner">Owner shape of the point index.</param>
        /// <param name="inPoint">Coordinate to find a near point.</param>
        /// <param name="inDistance">Maximum distance to accept near points.</param>
        /// <param name="inPointId">ID of the point.</param>
        /// <param name="outReference">Variable to set if a point provider is found.
        /// (null if not found or if multiple points are found.)</param>
        /// <returns>Returns false if multiple points are found, true otherwise.
        /// Even if the coordinate is far from the points cloud, will return true.</returns>
        bool TryGetNearestPointProvider(IPointsCloudShape inOwner, Point inPoint, double inDistance, int inPointId, out IPointProviderReference outReference);
    }
}
