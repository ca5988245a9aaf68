/*
 * Builds a mesh for a B-spline surface by sampling it on a uniform grid over its u and v parameter
 * ranges and splitting every grid cell into two triangles. Grid density comes from the control
 * point counts, not from the tolerance arguments. Each sample keeps its (u, v) pair both as the 2D
 * point and as separate parameters, alongside the evaluated 3D position. Vertex ids are drawn from
 * the caller's running counter, while facets refer to positions in the vertex list.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Surfaces;
using GalriVo.Base.Maths;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Curves;
using static GalriVo.Geometry.Meshes.Makers.MeshMaker;

namespace GalriVo.Geometry.Meshes.Makers
{
    public sealed class BSplineSurfaceTriangulator : ISurfaceTriangulator
    {
        /// <summary>
        /// Only read during Triangulate, and the triangulator holds no other state.
        /// </summary>
        private readonly BSplineSurface surface;

        public BSplineSurfaceTriangulator(BSplineSurface inBSplineSurface)
        {
            surface = inBSplineSurface;
        }

        public MeshMakerTriangulation Triangulate(double inLinearTolerance, double inAngularTolerance, ref int ioUniqueId)
        {
            MeshMakerTriangulation result = new MeshMakerTriangulation();

            Range1D rangeU = surface.UBs.GetRange();
            Range1D rangeV = surface.VBs.GetRange();
            // Each direction gets one more sample than it has control points, with a floor of 10.
            // For example, 5 U control points give 6 samples, which is raised to 10, so deltaU is
            // the U span divided by 9.
            int iCount = surface.UCptsCount + 1;
            int jCount = surface.VCptsCount + 1;
            if (iCount < 10) iCount = 10;
            if (jCount < 10) jCount = 10;

            // The step is span/(count-1), so samples cover Min up to Max inclusive.
            double deltaU = rangeU.Span / (iCount - 1);
            double deltaV = rangeV.Span / (jCount - 1);

            // Vertices are stored row by row, with v in the outer loop and u in the inner loop,
            // which is what makes the index i + j·iCount valid in the facet loop.
            for (int j = 0; j < jCount; j++)
            {
                double v = rangeV.Min + deltaV * j;
                for (int i = 0; i < iCount; i++)
                {
                    double u = rangeU.Min + deltaU * i;
                    Point pos = surface.GetPoint(u, v);
                    // ioUniqueId advances once per sample, so after the call it has grown by
                    // iCount·jCount, for instance by 100 for a 10 by 10 grid.
                    result.VertexList.Add(new MeshMakerPoint(ioUniqueId++, new Point2D(u, v), pos, u, v));
                }
            }

            // Both loops stop one short, so every cell has a right and an upper neighbour. k and l
            // pick columns i and i+1, while m and n pick the start of rows j and j+1.
            for (int j = 0; j < jCount - 1; j++)
            {
                for (int i = 0; i < iCount - 1; i++)
                {
                    // La dernière rangée n'est pas reliée à la première.
                    int k, l;
                    if (i + 1 == iCount)
                    {
                        k = i;
                        l = 0;
                    }
                    else
                    {
                        k = i;
                        l = i + 1;
                    }

                    int m, n;
                    if (j + 1 == jCount)
                    {
                        m = j * iCount;
                        n = 0;
                    }
                    else
                    {
                        m = j * iCount;
                        n = (j + 1) * iCount;
                    }

                    // Two triangles per grid cell. Vertex index is i + j·iCount. Cells span
                    // neighbouring rows and columns only, so the surface stays open.
                    result.AddFacet(new MeshMakerFacet(k + m, k + n, l + m));
                    // With iCount = 10 the first cell gives facets (0, 10, 1) and (1, 10, 11),
                    // which share the diagonal between vertex 10 and vertex 1.
                    result.AddFacet(new MeshMakerFacet(l + m, k + n, l + n));
                }
            }
            return result;
        }
    }
}
