/*
 * Enum parameter type storing values as int; a value passes the cast check when it is a boxed int
 * or an instance of EnumType.
 */
namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class EnumParameterType : BaseEnumParameterType<int>
    {
        public EnumParameterType()
        {
        }

        protected override bool HasInvalidCast(object inValue)
        {
            return !(inValue is int) && (inValue == null || inValue.GetType() != EnumType);
        }

        public override bool AreEqualTyped(int inFirstValue, int inSecondValue)
        {
            return inFirstValue == inSecondValue;
        }
    }
}
