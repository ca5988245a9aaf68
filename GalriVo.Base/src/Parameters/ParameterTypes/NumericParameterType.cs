/*
 * Base for parameter types whose values are doubles. The constructor creates an upper-bound and a
 * lower-bound validation rule and adds both to Rules. The Max/MaxValue and Min/MinValue properties
 * read and write straight through to those two rule objects, so changing a bound changes
 * validation. Query support builds expression trees: filters compare with a tolerance, selectors
 * come from the parameter path, and aggregates dispatch on QueryFunction. Values are serialized as
 * invariant-culture text, and an empty or null string reads back as 0.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using System.Globalization;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes a numeric value type. Inherits from <see cref="ParameterType&lt;double&gt;"/>
    /// </summary>
    public abstract class NumericParameterType : ParameterType<double>
    {
        #region Private Attributes

        /// <summary>
        /// Owns the maximum bound. It is created once and also held in Rules, so the Max properties
        /// edit the rule the validation uses.
        /// </summary>
        private readonly IsInferiorValidationRule _isInferiorRule;
        /// <summary>
        /// Owns the minimum bound, shared with Rules the same way.
        /// </summary>
        private readonly IsSuperiorValidationRule _isSuperiorRule;

        #endregion

        #region Properties

        public Maximum Max
        {
            get { return _isInferiorRule.Max; }
            set { _isInferiorRule.Max = value; }
        }

        public double MaxValue
        {
            get { return _isInferiorRule.MaxValue; }
            set { _isInferiorRule.MaxValue = value; }
        }

        public Minimum Min
        {
            get { return _isSuperiorRule.Min; }
            set { _isSuperiorRule.Min = value; }
        }

        public double MinValue
        {
            get { return _isSuperiorRule.MinValue; }
            set { _isSuperiorRule.MinValue = value; }
        }

        #endregion

        protected NumericParameterType()
        {
            _isInferiorRule = new IsInferiorValidationRule();
            _isSuperiorRule = new IsSuperiorValidationRule();
            // Both rules are added to Rules once, at construction. Subclasses add their own rules
            // to the same collection afterwards.
            Rules.Add(_isInferiorRule);
            Rules.Add(_isSuperiorRule);
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var other = obj as NumericParameterType;
            if (other == null) return false;
            if (Max != other.Max) return false;
            // Bound values are compared with EqualsWithTol's default tolerance, while the Max and
            // Min settings are compared exactly.
            if (!MaxValue.EqualsWithTol(other.MaxValue)) return false;
            if (Min != other.Min) return false;
            if (!MinValue.EqualsWithTol(other.MinValue)) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region ParameterType<double> Members

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            // StartsWith and EndsWith are refused, and every other operator is allowed.
            switch (inConditionOperator)
            {
                case ConditionOperator.StartsWith:
                case ConditionOperator.EndsWith:
                    return false;
            }
            return true;
        }

        public override bool CanUseFunction(QueryFunction inFunction)
        {
            return true;
        }

        public override double Function<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction)
        {
            switch (inFunction)
            {
                // Count ignores the parameter path and counts the source rows.
                case QueryFunction.Count: return inSource.Count();
                // Average, Min, Max and Sum each project the rows through the typed selector for
                // the path before aggregating.
                case QueryFunction.Average: return inSource.Average(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                case QueryFunction.Min: return inSource.Min(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                case QueryFunction.Max: return inSource.Max(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                case QueryFunction.Sum: return inSource.Sum(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                // Any QueryFunction outside the five handled ones throws.
                default: throw new ArgumentOutOfRangeException("inFunction", inFunction, null);
            }
        }

        public override Expression<Func<double, double, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            // Uses the general MinPrecision tolerance. Subclasses with their own tolerance
            // override this and call GetQueryExpressionNumericValue with it.
            return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.MinPrecision);
        }

        /// <summary>
        /// Builds a comparison of value v against reference r in which differences below
        /// inTolerance count as equal. Operators without a case, such as StartsWith, give null.
        /// </summary>
        protected virtual Expression<Func<double, double, bool>> GetQueryExpressionNumericValue(ConditionOperator inConditionOperator, double inTolerance)
        {
            switch (inConditionOperator)
            {
                // The absolute difference is written inline as a conditional. With tolerance 0.01,
                // v = 1.004 and r = 1 give a difference of 0.004 < 0.01, so the result is true.
                case ConditionOperator.Equals: return (v, r) => (v < r ? r - v : v - r) < inTolerance;
                case ConditionOperator.NotEquals: return (v, r) => !((v < r ? r - v : v - r) < inTolerance);
                case ConditionOperator.EqualsOrInferiorThan: return (v, r) => ((v < r ? r - v : v - r) < inTolerance) || v < r;
                // A value within tolerance is never strictly below. With tolerance 0.01, v = 0.995
                // and r = 1 differ by 0.005, so the result is false even though v < r.
                case ConditionOperator.StrictlyInferiorThan: return (v, r) => !((v < r ? r - v : v - r) < inTolerance) && v < r;
                // Within tolerance, or above. With tolerance 0.01, v = 0.998 and r = 1 pass
                // through the equality branch.
                case ConditionOperator.EqualsOrSuperiorThan: return (v, r) => ((v < r ? r - v : v - r) < inTolerance) || v > r;
                case ConditionOperator.StrictlySuperiorThan: return (v, r) => !((v < r ? r - v : v - r) < inTolerance) && v > r;
            }
            return null;
        }

        public override Expression<Func<TSource, double>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, double>();
        }

        public override string SerializeTypedValue(double inValue)
        {
            // Invariant culture keeps the decimal point as '.', so 1.5 is stored as "1.5" whatever
            // the current culture.
            return inValue.ToString(CultureInfo.InvariantCulture);
        }

        public override double DeserializeTypedValue(string inString)
        {
            // A null or empty string reads as 0. Any other text must parse as an invariant-culture
            // double, or double.Parse throws.
            return string.IsNullOrEmpty(inString) ? 0d : double.Parse(inString, CultureInfo.InvariantCulture);
        }

        public override double DefaultTypedValue
        {
            get { return 0d; }
        }

        #endregion
    }
}
