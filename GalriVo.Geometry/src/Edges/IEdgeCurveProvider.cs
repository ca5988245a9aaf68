using System;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Faces;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Edges
{
    /// <summary>
    /// Provides a polyline of the curves used by a face, 
    /// with the ablity of filterd them to keep the edges of the face only.
    /// </summary>
    public interface IEdgeCurveProvider
    {
        /// <summary>
        /// Gets a new polyline created from all face's curves.
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inEval">Funcion delegate to filter the produced result of the polyline.</param>
        /// <returns>A new instance of <see cref="PolylineCurve"/>.</returns>
        PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval);
    }
}
