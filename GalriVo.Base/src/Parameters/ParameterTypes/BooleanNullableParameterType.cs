/*
 * Parameter type for an optional boolean where null means no value. Queries support only equality
 * and inequality, and values round-trip through text with the empty string standing for null.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class BooleanNullableParameterType : ParameterType<bool?>
    {
        public BooleanNullableParameterType()
        {
        }

        #region ParameterType

        /// <summary>
        /// Every other operator is refused, and GetWhereExpressionTypedValue returns null for those
        /// same operators, so callers should check here first.
        /// </summary>
        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals ||
                   inConditionOperator == ConditionOperator.NotEquals;
        }

        public override Expression<Func<bool?, bool?, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    // Lifted nullable comparison: null equals null, and null differs from both
                    // true and false.
                    return (v, r) => v == r;
                case ConditionOperator.NotEquals:
                    return (v, r) => v != r;
                default:
                    return null;
            }
        }

        public override Expression<Func<TSource, bool?>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, bool?>(inParameterTypePath);
        }

        public override string SerializeTypedValue(bool? inValue)
        {
            // Null becomes the empty string, and true and false become their bool.ToString forms,
            // which DeserializeTypedValue reads back.
            return inValue?.ToString() ?? string.Empty;
        }

        public override bool? DeserializeTypedValue(string inString)
        {
            // bool.Parse ignores case and surrounding whitespace, and throws FormatException for
            // any other text.
            return (string.IsNullOrEmpty(inString)) ? default(bool?) : bool.Parse(inString);
        }

        public override bool? DefaultTypedValue => default(bool?);

        public override bool AreEqualTyped(bool? inFirstValue, bool? inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }

        #endregion ParameterType
    }
}
