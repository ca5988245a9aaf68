/*
 * Forwards record counting and query building to the IQueryable extension methods of the same
 * name, passing the query data and condition list through unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Parameters.Queries
{
    public sealed class QueryHelper : IQueryHelper
    {
        public int RecordsNumber<TSource>(IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas)
        {
            return inSource.RecordsNumber(inQueryData, inConditionDatas);
        }

        public IQueryable<TSource> Query<TSource>(IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas)
        {
            return inSource.Query(inQueryData, inConditionDatas);
        }
    }
}
