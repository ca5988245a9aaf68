/*
 * Sequence of edge curve providers read by index alongside EdgeCurveProviderCount, with a Boolean
 * test, taking a radius, for whether the loop is a full circle, the circle returned through the
 * out parameter.
 */
using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Providers;
using System;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Macros;
using GalriVo.Base.Macros;
using GalriVo.Base.Documents;

namespace GalriVo.Geometry.Loops
{
    public interface ILoop
    {
        // Propriétés :

        Int32 EdgeCurveProviderCount { get; }

        // Méthodes :

        IEdgeCurveProvider GetEdgeCurveProvider(Int32 inIndex);
        Boolean IsFullCircle(Double inRadius, out CircleCurve outCircleCurve);
    }
}
