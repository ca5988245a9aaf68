/*
 * Internal solving contracts: a factory makes a solver from bodies and joints, and TrySolve
 * reports any failure in outWhyFailed.
 */
using GalriVo.Geometry.Mechanisms.Joints;
using System.Collections.Generic;

namespace GalriVo.Geometry.Mechanisms.Solvers
{
   internal interface ISolver
   {
      bool TrySolve( bool inFindsConstraintStates, List<Body> ioBodies, List<Joint> ioJoints, out string outWhyFailed );
   }

   internal interface ISolverFactory
   {
      ISolver TryMakeSolver( List<Body> inBodies, List<Joint> inJoints );
   }
}
