/*
 * Exposes the query settings held by a query.
 */
namespace GalriVo.Base.Parameters.Queries
{
    public interface IQueryDataProvider
    {
        IQueryData Data { get; }
    }
}
