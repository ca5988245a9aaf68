using System;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a 4x4 matrix.
    /// </summary>
    public struct Matrix4x4F : System.IEquatable<Matrix4x4F>
    {

        /// <summary>
        /// Represents an identity matrix.
        /// </summary>
        public static readonly Matrix4x4F Identity = new Matrix4x4F(1.0f, 0.0f, 0.0f, 0.0f,
                                                                    0.0f, 1.0f, 0.0f, 0.0f,
                                                                    0.0f, 0.0f, 1.0f, 0.0f,
                                                                    0.0f, 0.0f, 0.0f, 1.0f);
        /// <summary>
        /// Value at row 1, column 1 of the matrix.
        /// </summary>
        public float M11;

        /// <summary>
        /// Value at row 1, column 2 of the matrix.
        /// </summary>
        public float M12;

        /// <summary>
        /// Value at row 1, column 3 of the matrix.
        /// </summary>
        public float M13;

        /// <summary>
        /// Value at row 1, column 4 of the matrix.
        /// </summary>
        public float M14;

        /// <summary>
        /// Value at row 2, column 1 of the matrix.
        /// </summary>
        public float M21;

        /// <summary>
        /// Value at row 2,column 2 of the matrix.
        /// </summary>
        public float M22;

        /// <summary>
        /// Value at row 2, column 3 of the matrix.
        /// </summary>
        public float M23;

        /// <summary>
        /// Value at row 2, column 4 of the matrix.
        /// </summary>
        public float M24;

        /// <summary>
        /// Value at row 3, column 1 of the matrix.
        /// </summary>
        public float M31;

        /// <summary>
        /// Value at row 3, column 2 of the matrix.
        /// </summary>
        public float M32;

        /// <summary>
        /// Value at row 3, column 3 of the matrix.
        /// </summary>
        public float M33;

        /// <summary>
        /// Value at row 3, column 4 of the matrix.
        /// </summary>
        public float M34;

        /// <summary>
        /// Value at row 4, column 1 of the matrix.
        /// </summary>
        public float M41;

        /// <summary>
        /// Value at row 4, column 2 of the matrix.
        /// </summary>
        public float M42;

        /// <summary>
        /// Value at row 4, column 3 of the matrix.
        /// </summary>
        public float M43;

        /// <summary>
        /// Value at row 4, column 4 of the matrix.
        /// </summary>
        public float M44;


        /// <summary>
        /// Constructs a Matrix4x4 from the given components.
        /// </summary>
        public Matrix4x4F(float m11, float m12, float m13, float m14,
                         float m21, float m22, float m23, float m24,
                         float m31, float m32, float m33, float m34,
                         float m41, float m42, float m43, float m44)
        {
            M11 = m11;
            M12 = m12;
            M13 = m13;
            M14 = m14;

            M21 = m21;
            M22 = m22;
            M23 = m23;
            M24 = m24;

            M31 = m31;
            M32 = m32;
            M33 = m33;
            M34 = m34;

            M41 = m41;
            M42 = m42;
            M43 = m43;
            M44 = m44;
        }


        /// <summary>
        /// Constructs a <see cref="Matrix4x4F"/> that can move a point by the given <see cref="VectorF"/>.
        /// </summary>
        public Matrix4x4F(VectorF inVector)
        {
            // The offset sits in the fourth column, so a point must be multiplied as a column
            // vector (x, y, z, 1) for it to move.
            M11 = 1.0f;
            M12 = 0.0f;
            M13 = 0.0f;
            M14 = inVector.X;

            M21 = 0.0f;
            M22 = 1.0f;
            M23 = 0.0f;
            M24 = inVector.Y;

            M31 = 0.0f;
            M32 = 0.0f;
            M33 = 1.0f;
            M34 = inVector.Z;

            M41 = 0.0f;
            M42 = 0.0f;
            M43 = 0.0f;
            M44 = 1.0f;
        }

        /// <summary>
        /// Constructs a <see cref="Matrix4x4F"/> that can scale a line from a given <see cref="PointF"/> by the given factor.
        /// </summary>
        /// <param name="inPoint">The point the scaling is made from.</param>
        /// <param name="inScaleFactor">The scale factor.</param>
        public Matrix4x4F(PointF inPoint, float inScaleFactor)
        {
            //scale
            M11 = inScaleFactor;
            M21 = 0.0f;
            M31 = 0.0f;
            M41 = 0.0f;

            M12 = 0.0f;
            M22 = inScaleFactor;
            M32 = 0.0f;
            M42 = 0.0f;

            M13 = 0.0f;
            M23 = 0.0f;
            M33 = inScaleFactor;
            M43 = 0.0f;

            // The fixed point c stays where it is. For example, with c.X = 2 and s = 3, M14 is 2 *
            // (1 - 3) = -4, and x = 2 maps to 3 * 2 - 4 = 2.
            M14 = inPoint.X * (1 - inScaleFactor);
            M24 = inPoint.Y * (1 - inScaleFactor);
            M34 = inPoint.Z * (1 - inScaleFactor);
            M44 = 1.0f;

            /*
             * https://en.wikipedia.org/wiki/Scaling_(geometry)
             *  From the formula x' = c + s(x - c) ;s = scale factor, c = scale center, x = point to be scaled
                x' = sx + (-sc + c) // inserted x' into [x y z w]T for further calculation of the scale matrix
                y'= sy + (-sc + c)
                z'= sz + (-sc + c)
                x = x // need to be included in the matrix just to complete it.
                y = y
                z = z
                w = w // reserved value for further callculation.
                [x' y' z' w']T = [s 0 0 (-sc + c); 0 s 0 (-sc + c); 0 0 s (-sc + c); 0 0 0 1][x y z w]T scale matrix
             */
        }

        /// <summary>
        /// <see cref="Matrix4x4F"/> indexing operator.
        /// </summary>
        public float this[int i, int j]
        {
            get
            {
                if (i == 0)
                {
                    if (j == 0)
                        return M11;
                    if (j == 1)
                        return M12;
                    if (j == 2)
                        return M13;
                    if (j == 3)
                        return M14;
                }
                else if (i == 1)
                {
                    if (j == 0)
                        return M21;
                    if (j == 1)
                        return M22;
                    if (j == 2)
                        return M23;
                    if (j == 3)
                        return M24;
                }
                else if (i == 2)
                {
                    if (j == 0)
                        return M31;
                    if (j == 1)
                        return M32;
                    if (j == 2)
                        return M33;
                    if (j == 3)
                        return M34;
                }
                else if (i == 3)
                {
                    if (j == 0)
                        return M41;
                    if (j == 1)
                        return M42;
                    if (j == 2)
                        return M43;
                    if (j == 3)
                        return M44;
                }

                // This is reached for any i outside 0..3 and for any j outside 0..3 within a valid
                // row.
                throw new IndexOutOfRangeException();
            }
            set
            {
                if (i == 0)
                {
                    if (j == 0)
                        M11 = value;
                    else if (j == 1)
                        M12 = value;
                    else if (j == 2)
                        M13 = value;
                    else if (j == 3)
                        M14 = value;
                    else
                        throw new System.IndexOutOfRangeException();
                }
                else if (i == 1)
                {
                    if (j == 0)
                        M21 = value;
                    else if (j == 1)
                        M22 = value;
                    else if (j == 2)
                        M23 = value;
                    else if (j == 3)
                        M24 = value;
                    else
                        throw new System.IndexOutOfRangeException();
                }
                else if (i == 2)
                {
                    if (j == 0)
                        M31 = value;
                    else if (j == 1)
                        M32 = value;
                    else if (j == 2)
                        M33 = value;
                    else if (j == 3)
                        M34 = value;
                    else
                        throw new System.IndexOutOfRangeException();
                }
                else if (i == 3)
                {
                    if (j == 0)
                        M41 = value;
                    else if (j == 1)
                        M42 = value;
                    else if (j == 2)
                        M43 = value;
                    else if (j == 3)
                        M44 = value;
                    else
                        throw new System.IndexOutOfRangeException();
                }
                else
                {
                    throw new System.IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Multiplies two 4x4 matrices one by another. Neither one is transposed.
        /// </summary>
        public static Matrix4x4F operator *(Matrix4x4F inMatrix1, Matrix4x4F inMatrix2)
        {
            // Every entry is written by the loops below, so the zero start of each field never
            // survives.
            var result = new Matrix4x4F();
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 4; ++j)
                {
                    float val = 0.0f;
                    for (int k = 0; k < 4; ++k)
                    {
                        // Each term is accumulated in float, so precision follows single-precision
                        // rounding.
                        val += inMatrix1[i, k] * inMatrix2[k, j];
                    }

                    result[i, j] = val;
                }
            }

            return result;
        }

        /// <summary>
        /// Indicates if the <see cref="Matrix4x4F"/> is an identity matrix.
        /// </summary>
        /// <returns>True if it represents an identity matrix. False otherwise.</returns>
        public bool IsIdentity { get { return (M11 == 1.0f && M22 == 1.0f && M33 == 1.0f && M44 == 1.0f && M12 == 0.0f && M13 == 0.0f && M14 == 0.0f && M21 == 0.0f && M23 == 0.0f && M24 == 0.0f && M31 == 0.0f && M32 == 0.0f && M34 == 0.0f && M41 == 0.0f && M42 == 0.0f && M43 == 0.0f); } }

        /// <summary>
        /// Constructs a <see cref="Matrix4x4F"/> translation matrix from the given components.
        /// </summary>
        public static Matrix4x4F CreateTranslation(float xPosition, float yPosition, float zPosition)
        {
            Matrix4x4F newMatrix;
            newMatrix.M11 = 1.0f;
            newMatrix.M12 = 0.0f;
            newMatrix.M13 = 0.0f;
            newMatrix.M14 = 0.0f;
            newMatrix.M21 = 0.0f;
            newMatrix.M22 = 1.0f;
            newMatrix.M23 = 0.0f;
            newMatrix.M24 = 0.0f;
            newMatrix.M31 = 0.0f;
            newMatrix.M32 = 0.0f;
            newMatrix.M33 = 1.0f;
            newMatrix.M34 = 0.0f;
            // Unlike the VectorF constructor, the offset here is stored in the fourth row (M41 to
            // M43), so it suits a point multiplied as a row vector.
            newMatrix.M41 = xPosition;
            newMatrix.M42 = yPosition;
            newMatrix.M43 = zPosition;
            newMatrix.M44 = 1.0f;
            return newMatrix;
        }

        /// <summary>
        /// Constructs a rotation matrix from the <see cref="VectorF"/> and rotation angle.
        /// </summary>
        /// <param name="inVector">Vector represents the rotation axis.</param>
        /// <param name="inAngle">Rotation angle in radian.</param>
        /// <returns>Rotation matrix.</returns>
        public static Matrix4x4F CreateFromVectorAngle(VectorF inVector, double inAngle)
        {
            // The components are used as given. The axis-angle formula gives a pure rotation only
            // when the axis has length one.
            var x = inVector.X;
            var y = inVector.Y;
            var z = inVector.Z;

            // Sin and Cos return double and the entries are float, so the casts are required for
            // the float arithmetic below.
            var s = (float)Math.Sin(inAngle); //typecast is a must inside CreateFromVectorAngle.
            var c = (float)Math.Cos(inAngle);
            var xx = x * x;
            var yy = y * y;
            var zz = z * z;
            var xy = x * y;
            var xz = x * z;
            var yz = y * z;

            Matrix4x4F newMatrix;
            // For axis (0, 0, 1) and angle pi/2, s = 1 and c = 0. This gives M12 = 1, M21 = -1,
            // M33 = 1, and every other entry of the upper 3x3 part is 0.
            newMatrix.M11 = xx + c * (1f - xx);
            newMatrix.M12 = xy - c * xy + s * z;
            newMatrix.M13 = xz - c * xz - s * y;
            newMatrix.M14 = 0.0f;

            newMatrix.M21 = xy - c * xy - s * z;
            newMatrix.M22 = yy + c * (1.0f - yy);
            newMatrix.M23 = yz - c * yz + s * x;
            newMatrix.M24 = 0.0f;

            newMatrix.M31 = xz - c * xz + s * y;
            newMatrix.M32 = yz - c * yz - s * x;
            newMatrix.M33 = zz + c * (1.0f - zz);
            newMatrix.M34 = 0.0f;

            // The fourth row and column are those of the identity, so the result never translates.
            newMatrix.M41 = 0.0f;
            newMatrix.M42 = 0.0f;
            newMatrix.M43 = 0.0f;
            newMatrix.M44 = 1.0f;

            return newMatrix;

            /*
             Reference: https://en.wikipedia.org/wiki/Rotation_matrix, the last formula, which is described V(r) = cos φ I + sin φ [k]x + (1 - cos φ) k ⨂ k
             */

        }




        /// <summary>
        /// Calculates the inverse of this matrix. If an inverted cannot be found, throws an exception.
        /// </summary>
        /// <returns>Inverted version of this matrix.</returns>
        public Matrix4x4F FindInverse()
        {
            // This wraps Invert and turns the false result into an exception, so callers that
            // cannot handle failure get no NaN matrix.
            Matrix4x4F invertedMatrix;
            bool result = Invert(this, out invertedMatrix);
            if (!result)
                throw new Exception("Matrix is not invertible");

            return invertedMatrix;
        }

        /// <summary>
        /// Returns the inverted matrix.
        /// </summary>
        /// <param name="matrix">The matrix to invert.</param>
        /// <param name="result">Inverted matrix.</param>
        /// <returns>True if the inverted matrix found. False, otherwise.</returns>
        public static bool Invert(Matrix4x4F matrix, out Matrix4x4F result)
        {
            float num11 = matrix.M11;
            float num12 = matrix.M12;
            float num13 = matrix.M13;
            float num14 = matrix.M14;

            float num21 = matrix.M21;
            float num22 = matrix.M22;
            float num23 = matrix.M23;
            float num24 = matrix.M24;

            float num31 = matrix.M31;
            float num32 = matrix.M32;
            float num33 = matrix.M33;
            float num34 = matrix.M34;

            float num41 = matrix.M41;
            float num42 = matrix.M42;
            float num43 = matrix.M43;
            float num44 = matrix.M44;





            //Partial Calculations inside get the determinant and, finally, the inverted matrix:

            float A = (num33 * num44) - (num34 * num43);
            float B = (num32 * num44) - (num34 * num42);
            float C = (num32 * num43) - (num33 * num42);
            float D = (num31 * num44) - (num34 * num41);
            float E = (num31 * num43) - (num33 * num41);
            float F = (num31 * num42) - (num32 * num41);
            //inverted ones
            float IA = ((num22 * A) - (num23 * B) + (num24 * C));
            float IB = -((num21 * A) - (num23 * D) + (num24 * E));
            float IC = ((num21 * B) - (num22 * D) + (num24 * F));
            float ID = -((num21 * C) - (num22 * E) + (num23 * F));

            //Determinant
            float Det = (num11 * IA) + (num12 * IB) + (num13 * IC) + (num14 * ID);

            //Check Precision
            if (System.Math.Abs(Det) < float.Epsilon)
            {
                // A numerically zero determinant yields a matrix of NaNs.
                result = new Matrix4x4F(
                                        Single.NaN, Single.NaN, Single.NaN, Single.NaN,
                                        Single.NaN, Single.NaN, Single.NaN, Single.NaN,
                                        Single.NaN, Single.NaN, Single.NaN, Single.NaN,
                                        Single.NaN, Single.NaN, Single.NaN, Single.NaN
                                        );
                return false;
            }

            // The reciprocal is taken once and then multiplied into all 16 entries.
            float DetInv = 1f / Det;



            //Inversed values
            result.M11 = IA * DetInv;
            result.M21 = IB * DetInv;
            result.M31 = IC * DetInv;
            result.M41 = ID * DetInv;

            result.M12 = -((num12 * A) - (num13 * B) + (num14 * C)) * DetInv;
            result.M22 = +((num11 * A) - (num13 * D) + (num14 * E)) * DetInv;
            result.M32 = -((num11 * B) - (num12 * D) + (num14 * F)) * DetInv;
            result.M42 = +((num11 * C) - (num12 * E) + (num13 * F)) * DetInv;


            // G to L are minors from rows 2 and 4, used for the third column of the inverse.
            float G = (num23 * num44) - (num24 * num43);
            float H = (num22 * num44) - (num24 * num42);
            float I = (num22 * num43) - (num23 * num42);
            float J = (num21 * num44) - (num24 * num41);
            float K = (num21 * num43) - (num23 * num41);
            float L = (num21 * num42) - (num22 * num41);


            result.M13 = +((num12 * G) - (num13 * H) + (num14 * I)) * DetInv;
            result.M23 = -((num11 * G) - (num13 * J) + (num14 * K)) * DetInv;
            result.M33 = +((num11 * H) - (num12 * J) + (num14 * L)) * DetInv;
            result.M43 = -((num11 * I) - (num12 * K) + (num13 * L)) * DetInv;


            // M to R are minors from rows 2 and 3, used for the fourth column of the inverse.
            float M = (num23 * num34) - (num24 * num33);
            float N = (num22 * num34) - (num24 * num32);
            float O = (num22 * num33) - (num23 * num32);
            float P = (num21 * num34) - (num24 * num31);
            float Q = (num21 * num33) - (num23 * num31);
            float R = (num21 * num32) - (num22 * num31);

            result.M14 = -((num12 * M) - (num13 * N) + (num14 * O)) * DetInv;
            result.M24 = +((num11 * M) - (num13 * P) + (num14 * Q)) * DetInv;
            result.M34 = -((num11 * N) - (num12 * P) + (num14 * R)) * DetInv;
            result.M44 = +((num11 * O) - (num12 * Q) + (num13 * R)) * DetInv;
            return true;
        }

        /// <summary>
        /// Returns the transposed matrix.
        /// </summary>
        /// <param name="matrix">The matrix to transpose.</param>
        /// <returns>Transposed matrix.</returns>
        public static Matrix4x4F Transpose(Matrix4x4F matrix)
        {
            Matrix4x4F m;
            m.M11 = matrix.M11;
            m.M12 = matrix.M21;
            m.M13 = matrix.M31;
            m.M14 = matrix.M41;


            m.M21 = matrix.M12;
            m.M22 = matrix.M22;
            m.M23 = matrix.M32;
            m.M24 = matrix.M42;


            m.M31 = matrix.M13;
            m.M32 = matrix.M23;
            m.M33 = matrix.M33;
            m.M34 = matrix.M43;


            m.M41 = matrix.M14;
            m.M42 = matrix.M24;
            m.M43 = matrix.M34;
            m.M44 = matrix.M44;
            return m;
        }

        /// <summary>
        /// Calculates the distance from the origin to the values at the given index.
        /// </summary>
        /// <returns>Distance from origin to set column.</returns>
        public double ColumnNorm(int idxColumn)
        {
            // Each branch reads one row despite the name. Any index other than 0, 1 or 2 takes row
            // 4 and never throws.
            double X;
            double Y;
            double Z;
            double T;
            if (idxColumn == 0)
            {
                X = M11;
                Y = M12;
                Z = M13;
                T = M14;
            }
            else if (idxColumn == 1)
            {
                X = M21;
                Y = M22;
                Z = M23;
                T = M24;
            }
            else if (idxColumn == 2)
            {
                X = M31;
                Y = M32;
                Z = M33;
                T = M34;
            }
            else
            {
                X = M41;
                Y = M42;
                Z = M43;
                T = M44;
            }
            // For the row (1, 2, 2, 4) this returns 5.
            return System.Math.Sqrt(X * X + Y * Y + Z * Z + T * T);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow in the multiply-and-xor steps is intended to wrap, so the unchecked context
            // keeps checked builds from throwing.
            unchecked
            {
                int result = M11.GetHashCode();
                result = (result * 397) ^ M12.GetHashCode();
                result = (result * 397) ^ M13.GetHashCode();
                result = (result * 397) ^ M14.GetHashCode();
                result = (result * 397) ^ M21.GetHashCode();
                result = (result * 397) ^ M22.GetHashCode();
                result = (result * 397) ^ M23.GetHashCode();
                result = (result * 397) ^ M24.GetHashCode();
                result = (result * 397) ^ M31.GetHashCode();
                result = (result * 397) ^ M32.GetHashCode();
                result = (result * 397) ^ M33.GetHashCode();
                result = (result * 397) ^ M34.GetHashCode();
                result = (result * 397) ^ M41.GetHashCode();
                result = (result * 397) ^ M42.GetHashCode();
                result = (result * 397) ^ M43.GetHashCode();
                result = (result * 397) ^ M44.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Indicates if the given <see cref="Matrix4x4F"/> is equal to this one or not.
        /// </summary>
        public bool Equals(Matrix4x4F other)
        {
            // The comparison is exact with ==. A NaN result from a failed Invert therefore never
            // equals itself.
            return M11 == other.M11 && M22 == other.M22 && M33 == other.M33 && M44 == other.M44 && M12 == other.M12 && M13 == other.M13 && M14 == other.M14 && M21 == other.M21 &&
                                         M23 == other.M23 && M24 == other.M24 && M31 == other.M31 && M32 == other.M32 && M34 == other.M34 && M41 == other.M41 && M42 == other.M42 &&
                                         M43 == other.M43;
        }

        /// <summary>
        /// Indicates if the given obj is equal to this one or not.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // A boxed Matrix4x4F compares by value, and any other type, including null, gives
            // false.
            return obj is Matrix4x4F && Equals((Matrix4x4F)obj);
        }


    }
}
