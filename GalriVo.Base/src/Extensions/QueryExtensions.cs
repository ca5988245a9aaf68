/*
 * Filters, orders and pages IQueryable sources using a query's data and its condition data.
 * Overloads that take an IQuery pull out its Data and each condition's Data, then pass them to the
 * list-based overloads. Query and RecordsNumber both go through the private Query, which applies
 * the combined condition expression. Only Query then adds ordering, skip and take. Ordering
 * lambdas are built as expression trees and run through Queryable methods called by name, because
 * the key types are known only at run time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Extensions;

public static class QueryExtensions
{
    public static bool CanRunQuery(this IQuery inQuery)
        => CanRunQuery(inQuery.Data, inQuery.QueryConditionsEnumerable.Select(c => c.Data).ToList());
    
    /// <summary>
    /// The query can run only when the query data and every condition's data say they can; with an
    /// empty condition list, the query data alone decides.
    /// </summary>
    public static bool CanRunQuery(this IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas)
    {
        if (!inQueryData.CanRunQuery())
        {
            return false;
        }
        
        foreach (IQueryConditionData conditionData in inConditionDatas)
        {
            if (!conditionData.CanRunQuery())
            {
                return false;
            }
        }

        return true;
    }
    
    public static int RecordsNumber<TSource>(this IQueryable<TSource> inSource, IQuery inQuery)
        => RecordsNumber(inSource, inQuery.Data, inQuery.QueryConditionsEnumerable.Select(c => c.Data).ToList());

    /// <summary>
    /// Counts the filtered rows without ordering, skip or take, so the total covers every match
    /// rather than one page.
    /// </summary>
    public static int RecordsNumber<TSource>(this IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas)
        => Queryable.Count(inSource.Query(inQueryData, inConditionDatas, false));

	public static IQueryable<TSource> Query<TSource>(this IQueryable<TSource> inSource, IQuery inQuery)
		=> inSource.Query(inQuery.Data, inQuery.QueryConditionsEnumerable.Select(c => c.Data).ToList());

    public static IQueryable<TSource> Query<TSource>(this IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas)
        => inSource.Query(inQueryData, inConditionDatas, true);

    private static IQueryable<TSource> Query<TSource>(this IQueryable<TSource> inSource, IQueryData inQueryData, IList<IQueryConditionData> inConditionDatas, bool inOrderTakeSkip)
    {
        IQueryable<TSource> ret = inSource;

        // A query that cannot run returns the source unchanged and unfiltered.
        if (!inQueryData.CanRunQuery(inConditionDatas))
        {
            return ret;
        }
        
        // An empty condition list adds no Where clause.
        if (inConditionDatas.Count > 0)
        {
            ret = ret.Where(inConditionDatas.WhereExpression<TSource>());
        }

        if (!inOrderTakeSkip)
        {
            return ret;
        }

        // A SkipRecords or TakeRecords value of zero or less turns that step off.
        bool appliesSkip = inQueryData.SkipRecords > 0;
        bool appliesTake = inQueryData.TakeRecords > 0;

        // ThenBy is applied only after OrderBy, because Queryable.ThenBy needs an ordered query.
        // With no explicit order but with paging, rows are ordered by Id so Skip and Take act on a
        // stable sequence. For example, SkipRecords 20 and TakeRecords 10 with no OrderBy give
        // rows 21 to 30 by Id.
        if (inQueryData.OrderBy)
        {
            ret = ret.OrderBy<TSource>(inQueryData);
            if (inQueryData.ThenOrderBy)
            {
                ret = ret.ThenBy<TSource>(inQueryData);
            }
        }
        else if (appliesSkip || appliesTake)
        {
            ret = ret.OrderById<TSource>();
        }

        // Skip runs before Take, so Take counts from the first row left after skipping.
        if (appliesSkip)
        {
            ret = ret.Skip(inQueryData.SkipRecords);
        }

        if (appliesTake)
        {
            ret = ret.Take(inQueryData.TakeRecords);
        }
        
        return ret;
    }

    public static IEnumerable Select<TSource>(this IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath)
        => inParameterTypePath.Select(inSource, inParameterTypePath);

    public static IQueryable<TSource> Where<TSource>(this IQueryable<TSource> inSource, IList<IQueryConditionData> inConditionDatas)
        => inSource.Where(inConditionDatas.WhereExpression<TSource>());

    public static IQueryable<IEnumerable<TSource>> GroupBy<TSource>(this IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath)
        => inParameterTypePath.GroupBy(inSource, inParameterTypePath);

    public static double Function<TSource>(this IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction)
        => inParameterTypePath.Function(inSource, inParameterTypePath, inFunction);

    public static Expression<Func<TSource, bool>> WhereExpression<TSource>(this IList<IQueryConditionData> inConditionDatas)
    {
        // The combined condition lambda is rebuilt with its body bound to a new TSource parameter,
        // so the result fits Where on this source.
        var exp = inConditionDatas.GetWhereExpression();
        var param = Expression.Parameter(typeof(TSource));
        var body = ExpressionExtensions.ReplaceExpression(exp.Body, exp.Parameters[0], param);
        return Expression.Lambda<Func<TSource, bool>>(body, param);
    }

    /// <summary>
    /// Builds p =&gt; p.Id and calls Queryable.OrderBy by name, with TSource and the Id property's
    /// type as generic arguments. If TSource has no Id property, the source is returned unordered.
    /// </summary>
    public static IQueryable<TSource> OrderById<TSource>(this IQueryable<TSource> inSource)
    {
        Type type = typeof(TSource);
        PropertyInfo? property = type.GetTypeInfo().SearchPropertyInfoByName("Id", true);
        if (property == null)
        {
            return inSource;
        }
        
        ParameterExpression param = Expression.Parameter(type, "p");
        MemberExpression propertyExp = Expression.Property(param, property);
        LambdaExpression sortExpression = Expression.Lambda(propertyExp, param);

        Type[] methodTypes = new[]
        {
            type, property.PropertyType,
        };
        var call = Expression.Call(
            typeof(Queryable),
            "OrderBy",
            methodTypes,
            inSource.Expression,
            Expression.Quote(sortExpression));

        return inSource.Provider.CreateQuery<TSource>(call);
    }

    public static IQueryable<TSource> OrderBy<TSource>(this IQueryable<TSource> inSource, IQueryData inQueryData)
    {
        Type type = typeof(TSource);
		IParameterTypePath pathData = inQueryData.OrderByPath;
		// The path's owner type must equal TSource, or the sort lambda would not fit the source.
		if (pathData.OwnerType.GetObjectType() != type)
		{
            throw new NotSupportedException("TSource type must be the same of IParameterTypePath.OwnerType");
		}
        
        Expression propertyAccessExpression = null;
        ParameterExpression param = pathData.GetParameterPropertyAccessExpression(out propertyAccessExpression);
        LambdaExpression sortExpression = Expression.Lambda(propertyAccessExpression, param);

        Type[] methodTypes = new[]
        {
            type, pathData.ParameterValueType,
        };
        // Only OrderMethod.Increasing sorts ascending; any other value sorts descending.
        var call = Expression.Call(
            typeof(Queryable),
            (inQueryData.OrderMethod == OrderMethod.Increasing ? "OrderBy" : "OrderByDescending"),
            methodTypes,
            inSource.Expression,
            Expression.Quote(sortExpression));

        return inSource.Provider.CreateQuery<TSource>(call);
    }

    /// <summary>
    /// Mirrors OrderBy but uses the second path and ThenBy or ThenByDescending, so the source must
    /// already be ordered.
    /// </summary>
    public static IQueryable<TSource> ThenBy<TSource>(this IQueryable<TSource> inSource, IQueryData inQueryData)
    {
        Type type = typeof(TSource);
		IParameterTypePath pathData = inQueryData.ThenOrderByPath;
		if (pathData.OwnerType.GetObjectType() != type)
		{
            throw new NotSupportedException("TSource type must be the same of IParameterTypePath.OwnerType");
		}
        
        Expression propertyAccessExpression = null;
        ParameterExpression param = pathData.GetParameterPropertyAccessExpression(out propertyAccessExpression);
        LambdaExpression sortExpression = Expression.Lambda(propertyAccessExpression, param);

        Type[] methodTypes = new[]
        {
            type, pathData.ParameterValueType,
        };
        var call = Expression.Call(
            typeof(Queryable),
            (inQueryData.ThenOrderMethod == OrderMethod.Increasing ? "ThenBy" : "ThenByDescending"),
            methodTypes,
            inSource.Expression,
            Expression.Quote(sortExpression));

        return inSource.Provider.CreateQuery<TSource>(call);
    }
}
