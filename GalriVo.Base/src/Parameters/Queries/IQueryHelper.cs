/*
 * Applies query settings and a condition list to a queryable source; Query returns the resulting
 * sequence and RecordsNumber a record count.
 */
using System.Collections.Generic;
using System.Linq;
using GalriVo.Core.Helpers;

namespace GalriVo.Base.Parameters.Queries
{
    public interface IQueryHelper : IHelper
    {
        int RecordsNumber<TSource>(IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas);
        IQueryable<TSource> Query<TSource>(IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas);
    }
}
