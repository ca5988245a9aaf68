using System;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Mechanisms
{
    /// <summary>
    /// A rotation as a unit quaternion (X, Y, Z vector part, W scalar part), read from the rotation part of a
    /// <see cref="Matrix4x4"/> in the row-vector convention of <see cref="Point.Transform(Matrix4x4)"/>.
    /// </summary>
    internal struct Quaternion
    {
        public double X;
        public double Y;
        public double Z;
        public double W;

        public Quaternion(double inX, double inY, double inZ, double inW)
        {
            X = inX;
            Y = inY;
            Z = inZ;
            W = inW;
        }

        /// <summary>
        /// Creates the quaternion of the rotation part (M11..M33) of the matrix.
        /// </summary>
        public static Quaternion CreateFromRotationMatrix(Matrix4x4 inMatrix)
        {
            double trace = inMatrix.M11 + inMatrix.M22 + inMatrix.M33;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0);
                double invS = 0.5 / s;
                return new Quaternion((inMatrix.M23 - inMatrix.M32) * invS, (inMatrix.M31 - inMatrix.M13) * invS, (inMatrix.M12 - inMatrix.M21) * invS, 0.5 * s);
            }
            if (inMatrix.M11 >= inMatrix.M22 && inMatrix.M11 >= inMatrix.M33)
            {
                double s = Math.Sqrt(1.0 + inMatrix.M11 - inMatrix.M22 - inMatrix.M33);
                double invS = 0.5 / s;
                return new Quaternion(0.5 * s, (inMatrix.M12 + inMatrix.M21) * invS, (inMatrix.M13 + inMatrix.M31) * invS, (inMatrix.M23 - inMatrix.M32) * invS);
            }
            if (inMatrix.M22 > inMatrix.M33)
            {
                double s = Math.Sqrt(1.0 + inMatrix.M22 - inMatrix.M11 - inMatrix.M33);
                double invS = 0.5 / s;
                return new Quaternion((inMatrix.M21 + inMatrix.M12) * invS, 0.5 * s, (inMatrix.M32 + inMatrix.M23) * invS, (inMatrix.M31 - inMatrix.M13) * invS);
            }
            {
                double s = Math.Sqrt(1.0 + inMatrix.M33 - inMatrix.M11 - inMatrix.M22);
                double invS = 0.5 / s;
                return new Quaternion((inMatrix.M31 + inMatrix.M13) * invS, (inMatrix.M32 + inMatrix.M23) * invS, 0.5 * s, (inMatrix.M12 - inMatrix.M21) * invS);
            }
        }

        /// <summary>
        /// Gets the rotation angles, in radians, about X (roll), Y (pitch, within [-PI/2, PI/2]) and Z (yaw).
        /// </summary>
        public Vector ToEulerAngles()
        {
            double roll = Math.Atan2(2.0 * (W * X + Y * Z), 1.0 - 2.0 * (X * X + Y * Y));
            double sinPitch = 2.0 * (W * Y - Z * X);
            double pitch = Math.Abs(sinPitch) >= 1.0 ? Math.CopySign(Math.PI / 2.0, sinPitch) : Math.Asin(sinPitch);
            double yaw = Math.Atan2(2.0 * (W * Z + X * Y), 1.0 - 2.0 * (Y * Y + Z * Z));
            return new Vector(roll, pitch, yaw);
        }
    }
}
