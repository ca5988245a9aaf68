/*
 * Hashes a float by truncating it toward zero to an int, so 1.2 and 1.9 both hash to 1.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Extensions
{
    public static class HashCodeExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetFastHashCode(this float inValue)
        {
            float aFValue = inValue;

            if (aFValue == 0) return 0;
            return (int)aFValue;
        }
    }
}
