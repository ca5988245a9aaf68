/*
 * Numeric parameter type whose values count as equal when they differ by less than the
 * angular-speed tolerance, instead of matching exactly.
 */
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public sealed class AngularSpeedParameterType : NumericParameterType
  {
    public override bool Equals(object obj)
    {
      var other = obj as AngularSpeedParameterType;
      // The as-cast yields null for any other type, so only instances of this class can compare
      // equal.
      return other != null && base.Equals(other);
    }

    public AngularSpeedParameterType()
    {
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
    {
      return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.AngularSpeedRadiansPerSecond);
    }
  }
}
