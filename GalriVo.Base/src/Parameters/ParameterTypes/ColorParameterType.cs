/*
 * Parameter type for Color values, compared channel by channel in queries and through
 * ColorEqualityComparer in memory. Any value that is not a Color, null included, counts as empty,
 * and text round-trips through Color.ToString with format "X4" and Color.Parse.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using GalriVo.Base.Comparers;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class ColorParameterType : ParameterType<Color>
    {
        public ColorParameterType()
        {
        }

        public override bool Equals(object obj)
        {
            // An argument that is not a ColorParameterType becomes null, which the base Equals
            // rejects. Two color parameter types therefore compare equal only when their property,
            // value type and category match.
            return base.Equals(obj as ColorParameterType);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool IsNullOrEmpty(object inValue)
        {
            // Uses a type test rather than a null test, so a value of another type is also
            // reported as empty, and ErrorIfNullOrEmpty then rejects it in Validate.
            return !(inValue is Color);
        }

        #region ParameterType

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals ||
                   inConditionOperator == ConditionOperator.NotEquals;
        }

        public override Expression<Func<Color, Color, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    // All four channels must match, alpha included, so an opaque and a transparent
                    // version of the same RGB differ.
                    return (v, r) => v.R == r.R && v.G == r.G && v.B == r.B && v.A == r.A;
                case ConditionOperator.NotEquals:
                    // De Morgan negation of the equality test: one differing channel is enough.
                    return (v, r) => v.R != r.R || v.G != r.G || v.B != r.B || v.A != r.A;
                default:
                    return null;
            }
        }

        public override Expression<Func<TSource, Color>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ExpressionExtensions.GetSelectorExpression<TSource, Color>(inParameterTypePath);
        }

        public override string SerializeTypedValue(Color inValue)
        {
            return inValue.ToString("X4", CultureInfo.InvariantCulture);
        }

        public override Color DeserializeTypedValue(string inString)
        {
            return Color.Parse(inString);
        }

        /// <summary>
        /// Handed out boxed through DefaultValue in the base class.
        /// </summary>
        public override Color DefaultTypedValue => Color.Transparent;

        public override bool AreEqualTyped(Color inFirstValue, Color inSecondValue)
        {
            return ColorEqualityComparer.Instance.Equals(inFirstValue, inSecondValue);
        }

        #endregion ParameterType
    }
}
