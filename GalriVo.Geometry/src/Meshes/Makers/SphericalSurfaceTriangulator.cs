/*
 * Triangulates a whole sphere as a latitude/longitude grid. GetNbDiv picks nbDiv steps around the
 * full 2π, and half that many steps cover π from one pole to the other. This gives (halfNb+1) rows
 * of (nbDiv+1) vertexes, with the 2π column stored apart from the 0 column so they can carry
 * different texture coordinates. Each grid cell then becomes two facets. Vertex ids are taken in
 * order from ioUniqueId, while facets refer to vertexes by their place in VertexList.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// SphericalSurface triangulator
    /// </summary>
    public sealed class SphericalSurfaceTriangulator : ISurfaceTriangulator
    {
        private readonly SphericalSurface surface;

        /// <summary>
        /// Constructor using given SphericalSurface
        /// </summary>
        public SphericalSurfaceTriangulator(SphericalSurface inSphericalSurface)
        {
            surface = inSphericalSurface;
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

            double SphereRadius = surface.Radius;
            Point spherePosition = surface.Frame.Po;

            int nbDiv = GetNbDiv(SphereRadius, inLinearTolerance, inAngularTolerance);

            // Integer halving means an odd nbDiv loses a step: for nbDiv=9, halfNb=4 and each
            // latitude step is π/4.
            int halfNb = nbDiv / 2;
            double angleNum = MathF.Math.TwoPI / (nbDiv);
            double angleDen = MathF.Math.PI / (halfNb);

            // For nbDiv=8 this gives 5 rows of 9 vertexes, 45 in all, and the second loop adds
            // 4*8*2 = 64 facets.
            for (int j = 0; j <= halfNb; j++)
            {
                double angleY = j * angleDen;
                for (int i = 0; i <= nbDiv; i++)
                {
                    double angleX = i * angleNum;

                    double partialX, partialY, partialZ;
                    SphereMeshMaker.GetPosition(angleX, angleY,
                                SphereRadius, spherePosition,
                                out partialX, out partialY, out partialZ);
                    double u, v;
                    SphereMeshMaker.GetTextureCoordinate(angleX, angleY, out u, out v);
                    retval.VertexList.Add(new MeshMakerPoint(ioUniqueId++,
                                                             new Point2D(u, v),
                                                             new Point(partialX, partialY, partialZ),
                                                             u, v));
                }
            }

            for (int j = 0; j < halfNb; j++)
            {
                for (int i = 0; i < nbDiv; i++)
                {
                    int A, B, C, D;

                    // A and B are neighbouring columns and C and D are the offsets of neighbouring
                    // rows, so a vertex's place is column + row*(nbDiv+1). For nbDiv=8, j=1, i=2:
                    // C=9 and D=18, giving facets (11,20,12) and (12,20,21).
                    A = i; B = i + 1;
                    C = j * (nbDiv + 1); D = (j + 1) * (nbDiv + 1);
                    retval.AddFacet(new MeshMakerFacet(A + C, A + D, B + C));
                    retval.AddFacet(new MeshMakerFacet(B + C, A + D, B + D));
                }
            }

            return retval;
        }

        /// <summary>
        /// Chooses how many steps divide a full circle of the given radius so that each step keeps
        /// within the stricter of the two tolerances. The int casts truncate, so one step is added
        /// back when the resulting step is still too large. For radius 10, linear 1 and angular
        /// 0.5: the length gives 62 and the angle gives 12, so the length decides; 2π/62*10 ≈ 1.013
        /// &gt; 1, which yields 63.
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
            // The angular case gets the same correction, checking the step angle itself instead of
            // the arc length.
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
