/*
 * Generic base for parameter types of values of type T. It holds the edited PropertyInfo, a
 * category and validation rules, and turns untyped IParameterType calls, which pass object values
 * and LambdaExpression trees, into calls on typed members that subclasses implement. Validate runs
 * the null-or-empty check, then ValidateRules, which checks the runtime type through
 * HasInvalidCast before handing typed values to ValidateRulesTyped and Rules. Select and GroupBy
 * build on the selector from GetSelectExpressionTypedValue, while serialization and equality cast
 * object values to T before using the typed overrides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterInfos;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public abstract class ParameterType<T> : LocalisableDescription, IParameterType
    {
        /// <summary>
        /// Stays null until the Property setter accepts a PropertyInfo.
        /// </summary>
        private PropertyInfo property;

        /// <summary>
        /// Public so subclasses and callers can add rules; ValidateRulesTyped runs them against
        /// typed values.
        /// </summary>
        public ValidationRules<T> Rules;

        protected ParameterType()
        {
            ErrorIfNullOrEmpty = false;
            property = null;
            Rules = new ValidationRules<T>();
        }

        public override string ToString()
        {
            return property.DeclaringType?.ToString() + " - " + property.Name;
        }

        public override bool Equals(object obj)
        {
            // Accepts any IParameterType and compares property, value type and category
            // (ordinally); subclasses check their own settings first and then call this.
            var other = obj as IParameterType;
            if (other == null)
                return false;

            if (!object.Equals(Property, other.Property))
                return false;

            if (ParameterValueType != other.ParameterValueType)
                return false;

            if (!string.Equals(Category, other.Category, StringComparison.Ordinal))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #region IParameterType

        public virtual IParameter GenerateParameter(IParametersContainer inOwner, IParameterTypePath inPath, IParameterInfo inInfo)
        {
            // Without parameter info a plain Parameter<T> is built; otherwise the info object
            // chooses the parameter to create.
            return inInfo == null ? 
                new Parameter<T>(this, inOwner, inPath) : 
                inInfo.GenerateParameter<T>(this, inOwner, inPath);
        }

        public virtual IQueryConditionData GenerateDefaultQueryCondition(IParameterTypePath inPath)
        {
            return new QueryConditionData
            {
                Path = inPath
            };
        }

        public virtual bool CanUseFunction(QueryFunction inFunction)
        {
            // Only counting is allowed by default, while Function returns NaN until a subclass
            // overrides it.
            return (inFunction == QueryFunction.Count);
        }

        public virtual bool IsNullOrEmpty(object inValue)
        {
            return (inValue == null);
        }

        public virtual IEnumerable Select<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath)
        {
            var selectExpression = GetSelectExpressionTypedValue<TSource>(inParameterTypePath);
            // The selector stays an expression tree, so an IQueryable provider can translate the
            // projection instead of running it in memory.
            return inSource.Select(selectExpression);
        }

        public virtual IQueryable<IEnumerable<TSource>> GroupBy<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath)
        {
            var selectExpression = GetGroupByExpressionTypedValue<TSource>(inParameterTypePath);
            // Each IGrouping<T, TSource> is an IEnumerable<TSource>, and IQueryable is covariant,
            // so the grouped query is returned as groups of source items without the key in the
            // declared type.
            return inSource.GroupBy(selectExpression);
        }

        public virtual double Function<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction)
        {
            return double.NaN;
        }

        public virtual bool AreEqual(object inFirstValue, object inSecondValue)
        {
            // The typed comparison runs only when both values pass the cast check; otherwise
            // object.Equals decides. With T as uint, a boxed uint 1 against a boxed int 1 falls
            // back to object.Equals and gives false.
            return (!HasInvalidCast(inFirstValue) && !HasInvalidCast(inSecondValue)) ?
                AreEqualTyped((T)inFirstValue, (T)inSecondValue) :
                object.Equals(inFirstValue, inSecondValue);
        }

        public virtual LambdaExpression GetWhereExpression(ConditionOperator inConditionOperator)
        {
            return GetWhereExpressionTypedValue(inConditionOperator);
        }

        public virtual LambdaExpression GetSelectExpression<TSource>(IParameterTypePath inParameterTypePath)
        {
            return GetSelectExpressionTypedValue<TSource>(inParameterTypePath);
        }

        public virtual LambdaExpression GetGroupByExpression<TSource>(IParameterTypePath inParameterTypePath)
        {
            return GetGroupByExpressionTypedValue<TSource>(inParameterTypePath);
        }

        public virtual Type ParameterValueType => typeof(T);

        public PropertyInfo Property
        {
            get
            {
                return property;
            }
            set
            {
                // Assigning null is ignored, so once set the property cannot be cleared through
                // this setter.
                if (value == null)
                    return;

                // The property's type must implement or derive from ParameterValueType, which
                // subclasses may override.
                if (!value.PropertyType.ImplementsOrIsSubclassOf(ParameterValueType))
                    throw new ArgumentException($"This parameter '{value.PropertyType}' can not be used to edit this type of property '{ParameterValueType}'");

                property = value;
            }
        }

        public virtual IEnumerable<PropertyInfo> SubProperties
        {
            get
            {
                yield break;
            }
        }

        public string Category { get; set; }

        public bool ErrorIfNullOrEmpty { get; set; }

        public bool Validate(object inValue, out List<ValidationResult> outValidationResults)
        {
            bool valid = true;
            outValidationResults = new List<ValidationResult>(2);

            // When null or empty values are errors, this single error is returned and the rules
            // are not run.
            if (ErrorIfNullOrEmpty && IsNullOrEmpty(inValue))
            {
                outValidationResults.Add(new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_NullOrEmpty));
                return false;
            }

            foreach (var validationResult in ValidateRules(inValue))
            {
                // Only non-success results are kept, and any one of them makes the whole value
                // invalid.
                if (validationResult.Return == ValidationReturn.Success)
                    continue;

                outValidationResults.Add(validationResult);
                valid = false;
            }

            return valid;
        }

        public virtual bool Filter(ParameterTypeFilters inFilter)
        {
            // True only when the filter includes OnlyNumerics and T is none of int, double, long
            // or uint. With T as string the result is true, with T as int it is false, and without
            // OnlyNumerics it is always false.
            return (inFilter.Contains(ParameterTypeFilters.OnlyNumerics) &&
                    (typeof(T) != typeof(int) &&
                    typeof(T) != typeof(double) &&
                    typeof(T) != typeof(long) &&
                    typeof(T) != typeof(uint)));
        }

        public virtual bool CanUseValue(object inValue)
        {
            return !HasInvalidCast(inValue);
        }

        public virtual string GetValueDescription(object inOwner)
        {
            // Reads the property twice; a null value gives the empty string, and anything else
            // gives its ToString.
            return (Property.GetValue(inOwner)) == null ? string.Empty : Property.GetValue(inOwner).ToString();
        }

        public string SerializeValue(object inValue)
        {
            // Direct cast: a value of another type throws InvalidCastException, and null throws
            // when T is a value type.
            return SerializeTypedValue((T)inValue);
        }

        public object DeserializeValue(string inString)
        {
            return DeserializeTypedValue(inString);
        }

        public object DefaultValue => DefaultTypedValue;

        #endregion IParameterType

        #region Abstract & Virtual

        public abstract bool CanUseCondition(ConditionOperator inConditionOperator);

        public abstract Expression<Func<T, T, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator);

        public abstract Expression<Func<TSource, T>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath);

        public virtual Expression<Func<TSource, T>> GetFunctionExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath, QueryFunction inFunction)
        {
            return GetSelectExpressionTypedValue<TSource>(inParameterTypePath);
        }

        public virtual Expression<Func<TSource, T>> GetGroupByExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return GetSelectExpressionTypedValue<TSource>(inParameterTypePath);
        }

        public abstract bool AreEqualTyped(T inFirstValue, T inSecondValue);

        public abstract string SerializeTypedValue(T inValue);

        public abstract T DeserializeTypedValue(string inString);

        public abstract T DefaultTypedValue { get; }

        protected virtual bool HasInvalidCast(object inValue)
        {
            // A value is invalid when it is non-null but not a T, or null while T is a value type.
            // With T as uint, null and a boxed int are both invalid; with T as string, null is
            // valid.
            return ((inValue != null && !(inValue is T)) || (inValue == null && typeof(T).GetTypeInfo().IsValueType));
        }

        #endregion Abstract & Virtual

        #region Protected method

        protected virtual IEnumerable<ValidationResult> ValidateRules(object inValue)
        {
            var invalidCast = HasInvalidCast(inValue);
            if (invalidCast)
            {
                // EmptyItem values fail the cast check but produce no result, so unless the
                // null-or-empty check catches them, Validate reports them valid.
                if (!(inValue is EmptyItem))
                    yield return new ValidationResult(ValidationReturn.Error, Resources.ValidationRule_Type);
            }
            else
            {
                foreach (ValidationResult result in ValidateRulesTyped((T)inValue))
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Subclasses override this to change how a typed value meets Rules, as the
        /// separator-splitting type does.
        /// </summary>
        protected virtual IEnumerable<ValidationResult> ValidateRulesTyped(T inValue)
        {
            foreach (var result in Rules.Validate(inValue))
            {
                yield return result;
            }
        }

        #endregion Protected method
    }
}
