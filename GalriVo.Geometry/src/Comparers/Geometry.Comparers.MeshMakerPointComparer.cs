/*
 * Orders mesh maker points by their Po3D coordinates, X first, then Y, then Z. An axis counts as a
 * tie when EqualsWithTolFast accepts the pair under the stored tolerance, and only then is the
 * next axis consulted.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Comparers
{
    public sealed class MeshMakerPointComparer : IComparer<MeshMakerPoint>
    {
        private readonly double tolerance;

        public MeshMakerPointComparer()
        {
            tolerance = 1e-9;
        }

        public MeshMakerPointComparer(double inTolerance)
        {
            tolerance = inTolerance;
        }

        public int Compare(MeshMakerPoint x, MeshMakerPoint y)
        {
            var po1 = x.Po3D;
            var po2 = y.Po3D;
            // Example: if the X values pass the tolerance check and Y is 2 against 1, the result
            // is 1 and Z is never looked at. Returning 0 needs all three axes to pass.
            if (po1.X.EqualsWithTolFast(po2.X, tolerance))
            {
                if (po1.Y.EqualsWithTolFast(po2.Y, tolerance))
                {
                    if (po1.Z.EqualsWithTolFast(po2.Z, tolerance))
                        return 0;
                    if (po1.Z < po2.Z)
                        return -1;
                    return 1;
                }

                if (po1.Y < po2.Y)
                    return -1;
                return 1;
            }

            if (po1.X < po2.X)
                return -1;
            return 1;
        }
    }
}
