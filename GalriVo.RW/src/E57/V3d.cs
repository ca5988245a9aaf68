/*
 * Double-precision 3D vector with negation, addition and component-wise Min and Max, plus preset
 * zero, minimum and maximum vectors.
 */
using System.Runtime.CompilerServices;

namespace GalriVo.RW.E57
{
    internal struct V3d
    {
        /// <summary>
        /// These limits are a little smaller in magnitude than double.MinValue and double.MaxValue
        /// (about 1.7976931348623157E+308), and they supply MinValue and MaxValue.
        /// </summary>
        const double ParseableMinValue = -1.79769312587385E+308;
        const double ParseableMaxValue = 1.79769312587385E+308;

        public double X;
        public double Y;
        public double Z;

        public static V3d Zero { get => new V3d(0d, 0d, 0d); }

        public V3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static V3d operator -(V3d v) => new V3d(-v.X, -v.Y, -v.Z);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static V3d operator +(V3d a, V3d b) => new V3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static V3d MaxValue { get => new V3d(ParseableMaxValue, ParseableMaxValue, ParseableMaxValue); }
        public static V3d MinValue { get => new V3d(ParseableMinValue, ParseableMinValue, ParseableMinValue); }

        /// <summary>
        /// Works component by component, so Min((1,5,3),(4,2,6)) is (1,2,3); the result need not
        /// equal either input.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static V3d Min(V3d a, V3d b) => new V3d(Min(a.X, b.X), Min(a.Y, b.Y), Min(a.Z, b.Z));


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static V3d Max(V3d a, V3d b) => new V3d(Max(a.X, b.X), Max(a.Y, b.Y), Max(a.Z, b.Z));

        /// <summary>
        /// Any comparison with NaN is false, so Min and Max both return b in that case: Min(NaN, 1)
        /// is 1, but Min(1, NaN) is NaN.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Min(double a, double b) => a < b ? a : b;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Max(double a, double b) => a > b ? a : b;
    }
}
