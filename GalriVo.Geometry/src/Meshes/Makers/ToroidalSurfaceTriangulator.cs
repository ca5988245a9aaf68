/*
 * Triangulates a whole torus as a grid over its two angles. One angle runs around the major radius
 * in nbDiv1 steps and the other around the minor radius in nbDiv2 steps. ToreMeshMaker turns each
 * angle pair into a 3D point in the surface frame, and the pair itself becomes the vertex's 2D and
 * U/V coordinates. Facets join each vertex to the next in both directions, and the indices wrap
 * back to 0 at the last row and column. Vertex ids are taken in order from ioUniqueId, while facet
 * indices are places in VertexList, i*nbDiv2 + j.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// ToroidalSurface triangulator
    /// </summary>
    public sealed class ToroidalSurfaceTriangulator : ISurfaceTriangulator
    {
        private readonly ToroidalSurface surface;

        /// <summary>
        /// Constructor using given ToroidalSurface
        /// </summary>
        public ToroidalSurfaceTriangulator(ToroidalSurface inToroidalSurface)
        {
            surface = inToroidalSurface;
        }

        /// <summary>
        /// Triangulates the given surface following given parameters.
        /// </summary>
        /// <remarks>
        /// Some exceptions can be throwned, you should catch them.
        /// </remarks>
        /// <param name="inLinearTolerance">Linear tolerance of the triangulation.</param>
        /// <param name="inAngularTolerance">Angular tolerance of the triangulation.</param>
        /// <param name="ioUniqueId">Identifier of the unique POINTS of Curve.</param>
        /// <returns>The triangulated surface.</returns>
        public MeshMakerTriangulation Triangulate(double inLinearTolerance,
                                                  double inAngularTolerance,
                                                  ref int ioUniqueId)
        {
            MeshMakerTriangulation retval = new MeshMakerTriangulation();

            double majorRadius = surface.MajorRadius;
            double minorRadius = surface.MinorRadius;
            var VX = surface.Frame.Vx;
            var VY = surface.Frame.Vy;
            var VZ = surface.Frame.Vz;
            Point spherePosition = surface.Frame.Po;

            // The two directions are divided separately, so a thin tube gets fewer steps around
            // its minor circle than around the major one.
            int nbDiv1 = GetNbDiv(majorRadius, inLinearTolerance, inAngularTolerance);
            int nbDiv2 = GetNbDiv(minorRadius, inLinearTolerance, inAngularTolerance);
            // Dividing by nbDiv-1 makes the last index reach exactly 2π: for nbDiv1=5 the angles
            // are 0, π/2, π, 3π/2 and 2π.
            double step1 = MathF.Math.TwoPI / (nbDiv1 - 1);
            double step2 = MathF.Math.TwoPI / (nbDiv2 - 1);

            for (int i = 0; i < nbDiv1; i++)
            {
                double toroidAngle = i * step1;
                for (int j = 0; j < nbDiv2; j++)
                {
                    double circleAngle = j * step2;

                    double partialX, partialY, partialZ;
                    ToreMeshMaker.GetPosition(majorRadius, minorRadius, toroidAngle, circleAngle,
                                              VX, VY, VZ, spherePosition,
                                              out partialX, out partialY, out partialZ);
                    retval.VertexList.Add(new MeshMakerPoint(ioUniqueId++,
                                                             new Point2D(toroidAngle, circleAngle),
                                                             new Point(partialX, partialY, partialZ),
                                                             toroidAngle, circleAngle));
                }
            }

            // Unlike the sphere, facets are made for the last row and column too, and the indices
            // for those wrap around.
            for (int i = 0; i < nbDiv1; i++)
            {
                for (int j = 0; j < nbDiv2; j++)
                {
                    int A, B, C, D;
                    // At the last column, D wraps to column 0 of the same ring.
                    if (j + 1 == nbDiv2)
                    {
                        C = j; D = 0;
                    }
                    else
                    {
                        C = j; D = j + 1;
                    }
                    // At the last row, B wraps to row 0. For nbDiv1=4, nbDiv2=3, i=3, j=2: A=9,
                    // B=0, C=2, D=0, giving facets (11,9,2) and (2,9,0).
                    if (i + 1 == nbDiv1)
                    {
                        A = i * nbDiv2; B = 0;
                    }
                    else
                    {
                        A = i * nbDiv2; B = (i + 1) * nbDiv2;
                    }
                    retval.AddFacet(new MeshMakerFacet(A + C, A + D, B + C));
                    retval.AddFacet(new MeshMakerFacet(B + C, A + D, B + D));
                }
            }

            return retval;
        }

        /// <summary>
        /// Uses the same rule as the sphere's division count. For example, radius 0.1, linear 1 and
        /// angular 0.5 give 0 steps by length and 12 by angle, so the angle decides; 2π/12 ≈ 0.524
        /// &gt; 0.5, which yields 13.
        /// </summary>
        private static int GetNbDiv(double inRadius,
                                    double inLinearTolerance,
                                    double inAngularTolerance)
        {
            double angle = MathF.Math.TwoPI;
            double outerCircumference = angle * inRadius;
            int nbDivAngle = (int)(angle / inAngularTolerance);
            int nbDivLength = (int)(outerCircumference / inLinearTolerance);
            bool useAngleLimit = nbDivLength < nbDivAngle;
            int retval = useAngleLimit ? nbDivAngle : nbDivLength;
            double finalAngleStep = angle / retval;
            // The step is measured as 2π/retval here, while Triangulate spaces its vertexes by
            // 2π/(retval-1).
            if (useAngleLimit && finalAngleStep > inAngularTolerance)
            {
                retval++;
            }

            if (!useAngleLimit && finalAngleStep * inRadius > inLinearTolerance)
            {
                retval++;
            }

            return retval;
        }
    }
}
