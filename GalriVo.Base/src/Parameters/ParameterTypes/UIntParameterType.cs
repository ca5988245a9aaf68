/*
 * Parameter type for uint values with optional lower and upper bounds and a step. The bounds live
 * in two validation rule objects added to Rules at construction. The Max, MaxValue, Min and
 * MinValue properties read and write those objects directly, so changing a bound changes
 * validation at once. The Bindable properties turn the bounds into inclusive limits and a step,
 * and return null when there is none.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class UintParameterType : ParameterType<uint>
    {
        private readonly IsInferiorUintValidationRule isInferiorRule;
        public Maximum Max { get { return isInferiorRule.Max; } set { isInferiorRule.Max = value; } }
        public uint MaxValue { get { return isInferiorRule.MaxValue; } set { isInferiorRule.MaxValue = value; } }

        private readonly IsSuperiorUintValidationRule isSuperiorRule;
        public Minimum Min { get { return isSuperiorRule.Min; } set { isSuperiorRule.Min = value; } }
        public uint MinValue { get { return isSuperiorRule.MinValue; } set { isSuperiorRule.MinValue = value; } }

        public uint Increment { get; set; }

        /// <summary>
        /// Inclusive upper limit: a strict bound steps down by one Increment, so MaxValue 10 with
        /// Increment 2 gives 8; with Increment 0 the strict bound itself is returned. The
        /// subtraction is unsigned, so MaxValue 0 with a positive Increment wraps around in an
        /// unchecked context.
        /// </summary>
        public uint? BindableMax
        {
            get
            {
                switch (Max)
                {
                    case Maximum.EqualsOrInferiorThan:
                        return MaxValue;
                    case Maximum.StrictlyInferiorThan:
                        return MaxValue - Increment;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Inclusive lower limit: MinValue 3, strict, with Increment 2 gives 5; any other Minimum
        /// gives null.
        /// </summary>
        public uint? BindableMin
        {
            get
            {
                switch (Min)
                {
                    case Minimum.EqualsOrSuperiorThan:
                        return MinValue;
                    case Minimum.StrictlySuperiorThan:
                        return MinValue + Increment;
                    default:
                        return null;
                }
            }
        }

        public uint? BindableIncrement
        {
            get
            {
                // A zero step is reported as no step.
                if (Increment == 0)
                    return null;

                return Increment;
            }
        }

        public UintParameterType()
        {
            isInferiorRule = new IsInferiorUintValidationRule();
            isSuperiorRule = new IsSuperiorUintValidationRule();

            // These are the same rule objects the bound properties forward to, so the properties
            // and validation stay in sync.
            Rules.Add(isInferiorRule);
            Rules.Add(isSuperiorRule);

            Increment = 0;
        }

        /// <summary>
        /// Two types are equal only when both bound kinds, both bound values and the step match,
        /// and the base fields agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as UintParameterType;
            if (other == null)
                return false;

            if (Max != other.Max)
                return false;

            if (MaxValue != other.MaxValue)
                return false;

            if (Min != other.Min)
                return false;

            if (MinValue != other.MinValue)
                return false;

            if (Increment != other.Increment)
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
            // Every operator but StartsWith and EndsWith is accepted; the where expressions below
            // cover the six comparison operators.
            return inConditionOperator != ConditionOperator.StartsWith &&
                   inConditionOperator != ConditionOperator.EndsWith;
        }

        public override Expression<Func<uint, uint, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    return (v, r) => v == r;
                case ConditionOperator.NotEquals:
                    return (v, r) => v != r;
                case ConditionOperator.EqualsOrInferiorThan:
                    // Gives the same result as v <= r, written as two comparisons; the strict
                    // forms below likewise equal v < r and v > r.
                    return (v, r) => v == r || v < r;
                case ConditionOperator.StrictlyInferiorThan:
                    return (v, r) => v != r && v < r;
                case ConditionOperator.EqualsOrSuperiorThan:
                    return (v, r) => v == r || v > r;
                case ConditionOperator.StrictlySuperiorThan:
                    return (v, r) => v != r && v > r;
                default:
                    return null;
            }
        }

        public override Expression<Func<TSource, uint>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, uint>(inParameterTypePath);
        }

        public override string SerializeTypedValue(uint inValue)
        {
            return inValue.ToString(CultureInfo.InvariantCulture);
        }

        public override uint DeserializeTypedValue(string inString)
        {
            // Empty text gives 0; a negative number or one above uint.MaxValue throws
            // OverflowException, and non-numeric text throws FormatException.
            return (string.IsNullOrEmpty(inString)) ? 0 : uint.Parse(inString, CultureInfo.InvariantCulture);
        }

        public override uint DefaultTypedValue => 0;

        public override bool AreEqualTyped(uint inFirstValue, uint inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }

        #endregion ParameterType
    }
}
