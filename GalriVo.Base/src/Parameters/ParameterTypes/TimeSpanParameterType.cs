/*
 * Describes a time-span parameter whose values are stored as culture-independent text and read
 * back, with an empty string standing for zero. Equality and hashing depend on the Format string.
 * Query conditions compare spans exactly, while AreEqualTyped allows a tolerance. StartsWith and
 * EndsWith are refused, as they are for other non-text types.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Time span kept as invariant constant-format text; Format is separate from storage.
    /// </summary>
    public class TimeSpanParameterType : ParameterType<TimeSpan>
    {
        public string Format { get; set; }

        public TimeSpanParameterType()
        {
            // Only a default display setting: SerializeTypedValue always writes "c" whatever
            // Format holds.
            Format = "g";
        }

        public override bool Equals(object obj)
        {
            TimeSpanParameterType other = obj as TimeSpanParameterType;
            if (other == null) return false;
            // Ordinal comparison, so formats differing only by case are different.
            if (!string.Equals(Format, other.Format, StringComparison.Ordinal)) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            // Ordinal hashing matches the ordinal comparison in Equals; a null Format hashes to 0,
            // and two null formats compare equal there.
            return Format == null ? 0 : StringComparer.Ordinal.GetHashCode(Format);
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return (inConditionOperator != ConditionOperator.StartsWith && inConditionOperator != ConditionOperator.EndsWith);
        }

        public override Expression<Func<TimeSpan, TimeSpan, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch(inConditionOperator)
            {
                // These comparisons are exact, unlike AreEqualTyped, which allows a tolerance.
                case ConditionOperator.Equals: return (v, r) => v == r;
                case ConditionOperator.NotEquals: return (v, r) => v != r;
                case ConditionOperator.EqualsOrInferiorThan: return (v, r) => v <= r;
                case ConditionOperator.StrictlyInferiorThan: return (v, r) => v < r;
                case ConditionOperator.EqualsOrSuperiorThan: return (v, r) => v >= r;
                case ConditionOperator.StrictlySuperiorThan: return (v, r) => v > r;
                default: return null;
            }
        }

        public override Expression<Func<TSource, TimeSpan>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, TimeSpan>(inParameterTypePath);
        }

        /// <summary>
        /// For example, 90 minutes is written as "01:30:00" and 1 day 2 hours as "1.02:00:00".
        /// </summary>
        public override string SerializeTypedValue(TimeSpan inValue)
        {
            // "c" is culture-independent, so stored values read back the same on any machine.
            return inValue.ToString("c");
        }

        public override TimeSpan DeserializeTypedValue(string inString)
        {
            // Null or empty text gives TimeSpan.Zero, the same as DefaultTypedValue; any other
            // text that TimeSpan.Parse cannot read throws FormatException.
            return String.IsNullOrEmpty(inString)
                       ? TimeSpan.Zero
                       : TimeSpan.Parse(inString);
        }

        public override TimeSpan DefaultTypedValue
        {
            // Matches what DeserializeTypedValue returns for empty text, so an unset value and a
            // stored empty string read back alike.
            get { return TimeSpan.Zero; }
        }

        public override bool AreEqualTyped(TimeSpan inFirstValue, TimeSpan inSecondValue)
        {
            // Equality uses the extension's default tolerance, not an exact match.
            return inFirstValue.EqualsWithTol(inSecondValue);
        }
    }
}
