/*
 * Parameter type for Vector values that supports only Equals and NotEquals filters, each comparing
 * X, Y and Z with a fixed tolerance, while serialization relies on Vector's own text format.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public class VectorParameterType : ParameterType<Vector>
  {
    public VectorParameterType()
    {
    }

    public override bool Equals(object obj)
    {
      // A non-Vector argument becomes null before it reaches base.Equals.
      return base.Equals(obj as VectorParameterType);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Any value that is not a Vector, null included, counts as empty.
    /// </summary>
    public override bool IsNullOrEmpty(object inValue)
    {
      return !(inValue is Vector);
    }

    public override bool CanUseCondition(ConditionOperator inConditionOperator)
    {
      switch (inConditionOperator)
      {
        case ConditionOperator.Equals:
        case ConditionOperator.NotEquals:
          return true;
        default:
          return false;
      }
    }

    public override Expression<Func<Vector, Vector, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      // Per-component tolerance: vectors (5, 0, 0) and (5.000000002, 0, 0) differ by 2e-9 on X,
      // which is over the tolerance, so Equals fails.
      const double tolerance = 0.000000001;

      switch (inConditionOperator)
      {
        case ConditionOperator.Equals:
        return (value, reference) => ((value.X < reference.X ? reference.X - value.X : value.X - reference.X) < tolerance) && ((value.Y < reference.Y ? reference.Y - value.Y : value.Y - reference.Y) < tolerance) && ((value.Z < reference.Z ? reference.Z - value.Z : value.Z - reference.Z) < tolerance);
        case ConditionOperator.NotEquals:
          // Exact negation of Equals: a single component off by at least the tolerance makes
          // NotEquals true.
          return (value, reference) => !((value.X < reference.X ? reference.X - value.X : value.X - reference.X) < tolerance) || !((value.Y < reference.Y ? reference.Y - value.Y : value.Y - reference.Y) < tolerance) || !((value.Z < reference.Z ? reference.Z - value.Z : value.Z - reference.Z) < tolerance);
        default:
          return null;
      }
    }

    public override Expression<Func<TSource, Vector>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
    {
      return ExpressionExtensions.GetSelectorExpression<TSource, Vector>(inParameterTypePath);
    }

    public override string SerializeTypedValue(Vector inValue)
    {
      // General format with invariant culture, so the text does not vary with regional settings.
      return inValue.ToString("G", System.Globalization.CultureInfo.InvariantCulture);
    }

    public override Vector DeserializeTypedValue(string inString)
    {
      return Vector.Parse(inString);
    }

    public override Vector DefaultTypedValue
    {
      get
      {
        return Vector.V0;
      }
    }

    /// <summary>
    /// Uses Vector.Equals, not the fixed tolerance of the query expressions.
    /// </summary>
    public override bool AreEqualTyped(Vector inFirstValue, Vector inSecondValue)
    {
      return inFirstValue.Equals(inSecondValue);
    }
  }
}
