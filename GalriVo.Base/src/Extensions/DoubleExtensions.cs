/*
 * Converts a double to int by truncating toward zero, but snaps a value lying within 1e-9 of the
 * next integer away from zero onto that integer.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Extensions
{
    public static class DoubleExtensions
    {
        const double kEpsilon = 1e-9;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int ToInt32(this double inValue)
        {
            var aIntValue = (int)inValue;
            double aDecimalPart = inValue - aIntValue;
            if (inValue >= 0)
            {
                // For 2.9999999999, the cast gives 2 and the fraction plus 1e-9 exceeds 1, so the
                // result is 3, while 2.7 stays 2.
                if (aDecimalPart + kEpsilon > 1)
                {
                    aIntValue += 1;
                }
                return aIntValue;
            }
            else
            {
                // This mirrors the positive case, so -2.9999999999 gives -3.
                if (aDecimalPart - kEpsilon < -1)
                {
                    aIntValue -= 1;
                }
                return aIntValue;
            }
        }
    }
}
