/*
 * Base for parameters whose value is any IEnumerable, stored as one string of items joined by
 * Separator. Serializing writes each item's ToString, and deserializing splits the text with
 * Separate. Items therefore come back as strings whatever their original type. Two instances are
 * equal only if their separators match and the base comparison agrees.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public abstract class EnumerableParameterType : ParameterType<IEnumerable>
    {
        public char Separator { get; set;}

        protected EnumerableParameterType()
        {
            // Starts from the shared default separator, so instances differ only when a caller
            // sets another one.
            Separator = ConcatenationExtensions.DefaultSeparator;
        }

        public override bool Equals(object obj)
        {
            EnumerableParameterType other = obj as EnumerableParameterType;
            if (other == null) return false;
            // Two types that differ only in separator would write and read different text, so they
            // must not compare equal.
            if (Separator != other.Separator) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            // Hash on the separator, which Equals requires to match, so equal instances hash alike.
            return Separator.GetHashCode();
        }

        public override bool IsNullOrEmpty(object inValue)
        {
            IEnumerable inList = inValue as IEnumerable;
            // Only null, or a value that is not enumerable, counts as empty; a collection with
            // zero items does not.
            return inList == null;
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals || inConditionOperator == ConditionOperator.NotEquals;
        }

        public override Expression<Func<IEnumerable, IEnumerable, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                // object.Equals compares the two collections as objects, not item by item.
                case ConditionOperator.Equals: return (v, r) => Equals(v, r);
                case ConditionOperator.NotEquals: return (v, r) => !Equals(v, r);
                default: return null;
            }
        }

        public override Expression<Func<TSource, IEnumerable>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, IEnumerable>(inParameterTypePath);
        }

        public override string SerializeTypedValue(IEnumerable inValue)
        {
            // Null maps to null. Items are joined in enumeration order, and each item must be
            // non-null for ToString to succeed.
            if (inValue == null) return null;
            List<string> strings = new List<string>();
            foreach (object item in inValue)
            {
                strings.Add(item.ToString());
            }
            return strings.Concatenate(Separator);
        }

        public override IEnumerable DeserializeTypedValue(string inString)
        {
            return inString.Separate(Separator);
        }

        public override IEnumerable DefaultTypedValue
        {
            get { return null; }
        }
    }
}
