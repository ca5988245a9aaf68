using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
    /// <summary>
    /// Represents a localised relation (joint) between two bodies, such as a plane-plane
    /// relation.
    /// </summary>
    public sealed class PlanarJoint : BodyPairJoint
    {
        #region Private Variables

        /// <summary>
        /// The plane origins are moved to the foot of the perpendicular from P0, so the origin used
        /// later is always the same point on each plane.
        /// </summary>
        internal Plane plane1;
        private Point point1X;
        private Point point1Y;

        internal Plane plane2;

        /// <summary>
        /// Flags if needed equation reducing X remains in this joint.
        /// </summary>
        internal bool reducesX;
        /// <summary>
        /// Flags if needed equation reducing Y remains in this joint.
        /// </summary>
        internal bool reducesY;

        #endregion

        #region Constructors for PlanarJoint
        /// <summary>
        /// Constructor for planar joint.
        /// </summary>
        /// <param name="inFirstBody">First body.</param>
        /// <param name="inSecondBody">Second body.</param>
        /// <param name="inPlane1">First plane.</param>
        /// <param name="inPlane2">Second plane.</param>
        /// <exception cref="System.Exception">Thrown if bodies do not belong to the same mechanism.</exception>
        public PlanarJoint(Body inFirstBody, Body inSecondBody, Plane inPlane1, Plane inPlane2)
            : base(inFirstBody, inSecondBody)
        {
            // Save planes and ensure they are right.
            plane1 = inPlane1;
            // Only Frame.Po changes; the orientation of the plane stays as given.
            plane1.Frame.Po = inPlane1.FindProjection(Point.P0);
            plane2 = inPlane2;
            plane2.Frame.Po = inPlane2.FindProjection(Point.P0);

            // Two extra points at AngularDistance along Vx and Vy; holding them on plane2 along
            // with the origin also locks the tilt.
            point1X = plane1.Po + (this.Mechanism.AngularDistance * plane1.Vx);
            point1Y = plane1.Po + (this.Mechanism.AngularDistance * plane1.Vy);

            // Nothing is reduced yet.
            reducesX = false;
            // Each flag, once set, drops one of the three distance equations.
            reducesY = false;
        } // End of PlanarJoint constructor
        #endregion

        #region Joint implementations
        /// <summary>
        /// Maximum number of equations to be added.
        /// </summary>
        internal override int EquationsMaxCount
        {
            get
            {
                // From 1 to 3 equations: the origin equation is always counted, plus one per axis
                // not yet dropped.
                return 1 + (!reducesX ? 1 : 0) + (!reducesY ? 1 : 0);
            } // End of get
        } // End of EquationsMaxCount property

        /// <summary>
        /// Within the solver context, test the ability to rotate inBody1 relative
        /// to inBody2 in 3D at inAngularRotation (resp. Z for 2D).
        /// </summary>
        /// <param name="inBody1">First body.</param>
        /// <param name="inBody2">Second body.</param>
        /// <param name="inRotation">Rotation to test.</param>
        /// <returns>true or false.</returns>
        internal override bool AllowsRotation(Body inBody1, Body inBody2, GalriVo.Base.Geometry.UnitVector inRotation)
        {
            // Not related bodies => it has no influence
            if ((inBody1 != this.FirstBody) && (inBody1 != this.SecondBody))
            {
                return true;
            }
            if ((inBody2 != this.FirstBody) && (inBody2 != this.SecondBody))
            {
                return true;
            }

            UnitVector lAbsoluteDirection1 = this.FirstBody.SolverFrame.ToAbsolute(this.plane1.Vz);
            UnitVector lAbsoluteDirection2 = this.SecondBody.SolverFrame.ToAbsolute(this.plane2.Vz);

            // A rotation orthogonal to either normal tilts a plane, so only rotations about an
            // axis not orthogonal to both normals are allowed.
            return (!inRotation.IsOrthoTo(lAbsoluteDirection1, this.Mechanism.AngularPrecision)
                && !inRotation.IsOrthoTo(lAbsoluteDirection2, this.Mechanism.AngularPrecision));
        }

        /// <summary>
        /// Adds up to three point-to-plane distance equations, or only a reversal equation when the
        /// normals need flipping.
        /// </summary>
        internal override void AddEquations(ref double ioLinearStep, ref double ioAngularStep)
        {
            IsSatisfied = false;

            // Work relative to the frame bodies given by their solver frames.
            // Reverse equation
            if (AddReversalEquation(plane1.Vz, plane2.Vz))
            {
                // If we need to reverse, the planes are parallel and we do not need
                // any other equation
                return;
            }

            // Every distance equation runs before the results are combined, since & does not
            // short-circuit.
            IsSatisfied = AddDistanceEquation(plane1.Po, plane2, 0, 0);

            if (!reducesX)
                IsSatisfied = IsSatisfied & AddDistanceEquation(point1X, plane2, 0, 0);

            if (!reducesY)
                IsSatisfied = IsSatisfied & AddDistanceEquation(point1Y, plane2, 0, 0);
        }

        /// <summary>
        /// Clears both flags so the next solve can count all three equations again.
        /// </summary>
        internal override void ResetOverconstraintsReduction()
        {
            reducesX = false;
            reducesY = false;
        }
        #endregion


    } // End of PlanarJoint class
} // End of GalriVo.Geometry.Mechanisms.Joints namespace
