/*
 * Numeric parameter type whose query filter expressions and in-memory equality both use the shared
 * MinPrecision tolerance, so a value a query matches also compares equal through AreEqualTyped.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public sealed class BasicNumericParameterType : NumericParameterType
    {
        public BasicNumericParameterType()
        {
        }

        #region ParameterType

        public override Expression<Func<double, double, bool>> GetWhereExpressionTypedValue(
            ConditionOperator inConditionOperator)
        {
            return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.MinPrecision);
        }

        public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
        {
            return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.MinPrecision);
        }

        #endregion ParameterType
    }
}
