// Stand-in for the Autodesk FBX SDK's SWIG bindings (Autodesk.Fbx): the vector, quaternion and affine matrix
// types. FbxAMatrix composes as the SDK's does: (A * B) applied to a point applies B first, then A; rotations are
// Euler angles in degrees, applied X first, then Y, then Z.
using System;

namespace Autodesk.Fbx
{
    public struct FbxDouble3
    {
        public double X;
        public double Y;
        public double Z;

        public FbxDouble3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct FbxVector2
    {
        public double X;
        public double Y;
    }

    public struct FbxVector4
    {
        public double X;
        public double Y;
        public double Z;
        public double W;

        public FbxVector4(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }

        public FbxVector4(FbxVector4 other) : this(other.X, other.Y, other.Z, other.W)
        {
        }

        public FbxVector4(FbxDouble3 other) : this(other.X, other.Y, other.Z, 1.0)
        {
        }

        public static FbxVector4 operator *(FbxVector4 a, double b)
        {
            return new FbxVector4(a.X * b, a.Y * b, a.Z * b, a.W * b);
        }
    }

    public struct FbxQuaternion
    {
        public double X;
        public double Y;
        public double Z;
        public double W;

        public FbxQuaternion(double x, double y, double z, double w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }

    /// <summary>
    /// An affine transform: a 3x3 linear part (rotation times scale) and a translation.
    /// </summary>
    public class FbxAMatrix
    {
        // m[row, column]; column 3 holds the translation, the last row is 0 0 0 1.
        private readonly double[,] m = new double[4, 4];

        public FbxAMatrix()
        {
            for (int i = 0; i < 4; ++i)
                m[i, i] = 1.0;
        }

        /// <summary>
        /// Sets the translation.
        /// </summary>
        public void SetT(FbxVector4 pT)
        {
            m[0, 3] = pT.X;
            m[1, 3] = pT.Y;
            m[2, 3] = pT.Z;
        }

        /// <summary>
        /// Sets the rotation from Euler angles in degrees (X, then Y, then Z); the scale becomes 1.
        /// </summary>
        public void SetR(FbxVector4 pR)
        {
            double rx = pR.X * Math.PI / 180.0, ry = pR.Y * Math.PI / 180.0, rz = pR.Z * Math.PI / 180.0;
            double cx = Math.Cos(rx), sx = Math.Sin(rx);
            double cy = Math.Cos(ry), sy = Math.Sin(ry);
            double cz = Math.Cos(rz), sz = Math.Sin(rz);
            // Rz * Ry * Rx
            m[0, 0] = cz * cy; m[0, 1] = cz * sy * sx - sz * cx; m[0, 2] = cz * sy * cx + sz * sx;
            m[1, 0] = sz * cy; m[1, 1] = sz * sy * sx + cz * cx; m[1, 2] = sz * sy * cx - cz * sx;
            m[2, 0] = -sy; m[2, 1] = cy * sx; m[2, 2] = cy * cx;
        }

        /// <summary>
        /// Sets the scale along each axis, keeping the rotation.
        /// </summary>
        public void SetS(FbxVector4 pS)
        {
            FbxVector4 s = GetS();
            double[] scale = { pS.X, pS.Y, pS.Z };
            double[] current = { s.X, s.Y, s.Z };
            for (int c = 0; c < 3; ++c)
            {
                for (int r = 0; r < 3; ++r)
                    m[r, c] = current[c] == 0.0 ? (r == c ? scale[c] : 0.0) : m[r, c] / current[c] * scale[c];
            }
        }

        public FbxVector4 GetT()
        {
            return new FbxVector4(m[0, 3], m[1, 3], m[2, 3], 1.0);
        }

        /// <summary>
        /// The scale along each axis: the lengths of the linear part's columns.
        /// </summary>
        public FbxVector4 GetS()
        {
            return new FbxVector4(ColumnLength(0), ColumnLength(1), ColumnLength(2), 1.0);
        }

        /// <summary>
        /// The rotation as a unit quaternion, with the scale taken out.
        /// </summary>
        public FbxQuaternion GetQ()
        {
            double sx = ColumnLength(0), sy = ColumnLength(1), sz = ColumnLength(2);
            double r00 = m[0, 0] / sx, r01 = m[0, 1] / sy, r02 = m[0, 2] / sz;
            double r10 = m[1, 0] / sx, r11 = m[1, 1] / sy, r12 = m[1, 2] / sz;
            double r20 = m[2, 0] / sx, r21 = m[2, 1] / sy, r22 = m[2, 2] / sz;
            double trace = r00 + r11 + r22;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                return new FbxQuaternion((r21 - r12) / s, (r02 - r20) / s, (r10 - r01) / s, 0.25 * s);
            }
            if (r00 > r11 && r00 > r22)
            {
                double s = Math.Sqrt(1.0 + r00 - r11 - r22) * 2.0;
                return new FbxQuaternion(0.25 * s, (r01 + r10) / s, (r02 + r20) / s, (r21 - r12) / s);
            }
            if (r11 > r22)
            {
                double s = Math.Sqrt(1.0 + r11 - r00 - r22) * 2.0;
                return new FbxQuaternion((r01 + r10) / s, 0.25 * s, (r12 + r21) / s, (r02 - r20) / s);
            }
            double t = Math.Sqrt(1.0 + r22 - r00 - r11) * 2.0;
            return new FbxQuaternion((r02 + r20) / t, (r12 + r21) / t, 0.25 * t, (r10 - r01) / t);
        }

        /// <summary>
        /// The inverse transform.
        /// </summary>
        public FbxAMatrix Inverse()
        {
            double a = m[0, 0], b = m[0, 1], c = m[0, 2];
            double d = m[1, 0], e = m[1, 1], f = m[1, 2];
            double g = m[2, 0], h = m[2, 1], k = m[2, 2];
            double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
            FbxAMatrix inverse = new FbxAMatrix();
            double[,] n = inverse.m;
            n[0, 0] = (e * k - f * h) / det; n[0, 1] = (c * h - b * k) / det; n[0, 2] = (b * f - c * e) / det;
            n[1, 0] = (f * g - d * k) / det; n[1, 1] = (a * k - c * g) / det; n[1, 2] = (c * d - a * f) / det;
            n[2, 0] = (d * h - e * g) / det; n[2, 1] = (b * g - a * h) / det; n[2, 2] = (a * e - b * d) / det;
            for (int r = 0; r < 3; ++r)
                n[r, 3] = -(n[r, 0] * m[0, 3] + n[r, 1] * m[1, 3] + n[r, 2] * m[2, 3]);
            return inverse;
        }

        public static FbxAMatrix operator *(FbxAMatrix a, FbxAMatrix b)
        {
            FbxAMatrix product = new FbxAMatrix();
            for (int r = 0; r < 4; ++r)
            {
                for (int c = 0; c < 4; ++c)
                {
                    double sum = 0.0;
                    for (int i = 0; i < 4; ++i)
                        sum += a.m[r, i] * b.m[i, c];
                    product.m[r, c] = sum;
                }
            }
            return product;
        }

        private double ColumnLength(int inColumn)
        {
            return Math.Sqrt(m[0, inColumn] * m[0, inColumn] + m[1, inColumn] * m[1, inColumn] + m[2, inColumn] * m[2, inColumn]);
        }
    }
}
