/*
 * Parameter type for DateTimeOffset values that supports every comparison operator except
 * StartsWith and EndsWith. Values serialize with the invariant culture. Both the default and the
 * value read from empty text are the current local time, taken when the call happens.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class DateTimeOffsetParameterType : ParameterType<DateTimeOffset>
    {
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "If something wrong they are exceptions...")]
        public string Format { get; set; }

        public DateTimeOffsetParameterType()
        {
            // "f" is the standard full date with short time pattern; Equals compares Format
            // ordinally, so "f" and "F" make different parameter types.
            Format = "f";
        }

        public override bool Equals(object obj)
        {
            var other = obj as DateTimeOffsetParameterType;
            if (other == null)
                return false;

            if (!string.Equals(Format, other.Format, StringComparison.Ordinal))
                return false;
            
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region ParameterType

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator != ConditionOperator.StartsWith &&
                   inConditionOperator != ConditionOperator.EndsWith;
        }

        public override Expression<Func<DateTimeOffset, DateTimeOffset, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    // DateTimeOffset operators compare the UTC instant, so two values with
                    // different offsets that name the same moment are equal and order the same
                    // way.
                    return (v, r) => v == r;
                case ConditionOperator.NotEquals:
                    return (v, r) => v != r;
                case ConditionOperator.EqualsOrInferiorThan:
                    return (v, r) => v <= r;
                case ConditionOperator.StrictlyInferiorThan:
                    return (v, r) => v < r;
                case ConditionOperator.EqualsOrSuperiorThan:
                    return (v, r) => v >= r;
                case ConditionOperator.StrictlySuperiorThan:
                    return (v, r) => v > r;
                default:
                    return null;
            }
        }

        public override Expression<Func<TSource, DateTimeOffset>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, DateTimeOffset>(inParameterTypePath);
        }

        public override string SerializeTypedValue(DateTimeOffset inValue)
        {
            // Uses the invariant culture's general format with the offset appended; that format
            // carries whole seconds only, so fractions of a second are lost on a round trip.
            return inValue.ToString(CultureInfo.InvariantCulture);
        }

        public override DateTimeOffset DeserializeTypedValue(string inString)
        {
            // Empty or null text gives the current time rather than a fixed value, so two
            // deserializations of an empty string differ; text the invariant culture cannot parse
            // throws FormatException.
            return (string.IsNullOrEmpty(inString)) ? DateTimeOffset.Now : DateTimeOffset.Parse(inString, CultureInfo.InvariantCulture);
        }

        public override DateTimeOffset DefaultTypedValue => DateTimeOffset.Now;

        public override bool AreEqualTyped(DateTimeOffset inFirstValue, DateTimeOffset inSecondValue)
        {
            return inFirstValue.EqualsWithTol(inSecondValue);
        }

        #endregion ParameterType
    }
}
