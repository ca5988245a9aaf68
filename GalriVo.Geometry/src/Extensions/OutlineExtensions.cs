using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Extensions
{
    /// <summary>
    /// Boxes of the 2D outlines given to the triangulators.
    /// </summary>
    internal static class OutlineExtensions
    {
        /// <summary>
        /// Gets the 2D box of the outline points (holes are not read).
        /// </summary>
        /// <param name="inPolygon">The outline.</param>
        /// <returns>The box, empty for an outline without points.</returns>
        internal static Range2D ComputeBox(this Poly2Tri.Polygon inPolygon)
        {
            Range2D box = Range2D.Empty;
            for (int i = 0; i < inPolygon.Points.Count; i++)
            {
                box.Extend(inPolygon.Points[i].X, inPolygon.Points[i].Y);
            }
            return box;
        }

        /// <summary>
        /// Gets the 2D box of the contour points.
        /// </summary>
        /// <param name="inContour">The contour.</param>
        /// <returns>The box, empty for a contour without points.</returns>
        internal static Range2D ComputeBox(this Contour inContour)
        {
            Range2D box = Range2D.Empty;
            for (int i = 0; i < inContour.Points.Count; i++)
            {
                box.Extend(inContour.Points[i].X, inContour.Points[i].Y);
            }
            return box;
        }
    }
}
