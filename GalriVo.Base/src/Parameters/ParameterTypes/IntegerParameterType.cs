/*
 * Describes an int parameter with optional lower and upper bounds and a step. The bounds live in
 * two validation rule objects that the constructor registers in Rules, so the Max, MaxValue, Min
 * and MinValue properties read and write those rules directly and validation sees every change.
 * The Bindable properties turn the bounds and the step into nullable limits. Queries support every
 * comparison except StartsWith and EndsWith, and every aggregate function. Empty stored text reads
 * as 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public class IntegerParameterType

    public class IntegerParameterType : ParameterType<int>
    {
        #region Fields

        /// <summary>
        /// The upper-bound rule is the only storage for Max and MaxValue; those properties have no
        /// backing field of their own.
        /// </summary>
        private readonly IsInferiorIntegerValidationRule isInferiorRule;
        /// <summary>
        /// The lower-bound rule is the only storage for Min and MinValue.
        /// </summary>
        private readonly IsSuperiorIntegerValidationRule isSuperiorRule;

        #endregion

        /// <summary>
        /// Get/Set the value Maximum Type
        /// </summary>
        public Maximum Max
        {
            get { return isInferiorRule.Max; }
            set { isInferiorRule.Max = value; }
        }

        /// <summary>
        /// Get/Set the value to compare with for the Max limit
        /// </summary>
        public int MaxValue
        {
            get { return isInferiorRule.MaxValue; }
            set { isInferiorRule.MaxValue = value; }
        }


        /// <summary>
        /// Get/Set the value minimum Type
        /// </summary>
        public Minimum Min
        {
            get { return isSuperiorRule.Min; }
            set { isSuperiorRule.Min = value; }
        }

        /// <summary>
        /// Get/Set the value to compare with for the Min limit
        /// </summary>
        public int MinValue
        {
            get { return isSuperiorRule.MinValue; }
            set { isSuperiorRule.MinValue = value; }
        }

        /// <summary>
        /// Get/Set the value for the increment
        /// ignore if == 0;
        /// </summary>
        public int Increment { get; set; }

        /// <summary>
        /// Get the Max limit value depending of the MaxValue and the Increment.
        /// </summary>
        public int? BindableMax
        {
            get
            {
                // An inclusive maximum is returned as it is, and a strict one is lowered by one
                // step: MaxValue 10 with Increment 2 gives 8. Any other Maximum value gives null.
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
        /// Get the Min limit value depending of the MinValue and the Increment.
        /// </summary>
        public int? BindableMin
        {
            get
            {
                // This mirrors BindableMax: under StrictlySuperiorThan, MinValue 0 with Increment
                // 5 gives 5. An inclusive minimum returns MinValue, and any other Minimum gives
                // null.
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

        /// <summary>
        /// Get the increment limit value.
        /// </summary>
        public int? BindableIncrement
        {
            get
            {
                // An Increment of 0 means no step and is reported as null.
                if (Increment == 0)
                {
                    return null;
                }
                return Increment;
            }
        }

        public IntegerParameterType()
        {
            isInferiorRule = new IsInferiorIntegerValidationRule();
            isSuperiorRule = new IsSuperiorIntegerValidationRule();
            // The same rule instances are added to Rules, so changes made through the bound
            // properties reach validation.
            Rules.Add(isInferiorRule);
            Rules.Add(isSuperiorRule);
            Increment = 0;
        }

        public override bool Equals(object obj)
        {
            var type = obj as IntegerParameterType;
            if (type == null)
            {
                return false;
            }

            // Every bound, its comparison kind and the step must all match before the base
            // comparison runs.
            if (Max != type.Max)
            {
                return false;
            }
            if (MaxValue != type.MaxValue)
            {
                return false;
            }
            if (Min != type.Min)
            {
                return false;
            }
            if (MinValue != type.MinValue)
            {
                return false;
            }
            if (Increment != type.Increment)
            {
                return false;
            }

            return base.Equals(type);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator != ConditionOperator.StartsWith && inConditionOperator != ConditionOperator.EndsWith;
        }

        public override bool CanUseFunction(QueryFunction inFunction)
        {
            // All functions are allowed, and Function handles Count, Average, Min, Max and Sum.
            return true;
        }

        public override double Function<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction)
        {
            switch (inFunction)
            {
                case QueryFunction.Count:
                   // Count ignores the path and counts the source rows.
                   return  inSource.Count();
                case QueryFunction.Average:
                    // Average, Min, Max and Sum work on the value selected by
                    // GetFunctionExpressionTypedValue, and whatever they produce is returned as a
                    // double.
                    return inSource.Average (GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                case QueryFunction.Min:
                    return inSource.Min (GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                case QueryFunction.Max:
                    return inSource.Max (GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                case QueryFunction.Sum:
                    return inSource.Sum (GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
                default:
                    // A QueryFunction without a case throws ArgumentOutOfRangeException naming
                    // inFunction.
                    throw new ArgumentOutOfRangeException("inFunction", inFunction, null);
            }
        }

        public override Expression<Func<int, int, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    return (v, r) => v == r;

                case ConditionOperator.NotEquals:
                    return (v, r) => v != r;

                case ConditionOperator.EqualsOrInferiorThan:
                    // These compound forms give the same results as <=, <, >= and > on ints. For
                    // example, 3 against 5 is true for both EqualsOrInferiorThan and
                    // StrictlyInferiorThan, while 5 against 5 is true only for
                    // EqualsOrInferiorThan.
                    return (v, r) => v == r || v < r;

                case ConditionOperator.StrictlyInferiorThan:
                    return (v, r) => v != r && v < r;

                case ConditionOperator.EqualsOrSuperiorThan:
                    return (v, r) => v == r || v > r;

                case ConditionOperator.StrictlySuperiorThan:
                    return (v, r) => v != r && v > r;

                default:
                    // Operators without a case return null.
                    return null;
            }
        }

        public override Expression<Func<TSource, int>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, int>();
        }

        public override string SerializeTypedValue(int inValue)
        {
            // The invariant culture keeps the stored digits and minus sign independent of the
            // machine's locale, matching the parse below.
            return inValue.ToString(CultureInfo.InvariantCulture);
        }

        public override int DeserializeTypedValue(string inString)
        {
            // Null or empty text becomes 0, the same as DefaultTypedValue. Any other text must be
            // an invariant-culture integer; otherwise int.Parse throws FormatException, or
            // OverflowException when the number is outside the int range.
            return string.IsNullOrEmpty(inString) ? default(int) : int.Parse(inString, CultureInfo.InvariantCulture);
        }

        public override int DefaultTypedValue
        {
            get { return default(int); }
        }

        public override bool AreEqualTyped(int inFirstValue, int inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }
    }

#endregion
}
