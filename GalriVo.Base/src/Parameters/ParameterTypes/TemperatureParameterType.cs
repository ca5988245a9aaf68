/*
 * Numeric parameter type for temperatures, with a unit that defaults to Celsius. Equality compares
 * the unit and then the bounds from NumericParameterType. Both query filters and value equality
 * use the temperature tolerance from Maths.Tolerances instead of the general MinPrecision.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Describes a temperature. Inherits from <see cref="NumericParameterType"/>.
    /// </summary>
    public sealed class TemperatureParameterType : NumericParameterType
    {
        #region Properties

        /// <summary>
        /// Unit the values are expressed in. Equals and GetHashCode both read it.
        /// </summary>
        public Temperature Unit { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TemperatureParameterType"/> class.
        /// </summary>
        public TemperatureParameterType()
        {
            Unit = Temperature.Celsius;
        }

        #region Object Members

        public override bool Equals(object obj)
        {
            var other = obj as TemperatureParameterType;
            if (other == null) return false;
            // Different units make the types unequal before the bounds are checked.
            if (Unit != other.Unit) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            // Hash from the unit, which Equals compares, so equal instances hash alike.
            return Unit.GetHashCode();
        }

        #endregion

        #region ParameterType<double> Members

        public override Expression<Func<double, double, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            // Reuses the tolerant comparison from NumericParameterType with the temperature
            // tolerance in place of MinPrecision.
            return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.Temperature);
        }

        public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
        {
            // Values within the temperature tolerance of each other are treated as equal.
            return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.Temperature);
        }
        #endregion
    }
}
