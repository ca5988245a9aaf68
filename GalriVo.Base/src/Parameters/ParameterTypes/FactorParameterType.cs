/*
 * Numeric parameter type limited to 0 through 100, where both query filters and value equality use
 * the minimum-precision tolerance.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public sealed class FactorParameterType : NumericParameterType
  {
    public FactorParameterType()
    {
      // Both bounds are set as inclusive, so 0 and 100 themselves lie inside the range.
      Min = Minimum.EqualsOrSuperiorThan;
      MinValue = 0;
      Max = Maximum.EqualsOrInferiorThan;
      MaxValue = 100;
    }

    public override Expression<Func<double, double, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      // This is the same tolerance as AreEqualTyped, so a query filter and an in-memory comparison
      // agree on what counts as equal.
      return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.MinPrecision);
    }

    public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
    {
      return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.MinPrecision);
    }
  }
}
