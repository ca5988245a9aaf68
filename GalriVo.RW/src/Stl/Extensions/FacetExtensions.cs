/*
 * Changes facet and point lists in place. Invert negates each facet normal and leaves the vertices
 * as they are. The Shift overloads move facets or points by a vector, and the float forms first
 * wrap their three components into a VectorF.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;

namespace GalriVo.RW.Stl.Extensions {
    public static class FacetExtensions
    {
        public static void Invert(this IList<Facet> facets)
        {
            for (var i = 0; i < facets.Count; i++)
            {
                // Only the normal is flipped; vertex order is not reversed.
                facets[i].Normal = -facets[i].Normal;
            }
        }

        public static void Shift(this IList<Facet> facets, float x, float y, float z)
        {
            facets.Shift(new VectorF(x, y, z));
        }
        
        public static void Shift(this IList<Facet> facets, VectorF shift)
        {
            for (var i = 0; i < facets.Count; i++)
            {
                // The shift itself is done by each Facet, so this loop only passes the same vector
                // to every element.
                facets[i].Shift(shift);
            }
        }

        public static void Shift(this IList<PointF> vertices, float x, float y, float z)
        {
            vertices.Shift(new VectorF(x, y, z));
        }
        
        public static void Shift(this IList<PointF> vertices, VectorF shift)
        {
            for (var i = 0; i < vertices.Count; i++)
            {
                // The sum is written back through the indexer, so the list now holds the moved
                // points.
                vertices[i] = vertices[i] + shift;
            }
        }
    }
}
