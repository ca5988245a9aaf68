/*
 * A plain list type for ISolverFactory instances, adding no members of its own.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Mechanisms.Joints;

namespace GalriVo.Geometry.Mechanisms.Solvers
{
    internal sealed class SolverFactoryList : List<ISolverFactory>
    {
        public SolverFactoryList()
        {
        }
    }
}
