/*
 * Extension methods on double that convert masses between kilograms and pounds with one shared
 * factor, multiplied one way and divided the other.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Maths
{
    public static class Masses
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double KilogramToPound(this double inKilogram)
        {
            return inKilogram * 2.20462262185;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double PoundToKilogram(this double inPound)
        {
            return inPound / 2.20462262185;
        }
    }
}
