/*
 * Describes a date-and-time parameter. Values are written in the invariant culture, parsed back
 * with the same culture and compared through a tolerance helper. Queries accept every operator
 * except StartsWith and EndsWith. An empty stored string and the default value both become the
 * current local time.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public class DateTimeParameterType

    public class DateTimeParameterType : ParameterType<DateTime>
    {
        #region Properties

        /// <summary>
        /// Get/Set the value of the format
        /// </summary>
        public string Format { get; set; }

        #endregion

        #region C'tors

        public DateTimeParameterType()
        {
            Format = "f";
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            var type = obj as DateTimeParameterType;
            if (type == null)
            {
                return false;
            }

            // The comparison is ordinal, so two formats that differ only in letter case make the
            // types unequal.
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

        public override bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            // Every operator except StartsWith and EndsWith is accepted, since text-prefix
            // matching has no meaning for a DateTime.
            return inConditionOperator != ConditionOperator.StartsWith && inConditionOperator != ConditionOperator.EndsWith;
        }

        public override Expression<Func<DateTime, DateTime, bool>> GetWhereExpressionTypedValue(
            ConditionOperator inConditionOperator)
        {
            // The six comparison operators map to DateTime's ordering operators, which compare
            // Ticks without regard to Kind.
            switch (inConditionOperator)
            {
                case ConditionOperator.Equals:
                    return (v, r) => v == r;

                case ConditionOperator.NotEquals:
                    return (v, r) => v != r;

                case ConditionOperator.EqualsOrInferiorThan:
                    return (v, r) => v <= r;

                case ConditionOperator.StrictlyInferiorThan:
                    return (v, r) => v < r;

                case ConditionOperator.EqualsOrSuperiorThan:
                    return (v, r) => v >= r;

                case ConditionOperator.StrictlySuperiorThan:
                    return (v, r) => v > r;

                default:
                    // Operators without a case return null.
                    return null;
            }
        }

        public override Expression<Func<TSource, DateTime>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
        {
            return inParameterTypePath.GetSelectorExpression<TSource, DateTime>();
        }

        public override string SerializeTypedValue(DateTime inValue)
        {
            // With the invariant culture, ToString uses that culture's general date and long time
            // pattern, so the stored text does not depend on the machine's locale.
            return inValue.ToString(CultureInfo.InvariantCulture);
        }

        public override DateTime DeserializeTypedValue(string inString)
        {
            // Null or empty text yields DateTime.Now rather than throwing; any other text must
            // parse under the invariant culture, or DateTime.Parse throws FormatException.
            return string.IsNullOrEmpty(inString) ? DateTime.Now : DateTime.Parse(inString, CultureInfo.InvariantCulture);
        }

        public override DateTime DefaultTypedValue
        {
            // Each read produces a new DateTime.Now, so two reads of the default rarely match.
            get { return DateTime.Now; }
        }

        public override bool AreEqualTyped(DateTime inFirstValue, DateTime inSecondValue)
        {
            // No tolerance argument is passed, so the EqualsWithTol extension's own default
            // decides how close two instants must be.
            return inFirstValue.EqualsWithTol(inSecondValue);
        }

        #endregion
    }

#endregion
}
