using System;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Geometry
{
    public struct Matrix3x3F : IEquatable<Matrix3x3F>
    {
        public float M11;
        public float M12;
        public float M13;
        public float M21;
        public float M22;
        public float M23;
        public float M31;
        public float M32;
        public float M33;

        public static readonly Matrix3x3F Identity = new Matrix3x3F(1, 0, 0, 0, 1, 0, 0, 0, 1);

        /// <summary>
        /// Arguments are in row-major order: M12 is row 1, column 2.
        /// </summary>
        public Matrix3x3F(float m11, float m12, float m13, float m21, float m22, float m23, float m31, float m32, float m33)
        {
            this.M11 = m11;
            this.M12 = m12;
            this.M13 = m13;
            this.M21 = m21;
            this.M22 = m22;
            this.M23 = m23;
            this.M31 = m31;
            this.M32 = m32;
            this.M33 = m33;
        }

        /// <summary>
        /// i is the row and j is the column, each from 0 to 2. Anything else throws.
        /// </summary>
        public float this[int i, int j]
        {
            get
            {
                if (i == 0)
                {
                    if (j == 0) return this.M11;
                    if (j == 1) return this.M12;
                    if (j == 2) return this.M13;
                }
                else if (i == 1)
                {
                    if (j == 0) return this.M21;
                    if (j == 1) return this.M22;
                    if (j == 2) return this.M23;
                }
                else if (i == 2)
                {
                    if (j == 0) return this.M31;
                    if (j == 1) return this.M32;
                    if (j == 2) return this.M33;
                }
                throw new IndexOutOfRangeException();
            }
            set
            {
                if (i == 0)
                {
                    if (j == 0) this.M11 = value;
                    else if (j == 1) this.M12 = value;
                    else if (j == 2) this.M13 = value;
                    else throw new IndexOutOfRangeException();
                }
                else if (i == 1)
                {
                    if (j == 0) this.M21 = value;
                    else if (j == 1) this.M22 = value;
                    else if (j == 2) this.M23 = value;
                    else throw new IndexOutOfRangeException();
                }
                else if (i == 2)
                {
                    if (j == 0) this.M31 = value;
                    else if (j == 1) this.M32 = value;
                    else if (j == 2) this.M33 = value;
                    else throw new IndexOutOfRangeException();
                }
                else throw new IndexOutOfRangeException();
            }
        }

        /// <param name="inMatrix1">Left matrix</param>
        /// <param name="inMatrix2">Right matrix</param>
        /// <returns>the result of the matrix multiplication</returns>
        public static Matrix3x3F operator *(Matrix3x3F inMatrix1, Matrix3x3F inMatrix2)
        {
            // This is the standard row-by-column product and is not commutative. A*B applies B
            // first when matrices act on column vectors.
            Matrix3x3F result = new Matrix3x3F();

            for (int line = 0; line < 3; ++line)
                for (int column = 0; column < 3; ++column)
                {
                    float fValue = 0;
                    for (int index = 0; index < 3; ++index)
                        fValue += inMatrix1[line, index] * inMatrix2[index, column];

                    result[line, column] = fValue;
                }

            return result;
        }

        /// <summary>
        /// Gets a Boolean value that indicates whether this matrix is the identity matrix.
        /// </summary>
        public Boolean IsIdentity
        {
            get
            {
                // The comparison is exact, so a matrix that is the identity up to rounding returns
                // false.
                return this.M11 == 1 && this.M22 == 1 && M33 == 1 && this.M12 == 0 && this.M13 == 0 && this.M21 == 0 && this.M23 == 0 && this.M31 == 0 && this.M32 == 0;
            }
        }

        /// <summary>
        /// Calculates the transpose of a matrix
        /// </summary>
        /// <param name="matrix">The input matrix</param>
        /// <returns>The output matrix</returns>
        public static Matrix3x3F Transpose(Matrix3x3F matrix)
        {
            return new Matrix3x3F
            {
                M11 = matrix.M11,
                M12 = matrix.M21,
                M13 = matrix.M31,
                M21 = matrix.M12,
                M22 = matrix.M22,
                M23 = matrix.M32,
                M31 = matrix.M13,
                M32 = matrix.M23,
                M33 = matrix.M33
            };
        }

        /// <summary>
        /// Calculates the tridiagonal matrix of a regular matrix
        /// </summary>
        /// <param name="outQ">The rotational matrix while calculation.  Contains the inverse rotation matrix upon return.</param>
        /// <param name="outT">The output matrix.  Contains the tridiagonal matrix of this matrix upon return.</param>
        /// <remarks>
        /// Since it uses rotational matrices, it can be used for solving linear system of equations.
        /// <para/>
        /// This method is useful for the QR decomposition of a matrix
        /// </remarks>
        public void MakeTridiagonal(out Matrix3x3F outQ, out Matrix3x3F outT)
        {
            MakeTridiagonal(this, out outQ, out outT);
        }

        /// <summary>
        /// Calculates the transform operations that convert the input matrix into the output tridiagonal matrix by
        /// Multiplying the result of the rotational matrix back to this matrix.
        /// </summary>
        /// <param name="inMatrix">The input matrix</param>
        /// <param name="outQ">The rotational matrix while calculation.  Contains the inverse rotation matrix upon return.</param>
        /// <param name="outT">The output matrix.  Contains the tridiagonal matrix of this matrix upon return.</param>
        /// <remarks>
        /// Since it uses rotational matrices, it can be used for solving linear system of equations.
        /// <para/>
        /// This method is useful for the QR decomposition of a matrix
        /// </remarks>
        public static void MakeTridiagonal(Matrix3x3F inMatrix, out Matrix3x3F outQ, out Matrix3x3F outT)
        {
            // If the third entry of column 1 is already zero, there is nothing to eliminate, and Q
            // stays the identity.
            if (inMatrix.M31 == 0)
            {
                outQ = Matrix3x3F.Identity;
                outT = inMatrix;
            }
            else
            {
                Contract.Assert(inMatrix.M31 != 0);
                // A rotation in rows 2 and 3 by this angle gives row 3 of matrix·A a first entry
                // of sin·M21+cos·M31=0. With M21=3 and M31=4, for example, sin=−0.8 and cos=0.6.
                Double dTeta = Math.Atan2(-inMatrix.M31, inMatrix.M21);
                Matrix3x3F matrix = new Matrix3x3F(
                    1, 0, 0,
                    0, (float)Math.Cos(dTeta), -(float)Math.Sin(dTeta),
                    0, (float)Math.Sin(dTeta), (float)Math.Cos(dTeta));

                // The rotation is orthogonal, so its transpose is its inverse. outT is a
                // similarity transform of the input, and the right-hand multiply mixes only
                // columns 2 and 3, which leaves the zeroed M31 at zero.
                outQ = Transpose(matrix);
                outT = matrix * inMatrix * outQ;
            }
        }

        /// <summary>
        /// Perform QR decomposition where matrix A = Q * R (Q = orthogonal normalized matrix, R = upper triangular matrix)
        /// </summary>
        /// <param name="outQ">The orthogonal normalized matrix.</param>
        /// <param name="outR">The upper triangular matrix</param>
        /// <remarks>
        /// See http://en.wikipedia.org/wiki/QR_decomposition for more information about QR decomposition and its applications.
        /// </remarks>
        public void QRDecomposition(out Matrix3x3F outQ, out Matrix3x3F outR)
        {
            QRDecomposition(this, out outQ, out outR);
        }

        /// <summary>
        /// Perform QR decomposition where matrix A = Q * R (Q = orthogonal normalized matrix, R = upper triangular matrix)
        /// </summary>
        /// <param name="inMatrix">The input matrix</param>
        /// <param name="outQ">The orthogonal normalized matrix.</param>
        /// <param name="outR">The upper triangular matrix</param>
        /// <remarks>
        /// See http://en.wikipedia.org/wiki/QR_decomposition for more information about QR decomposition and its applications.
        /// </remarks>
        public static void QRDecomposition(Matrix3x3F inMatrix, out Matrix3x3F outQ, out Matrix3x3F outR)
        {
            // A1 = Gram-Schmidt orthonomalization (A) for each column
            VectorF orthogonalizedVector = new VectorF(inMatrix.M11, inMatrix.M12, 0);
            // The rows of the input act as the vectors being orthonormalised here, not the
            // columns. Each later vector has its projections on the earlier ones removed before
            // normalising.
            orthogonalizedVector.TryMakeUnit();

            VectorF vector2 = new VectorF(inMatrix.M21, inMatrix.M22, inMatrix.M23);
            VectorF orthogonalizedVector2 = vector2 - orthogonalizedVector * (orthogonalizedVector * vector2);
            orthogonalizedVector2.TryMakeUnit();

            VectorF vector3 = new VectorF(0, inMatrix.M32, inMatrix.M33);
            VectorF orthogonalizedVector3 = vector3 - orthogonalizedVector * (orthogonalizedVector * vector3) - orthogonalizedVector2 * (orthogonalizedVector2 * vector3);
            orthogonalizedVector3.TryMakeUnit();

            // Q represents columns: orthonormalz for column 1, Vector 2 for column 2 and column 3
            Matrix3x3F orthogonalizedMatrix = new Matrix3x3F(
                orthogonalizedVector.X, orthogonalizedVector.Y, orthogonalizedVector.Z,
                orthogonalizedVector2.X, orthogonalizedVector2.Y, orthogonalizedVector2.Z,
                orthogonalizedVector3.X, orthogonalizedVector3.Y, orthogonalizedVector3.Z);

            // The orthonormal vectors form the rows of orthogonalizedMatrix, so Q is its transpose
            // and R is Qᵀ·A.
            outQ = Matrix3x3F.Transpose(orthogonalizedMatrix);
            outR = orthogonalizedMatrix * inMatrix;
        }

        /// <summary>
        /// Calculates the sum of the column's squares and take its square root.
        /// </summary>
        /// <param name="idxColumn">The column index, should be 0, 1 or 2</param>
        /// <returns>return the column vector norm.</returns>
        public Double ColumnNorm(int idxColumn)
        {
            float fX, fY, fZ;
            // Any index other than 0 or 1 falls through to the third set.
            if (idxColumn == 0)
            {
                fX = this.M11;
                fY = this.M12;
                fZ = this.M13;
            }
            else if (idxColumn == 1)
            {
                fX = this.M21;
                fY = this.M22;
                fZ = this.M23;
            }
            else
            {
                fX = this.M31;
                fY = this.M32;
                fZ = this.M33;
            }
            return Math.Sqrt((fX * fX + fY * fY + fZ * fZ));
        }

        public override int GetHashCode()
        {
            // Entries are mixed in the same order Equals compares them, so equal matrices give
            // equal hashes.
            var result = this.M11.GetHashCode();
            result = (result * 397) ^ this.M12.GetHashCode();
            result = (result * 397) ^ this.M13.GetHashCode();

            result = (result * 397) ^ this.M21.GetHashCode();
            result = (result * 397) ^ this.M22.GetHashCode();
            result = (result * 397) ^ this.M23.GetHashCode();

            result = (result * 397) ^ this.M31.GetHashCode();
            result = (result * 397) ^ this.M32.GetHashCode();
            result = (result * 397) ^ this.M33.GetHashCode();
            return result;
        }

        public bool Equals(Matrix3x3F other)
        {
            // The comparison is exact, per entry, with no tolerance.
            return this.M11 == other.M11
                   && this.M22 == other.M22
                   && this.M33 == other.M33
                   && this.M12 == other.M12
                   && this.M13 == other.M13
                   && this.M21 == other.M21
                   && this.M23 == other.M23
                   && this.M31 == other.M31
                   && this.M32 == other.M32;
        }

        public override bool Equals(Object obj)
        {
            return obj is Matrix3x3F && this.Equals((Matrix3x3F)obj);
        }

    }
}
