/*
 * Extension methods on double that convert areas between square meters and square millimeters,
 * square inches and square feet. Each conversion squares a linear factor by applying it twice.
 * Each reverse method divides by the same factor twice, so a round trip returns the input up to
 * floating-point rounding.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Maths
{
    public static class Areas
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SquareMeterToSquareMillimeter(this double inSquareMeter)
        {
            return inSquareMeter * 1000.0 * 1000.0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SquareMillimeterToSquareMeter(this double inSquareMillimeter)
        {
            return inSquareMillimeter * 0.001 * 0.001;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SquareMeterToSquareInch(this double inSquareMeter)
        {
            // Example: 1 m² gives 1 × 39.3701 × 39.3701 ≈ 1550.0 in².
            return inSquareMeter * 39.3701 * 39.3701;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SquareInchToSquareMeter(this double inSquareInch)
        {
            return inSquareInch / 39.3701 / 39.3701;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SquareMeterToSquareFoot(this double inMeter)
        {
            // Example: 2 m² gives 2 × 3.28084 × 3.28084 ≈ 21.53 ft².
            return inMeter * 3.28084 * 3.28084;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SquareFootToSquareMeter(this double inSquareFoot)
        {
            return inSquareFoot / 3.28084 / 3.28084;
        }
    }
}
