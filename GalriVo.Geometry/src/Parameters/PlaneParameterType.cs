using System;
using System.Globalization;
using System.Linq.Expressions;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Queries;

namespace GalriVo.Geometry.Parameters
{
  /// <summary>
  /// Represents the plane type that could be attached to a propertyinfo.
  /// </summary>
  public class PlaneParameterType : ParameterType<Plane>
  {
    /// <summary>
    /// Constructor of the <see cref="GalriVo.Geometry.Parameters.PlaneParameterType"/> class.
    /// </summary>
    public PlaneParameterType()
    {
    }

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    /// <returns>
    /// true if the specified object is equal to this instance; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with this instance.</param>
    public override bool Equals(object obj)
    {
      return base.Equals(obj as PlaneParameterType);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
      // The hash is the reference identity, while Equals defers to the base comparison.
      return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Gets if the parameter is null or empty.
    /// </summary>
    /// <param name="inValue">The value.</param>
    /// <returns>True, if null or empty.</returns>
    public override bool IsNullOrEmpty(object inValue)
    {
      // Any value that is not a Plane, including null, counts as empty.
      return inValue is Plane == false;
    }

    /// <summary>
    /// Determines if this type could use ConditionOperator.
    /// </summary>
    /// <param name="inConditionOperator">The condition operator.</param>
    /// <returns>True if this type could use ConditionOperator.</returns>
    public override bool CanUseCondition(ConditionOperator inConditionOperator)
    {
      return inConditionOperator == ConditionOperator.Equal || inConditionOperator == ConditionOperator.NotEqual;
    }

    /// <summary>
    /// Implements Get Where expression.
    /// </summary>
    /// <param name="inConditionOperator">The condition operator.</param>
    /// <returns>The implemented expression.</returns>
    public override Expression<Func<Plane, Plane, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      switch (inConditionOperator)
      {
        case ConditionOperator.Equal:
        {
          // Only the origins are compared, each coordinate to within 1e-9, so planes through the
          // same point with different orientations match. Orientation is ignored here, unlike
          // AreEqualTyped.
          return (v, r) => Math.Abs(v.Po.X - r.Po.X) < 1e-09 &&
                           Math.Abs(v.Po.Y - r.Po.Y) < 1e-09 &&
                           Math.Abs(v.Po.Z - r.Po.Z) < 1e-09;
        }
        case (ConditionOperator.NotEqual):
        {
          // This is the exact negation of the Equal expression, true when any origin coordinate
          // differs by 1e-9 or more.
          return (v, r) =>
            !(Math.Abs(v.Po.X - r.Po.X) < 1e-09) || !(Math.Abs(v.Po.Y - r.Po.Y) < 1e-09) || !(Math.Abs(v.Po.Z - r.Po.Z) < 1e-09);
        }
      }
      // Operators other than Equal and NotEqual give null; CanUseCondition limits the callers to
      // those two.
      return null;
    }

    /// <summary>
    /// Gets the expression to select.
    /// </summary>
    /// <param name="inParameterTypePath">The parameter type path.</param>
    /// <typeparam name="TSource">The source type.</typeparam>
    /// <returns>The selector expression.</returns>
    public override Expression<Func<TSource, Plane>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
    {
      return inParameterTypePath.GetSelectorExpression<TSource, Plane>();
    }

    /// <summary>
    /// Serializes the specified value into its string representation.
    /// </summary>
    /// <param name="inValue">The value.</param>
    /// <returns>The string serialized instance of value.</returns>
    public override string SerializeTypedValue(Plane inValue)
    {
      // The invariant culture keeps the decimal separator independent of the user's locale.
      return inValue.ToString("G", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Deserializes the string value to its typed value.
    /// </summary>
    /// <param name="inString">The serialized string.</param>
    /// <returns>The value deserialized from s.</returns>
    public override Plane DeserializeTypedValue(string inString)
    {
      throw new NotImplementedException("Implements DeserializeTypedValue");
    }

    /// <summary>
    /// Gets the default typed value for this type.
    /// </summary>
    public override Plane DefaultTypedValue
    {
      get
      {
        return Plane.Oxy;
      }
    }

    /// <summary>
    /// Determines whether the specified firstValue is equal to specified secondValue.
    /// </summary>
    /// <param name="inFirstValue">The first value.</param>
    /// <param name="inSecondValue">The second value.</param>
    /// <returns>True, if both values are equal.</returns>
    public override bool AreEqualTyped(Plane inFirstValue, Plane inSecondValue)
    {
      return inFirstValue.Equals(inSecondValue);
    }
  }
}
