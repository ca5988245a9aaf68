using System.Collections.Generic;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// PropertyChildInfoTreeInfo class
    /// </summary>
    public interface IParameterTypeTree
    {
        /// <summary>
        /// Browse all parameter type paths
        /// </summary>
        /// <param name="inFilter"></param>
        /// <returns></returns>
        IEnumerable<IParameterTypePath> GetParameterTypePaths(ParameterTypeFilters inFilter);
    }
}
