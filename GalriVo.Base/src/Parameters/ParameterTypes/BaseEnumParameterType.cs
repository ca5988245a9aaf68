/*
 * Handles enum-valued parameters: it lists the values a user can pick, describes them, compares
 * them, and converts them to and from text. A subclass must set EnumType before Values,
 * serialization or the where expressions are used, because each of them reads it. Values is built
 * on first read from the enum's declared members minus SkippedValues, then cached. Later changes
 * to EnumType or SkippedValues therefore do not reach it. The default value and parsing an empty
 * string both fall back to a first member, but of different lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public abstract class BaseEnumParameterType<T> : ParameterType<T>
    {
        /// <summary>
        /// Protected so an overriding SkippedValues getter can fill the array itself, as
        /// LanguageParameterType does.
        /// </summary>
        protected T[]               skippedValues;
        private List<object>    values;

        public override Type ParameterValueType
        {
            get { return EnumType; }
        }

        public virtual Type EnumType { get; set;}

        public virtual T[] SkippedValues{
            get { return skippedValues; }
            set { skippedValues = value; }
        }

        public virtual IList<object> Values
        {
            get
            {
                // Lazy cache: with an enum {A, B, C} and SkippedValues {B}, the first read stores
                // [A, C] and every later read returns that same list.
                if (values == null)
                {
                    values = new List<object>(10);
                    // The foreach casts each boxed member to T, so T must be the type of
                    // EnumType's members or the cast throws.
                    foreach (T value in Enum.GetValues(EnumType))
                    {
                        // Goes through the virtual SkippedValues property rather than the field,
                        // so an override can compute the skip list on demand.
                        if (SkippedValues == null || !SkippedValues.Contains(value))
                            values.Add(value);
                    }
                }
                return values;
            }
        }

        protected BaseEnumParameterType()
        {
            EnumType      = null;                  // We do not know the type of ENUM
            skippedValues = null;    // No value if skipped
            values        = null;                  // Will be populated when values will be called
        }

        public override string GetValueDescription(object inOwner)
        {
            object val = Property.GetValue(inOwner);
            if (val == null) return string.Empty;
            // A value that is not a single declared member, such as an out-of-range cast integer,
            // is described by the base class instead of being localized.
            return Enum.IsDefined(EnumType, val) 
                    ? ((Enum)val).Localize() 
                    : base.GetValueDescription(inOwner);
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals || inConditionOperator == ConditionOperator.NotEquals;
        }

        /// <summary>
        /// Builds an untyped two-argument lambda over EnumType. Operators outside CanUseCondition
        /// yield null.
        /// </summary>
        public override LambdaExpression GetWhereExpression(ConditionOperator inConditionOperator)
        {
            ParameterExpression value          = Expression.Parameter(EnumType, "v");
            ParameterExpression compareToValue = Expression.Parameter(EnumType, "r");
            Expression          body;

            switch (inConditionOperator)
            {
                case ConditionOperator.Equals: body = Expression.Equal(value, compareToValue); break;
                case ConditionOperator.NotEquals: body = Expression.NotEqual(value, compareToValue); break;
                default: return null;
            }

            return Expression.Lambda(body, value, compareToValue);
        }

        public override Expression<Func<T, T, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                // Resolves to the static object.Equals, so both enum values are boxed and compared
                // by value.
                case ConditionOperator.Equals: return (v, r) => Equals(v, r);
                case ConditionOperator.NotEquals: return (v, r) => !Equals(v, r);
                default: return null;
            }
        }

        public override Expression<Func<TSource, T>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, T>(inParameterTypePath);
        }

        public override string SerializeTypedValue(T inValue)
        {
            // Enum.ToObject turns T into an enum instance of EnumType. GetName gives null for a
            // value with no declared name.
            return Enum.GetName(EnumType, Enum.ToObject(EnumType, inValue));
        }

        public override T DeserializeTypedValue(string inString)
        {
            // Empty text gives the first declared member even if it is skipped. Other text must be
            // an exact member name, or Enum.Parse throws.
            return String.IsNullOrEmpty(inString)
                       ? (T)Enum.GetValues(EnumType).GetValue(0)
                       : (T)Enum.Parse(EnumType, inString);
        }

        public override T DefaultTypedValue
        {
            // Prefers the first non-skipped value: with {A, B, C} and A skipped, the default is B.
            // It falls back to the first declared member only when every value is skipped.
            get { return Values.Count > 0 ? (T)Values[0] : (T)Enum.GetValues(EnumType).GetValue(0); }
        }
    }
}
