using System;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Mechanisms.Joints;

namespace GalriVo.Geometry.Mechanisms
{
    /// <summary>
    /// Represents the speed of a rigid mechanical element.
    /// Alows to manipulate vectors as an axis with its moment.
    /// </summary>
    public struct Twist
    {
        public static readonly Twist T0 = new Twist(Vector.V0, Vector.V0);
        public Vector Va;
        public Vector Vlo;

        public Twist(Vector inVa, Vector inVlo)
        {
            Va = inVa;
            Vlo = inVlo;
        }

        public Twist(Vector inVa, Point inP, Vector inVl)
        {
            Va = inVa;
            // Moves the linear velocity given at inP to the origin: Vlo = Vl - (P0 - inP) ^ Va.
            Vlo = inVl - ((inP | Point.P0) ^ inVa);
        }
        
        public Twist(
            double inVaX, double inVaY, double inVaZ,
            double inVloX, double inVloY, double inVloZ)
        {
            Va = new Vector(inVaX, inVaY, inVaZ);
            Vlo = new Vector(inVloX, inVloY, inVloZ);
        }

        public Axis FindAxis()
        {
            if (Va.IsNull())
                return Axis.OX;
            // With no rotation the axis is undefined, so OX is returned.
            return new Axis(Point.P0 + (Va ^ Vlo) / Va.SqrNorm, (UnitVector)Va);
        }

        public Vector GetVl(Point inPoint)
        {
            // Velocity of a point of the body: the origin velocity plus the rotation term.
            return Vlo+((inPoint|Point.P0)^Va);
        }

        /// <summary>
        /// Finds the nearest time when the point will be the nearest from an axis.
        /// 
        /// Calculates t0 such that the distance between 
        /// (o+t0*u+(cos(theta0)*v+sin(theta0)*w)*r) and (p+s*k).
        /// </summary>
        /// <param name="inPt">the point to test.</param>
        /// <param name="inAx">the axis for which the point has to be the nearest.</param>
        public double FindNearestTime(Point inPt, Axis inAx)
        {
            double vAngleMovement = Va.Norm;
            //
            // Pure translation: euclidian optimum.
            if (vAngleMovement < Math.PI / 1800.0)
                return FindNearestTimeByTranslation(inPt, inAx);

            Axis vAx1 = this.FindAxis();
            Point vProjectedPoint = vAx1.FindProjection(inPt);
            Vector vDeltaBA1 = vProjectedPoint | inPt;
            double vDeltaBA1Norm = vDeltaBA1.Norm;

            //
            // If the point is in line the the translation axis the first search 
            // of optimum is done using euclidian distance.
            if (vDeltaBA1Norm < 1e-9)
                return FindNearestTimeByTranslation(inPt, inAx);
            vDeltaBA1 /= vDeltaBA1Norm;
            UnitVector vU1 = vAx1.Vx;
            Vector vV1 = vU1 ^ vDeltaBA1;
            Vector vVl = GetVl(inPt);
            // When the rotational part of the point's speed is negligible next to its full speed,
            // the translation estimate is used.
            if (vDeltaBA1Norm * vAngleMovement * (vDeltaBA1Norm * vAngleMovement) < vVl.SqrNorm * 1e-8)
                return FindNearestTimeByTranslation(inPt, inAx);
            double vSpeed = GetVl(vProjectedPoint) * vU1;
            //
            // Change of reference frame: the work is done in a frame in wich the movement axis
            // is at one point in a corner:
            // A corner of the frame (o,u) has the given radius and the movement axis is included
            // in the (o,v) plane.
            //
            Point vOrigin1 = inAx.Po;
            UnitVector vAx = default(UnitVector), vAy = default(UnitVector);
            inAx.Vx.GetOrthos(out vAx, out vAy);
            // Intersection plane.
            Plane vInterPlane = new Plane(vProjectedPoint, new UnitVector(vDeltaBA1, 1), new UnitVector(vV1, 1));

            //
            // A first approximation of the optimum is found by finding the 
            // analytical optimum of the distance taken on the movement ax (not really parallel but
            // that is the one we consider).

            double vTheta0;
            Point vPIntersect = default(Point);
            if (vInterPlane.SearchIntersection(inAx, out vPIntersect))
            {
                vTheta0 = Math.Atan2((vProjectedPoint | vPIntersect) * vV1, (vProjectedPoint | vPIntersect) * vDeltaBA1);
                // The angle found is divided by the rotation speed to give a time.
                vTheta0 /= vAngleMovement;
            }
            else
                vTheta0 = 0.0;


            //
            // Searching intersection using Newton algorithm for multi variables functions.
            Vector vTmp = vOrigin1 | vProjectedPoint;
            double vDeltaTheta = 0.0;
            // At most 100 Newton steps; the loop may end without converging and returns the last
            // estimate.
            for (int i = 1; i <= 100; ++i)
            {
                double a = Math.Cos(vAngleMovement * vTheta0);
                double b = Math.Sin(vAngleMovement * vTheta0);
                Vector vGUU = vTmp + vDeltaBA1Norm * (a * vDeltaBA1 + b * vV1) + vSpeed * vTheta0 * vU1;
                double pxGUU = vGUU * vAx;
                double pyGUU = vGUU * vAy;

                Vector vGU = vDeltaBA1Norm * vAngleMovement * (-b * vDeltaBA1 + a * vV1) + vSpeed * vU1;
                double pxGU = vGU * vAx;
                double pyGU = vGU * vAy;
                double vDGUDGUU = pxGUU * pxGU + pyGUU * pyGU;

                Vector vGUUU = -vDeltaBA1Norm * vAngleMovement * vAngleMovement * (a * vDeltaBA1 + b * vV1);
                double pxGUUU = vGUUU * vAx;
                double pyGUUU = vGUUU * vAy;
                double vDGUDGUUU = pxGU * pxGU + pxGUU * pxGUUU + pyGU * pyGU + pyGUU * pyGUUU;

                if (Math.Abs(vDGUDGUUU) < Math.Abs(vDGUDGUU) * 1e-9)
                    break;
                vDeltaTheta = -vDGUDGUU / vDGUDGUUU;
                // Each step is limited to 0.1 radian of rotation to keep Newton from jumping to
                // another minimum.
                if (Math.Abs(vDeltaTheta) * vAngleMovement > 0.1)
                    vDeltaTheta = System.Math.Sign(vDeltaTheta) * 0.1 / vAngleMovement;
                if (vDeltaTheta * vDeltaTheta * vGU * vGU < 1.0E-18)
                {
                    vTheta0 += vDeltaTheta;
                    break;
                }
                vTheta0 += vDeltaTheta;
            }
            return vTheta0;
        }

        private double FindNearestTimeByTranslation(Point inPt, Axis inAx)
        {
            try
            {
                Vector vEuclidDir = GetVl(inPt);
                Axis vEuclidAx = new Axis(inPt, (UnitVector)vEuclidDir);
                Point vRes = vEuclidAx.FindProjection(inAx);
                // Any failure, such as a zero speed that cannot make a unit vector, gives time 0.
                return ((inPt | vRes) * vEuclidDir) / vEuclidDir.SqrNorm;
            }
            catch
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Sets the value of the twist from a combinaison of two others.
        /// </summary>
        /// <param name="inS1">is the modulation of the first axis.</param>
        /// <param name="inT1">is the first axis.</param>
        /// <param name="inS2">is the modulation of the second axis.</param>
        /// <param name="inT2">is the second axis.</param>
        public void SetCombination(double inS1, Twist inT1, double inS2, Twist inT2)
        {
            // Both parts are combined linearly, so s1 = 1 and s2 = 0 copy the first twist.
            Va = inS1 * inT1.Va + inS2 * inT2.Va;
            Vlo = inS1 * inT1.Vlo + inS2 * inT2.Vlo;
        }
    }
}
