/*
 * Declares a triangulator that builds a mesh from a list of vertices under a configuration.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet.Meshing
{
    internal interface ITriangulator
    {
        IMesh Triangulate(IList<Vertex> points, Configuration config);
    }
}
