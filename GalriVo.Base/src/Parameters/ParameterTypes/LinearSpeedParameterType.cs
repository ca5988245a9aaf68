/*
 * Linear speed kind that compares values within its own linear speed tolerance; two instances are
 * equal only when both are this exact type and the base numeric checks pass.
 */
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  /// <summary>
  /// Linear speed as a double, equal within 1e-9.
  /// </summary>
  public sealed class LinearSpeedParameterType : NumericParameterType
  {
    public override bool Equals(object obj)
    {
      var other = obj as LinearSpeedParameterType;
      // The as-cast rejects other numeric kinds, even with matching limits.
      return other != null && base.Equals(other);
    }

    public LinearSpeedParameterType()
    {
    }

    public override int GetHashCode()
    {
      // The base hash stays consistent with Equals, which only adds a type check.
      return base.GetHashCode();
    }

    public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
    {
      return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.LinearSpeed);
    }
  }
}
