/*
 * Numeric parameter type carrying a volume unit, cubic meters by default. Two such types are equal
 * only when they have the same Unit and equal base settings. Values compare within the volume
 * tolerance.
 */
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Base.Parameters.ParameterTypes
{
  public sealed class VolumeParameterType : NumericParameterType
  {
    public Volume Unit { get; set; }

    public VolumeParameterType()
    {
      Unit = Volume.CubicMeter;
    }

    public override bool Equals(object obj)
    {
      var other = obj as VolumeParameterType;
      if (other == null)
        return false;

      if (Unit != other.Unit)
        return false;

      return base.Equals(other);
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override bool AreEqualTyped(double inFirstValue, double inSecondValue)
    {
      return inFirstValue.EqualsWithTol(inSecondValue, Maths.Tolerances.Volume);
    }
  }
}
