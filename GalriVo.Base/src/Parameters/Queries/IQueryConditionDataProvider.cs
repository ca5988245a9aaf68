/*
 * Exposes the condition data held behind a query condition.
 */
namespace GalriVo.Base.Parameters.Queries
{
    public interface IQueryConditionDataProvider
    {
        IQueryConditionData Data { get; }
    }
}
