/*
 * Extension methods on double that convert volumes between liters and cubic meters with the factor
 * 0.001.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Maths
{
    public static class Volumes
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double LiterToCubicMeter(this double inLiter)
        {
            return inLiter * 0.001;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double CubicMeterToLiter(this double inCubicMeter)
        {
            // Dividing by 0.001 scales up by a thousand, so 2 m³ gives 2000 L.
            return inCubicMeter / 0.001;
        }
    }
}
