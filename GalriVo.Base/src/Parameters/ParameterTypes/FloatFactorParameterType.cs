/*
 * Float counterpart of the factor type: bounds of 0 to 100 are written into the inherited inferior
 * and superior float rules, and comparisons use the float minimum-precision tolerance.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public sealed class FloatFactorParameterType : FloatNumericParameterType
  {
    public FloatFactorParameterType()
    {
      // These setters write straight into the bounds of the inherited validation rules.
      Min = Minimum.EqualsOrSuperiorThan;
      MinValue = 0f;
      Max = Maximum.EqualsOrInferiorThan;
      MaxValue = 100f;
    }

    public override Expression<Func<float, float, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      // Passes the same tolerance as the base override, so filtering behaves as in
      // FloatNumericParameterType and agrees with AreEqualTyped.
      return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.Float.MinPrecision);
    }

    public override bool AreEqualTyped(float inFirstValue, float inSecondValue)
    {
      return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.Float.MinPrecision);
    }
  }
}
