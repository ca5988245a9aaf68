using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Mechanisms.Joints;

namespace GalriVo.Geometry.Mechanisms.Solvers
{
    internal sealed class BodyPairSolver : ISolver
    {
        public BodyPairSolver()
        {
        }

        #region <ISolver>

        /// <summary>
        /// Tries to solve the motion equation of a mechanism.
        /// </summary>
        /// <param name="inFindsConstraintStates">Indicates that bodies constraint state can be modified</param>
        /// <param name="ioBodies">The list of bodies of the mechanism.</param>
        /// <param name="ioJoints">The list of joints of the mechanism.</param>
        /// <param name="outWhyFailed">The reason of the failure.</param>
        /// <returns>TRUE if the solving has succeeded.</returns>
        public bool TrySolve(
            bool inFindsConstraintStates, 
            List<Body> ioBodies, List<Joint> ioJoints,
            out string outWhyFailed)
        {
            outWhyFailed = null;
            //
            // We must have two bodies.
            if (ioBodies.Count != 2)
            {
                outWhyFailed = "Not a pair.";
                return false;
            }
            Body vFirstBody = ioBodies[0];
            Body vSecondBody = ioBodies[1];

            //
            // We must have one joint and that joint must be a rigid one.
            if (ioJoints.Count == 1)
            {
                Joint vJoint = ioJoints[0];
                if (vJoint.IsRigid)
                {
                    // The flag tells the joint whether its first body is the second body of the
                    // pair, so it moves the right one.
                    vJoint.SolveRigid(vJoint.GetBody(0) == vSecondBody);
                    if (inFindsConstraintStates)
                        vSecondBody.ConstraintState = ConstraintState.FullyConstrained;
                    return true;
                }
                outWhyFailed =  "Not able to solve that type of joint.";
                return false;
            }
            else
            {
                outWhyFailed = "Not able to solve that types of joints.";
                return false;
            }
        }

        #endregion
    }
}
