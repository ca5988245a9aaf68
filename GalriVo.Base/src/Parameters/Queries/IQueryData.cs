/*
 * Settings of a saved query: name, creation date, comment, paging by skip and take counts,
 * optional grouping, and a primary and secondary ordering, each enabled by a flag with its own
 * path and direction.
 */
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using System;

namespace GalriVo.Base.Parameters.Queries
{
    public interface IQueryData
    {
        string Name { get; set; }
        DateTime CreationDate { get; set; }
        string Comment { get; set; }

        int SkipRecords { get; set; }
        int TakeRecords { get; set; }

        bool GroupBy { get; set; }
        IParameterTypePath GroupByPath { get; }

        bool OrderBy { get; set; }
        IParameterTypePath OrderByPath { get; }
        OrderMethod OrderMethod { get; set; }

        bool ThenOrderBy { get; set; }
        IParameterTypePath ThenOrderByPath { get; }
        OrderMethod ThenOrderMethod { get; set; }

        bool CanRunQuery();
    }
}
