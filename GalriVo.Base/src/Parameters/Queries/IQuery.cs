using GalriVo.Base.Editables;
using System.Collections.Generic;

namespace GalriVo.Base.Parameters.Queries
{
    /// <summary>
    /// Query interface
    /// </summary>
    public interface IQuery : IQueryDataProvider, IEditable, IParametersContainer
    {
        /// <summary>
        /// Get an enumerable of ```IConditionProvider```
        /// </summary>
        IEnumerable<IQueryCondition> QueryConditionsEnumerable { get; }
    }
}
