/*
 * Describes a humidity parameter that adds a unit to the numeric base type. The unit takes part in
 * equality and hashing, and value equality and query conditions share one relative-humidity
 * tolerance, so both judge closeness the same way.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    /// <summary>
    /// Numeric humidity value with a unit; comparisons use a tolerance of 0.001.
    /// </summary>
    public sealed class HygrometryParameterType : NumericParameterType
    {
        public Hygrometry Unit { get; set; }

        public HygrometryParameterType()
        {
            Unit = Hygrometry.Relative;
        }

        public override bool Equals(object obj)
        {
            HygrometryParameterType other = obj as HygrometryParameterType;
            if (other == null) return false;
            // Types with different units are unequal even if every inherited setting matches.
            if (Unit != other.Unit) return false;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes on the unit alone, which Equals requires to match, so equal instances hash
            // alike.
            return Unit.GetHashCode();
        }

        public override Expression<Func<double, double, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
        {
            // Same tolerance as AreEqualTyped, so queries and equality agree, for example 50.0004
            // matches 50.0.
            return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.HygrometryRelative);
        }

        public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
        {
            const double epsilon = Maths.Tolerances.HygrometryRelative;
            return inFirstValue.EqualsWithTol(inSecondValue, epsilon);
        }
    }
}
