/*
 * Describes a numeric parameter measured as an angle, with a unit that starts as Degree and takes
 * part in equality. Query filters and value comparisons both take their tolerance from that unit:
 * the degree tolerance for Degree and the radian tolerance for any other unit.
 */
using System;
using GalriVo.Base.Extensions;
using System.Linq.Expressions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public sealed class AngleParameterType

    public sealed class AngleParameterType : NumericParameterType
    {
        #region Properties

        /// <summary>
        /// Get/Set the value of the unit for the parameter
        /// </summary>
        public Angle Unit { get; set; }

        #endregion

        public AngleParameterType() : base()
        {
            Unit = Angle.Degree;
        }

        public override bool Equals(object obj)
        {
            var type = obj as AngleParameterType;
            if (type == null)
            {
                return false;
            }

            // Two types that differ only in unit are unequal, because their tolerances differ.
            if (Unit != type.Unit)
            {
                return false;
            }

            return base.Equals(type);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override Expression<Func<double, double, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            // Any unit other than Degree uses the radian tolerance, and the base class's
            // GetQueryExpressionNumericValue builds the filter with it.
            return GetQueryExpressionNumericValue(inConditionOperator, Unit == Angle.Degree ? Maths.Tolerances.AngleDegree : Maths.Tolerances.AngleRadian);
        }

        public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
        {
            return inFirstValue.EqualsWithTol(inSecondValue, Unit == Angle.Degree ? Maths.Tolerances.AngleDegree : Maths.Tolerances.AngleRadian);
        }
    }

#endregion
}
