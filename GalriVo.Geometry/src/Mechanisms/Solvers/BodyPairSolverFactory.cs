using System.Collections.Generic;

namespace GalriVo.Geometry.Mechanisms.Solvers
{

    internal sealed class BodyPairSolverFactory : ISolverFactory
    {
        /// <summary>
        /// The solver holds no state, so one instance is shared by every pair it accepts.
        /// </summary>
        private BodyPairSolver sharedSolver;

        public BodyPairSolverFactory()
        {
            sharedSolver = new BodyPairSolver();
        }

        #region <ISolverFactory>

        /// <summary>
        /// Returns null for any pair it cannot solve, so other factories can be tried.
        /// </summary>
        public ISolver TryMakeSolver(List<Body> inBodies, List<Joints.Joint> inJoints)
        {
            //
            // We must have two bodies.
            if (inBodies.Count != 2)
                return null;
            Body vFirstBody = inBodies[0];
            Body vSecondBody = inBodies[1];

            //
            // We must have one joint and that joint must be a rigid one.
            if (inJoints.Count == 1)
            {
                Joints.Joint vJoint = inJoints[0];
                if (vJoint.IsRigid)
                    return sharedSolver;
            }

            return null;
        }

        #endregion 
    }
}
