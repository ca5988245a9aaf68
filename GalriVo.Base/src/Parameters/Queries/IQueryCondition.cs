using GalriVo.Base.Editables;

namespace GalriVo.Base.Parameters.Queries
{
    /// <summary>
    /// One editable condition of a query.
    /// </summary>
    public interface IQueryCondition : IQueryConditionDataProvider, IEditable
    {
    }
}
