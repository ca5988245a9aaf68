using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms.Joints
{
    /// <summary>
    /// This is a JointAngle.
    /// </summary>
    public class SpatialAngleJoint : BodyPairJoint
    {
        #region Private Variables
        /// <summary>
        /// Directions are in each body's local frame and are mapped to absolute space through the
        /// solver frames on every solve.
        /// </summary>
        private UnitVector direction1;
        private UnitVector direction2;
        private double constraintAngle;
        #endregion

        #region Constructors for SpatialAngleJoint
        /// <summary>
        /// Constructor for angle joint.
        /// </summary>
        /// <param name="inFirstBody">First body.</param>
        /// <param name="inSecondBody">Second body.</param>
        /// <param name="inDirection1">Direction on first body.</param>
        /// <param name="inDirection2">Direction on second body.</param>
        /// <param name="inConstraintAngle">Constraint angle.</param>
        /// <exception cref="System.Exception">Thrown if constraint angle is not within [0,PI].</exception>
        public SpatialAngleJoint(Body inFirstBody, Body inSecondBody, UnitVector inDirection1, UnitVector inDirection2, double inConstraintAngle)
            : base(inFirstBody, inSecondBody)
        {
            direction1 = inDirection1;
            direction2 = inDirection2;
            constraintAngle = inConstraintAngle;
            // The upper bound allows angleEpsilon above PI so an angle computed as slightly over
            // PI is still accepted; negative angles are always rejected.
            if ((inConstraintAngle < 0) || (inConstraintAngle > System.Math.PI + QualityConst.angleEpsilon))
            {
                throw (new System.Exception("The constraint angle must be within [0,PI]."));
            }
        } // End of AngleJoint constructor

        #endregion

        #region Joint implementations
        /// <summary>
        /// Maximum number of equations to be added.
        /// </summary>
        internal override int EquationsMaxCount
        {
            get
            {
                // At most two equations: one rotation about the current axis, plus a second only
                // when the target is 0 or PI.
                return 2;
            } // End of get
        } // End of EquationsMaxCount property

        /// <summary>
        /// Add constraint equation.
        /// </summary>
        /// <param name="ioLinearStep">Maximum authorized step (updated to the value set to the maximum distance that might have been requested).</param>
        /// <param name="ioAngularStep">Maximum authorized angular step (updated to the value set to the maximum angle that might have been requested).</param>
        internal override void AddEquations(ref double ioLinearStep, ref double ioAngularStep)
        {
            // Reset first so the joint reads as unsatisfied if the range check below throws.
            this.IsSatisfied = false;

            // Check that the constraint angle is in the range [0,PI].
            if ((this.constraintAngle < 0) || (this.constraintAngle > System.Math.PI + QualityConst.angleEpsilon))
            {
                throw new System.Exception("The constraint angle must be within [0,PI].");
            }

            // Get absolute directions of reference frames.
            UnitVector lAbsoluteDirection1 = FirstBody.SolverFrame.ToAbsolute(direction1);
            // lNeededAngle is signed, e.g. target 1.0 rad with current 0.4 rad gives +0.6, so
            // rotation closes the gap.
            UnitVector lAbsoluteDirection2 = SecondBody.SolverFrame.ToAbsolute(direction2);

            // Get current angle between directions.
            double lCurrentAngle = lAbsoluteDirection1.GetAngle(lAbsoluteDirection2);

            // Compute needed angular adjustment.
            double lNeededAngle = constraintAngle - lCurrentAngle;

            // Retrieve main info.
            Mechanism lMechanism = FirstBody.Mechanism;

            // Limit the angle.
            double lStepRotation = System.Math.Abs(lNeededAngle) > lMechanism.AngularStep ? System.Math.Sign(lNeededAngle)
                * lMechanism.AngularStep
                : lNeededAngle;

            // First, we create the first equation, i.e., a simple angular joint in the direction of the current rotation.
            // It is enough if both directions are not equal to each other nor opposed.

            UnitVector lFirstRotation;

            // Are the directions parallel to each other?
            if ((lCurrentAngle >= QualityConst.angleEpsilon) && (lCurrentAngle <= System.Math.PI - QualityConst.angleEpsilon))
            {
                // No, take their cross product.
                lFirstRotation = (UnitVector)(lAbsoluteDirection1 ^ lAbsoluteDirection2);
            }
            else
            {
                // Yes, take a rotation ortho to both directions.
                lFirstRotation = lAbsoluteDirection1.GetOrtho();

                // Ensure that the rotation is actually possible by checking all joints,
                // otherwise reverse its direction.
                if (System.Math.Abs(lNeededAngle) > QualityConst.angleEpsilon)
                {
                    // Near 0 or PI the cross product degenerates, so an arbitrary orthogonal axis
                    // is tried and turned 90 degrees about direction 1 if any other joint blocks
                    // it.
                    foreach (Joint iJoint in lMechanism.Joints)
                    {
                        if (iJoint != this && !iJoint.AllowsRotation(FirstBody, SecondBody, lFirstRotation))
                        {
                            // The turned axis is still orthogonal to direction 1; other joints are
                            // not checked again after it.
                            lFirstRotation = (UnitVector)(lFirstRotation ^ lAbsoluteDirection1);
                            break;
                        }
                    }
                }
            }

            // The negated rotation on the first body and the positive one on the second express
            // the same relative rotation between the bodies.
            Vector lFirstRelativeRotation1 = -FirstBody.SolverFrame.ToRelative(lFirstRotation);
            Vector lFirstRelativeRotation2 = SecondBody.SolverFrame.ToRelative(lFirstRotation);

            // The step is clamped to the mechanism's AngularStep, e.g. needed 0.6 with step 0.2
            // gives 0.2, so a large error is closed over several iterations.
            lMechanism.AddEquation(FirstBody, lFirstRelativeRotation1, Vector.V0,
                SecondBody, lFirstRelativeRotation2, Vector.V0,
                lStepRotation,
                0);

            // Satisfaction is judged on the full needed angle, not on the clamped step.
            this.IsSatisfied = (System.Math.Abs(lNeededAngle) < lMechanism.AngularPrecision);

            // Are the members currently parallel but inverted in their directions?
            // This is not possible with a simple angle joint.
            if (System.Math.Abs(lNeededAngle) > System.Math.PI / 2)
            {
                // A gap above PI/2 flags the solver to reverse, and the second equation is
                // skipped.
                lMechanism.isSolverReversing = true;
                return;
            }
            else
            {
                // If we need a second equation (only happens when the desired angles are 0 or PI, in which case it makes no sens to have a single equation),
                // create it in a similar fashion

                if ((lNeededAngle == lStepRotation) && (this.constraintAngle < QualityConst.angleEpsilon) || (this.constraintAngle > System.Math.PI - QualityConst.angleEpsilon))
                {
                    // Without parentheses around the OR, a target near PI adds this equation even
                    // when the step was clamped; only a target near 0 also needs lNeededAngle ==
                    // lStepRotation.
                    UnitVector lSecondRotation;
                    // The second axis is orthogonal to direction 1 and to the first axis, so
                    // together they lock both tilts at 0 or PI.
                    lSecondRotation = (UnitVector)(lAbsoluteDirection1 ^ lFirstRotation);

                    Vector lSecondRelativeRotation1 = -FirstBody.SolverFrame.ToRelative(lSecondRotation);
                    Vector lSecondRelativeRotation2 = SecondBody.SolverFrame.ToRelative(lSecondRotation);

                    // A zero target here holds this axis still rather than driving it.
                    lMechanism.AddEquation(FirstBody, lSecondRelativeRotation1, Vector.V0,
                        SecondBody, lSecondRelativeRotation2, Vector.V0,
                        0,
                        0);
                } // End of second requation addition
            }
        } // End of AddEquations

        /// <summary>
        /// Within the solver context, test the ability to rotate inBody1 relative
        /// to inBody2 in 3D at inAngularRotation (resp. Z for 2D).
        /// </summary>
        /// <param name="inBody1">First body.</param>
        /// <param name="inBody2">Second body.</param>
        /// <param name="inRotation">Rotation to test.</param>
        /// <returns>true or false.</returns>
        internal override bool AllowsRotation(Body inBody1, Body inBody2, UnitVector inRotation)
        {
            // Not related bodies => it has no influence
            if ((inBody1 != this.FirstBody) && (inBody1 != this.SecondBody))
            {
                // A joint that does not link both bodies never restricts their relative rotation.
                return true;
            }
            if ((inBody2 != this.FirstBody) && (inBody2 != this.SecondBody))
            {
                return true;
            }

            UnitVector lAbsoluteDirection1 = this.FirstBody.SolverFrame.ToAbsolute(this.direction1);
            // Same body-to-absolute mapping as in AddEquations, so both methods judge the current
            // pose alike.
            UnitVector lAbsoluteDirection2 = this.SecondBody.SolverFrame.ToAbsolute(this.direction2);

            // Are both directions parallel?
            if (lAbsoluteDirection1.IsParallelTo(lAbsoluteDirection2))
            {
                // Cannot rotate about them!
                return (!inRotation.IsOrthoTo(lAbsoluteDirection1, this.Mechanism.AngularPrecision));
            }

            // Can the rotation be obtained in the same direction as the vector product
            // of the absolute directions?
            return (!inRotation.IsParallelTo((UnitVector)(lAbsoluteDirection1 ^ lAbsoluteDirection2), this.Mechanism.AngularPrecision));
        } // End of AllowsRotation method
        #endregion
    } // End of SpatialAngleJoint class
} // End of GalriVo.Geometry.Mechanisms.Joints namespace
