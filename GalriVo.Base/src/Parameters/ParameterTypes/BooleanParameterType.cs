/*
 * Boolean parameter that supports only equality tests, converts to text with bool.ToString and
 * back with bool.Parse, and defaults to false.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class BooleanParameterType : ParameterType<bool>
    {
        public BooleanParameterType()
        {
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals || inConditionOperator == ConditionOperator.NotEquals;
        }

        /// <summary>
        /// Returns expression trees that a query can translate. Any operator that CanUseCondition
        /// rejects gets null.
        /// </summary>
        public override Expression<Func<bool, bool, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals: return (v, r) => v == r;
                case ConditionOperator.NotEquals: return (v, r) => v != r;
                default: return null;
            }
        }

        public override Expression<Func<TSource, bool>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, bool>(inParameterTypePath);
        }

        public override string SerializeTypedValue(bool inValue)
        {
            // Writes "True" or "False", which DeserializeTypedValue parses back.
            return inValue.ToString();
        }

        public override bool DeserializeTypedValue(string inString)
        {
            // Null or empty text short-circuits to false without parsing. Otherwise bool.Parse
            // accepts "true"/"false" in any case but throws on text such as "1" or "yes".
            return !string.IsNullOrEmpty(inString) && bool.Parse(inString);
        }

        public override bool DefaultTypedValue
        {
            get { return false; }
        }

        public override bool AreEqualTyped(bool inFirstValue, bool inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }
    }
}
