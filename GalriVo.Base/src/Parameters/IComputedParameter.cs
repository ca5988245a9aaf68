/*
 * A parameter derived from other parameters; Compute refreshes it and reports success.
 */
using GalriVo.Base.UndoRedo;
using System.Collections.Generic;

namespace GalriVo.Base.Parameters
{
    public interface IComputedParameter : IParameter
    {
        IEnumerable<IParameter> Dependencies { get; }
        ComputedParameterStatus Status { get; }

        bool Compute();
    }
}
