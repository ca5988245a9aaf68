/*
 * Enum parameter type stored as byte, where values compare by exact byte equality.
 */
namespace GalriVo.Base.Parameters.ParameterTypes
{
  public class EnumByteParameterType : BaseEnumParameterType<byte>
  {
    public EnumByteParameterType()
    {
    }

    protected override bool HasInvalidCast(object inValue)
    {
      // Null fails; a boxed byte or a value whose runtime type is exactly EnumType passes.
      return !(inValue is byte) &&  (inValue == null || inValue.GetType() != EnumType);
    }

    public override bool AreEqualTyped(byte inFirstValue, byte inSecondValue)
    {
      return inFirstValue == inSecondValue;
    }
  }
}
