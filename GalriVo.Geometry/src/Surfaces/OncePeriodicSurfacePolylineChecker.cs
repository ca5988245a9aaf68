/*
 * Decides whether a BSpline curve span between two points turns too far around the axis of a
 * once-periodic elementary surface. Both points are projected onto the frame's Vx/Vy plane, whose
 * values are copied into plain doubles at construction. The angle between the two projections is
 * then compared with AngularTolerance. Any other curve topology reports false.
 */
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Surfaces
{
    public abstract class OncePeriodicSurfacePolylineChecker<TSurface> : PolylineChecker<TSurface>
        where TSurface : ElementarySurface
    {
        private readonly double poX;
        private readonly double poY;
        private readonly double poZ;
        private readonly double vxX;
        private readonly double vxY;
        private readonly double vxZ;
        private readonly double vyX;
        private readonly double vyY;
        private readonly double vyZ;

        protected OncePeriodicSurfacePolylineChecker(TSurface inSurface, double inLinearTolerance, double inAngularTolerance)
            : base(inSurface, inLinearTolerance, inAngularTolerance)
        {
            var lFrame = inSurface.Frame.Fr;
            poX = lFrame.Po.X;
            poY = lFrame.Po.Y;
            poZ = lFrame.Po.Z;
            vxX = lFrame.Vx.X;
            vxY = lFrame.Vx.Y;
            vxZ = lFrame.Vx.Z;
            vyX = lFrame.Vy.X;
            vyY = lFrame.Vy.Y;
            vyZ = lFrame.Vy.Z;
        }

        public override bool Decompose(Curves.Curve inCurve, Point inPoint1, Point inPoint2)
        {
            if (inCurve.GetTopology() != Curves.Curve.Topology.BSpline)
                return false;

            var dX1 = inPoint1.X - poX;
            var dY1 = inPoint1.Y - poY;
            var dZ1 = inPoint1.Z - poZ;
            var xp1 = dX1*vxX + dY1*vxY + dZ1*vxZ;
            var yp1 = dX1*vyX + dY1*vyY + dZ1*vyZ;
            var normp1 = xp1*xp1 + yp1*yp1;

            var dX2 = inPoint2.X - poX;
            var dY2 = inPoint2.Y - poY;
            var dZ2 = inPoint2.Z - poZ;
            var xp2 = dX2*vxX + dY2*vxY + dZ2*vxZ;
            var yp2 = dX2*vyX + dY2*vyY + dZ2*vyZ;
            var normp2 = xp2*xp2 + yp2*yp2;

            // Dividing by the product of the lengths normalises both the dot and the cross
            // product.
            var root = 1.0/System.Math.Sqrt(normp1*normp2);
            var cos = root*(xp1*xp2 + yp1*yp2);
            double angle;
            // Acos loses precision near cos ±1, so there the angle comes from Asin of the
            // normalised cross product, mirrored to π - |asin| when cos is negative; for example,
            // cos 0.9995 gives about 0.0316 rad through Asin.
            if (System.Math.Abs(cos) < 0.999)
                angle = System.Math.Acos(cos);
            else
            {
                var sin = root*(xp1*yp2 - yp1*xp2);
                angle = cos < 0 ? System.Math.PI - System.Math.Abs(System.Math.Asin(sin)) : System.Math.Abs(System.Math.Asin(sin));
            }
            return angle > AngularTolerance;
        }
    }
}
