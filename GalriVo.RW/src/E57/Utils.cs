/*
 * Picks a typed buffer for each E57 point property according to its meaning, and defines V2i, a
 * pair of ints. Coordinates, angles, ranges and time stamps get double buffers, and normals get
 * float. Row, column and return indices get uint, intensity gets int, and colour channels and
 * invalid-state flags get byte. ValueBufferSet calls ValueBuffer(sem) once per requested property,
 * so the type chosen here must match the T later used to append data for that property.
 */
using System;

namespace GalriVo.RW.E57
{
    internal static class Utils
    {
        /// <summary>
        /// Returned as IValueBuffer so buffers of different element types can share one dictionary.
        /// </summary>
        public static IValueBuffer ValueBuffer<T>()
        {
            return new ValueBuffer<T>();
        }

        public static IValueBuffer ValueBuffer(PointPropertySemantics sem)
        {
            switch (sem)
            {
                case PointPropertySemantics.CartesianInvalidState:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.CartesianX:
                    return ValueBuffer<double>();
                case PointPropertySemantics.CartesianY:
                    return ValueBuffer<double>();
                case PointPropertySemantics.CartesianZ:
                    return ValueBuffer<double>();
                case PointPropertySemantics.ColorBlue:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.ColorGreen:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.ColorRed:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.ColumnIndex:
                    return ValueBuffer<uint>();
                case PointPropertySemantics.Intensity:
                    // Intensity is the only int buffer, so its data must be appended as int[] or
                    // the cast in ValueBufferSet.Append fails.
                    return ValueBuffer<int>();
                case PointPropertySemantics.IsColorInvalid:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.IsIntensityInvalid:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.IsTimeStampInvalid:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.NormalX:
                    return ValueBuffer<float>();
                case PointPropertySemantics.NormalY:
                    return ValueBuffer<float>();
                case PointPropertySemantics.NormalZ:
                    return ValueBuffer<float>();
                case PointPropertySemantics.ReturnCount:
                    return ValueBuffer<uint>();
                case PointPropertySemantics.ReturnIndex:
                    return ValueBuffer<uint>();
                case PointPropertySemantics.RowIndex:
                    return ValueBuffer<uint>();
                case PointPropertySemantics.SphericalAzimuth:
                    return ValueBuffer<double>();
                case PointPropertySemantics.SphericalElevation:
                    return ValueBuffer<double>();
                case PointPropertySemantics.SphericalInvalidState:
                    return ValueBuffer<byte>();
                case PointPropertySemantics.SphericalRange:
                    return ValueBuffer<double>();
                case PointPropertySemantics.TimeStamp:
                    return ValueBuffer<double>();
            }

            // Any semantics value not listed above throws here, at the moment a ValueBufferSet is
            // built with it.
            throw new NotImplementedException($"Unknown PointPropertySemantics \"{sem}\"." );
        }
    }

    internal struct V2i
    {
        public int X;
        public int Y;

        public V2i(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Truncates toward zero, so (2.9, -2.9) becomes (2, -2). Values outside the int range give
        /// an unspecified result in an unchecked context.
        /// </summary>
        public V2i(double x, double y)
        {
            X = (int)x;
            Y = (int)y;
        }
    }
}
