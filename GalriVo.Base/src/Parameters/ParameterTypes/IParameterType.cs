using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes one kind of parameter value: its validation, equality, serialization and query
    /// support.
    /// </summary>
    public interface IParameterType : ILocalisableDescription
    {
        #region Reflexion

        /// <summary>
        /// Get the type of this parameter type value
        /// </summary>
        Type ParameterValueType { get; }

        /// <summary>
        /// Get or set the reflection info of this parameter type
        /// </summary>
        PropertyInfo Property { get; set; }

        /// <summary>
        /// Get the list of all sub properties
        /// </summary>
        IEnumerable<PropertyInfo> SubProperties { get; }

        #endregion Reflexion

        #region Parameters

        /// <summary>
        /// Get or set the category of this parameter type
        /// </summary>
        string Category { get; set; }

        /// <summary>
        /// Indicates whether the ```Parameter.Value``` can contains null.
        /// If true, this error will be logged as an error.
        /// If false, it will be logged as a warning
        /// </summary>
        bool ErrorIfNullOrEmpty { get; set; }

        /// <summary>
        /// Generate a parameter
        /// </summary>
        /// <param name="inOwner"></param>
        /// <param name="inPath"></param>
        /// <param name="inInfo"></param>
        /// <returns></returns>
        IParameter GenerateParameter(IParametersContainer inOwner, IParameterTypePath inPath, ParameterInfos.IParameterInfo inInfo);

        /// <summary>
        /// Builds the initial query condition for this type at inPath.
        /// </summary>
        IQueryConditionData GenerateDefaultQueryCondition(IParameterTypePath inPath);

        /// <summary>
        /// Type-specific emptiness test used by ErrorIfNullOrEmpty checks.
        /// </summary>
        bool IsNullOrEmpty(object inValue);

        /// <summary>
        /// Type-aware equality between two values.
        /// </summary>
        bool AreEqual(object inFirstValue, object inSecondValue);

        /// <summary>
        /// Returns false when validation fails; details are in outValidationResults.
        /// </summary>
        bool Validate(object inValue, out List<ValidationResult> outValidationResults);

        #endregion Parameters

        #region Filter

        /// <summary>
        /// True when this type passes the filter flags, for example OnlyNumerics.
        /// </summary>
        bool Filter(ParameterTypeFilters inFilter);

        #endregion Filter

        #region Query

        /// <summary>
        /// The Can* methods limit which operators, functions and values a query may use with this
        /// type.
        /// </summary>
        bool CanUseCondition(ConditionOperator inConditionOperator);

        bool CanUseFunction(QueryFunction inFunction);

        bool CanUseValue(object inValue);

        /// <summary>
        /// Text description of the value read from inOwner.
        /// </summary>
        string GetValueDescription(object inOwner);

        #region Queries

        /// <summary>
        /// Query helpers that project, group or aggregate a source by the property at the given
        /// path.
        /// </summary>
        IEnumerable Select<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath);

        IQueryable<IEnumerable<TSource>> GroupBy<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath);

        double Function<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction);

        /// <summary>
        /// Builds the predicate for the operator, used to filter records.
        /// </summary>
        LambdaExpression GetWhereExpression(ConditionOperator inConditionOperator);

        LambdaExpression GetSelectExpression<TSource>(IParameterTypePath inParameterTypePath);

        LambdaExpression GetGroupByExpression<TSource>(IParameterTypePath inParameterTypePath);

        #endregion Queries
        #endregion Query

        /// <summary>
        /// Round-trip text form; DeserializeValue must accept the output of SerializeValue.
        /// </summary>
        string SerializeValue(object inValue);
        object DeserializeValue(string inString);

        /// <summary>
        /// Value used when none is set.
        /// </summary>
        object DefaultValue { get; }
    }
}
