/*
 * List-of-strings parameter stored as one string, joined with Concatenate on Separator and split
 * back with Separate. A null list and a list with zero items both count as empty. Instances are
 * equal when their separators match and the base comparison agrees. AreEqualTyped compares
 * contents through ListEquals, whereas the where expressions compare references.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class StringListParameterType : ParameterType<List<string>>
    {
        public char Separator { get; set; }

        public StringListParameterType()
        {
            // Uses the shared default separator so that serialized lists match other list types
            // unless a caller sets another one.
            Separator = ConcatenationExtensions.DefaultSeparator;
        }

        public override bool Equals(object obj)
        {
            StringListParameterType other = obj as StringListParameterType;
            if (other == null) return false;
            // The separator decides how text is split, so types that differ only in separator must
            // not compare equal.
            if (Separator != other.Separator) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override bool IsNullOrEmpty(object inValue)
        {
            List<string> stringListValue = inValue as List<string>;
            // A list with zero items counts as empty, so null and [] are treated alike.
            return stringListValue == null || stringListValue.Count == 0;
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals || inConditionOperator == ConditionOperator.NotEquals;
        }

        public override Expression<Func<List<string>, List<string>, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                // On List<string> operands, == compares references, so two distinct lists with the
                // same items are not equal here.
                case ConditionOperator.Equals: return (v, r) => v == r;
                case ConditionOperator.NotEquals: return (v, r) => v != r;
                default: return null;
            }
        }

        public override Expression<Func<TSource, List<string>>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, List<string>>(inParameterTypePath);
        }

        public override string SerializeTypedValue(List<string> inValue)
        {
            // Joins items in list order with Separator; DeserializeTypedValue splits on that same
            // character.
            return inValue.Concatenate(Separator);
        }

        public override List<string> DeserializeTypedValue(string inString)
        {
            return inString.Separate(Separator);
        }

        public override List<string> DefaultTypedValue
        {
            // Null is the default, and IsNullOrEmpty reports it as empty.
            get { return null; }
        }

        public override bool AreEqualTyped(List<string> inFirstValue, List<string> inSecondValue)
        {
            // Compares through the ListEquals extension, called on the first list.
            return inFirstValue.ListEquals(inSecondValue);
        }
    }
}
