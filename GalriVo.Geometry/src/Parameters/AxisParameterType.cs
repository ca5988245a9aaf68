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
  /// Represents the axis type that could be attached to a propertyinfo.
  /// </summary>
  public class AxisParameterType : ParameterType<Axis>
  {
    /// <summary>
    /// Constructor of the <see cref="GalriVo.Geometry.Parameters.AxisParameterType"/> class.
    /// </summary>
    public AxisParameterType()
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
      return base.Equals(obj as AxisParameterType);
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
      // The hash is the reference identity, so equal instances still hash differently.
      return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Gets if the parameter is null or empty.
    /// </summary>
    /// <param name="inValue">The value.</param>
    /// <returns>True, if null or empty.</returns>
    public override bool IsNullOrEmpty(object inValue)
    {
      // Any value that is not an Axis, including null, counts as empty.
      return (inValue is Axis) == false;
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
    public override Expression<Func<Axis, Axis, bool>> GetWhereExpressionTypedValue(ConditionOperator inConditionOperator)
    {
      switch (inConditionOperator)
      {
        case ConditionOperator.Equal:
          {
            // Each coordinate of the origin and of Vx is compared to within 1e-9 separately. An
            // axis with its direction flipped does not match.
            return (v, r) => Math.Abs(v.Po.X - r.Po.X) < 1e-09 &&
                             Math.Abs(v.Po.Y - r.Po.Y) < 1e-09 &&
                             Math.Abs(v.Po.Z - r.Po.Z) < 1e-09 &&
                             Math.Abs(v.Vx.X - r.Vx.X) < 1e-09 &&
                             Math.Abs(v.Vx.Y - r.Vx.Y) < 1e-09 &&
                             Math.Abs(v.Vx.Z - r.Vx.Z) < 1e-09;
          }
        case (ConditionOperator.NotEqual):
          {
            // This is the exact negation of the Equal expression: a single component differing by
            // 1e-9 or more makes it true.
            return (v, r) =>
              !(Math.Abs(v.Po.X - r.Po.X) < 1e-09) || 
              !(Math.Abs(v.Po.Y - r.Po.Y) < 1e-09) || 
              !(Math.Abs(v.Po.Z - r.Po.Z) < 1e-09) || 
              !(Math.Abs(v.Vx.X - r.Vx.X) < 1e-09) || 
              !(Math.Abs(v.Vx.Y - r.Vx.Y) < 1e-09) || 
              !(Math.Abs(v.Vx.Z - r.Vx.Z) < 1e-09);
          }
      }
      // Unsupported operators give null; CanUseCondition limits the callers to Equal and NotEqual.
      return null;
    }

    /// <summary>
    /// Gets the expression to select.
    /// </summary>
    /// <param name="inParameterTypePath">The parameter type path.</param>
    /// <typeparam name="TSource">The source type.</typeparam>
    /// <returns>The selector expression.</returns>
    public override Expression<Func<TSource, Axis>> GetSelectExpressionTypedValue<TSource>(IParameterTypePath inParameterTypePath)
    {
      return inParameterTypePath.GetSelectorExpression<TSource, Axis>();
    }

    /// <summary>
    /// Serializes the specified value into its string representation.
    /// </summary>
    /// <param name="inValue">The value.</param>
    /// <returns>The string serialized instance of value.</returns>
    public override string SerializeTypedValue(Axis inValue)
    {
      // Serialized with the invariant culture so that Axis.Parse in DeserializeTypedValue can read
      // it back regardless of locale.
      return inValue.ToString("G", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Deserializes the string value to its typed value.
    /// </summary>
    /// <param name="inString">The serialized string.</param>
    /// <returns>The value deserialized from s.</returns>
    public override Axis DeserializeTypedValue(string inString)
    {
      return Axis.Parse(inString);
    }

    /// <summary>
    /// Gets the default typed value for this type.
    /// </summary>
    public override Axis DefaultTypedValue
    {
      get
      {
        return Axis.OZ;
      }
    }

    /// <summary>
    /// Determines whether the specified firstValue is equal to specified secondValue.
    /// </summary>
    /// <param name="inFirstValue">The first value.</param>
    /// <param name="inSecondValue">The second value.</param>
    /// <returns>True, if both values are equal.</returns>
    public override bool AreEqualTyped(Axis inFirstValue, Axis inSecondValue)
    {
      return inFirstValue.Equals(inSecondValue);
    }
  }
}
