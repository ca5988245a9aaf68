using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Nullable integer parameter whose bounds live in two validation rules created in the
    /// constructor and added to Rules. Max, MaxValue, Min and MinValue forward straight to those
    /// rule objects, so setting them changes validation directly. The Bindable properties turn
    /// those bounds and Increment into inclusive limits and a step, or null when there is none.
    /// Values are written as invariant-culture text, with an empty string for null.
    /// </summary>
    public class IntegerNullableParameterType : ParameterType<int?>
    {
        /// <summary>
        /// Readonly and shared with Rules: these are the very instances that validate, so the
        /// forwarding properties must keep using them.
        /// </summary>
        private readonly IsInferiorIntegerNullableValidationRule isInferiorRule;
        private readonly IsSuperiorIntegerNullableValidationRule isSuperiorRule;

        public Maximum Max
        {
            get { return isInferiorRule.Max; }
            set { isInferiorRule.Max = value; }
        }

        public int MaxValue
        {
            get { return isInferiorRule.MaxValue; }
            set { isInferiorRule.MaxValue = value; }
        }

        public Minimum Min
        {
            get { return isSuperiorRule.Min; }
            set { isSuperiorRule.Min = value; }
        }

        public int MinValue
        {
            get { return isSuperiorRule.MinValue; }
            set { isSuperiorRule.MinValue = value; }
        }

        public int Increment { get; set; }

        public int? BindableMax
        {
            get
            {
                // Converts the bound into an inclusive limit. With StrictlyInferiorThan, MaxValue
                // 10 and Increment 1, this gives 9. With the default Increment of 0, a strict
                // bound gives back MaxValue itself. Any other Max setting yields null.
                switch (Max)
                {
                    case Maximum.EqualsOrInferiorThan:
                        return MaxValue;
                    case Maximum.StrictlyInferiorThan:
                        return MaxValue - Increment;
                    default: return null;
                }
            }
        }

        public int? BindableMin
        {
            get
            {
                // Mirrors BindableMax: StrictlySuperiorThan with MinValue 0 and Increment 5 gives
                // 5, an inclusive bound gives MinValue, and other settings give null.
                switch (Min)
                {
                    case Minimum.EqualsOrSuperiorThan:
                        return MinValue;
                    case Minimum.StrictlySuperiorThan:
                        return MinValue + Increment;
                    default: return null;
                }
            }
        }

        public int? BindableIncrement
        {
            get
            {
                // An Increment of 0 means no step and is exposed as null.
                return Increment == 0
                    ? null
                    : Increment;
            }
        }

        public IntegerNullableParameterType()
        {
            isInferiorRule = new IsInferiorIntegerNullableValidationRule();
            isSuperiorRule = new IsSuperiorIntegerNullableValidationRule();
            Rules.Add(isInferiorRule);
            Rules.Add(isSuperiorRule);
            // An Increment of 0 keeps strict bounds equal to their limit values in the Bindable
            // properties.
            Increment = 0;
        }

        public override bool Equals(object obj)
        {
            IntegerNullableParameterType other = obj as IntegerNullableParameterType;
            if (other == null) return false;
            // Every bound setting and the increment must match before the base comparison is
            // consulted.
            if (Max != other.Max) return false;
            if (MaxValue != other.MaxValue) return false;
            if (Min != other.Min) return false;
            if (MinValue != other.MinValue) return false;
            if (Increment != other.Increment) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            // Rejects only the text operators StartsWith and EndsWith.
            return (inConditionOperator != ConditionOperator.StartsWith && inConditionOperator != ConditionOperator.EndsWith);
        }

        public override Expression<Func<int?, int?, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals: return (v, r) => v == r;
                case ConditionOperator.NotEquals: return (v, r) => v != r;
                // These are lifted nullable comparisons. With v = null and r = 3, both v == r and
                // v < r are false, so the result is false. With both null, v == r makes
                // EqualsOrInferiorThan true.
                case ConditionOperator.EqualsOrInferiorThan: return (v, r) => v == r || v < r;
                case ConditionOperator.StrictlyInferiorThan: return (v, r) => v != r && v < r;
                case ConditionOperator.EqualsOrSuperiorThan: return (v, r) => v == r || v > r;
                case ConditionOperator.StrictlySuperiorThan: return (v, r) => v != r && v > r;
                default: return null;
            }
        }

        public override Expression<Func<TSource, int?>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, int?>(inParameterTypePath);
        }

        public override string SerializeTypedValue(int? inValue)
        {
            // Null becomes an empty string, which DeserializeTypedValue reads back as null; 42
            // becomes "42".
            if (!inValue.HasValue) return string.Empty;
            return inValue.Value.ToString(CultureInfo.InvariantCulture);
        }

        public override int? DeserializeTypedValue(string inString)
        {
            // int.Parse with the invariant culture throws on non-numeric text or values outside
            // the int range.
            return string.IsNullOrEmpty(inString)
                       ? null
                       : int.Parse(inString, CultureInfo.InvariantCulture);
        }

        public override int? DefaultTypedValue
        {
            get { return null; }
        }

        protected override bool HasInvalidCast(object inValue)
        {
            // A boxed int? is boxed as a plain int, so both int and int? values pass, and so does
            // null.
            return inValue != null && !(inValue is int?);
        }

        public override bool AreEqualTyped(int? inFirstValue, int? inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }
    }
}
