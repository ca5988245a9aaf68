/*
 * Parameter type for UnitVector values that supports only Equals and NotEquals filters, each
 * comparing X, Y and Z with a fixed tolerance, while serialization relies on UnitVector's own text
 * format.
 */
using System;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Queries;
using System.Globalization;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public class UnitVectorParameterType : ParameterType<UnitVector>
  {
    public UnitVectorParameterType()
    {
    }

    public override bool Equals(object obj)
    {
      // A non-UnitVector argument becomes null before it reaches base.Equals.
      return base.Equals(obj as UnitVectorParameterType);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    /// <summary>
    /// Any value that is not a UnitVector, null included, counts as empty.
    /// </summary>
    public override bool IsNullOrEmpty(object inValue)
    {
      return !(inValue is UnitVector);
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

    public override Expression<Func<UnitVector, UnitVector, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      // Per-component tolerance: components 0.6 and 0.6000000004 differ by 4e-10, which is under
      // the tolerance, so that axis matches.
      const double tolerance = 0.000000001;

      switch (inConditionOperator)
      {
        case ConditionOperator.Equals:
        // All three components must be within the tolerance for Equals.
        return (value, reference) => ((value.X < reference.X ? reference.X - value.X : value.X - reference.X) < tolerance) && ((value.Y < reference.Y ? reference.Y - value.Y : value.Y - reference.Y) < tolerance) && ((value.Z < reference.Z ? reference.Z - value.Z : value.Z - reference.Z) < tolerance);
        case ConditionOperator.NotEquals:
          // Exact negation of Equals: a single component off by at least the tolerance makes
          // NotEquals true.
          return (value, reference) => !((value.X < reference.X ? reference.X - value.X : value.X - reference.X) < tolerance) || !((value.Y < reference.Y ? reference.Y - value.Y : value.Y - reference.Y) < tolerance) || !((value.Z < reference.Z ? reference.Z - value.Z : value.Z - reference.Z) < tolerance);
        default:
          return null;
      }
    }

    public override Expression<Func<TSource, UnitVector>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
    {
      return ExpressionExtensions.GetSelectorExpression<TSource, UnitVector>(inParameterTypePath);
    }

    public override string SerializeTypedValue(UnitVector inValue)
    {
      // General format with invariant culture, so the text does not vary with regional settings.
      return inValue.ToString("G", CultureInfo.InvariantCulture);
    }

    public override UnitVector DeserializeTypedValue(string inString)
    {
      return UnitVector.Parse(inString);
    }

    public override UnitVector DefaultTypedValue
    {
      get
      {
        return UnitVector.VZ;
      }
    }

    /// <summary>
    /// Uses UnitVector.Equals, not the fixed tolerance of the query expressions.
    /// </summary>
    public override bool AreEqualTyped(UnitVector inFirstValue, UnitVector inSecondValue)
    {
      return inFirstValue.Equals(inSecondValue);
    }
  }
}
