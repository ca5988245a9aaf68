/*
 * Describes a Guid parameter whose queries support only Equals and NotEquals. Null, Guid.Empty and
 * any object that is not a Guid all count as empty, and the default value is Guid.Empty. Values
 * round-trip through Guid.ToString and Guid.Parse, and the Format string is compared ordinally in
 * Equals.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public class GuidParameterType

    public class GuidParameterType : ParameterType<Guid>
    {
        #region Properties

        public string Format { get; set; }

        #endregion

        #region C'tors

        public GuidParameterType()
        {
            Format = null;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            var type = obj as GuidParameterType;
            if (type == null)
            {
                return false;
            }

            if (!string.Equals(Format, type.Format, StringComparison.Ordinal))
            {
                return false;
            }

            return base.Equals(type);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool IsNullOrEmpty(object inValue)
        {
            // The as-cast gives null both for a null input and for an object that is not a Guid,
            // so either case counts as empty.
            var value = inValue as Guid?;
            if (value == null)
            {
                return true;
            }
            // Guid.Empty is also treated as empty, so an untouched default value reads as empty.
            if (value.Value == Guid.Empty)
            {
                return true;
            }
            return false;
        }

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return inConditionOperator == ConditionOperator.Equals || inConditionOperator == ConditionOperator.NotEquals;
        }

        public override Expression<Func<Guid, Guid, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    return (v, r) => v == r;

                case ConditionOperator.NotEquals:
                    return (v, r) => v != r;

                default:
                    // Any other operator returns null, consistent with CanUseCondition rejecting
                    // it.
                    return null;
            }
        }

        public override Expression<Func<TSource, Guid>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, Guid>();
        }

        public override string SerializeTypedValue(Guid inValue)
        {
            // The default ToString gives the hyphenated 32-digit form, which Guid.Parse accepts.
            return inValue.ToString();
        }

        public override Guid DeserializeTypedValue(string inString)
        {
            // Unlike the integer and date types, there is no empty-string case: Guid.Parse throws
            // ArgumentNullException for null and FormatException for unparsable text.
            return Guid.Parse(inString);
        }

        public override Guid DefaultTypedValue
        {
            get { return Guid.Empty; }
        }

        public override bool AreEqualTyped(Guid inFirstValue, Guid inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }

        #endregion
    }

#endregion
}
