/*
 * Parameter type for string values, with a MultiLines flag that defaults to false and takes part
 * in equality. Queries support only equality, inequality, prefix, suffix and case-insensitive
 * equality. Each operator maps to an expression comparing value v with reference r. Serialization
 * passes strings through unchanged, the default value is the empty string, and value equality is
 * exact and ordinal.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes a String value. Inherits from <see cref="ParameterType&lt;string&gt;"/>.
    /// </summary>
    public class StringParameterType : ParameterType<string>
    {
        #region Properties

        /// <summary>
        /// Set to false by the constructor and compared by Equals.
        /// </summary>
        public bool MultiLines { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="StringParameterType"/> class.
        /// </summary>
        public StringParameterType()
        {
            MultiLines = false;
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var other = obj as StringParameterType;
            if (other == null) return false;
            if (MultiLines != other.MultiLines) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region ParameterType<string> Members

        public override bool IsNullOrEmpty(object inValue)
        {
            // The as cast turns non-string values into null, so a boxed 5, for example, counts as
            // null or empty.
            var s = inValue as string;
            return string.IsNullOrEmpty(s);
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            // Only these six operators are accepted. Numeric ordering operators are refused.
            return (inConditionOperator == ConditionOperator.Equals) ||
                (inConditionOperator == ConditionOperator.NotEquals) ||
                (inConditionOperator == ConditionOperator.EndsWith) ||
                (inConditionOperator == ConditionOperator.StartsWith) ||
                (inConditionOperator == ConditionOperator.EqualsIgnoreCase) ||
                (inConditionOperator == ConditionOperator.NotEqualsIgnoreCase);
        }

        public override Expression<Func<string, string, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                // Ordinal and case-sensitive, so "abc" and "ABC" differ.
                case ConditionOperator.Equals: return (v, r) => v.Equals(r, StringComparison.Ordinal);
                case ConditionOperator.NotEquals: return (v, r) => v.Equals(r, StringComparison.Ordinal) == false;
                // A null value gives false instead of calling StartsWith. StartsWith(string)
                // without a StringComparison compares with the current culture, and EndsWith does
                // the same.
                case ConditionOperator.StartsWith: return (v, r) => v != null && v.StartsWith(r);
                case ConditionOperator.EndsWith: return (v, r) => v != null && v.EndsWith(r);
                // Ordinal ignoring case, so "Abc" and "aBC" count as equal.
                case ConditionOperator.EqualsIgnoreCase: return (v, r) => v.Equals(r, StringComparison.OrdinalIgnoreCase);
                case ConditionOperator.NotEqualsIgnoreCase: return (v, r) => v.Equals(r, StringComparison.OrdinalIgnoreCase) == false;
            }
            // Operators outside the six handled ones give null.
            return null;
        }

        public override Expression<Func<TSource, string>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, string>();
        }

        public override string SerializeTypedValue(string inValue)
        {
            // Strings are stored as they are, and null stays null both ways.
            return inValue;
        }

        public override string DeserializeTypedValue(string inString)
        {
            return inString;
        }

        public override string DefaultTypedValue
        {
            get { return string.Empty; }
        }

        public override bool AreEqualTyped(string inFirstValue, string inSecondValue)
        {
            // Ordinal comparison, with two nulls counting as equal.
            return string.Equals(inFirstValue, inSecondValue);
        }

        #endregion
    }
}
