/*
 * Base for float-valued parameter types that keeps optional bounds in two validation rules
 * registered in Rules and exposes them as Max, MaxValue, Min and MinValue. Equality combines these
 * bounds with the base type's check. Query filters compare with a tolerance instead of exact
 * equality. Aggregate functions run over an IQueryable through a selector built from a parameter
 * path. Values serialize as invariant-culture text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public abstract class FloatNumericParameterType : ParameterType<float>
  {
    /// <summary>
    /// Upper-bound rule; Max and MaxValue hold no state of their own and read or write this object,
    /// so setting them reconfigures validation directly.
    /// </summary>
    private readonly IsInferiorFloatValidationRule isInferiorRule;
    /// <summary>
    /// Lower-bound rule, backing Min and MinValue in the same way.
    /// </summary>
    private readonly IsSuperiorFloatValidationRule isSuperiorRule;

    /// <summary>
    /// How MaxValue must be considered.
    /// </summary>
    public Maximum Max
    {
      get
      {
        return isInferiorRule.Max;
      }
      set
      {
        isInferiorRule.Max = value;
      }
    }

    /// <summary>
    /// If defined, the greater value of the parameter type will be MaxValue (Depending on Max).
    /// </summary>
    public float MaxValue
    {
      get
      {
        return isInferiorRule.MaxValue;
      }
      set
      {
        isInferiorRule.MaxValue = value;
      }
    }

    /// <summary>
    /// How MinValue must be considered.
    /// </summary>
    public Minimum Min
    {
      get
      {
        return isSuperiorRule.Min;
      }
      set
      {
        isSuperiorRule.Min = value;
      }
    }

    /// <summary>
    /// If defined, the smaller value of the parameter type will be MinValue (Depending on Min).
    /// </summary>
    public float MinValue
    {
      get
      {
        return isSuperiorRule.MinValue;
      }
      set
      {
        isSuperiorRule.MinValue = value;
      }
    }

    /// <summary>
    /// Both rules are added to Rules once here, so every subclass validates against its bounds,
    /// whatever values those bounds take later.
    /// </summary>
    protected FloatNumericParameterType()
    {
      isInferiorRule = new IsInferiorFloatValidationRule();
      isSuperiorRule = new IsSuperiorFloatValidationRule();
      Rules.Add(isInferiorRule);
      Rules.Add(isSuperiorRule);
    }

    /// <summary>
    /// Bound values compare with EqualsWithTol rather than ==, so bounds within its default
    /// tolerance count as equal; the base class then has the final say.
    /// </summary>
    public override bool Equals(object obj)
    {
      var other = obj as FloatNumericParameterType;
      if (other == null)
        return false;

      if (Max != other.Max)
        return false;
      if (!MaxValue.EqualsWithTol(other.MaxValue))
        return false;

      if (Min != other.Min)
        return false;
      if (!MinValue.EqualsWithTol(other.MinValue))
        return false;

      return base.Equals(other);
    }

    /// <summary>
    /// The hash ignores the bounds, which stays consistent with Equals because equal instances must
    /// also pass base.Equals.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Every operator except StartsWith and EndsWith is allowed.
    /// </summary>
    public override bool CanUseCondition(ConditionOperator inConditionOperator)
    {
      return (inConditionOperator != ConditionOperator.StartsWith) && (inConditionOperator != ConditionOperator.EndsWith);
    }

    public override bool CanUseFunction(QueryFunction inFunction)
    {
      return true;
    }

    /// <summary>
    /// Count ignores the path and counts rows. The other functions select the float value through
    /// the path and widen the float result to double. An unknown function throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public override double Function<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction)
    {
      switch (inFunction)
      {
      case QueryFunction.Count:
        return inSource.Count();
      case QueryFunction.Average:
        return inSource.Average(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
      case QueryFunction.Min:
        return inSource.Min(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
      case QueryFunction.Max:
        return inSource.Max(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
      case QueryFunction.Sum:
        return inSource.Sum(GetFunctionExpressionTypedValue<TSource>(inParameterTypePath, inFunction));
      default:
        throw new ArgumentOutOfRangeException("inFunction", inFunction, null);
      }
    }

    /// <summary>
    /// Default tolerance for filters; subclasses can pass another one through
    /// GetQueryExpressionNumericValue.
    /// </summary>
    public override Expression<Func<float, float, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      return GetQueryExpressionNumericValue(inConditionOperator, Maths.Tolerances.Float.MinPrecision);
    }

    /// <summary>
    /// Each comparison first measures |value - reference| with a conditional and treats a gap below
    /// inTolerance as equality, which then takes precedence over strict ordering. With tolerance
    /// 0.01, value 2.005 and reference 2, Equals and EqualsOrSuperiorThan are true, while
    /// StrictlySuperiorThan is false even though value is larger. Any other operator, such as
    /// StartsWith or EndsWith, yields null.
    /// </summary>
    protected virtual Expression<Func<float, float, bool>> GetQueryExpressionNumericValue(ConditionOperator inConditionOperator, float inTolerance)
    {
      switch (inConditionOperator)
      {
      case ConditionOperator.Equals:
        return (value, reference) => (value < reference ? reference - value : value - reference) < inTolerance;
      case ConditionOperator.NotEquals:
        return (value, reference) => !((value < reference ? reference - value : value - reference) < inTolerance);
      case ConditionOperator.EqualsOrInferiorThan:
        return (value, reference) => ((value < reference ? reference - value : value - reference) < inTolerance) || (value < reference);
      case ConditionOperator.StrictlyInferiorThan:
        return (value, reference) => !((value < reference ? reference - value : value - reference) < inTolerance) && (value < reference);
      case ConditionOperator.EqualsOrSuperiorThan:
        return (value, reference) => ((value < reference ? reference - value : value - reference) < inTolerance) || (value > reference);
      case ConditionOperator.StrictlySuperiorThan:
        return (value, reference) => !((value < reference ? reference - value : value - reference) < inTolerance) && (value > reference);
      default:
        return null;
      }
    }

    public override Expression<Func<TSource, float>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
    {
      return ExpressionExtensions.GetSelectorExpression<TSource, float>(inParameterTypePath);
    }

    /// <summary>
    /// Invariant culture keeps the decimal point independent of the machine's regional settings.
    /// </summary>
    public override string SerializeTypedValue(float inValue)
    {
      return inValue.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Null or empty text gives 0, matching DefaultTypedValue; any other text that is not a float
    /// in invariant format makes float.Parse throw.
    /// </summary>
    public override float DeserializeTypedValue(string inString)
    {
      return string.IsNullOrEmpty(inString) ? 0.0f : float.Parse(inString, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Zero is the same value that an empty serialized string deserializes to.
    /// </summary>
    public override float DefaultTypedValue
    {
      get
      {
        return 0.0f;
      }
    }
  }
}
