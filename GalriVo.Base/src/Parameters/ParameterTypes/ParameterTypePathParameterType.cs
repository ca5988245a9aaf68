/*
 * Parameter whose value is an IParameterTypePath, stored as its identifier string. GetIdentifier
 * writes the path and GetParameterTypePathFromIdentifier rebuilds it. Only equality conditions are
 * supported, and the default value is null. ParameterTypeFilter starts at None.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class ParameterTypePathParameterType : ParameterType<IParameterTypePath>
    {
        public ParameterTypeFilters ParameterTypeFilter { get; set; }

        public ParameterTypePathParameterType()
        {
            ParameterTypeFilter = ParameterTypeFilters.None;
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals || inConditionOperator == ConditionOperator.NotEquals;
        }

        public override Expression<Func<IParameterTypePath, IParameterTypePath, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                // The == operator on interface operands compares references, whereas AreEqualTyped
                // uses object.Equals, which honors an overridden Equals.
                case ConditionOperator.Equals: return (v, r) => v == r;
                case ConditionOperator.NotEquals: return (v, r) => v != r;
                default: return null;
            }
        }

        public override Expression<Func<TSource, IParameterTypePath>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, IParameterTypePath>(inParameterTypePath);
        }

        public override string SerializeTypedValue(IParameterTypePath inValue)
        {
            // Null is written as an empty string rather than as null.
            if (inValue == null) return string.Empty;
            return inValue.GetIdentifier();
        }

        public override IParameterTypePath DeserializeTypedValue(string inString)
        {
            return inString.GetParameterTypePathFromIdentifier();
        }

        public override IParameterTypePath DefaultTypedValue
        {
            get { return null; }
        }

        protected override bool HasInvalidCast(object inValue)
        {
            // Accepts null and any object whose runtime type implements or derives from
            // IParameterTypePath.
            return inValue != null && !inValue.GetType().ImplementsOrIsSubclassOf(typeof(IParameterTypePath));
        }

        public override bool AreEqualTyped(IParameterTypePath inFirstValue, IParameterTypePath inSecondValue)
        {
            return Equals(inFirstValue, inSecondValue);
        }
    }
}
