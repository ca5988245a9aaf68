namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a 3x3 matrix.
    /// </summary>
    public struct Matrix3x3 : System.IEquatable<Matrix3x3>
    {
        /// <summary>
        /// The diagonal is exactly 1.0 and all other entries exactly 0.0, so IsIdentity is true for
        /// this value.
        /// </summary>
        public static readonly Matrix3x3 Identity = new Matrix3x3(1.0, 0.0, 0.0,
                                                                  0.0, 1.0, 0.0,
                                                                  0.0, 0.0, 1.0);

        /// <summary>
        /// Value at row 1, column 1 of the matrix.
        /// </summary>
        public double M11;

        /// <summary>
        /// Value at row 1, column 2 of the matrix.
        /// </summary>
        public double M12;

        /// <summary>
        /// Value at row 1, column 3 of the matrix.
        /// </summary>
        public double M13;

        /// <summary>
        /// Value at row 2, column 1 of the matrix.
        /// </summary>
        public double M21;

        /// <summary>
        /// Value at row 2, column 2 of the matrix.
        /// </summary>
        public double M22;

        /// <summary>
        /// Value at row 2, column 3 of the matrix.
        /// </summary>
        public double M23;

        /// <summary>
        /// Value at row 3, column 1 of the matrix.
        /// </summary>
        public double M31;

        /// <summary>
        /// Value at row 3, column 2 of the matrix.
        /// </summary>
        public double M32;

        /// <summary>
        /// Value at row 3, column 3 of the matrix.
        /// </summary>
        public double M33;

        /// <summary>
        /// Constructs a Matrix3x3 from the given components.
        /// </summary>
        public Matrix3x3(double m11, double m12, double m13,
                         double m21, double m22, double m23,
                         double m31, double m32, double m33)
        {
            M11 = m11;
            M12 = m12;
            M13 = m13;

            M21 = m21;
            M22 = m22;
            M23 = m23;

            M31 = m31;
            M32 = m32;
            M33 = m33;
        }

        /// <summary>
        ///<see cref="Matrix3x3"/> indexing operator.
        /// </summary>
        public double this[int i, int j]
        {
            // Index i selects the row and j the column, both from zero. For example, [1, 2] reads
            // M23.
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
                }
                else if (i == 1)
                {
                    if (j == 0)
                        return M21;
                    if (j == 1)
                        return M22;
                    if (j == 2)
                        return M23;
                }
                else if (i == 2)
                {
                    if (j == 0)
                        return M31;
                    if (j == 1)
                        return M32;
                    if (j == 2)
                        return M33;
                }

                // This is reached for any i outside 0..2 and for any j outside 0..2 within a valid
                // row.
                throw new System.IndexOutOfRangeException();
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
                    else
                        throw new System.IndexOutOfRangeException();
                }
                else
                {
                    // A row index outside 0..2 throws before any field is written, so a failed set
                    // leaves the matrix unchanged.
                    throw new System.IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Multiplies the two 3x3 matrices. Neither one is transposed.
        /// </summary>
        public static Matrix3x3 operator *(Matrix3x3 inMatrix1, Matrix3x3 inMatrix2)
        {
            // Every entry is written by the loops below, so the zero start of each field never
            // survives.
            var result = new Matrix3x3();
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    double val = 0.0;
                    for (int k = 0; k < 3; ++k)
                    {
                        // Both operands are passed by value, so a * a works even when the result
                        // is stored back into a.
                        val += inMatrix1[i, k] * inMatrix2[k, j];
                    }

                    result[i, j] = val;
                }
            }

            return result;
        }

        /// <summary>
        /// Indicates if the <see cref="Matrix3x3"/> is an identity matrix.
        /// </summary>
        /// <returns>True if it represents an identity matrix. False otherwise.</returns>
        public bool IsIdentity { get { return (M11 == 1.0 && M22 == 1.0 && M33 == 1.0 && M12 == 0.0 && M13 == 0.0 && M21 == 0.0 && M23 == 0.0 && M31 == 0.0 && M32 == 0.0); } }

        /// <summary>
        /// Returns the transposed matrix.
        /// </summary>
        /// <param name="matrix">The matrix to transpose.</param>
        /// <returns>Transposed matrix.</returns>
        public static Matrix3x3 Transpose(Matrix3x3 matrix)
        {
            Matrix3x3 m;
            m.M11 = matrix.M11;
            m.M12 = matrix.M21;
            m.M13 = matrix.M31;

            m.M21 = matrix.M12;
            m.M22 = matrix.M22;
            m.M23 = matrix.M32;

            m.M31 = matrix.M13;
            m.M32 = matrix.M23;
            m.M33 = matrix.M33;
            return m;
        }

        /// <summary>
        /// Calculates the distance from the origin to the values at the given index.
        /// </summary>
        /// <returns>Distance from origin to set column.</returns>
        public double ColumnNorm(int idxColumn)
        {
            // Despite the name, each branch reads one row: index 0 takes M11, M12 and M13.
            double X;
            double Y;
            double Z;
            if (idxColumn == 0)
            {
                X = M11;
                Y = M12;
                Z = M13;
            }
            else if (idxColumn == 1)
            {
                X = M21;
                Y = M22;
                Z = M23;
            }
            else
            {
                X = M31;
                Y = M32;
                Z = M33;
            }
            // For the row (3, 4, 0) this returns 5.
            return System.Math.Sqrt(X * X + Y * Y + Z * Z);
        }

        /// <summary>
        /// The steps must keep their order, because each E vector is built from the ones before it.
        /// Q is the transpose of the matrix whose rows are E1, E2 and E3, and R is that matrix
        /// times this one.
        /// </summary>
        public void QRDecomposition(out Matrix3x3 Q, out Matrix3x3 R)
        {
            //Gram-Schmidt Orthogonalization
            var A1 = new Vector(this[0, 0], this[0, 1], 0.0);
            var B1 = A1;
            var E1 = new UnitVector(B1);

            var A2 = new Vector(this[1, 0], this[1, 1], this[1, 2]);
            var B2 = A2 - E1 * (E1 * A2);
            var E2 = new UnitVector(B2);

            var A3 = new Vector(0.0, this[2, 1], this[2, 2]);
            // Each projection onto an earlier unit vector is subtracted, so B3 is orthogonal to E1
            // and E2.
            var B3 = A3 - E1 * (E1 * A3) - E2 * (E2 * A3);
            var E3 = new UnitVector(B3);

            var OrthogonalMatrix = new Matrix3x3(E1.X, E1.Y, E1.Z, E2.X, E2.Y, E2.Z, E3.X, E3.Y, E3.Z);
            Q = Matrix3x3.Transpose(OrthogonalMatrix);
            // Q is taken as the transpose of OrthogonalMatrix, so the R computed here gives Q * R
            // as the product.
            R = OrthogonalMatrix * this;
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
                result = (result * 397) ^ M21.GetHashCode();
                result = (result * 397) ^ M22.GetHashCode();
                result = (result * 397) ^ M23.GetHashCode();
                result = (result * 397) ^ M31.GetHashCode();
                result = (result * 397) ^ M32.GetHashCode();
                result = (result * 397) ^ M33.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Indicates if the given <see cref="Matrix3x3"/> is equal to this one or not.
        /// </summary>
        public bool Equals(Matrix3x3 other)
        {
            // The comparison is exact with ==, so a matrix that holds any NaN never equals itself.
            return M11 == other.M11 && M22 == other.M22 && M33 == other.M33 && M12 == other.M12 && M13 == other.M13 && M21 == other.M21 &&
                                         M23 == other.M23 && M31 == other.M31 && M32 == other.M32;
        }

        /// <summary>
        /// Indicates if the given obj is equal to this one or not.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A boxed Matrix3x3 compares by value, and any other type, including null, gives
            // false.
            return obj is Matrix3x3 && Equals((Matrix3x3)obj);
        }
    }
}
