using System;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Holds a 4x4 matrix of doubles.
    /// </summary>
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        /// <summary>
        /// Gets the identity matrix.
        /// </summary>
        public static readonly Matrix4x4 Identity = new Matrix4x4(1, 0, 0, 0,
                                                            0, 1, 0, 0,
                                                            0, 0, 1, 0,
                                                            0, 0, 0, 1);

        /// <summary>
        /// Fields are named row then column, so M14, M24 and M34 hold the translation and M41 to
        /// M44 hold the projective row.
        /// </summary>
        public double M11;
        public double M12;
        public double M13;
        public double M14;
        public double M21;
        public double M22;
        public double M23;
        public double M24;
        public double M31;
        public double M32;
        public double M33;
        public double M34;
        public double M41;
        public double M42;
        public double M43;
        public double M44;


        /// <summary>
        /// Creates a Matrix4x4 instance.
        /// </summary>
        public Matrix4x4(double m11, double m12, double m13, double m14,
                         double m21, double m22, double m23, double m24,
                         double m31, double m32, double m33, double m34,
                         double m41, double m42, double m43, double m44)
        {
            // Every field must be assigned before a struct constructor returns, which is why all
            // sixteen are listed here and in the other constructors.
            this.M11 = m11;
            this.M12 = m12;
            this.M13 = m13;
            this.M14 = m14;
            this.M21 = m21;
            this.M22 = m22;
            this.M23 = m23;
            this.M24 = m24;
            this.M31 = m31;
            this.M32 = m32;
            this.M33 = m33;
            this.M34 = m34;
            this.M41 = m41;
            this.M42 = m42;
            this.M43 = m43;
            this.M44 = m44;
        }

        /// <summary>
        /// Creates the matrix corresponding to a translation by <paramref name="inVector"/>.
        /// </summary>
        public Matrix4x4(Vector inVector)
        {
            // Only the fourth column carries the vector. For example, (5, 0, 0) makes M14 = 5, so
            // the point operator maps (1, 2, 3) to (6, 2, 3).
            this.M11 = 1;
            this.M12 = 0;
            this.M13 = 0;
            this.M14 = inVector.X;
            this.M21 = 0;
            this.M22 = 1;
            this.M23 = 0;
            this.M24 = inVector.Y;
            this.M31 = 0;
            this.M32 = 0;
            this.M33 = 1;
            this.M34 = inVector.Z;
            this.M41 = 0;
            this.M42 = 0;
            this.M43 = 0;
            this.M44 = 1;
        }

        /// <summary>
        /// Creates the matrix corresponding to a scaling by <paramref name="inScaleFactor"/> centered on <paramref name="inPoint"/>.
        /// </summary>
        public Matrix4x4(Point inPoint, double inScaleFactor)
        {
            // The upper 3x3 part scales uniformly by the factor. The fourth column then shifts the
            // result back so that inPoint stays where it is.
            this.M11 = inScaleFactor;
            this.M21 = 0;
            this.M31 = 0;
            this.M41 = 0;
            this.M12 = 0;
            this.M22 = inScaleFactor;
            this.M32 = 0;
            this.M42 = 0;
            this.M13 = 0;
            this.M23 = 0;
            this.M33 = inScaleFactor;
            this.M43 = 0;
            // Each offset is P * (1 - s). For example, with P.X = 2 and s = 3, M14 = -4, and the
            // point operator gives 2 * 3 - 4 = 2, so the centre is unchanged.
            this.M14 = inPoint.X * (1 - inScaleFactor);
            this.M24 = inPoint.Y * (1 - inScaleFactor);
            this.M34 = inPoint.Z * (1 - inScaleFactor);
            this.M44 = 1;
        }

        /// <summary>
        /// Gets the value at a specific row/column.
        /// </summary>
        public double this[int i, int j]
        {
            // Indices are zero-based as [row, column]. For example, [0, 3] is M14 and [3, 3] is
            // M44. Any index outside 0..3 throws IndexOutOfRangeException.
            get
            {
                if (i == 0)
                {
                    if (j == 0)
                    {
                        return this.M11;
                    }
                    if (j == 1)
                    {
                        return this.M12;
                    }
                    if (j == 2)
                    {
                        return this.M13;
                    }
                    if (j == 3)
                    {
                        return this.M14;
                    }
                }
                else if (i == 1)
                {
                    if (j == 0)
                    {
                        return this.M21;
                    }
                    if (j == 1)
                    {
                        return this.M22;
                    }
                    if (j == 2)
                    {
                        return this.M23;
                    }
                    if (j == 3)
                    {
                        return this.M24;
                    }
                }
                else if (i == 2)
                {
                    if (j == 0)
                    {
                        return this.M31;
                    }
                    if (j == 1)
                    {
                        return this.M32;
                    }
                    if (j == 2)
                    {
                        return this.M33;
                    }
                    if (j == 3)
                    {
                        return this.M34;
                    }
                }
                else if (i == 3)
                {
                    if (j == 0)
                    {
                        return this.M41;
                    }
                    if (j == 1)
                    {
                        return this.M42;
                    }
                    if (j == 2)
                    {
                        return this.M43;
                    }
                    if (j == 3)
                    {
                        return this.M44;
                    }
                }
                throw new IndexOutOfRangeException();
            }
            // Because this setter writes to a struct, it only changes the copy it is called on.
            // That is why operator * assigns into a local result.
            set
            {
                if (i == 0)
                {
                    if (j == 0)
                    {
                        this.M11 = value;
                        return;
                    }
                    if (j == 1)
                    {
                        this.M12 = value;
                        return;
                    }
                    if (j == 2)
                    {
                        this.M13 = value;
                        return;
                    }
                    if (j != 3)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    this.M14 = value;
                    return;
                }
                else if (i == 1)
                {
                    if (j == 0)
                    {
                        this.M21 = value;
                        return;
                    }
                    if (j == 1)
                    {
                        this.M22 = value;
                        return;
                    }
                    if (j == 2)
                    {
                        this.M23 = value;
                        return;
                    }
                    if (j != 3)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    this.M24 = value;
                    return;
                }
                else if (i == 2)
                {
                    if (j == 0)
                    {
                        this.M31 = value;
                        return;
                    }
                    if (j == 1)
                    {
                        this.M32 = value;
                        return;
                    }
                    if (j == 2)
                    {
                        this.M33 = value;
                        return;
                    }
                    if (j != 3)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    this.M34 = value;
                    return;
                }
                else
                {
                    // Every row value other than 0, 1 or 2 ends up in this branch, so the check is
                    // needed to reject it.
                    if (i != 3)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    if (j == 0)
                    {
                        this.M41 = value;
                        return;
                    }
                    if (j == 1)
                    {
                        this.M42 = value;
                        return;
                    }
                    if (j == 2)
                    {
                        this.M43 = value;
                        return;
                    }
                    if (j != 3)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    this.M44 = value;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the hashcode of this matrix.
        /// </summary>
        public override int GetHashCode()
        {
            // Each step multiplies by the odd prime 397 and XORs in the next field, so field order
            // affects the hash. Overflow wraps around unless the code runs in a checked context.
            int hashCode = this.M11.GetHashCode();
            hashCode = (hashCode * 397 ^ this.M12.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M13.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M14.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M21.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M22.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M23.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M24.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M31.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M32.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M33.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M34.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M41.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M42.GetHashCode());
            hashCode = (hashCode * 397 ^ this.M43.GetHashCode());
            return hashCode * 397 ^ this.M44.GetHashCode();
        }

        /// <summary>
        /// Determines if an object is equal to this object.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return obj is Matrix4x4 && this.Equals((Matrix4x4)obj);
        }

        /// <summary>
        /// Determines if another matrix is equal to this one.
        /// </summary>
        public bool Equals(Matrix4x4 other)
        {
            // The comparison is exact with ==, so matrices that differ only by rounding are not
            // equal. A NaN in any field makes the matrix unequal even to itself, including the
            // failure result of Invert.
            return M11 == other.M11 && M22 == other.M22 && M33 == other.M33 && M44 == other.M44 &&
                   M12 == other.M12 && M13 == other.M13 && M14 == other.M14 &&
                   M21 == other.M21 && M23 == other.M23 && M24 == other.M24 &&
                   M31 == other.M31 && M32 == other.M32 && M34 == other.M34 &&
                   M41 == other.M41 && M42 == other.M42 && M43 == other.M43;
        }

        /// <summary>
        /// Performs matrix multiplication.
        /// </summary>
        public static Matrix4x4 operator *(Matrix4x4 inMatrix1, Matrix4x4 inMatrix2)
        {
            // The default constructor zeroes every field, and each cell is then fully overwritten.
            Matrix4x4 result = new Matrix4x4();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                    {
                        // This is the standard row-by-column product, result[i, j] = sum over k of
                        // A[i, k] * B[k, j]. It does not commute: in A * B, B is applied first
                        // when points are treated as column vectors.
                        sum += inMatrix1[i, k] * inMatrix2[k, j];
                    }
                    result[i, j] = sum;
                }
            }
            return result;
        }

        /// <summary>
        /// Transform a frame by a matrix and returns a Frame.
        /// </summary>
        public static Geometry.Frame operator *(Matrix4x4 inMatrix, Geometry.Frame inFrame)
        {
            // The identity shortcut returns the input frame unchanged and skips the rebuild below.
            if (inMatrix.IsIdentity)
                return inFrame;
            Geometry.UnitVector vectorX = inMatrix * inFrame.Vx;
            Geometry.UnitVector vectorZ = inMatrix * inFrame.Vz;
            // Vy is not transformed. It is rebuilt as the ^ product of the transformed Vz and Vx,
            // so the result takes its Y axis from those two vectors.
            Geometry.UnitVector vectorY = (Geometry.UnitVector)(vectorZ ^ vectorX);
            // The origin goes through the point operator, so it picks up the translation, while
            // the axes ignore it.
            return new Geometry.Frame(inMatrix * inFrame.Po, vectorX, vectorY, vectorZ);
        }

        /// <summary>
        /// Transform a vector by a matrix and returns a UnitVector (w==0).
        /// </summary>
        public static Geometry.UnitVector operator *(Matrix4x4 inMatrix, Geometry.UnitVector inV)
        {
            // Translation is left out because directions have w = 0. Each output component sums
            // down a column, for example x = X * M11 + Y * M21 + Z * M31.
            double x = inV.X * inMatrix.M11 + inV.Y * inMatrix.M21 + inV.Z * inMatrix.M31;
            double y = inV.X * inMatrix.M12 + inV.Y * inMatrix.M22 + inV.Z * inMatrix.M32;
            double z = inV.X * inMatrix.M13 + inV.Y * inMatrix.M23 + inV.Z * inMatrix.M33;
            return new Geometry.UnitVector(x, y, z);
        }

        /// <summary>
        /// Transform a point by a matrix and returns a Point.
        /// </summary>
        public static Geometry.Point operator *(Matrix4x4 inMatrix, Geometry.Point inPoint)
        {
            // For the identity matrix the input point is returned as is, with no rounding from the
            // arithmetic below.
            if (inMatrix.IsIdentity)
                return inPoint;
            // The point is homogenised by dividing by its w. For affine matrices the bottom row is
            // (0, 0, 0, 1), so w is 1. A denominator of zero gives an infinite factor instead of
            // an exception, because this is double division.
            var w = 1 / (inPoint.X * inMatrix.M41 + inPoint.Y * inMatrix.M42 + inPoint.Z * inMatrix.M43 +
                         inMatrix.M44);
            var x = inPoint.X * inMatrix.M11 + inPoint.Y * inMatrix.M21 + inPoint.Z * inMatrix.M31 + inMatrix.M14;
            var y = inPoint.X * inMatrix.M12 + inPoint.Y * inMatrix.M22 + inPoint.Z * inMatrix.M32 + inMatrix.M24;
            var z = inPoint.X * inMatrix.M13 + inPoint.Y * inMatrix.M23 + inPoint.Z * inMatrix.M33 + inMatrix.M34;
            return new Geometry.Point(w * x, w * y, w * z);
        }

        /// <summary>
        /// Determines if this matrix is the identity one.
        /// </summary>
        public bool IsIdentity
        {
            get
            {
                // Each field is compared exactly, so a matrix that is the identity only up to
                // rounding returns false and skips the shortcuts above.
                return ((((((this.M11 == 1 && this.M22 == 1 && this.M33 == 1) && this.M44 == 1) &&
                           (this.M12 == 0 && this.M13 == 0 && this.M14 == 0)) &&
                          (this.M21 == 0 && this.M23 == 0 && this.M24 == 0)) &&
                         ((this.M31 == 0 && this.M32 == 0 && this.M34 == 0) &&
                          (this.M41 == 0 && this.M42 == 0 && this.M43 == 0))));
            }
        }

        /// <summary>
        /// Creates the matrix corresponding to a rotation  <paramref name="inAngle"/> around <paramref name="inVector"/>.
        /// </summary>
        public static Matrix4x4 CreateFromVectorAngle(Geometry.Vector inVector, double inAngle)
        {
            // The vector components go into the formula as they are. They are not normalised, so
            // the result is a pure rotation only when inVector has length 1.
            double x = inVector.X;
            double y = inVector.Y;
            double z = inVector.Z;
            double sinAngle = Math.Sin(inAngle);
            double cosAngle = Math.Cos(inAngle);

            double xx = x * x;
            double yy = y * y;
            double zz = z * z;
            double xy = x * y;
            double xz = x * z;
            double yz = y * z;

            // Every field is assigned below, which satisfies definite assignment without a
            // constructor call.
            Matrix4x4 newValues;
            // Each term has the form v_i * v_j * (1 - cos) plus or minus sin times a component.
            // For example, axis (0, 0, 1) at pi/2 gives M11 = 0, M12 = 1, M21 = -1 and M33 = 1.
            newValues.M11 = xx + cosAngle * (1 - xx);
            newValues.M12 = xy - cosAngle * xy + sinAngle * z;
            newValues.M13 = xz - cosAngle * xz - sinAngle * y;
            newValues.M14 = 0;
            newValues.M21 = xy - cosAngle * xy - sinAngle * z;
            newValues.M22 = yy + cosAngle * (1 - yy);
            newValues.M23 = yz - cosAngle * yz + sinAngle * x;
            newValues.M24 = 0;
            newValues.M31 = xz - cosAngle * xz + sinAngle * y;
            newValues.M32 = yz - cosAngle * yz - sinAngle * x;
            newValues.M33 = zz + cosAngle * (1 - zz);
            newValues.M34 = 0;
            newValues.M41 = 0;
            newValues.M42 = 0;
            newValues.M43 = 0;
            newValues.M44 = 1;
            return newValues;
        }

        /// <summary>
        /// Creates the matrix corresponding to a rotation  <paramref name="inAngle"/> around <paramref name="inAxis"/>.
        /// </summary>
        public static Matrix4x4 CreateFromAxisAngle(Geometry.Axis inAxis, double inAngle)
        {
            // This uses the same rotation terms as CreateFromVectorAngle, taken from the axis
            // direction Vx. That direction is read as given, so it should be of unit length.
            double x = inAxis.Vx.X;
            double y = inAxis.Vx.Y;
            double z = inAxis.Vx.Z;
            double sinAngle = Math.Sin(inAngle);
            double cosAngle = Math.Cos(inAngle);

            double xx = x * x;
            double yy = y * y;
            double zz = z * z;
            double xy = x * y;
            double xz = x * z;
            double yz = y * z;

            Matrix4x4 newValues = new Matrix4x4();
            newValues.M11 = xx + cosAngle * (1 - xx);
            newValues.M12 = xy - cosAngle * xy + sinAngle * z;
            newValues.M13 = xz - cosAngle * xz - sinAngle * y;
            newValues.M21 = xy - cosAngle * xy - sinAngle * z;
            newValues.M22 = yy + cosAngle * (1 - yy);
            newValues.M23 = yz - cosAngle * yz + sinAngle * x;
            newValues.M31 = xz - cosAngle * xz + sinAngle * y;
            newValues.M32 = yz - cosAngle * yz - sinAngle * x;
            newValues.M33 = zz + cosAngle * (1 - zz);
            // The translation keeps the axis origin fixed under the point operator: M14 = Po.X -
            // (M11 * Po.X + M21 * Po.Y + M31 * Po.Z). These products use columns, matching that
            // operator.
            newValues.M14 = (inAxis.Po.X - (newValues.M11 * inAxis.Po.X) - (newValues.M21 * inAxis.Po.Y) -
                             (newValues.M31 * inAxis.Po.Z));
            newValues.M24 = (inAxis.Po.Y - (newValues.M12 * inAxis.Po.X) - (newValues.M22 * inAxis.Po.Y) -
                             (newValues.M32 * inAxis.Po.Z));
            newValues.M34 = (inAxis.Po.Z - (newValues.M13 * inAxis.Po.X) - (newValues.M23 * inAxis.Po.Y) -
                             (newValues.M33 * inAxis.Po.Z));
            newValues.M41 = 0;
            newValues.M42 = 0;
            newValues.M43 = 0;
            newValues.M44 = 1;
            return newValues;
        }


        /// <summary>
        /// Creates the matrix corresponding to the position change between inFrame1 and inFrame2.
        /// </summary>
        public static Matrix4x4 CreatePositionChangingTransformation(Geometry.Frame inFrame1,
                                                                     Geometry.Frame inFrame2)
        {
            Matrix4x4 rotMatrix = new Matrix4x4();
            // Each rotation cell is a sum over the three axes of inFrame1 and inFrame2. With
            // identical frames and orthonormal axes, the 3x3 part is the identity.
            rotMatrix.M11 = (((inFrame1.Vx.X * inFrame2.Vx.X) + (inFrame1.Vy.X * inFrame2.Vy.X)) +
                             (inFrame1.Vz.X * inFrame2.Vz.X));
            rotMatrix.M21 = (((inFrame1.Vx.Y * inFrame2.Vx.X) + (inFrame1.Vy.Y * inFrame2.Vy.X)) +
                             (inFrame1.Vz.Y * inFrame2.Vz.X));
            rotMatrix.M31 = (((inFrame1.Vx.Z * inFrame2.Vx.X) + (inFrame1.Vy.Z * inFrame2.Vy.X)) +
                             (inFrame1.Vz.Z * inFrame2.Vz.X));
            rotMatrix.M12 = (((inFrame1.Vx.X * inFrame2.Vx.Y) + (inFrame1.Vy.X * inFrame2.Vy.Y)) +
                             (inFrame1.Vz.X * inFrame2.Vz.Y));
            rotMatrix.M22 = (((inFrame1.Vx.Y * inFrame2.Vx.Y) + (inFrame1.Vy.Y * inFrame2.Vy.Y)) +
                             (inFrame1.Vz.Y * inFrame2.Vz.Y));
            rotMatrix.M32 = (((inFrame1.Vx.Z * inFrame2.Vx.Y) + (inFrame1.Vy.Z * inFrame2.Vy.Y)) +
                             (inFrame1.Vz.Z * inFrame2.Vz.Y));
            rotMatrix.M13 = (((inFrame1.Vx.X * inFrame2.Vx.Z) + (inFrame1.Vy.X * inFrame2.Vy.Z)) +
                             (inFrame1.Vz.X * inFrame2.Vz.Z));
            rotMatrix.M23 = (((inFrame1.Vx.Y * inFrame2.Vx.Z) + (inFrame1.Vy.Y * inFrame2.Vy.Z)) +
                             (inFrame1.Vz.Y * inFrame2.Vz.Z));
            rotMatrix.M33 = (((inFrame1.Vx.Z * inFrame2.Vx.Z) + (inFrame1.Vy.Z * inFrame2.Vy.Z)) +
                             (inFrame1.Vz.Z * inFrame2.Vz.Z));
            // The offset is chosen so that the point operator maps inFrame1.Po onto inFrame2.Po.
            // It reads the rotation cells above, so it must stay after them.
            rotMatrix.M14 = ((inFrame2.Po.X - (inFrame1.Po.X * rotMatrix.M11)) -
                             (inFrame1.Po.Y * rotMatrix.M21)) - (inFrame1.Po.Z * rotMatrix.M31);
            rotMatrix.M24 = ((inFrame2.Po.Y - (inFrame1.Po.X * rotMatrix.M12)) -
                             (inFrame1.Po.Y * rotMatrix.M22)) - (inFrame1.Po.Z * rotMatrix.M32);
            rotMatrix.M34 = ((inFrame2.Po.Z - (inFrame1.Po.X * rotMatrix.M13)) -
                             (inFrame1.Po.Y * rotMatrix.M23)) - (inFrame1.Po.Z * rotMatrix.M33);
            rotMatrix.M41 = 0;
            rotMatrix.M42 = 0;
            rotMatrix.M43 = 0;
            rotMatrix.M44 = 1;
            return rotMatrix;
        }


        /// <summary>
        /// Creates the matrix corresponding to the axis change between inFrame1 and inFrame2.
        /// </summary>
        public static Matrix4x4 CreateReferentialChangingTransformation(Geometry.Frame inFrame1,
                                                                        Geometry.Frame inFrame2)
        {
            Matrix4x4 rotMatrix = new Matrix4x4();
            // The offset from one origin to the other is projected onto each axis of inFrame2 to
            // form the fourth column.
            Geometry.Vector pointChange = new Geometry.Vector(inFrame2.Po, inFrame1.Po);

            // Each cell is a scalar product of one inFrame1 axis with one inFrame2 axis. Row r
            // uses inFrame2's r-th axis and column c uses inFrame1's c-th axis.
            rotMatrix.M11 = inFrame1.Vx * inFrame2.Vx;
            rotMatrix.M12 = inFrame1.Vy * inFrame2.Vx;
            rotMatrix.M13 = inFrame1.Vz * inFrame2.Vx;
            rotMatrix.M14 = pointChange * inFrame2.Vx;

            rotMatrix.M21 = inFrame1.Vx * inFrame2.Vy;
            rotMatrix.M22 = inFrame1.Vy * inFrame2.Vy;
            rotMatrix.M23 = inFrame1.Vz * inFrame2.Vy;
            rotMatrix.M24 = pointChange * inFrame2.Vy;

            rotMatrix.M31 = inFrame1.Vx * inFrame2.Vz;
            rotMatrix.M32 = inFrame1.Vy * inFrame2.Vz;
            rotMatrix.M33 = inFrame1.Vz * inFrame2.Vz;
            rotMatrix.M34 = pointChange * inFrame2.Vz;

            rotMatrix.M41 = 0;
            rotMatrix.M42 = 0;
            rotMatrix.M43 = 0;
            rotMatrix.M44 = 1;
            return rotMatrix;
        }


        /// <summary>
        /// Returns the inverse matrix of this one.
        /// </summary>
        public Matrix4x4 FindInverse()
        {
            // This wraps Invert and throws instead of returning the NaN-filled result.
            Matrix4x4 mres;
            if (!Invert(this, out mres))
            {
                throw new Exception("Matrix is not invertible");
            }
            return mres;
        }

        /// <summary>
        /// Returns the inverse matrix of a given one.
        /// </summary>
        public static bool Invert(Matrix4x4 matrix, out Matrix4x4 result)
        {
            //                                       -1
            // If you have matrix M, inverse Matrix M   can compute
            //
            //     -1       1      
            //    M   = --------- A
            //            det(M)
            //
            // A is adjugate (adjoint) of M, where,
            //
            //      T
            // A = C
            //
            // C is Cofactor matrix of M, where,
            //           i + j
            // C   = (-1)      * det(M  )
            //  ij                    ij
            //
            //     [ a b c d ]
            // M = [ e f g h ]
            //     [ i j k l ]
            //     [ m n o p ]
            //
            // First Row
            //           2 | f g h |
            // C   = (-1)  | j k l | = + ( f ( kp - lo ) - g ( jp - ln ) + h ( jo - kn ) )
            //  11         | n o p |
            //
            //           3 | e g h |
            // C   = (-1)  | i k l | = - ( e ( kp - lo ) - g ( ip - lm ) + h ( io - km ) )
            //  12         | m o p |
            //
            //           4 | e f h |
            // C   = (-1)  | i j l | = + ( e ( jp - ln ) - f ( ip - lm ) + h ( in - jm ) )
            //  13         | m n p |
            //
            //           5 | e f g |
            // C   = (-1)  | i j k | = - ( e ( jo - kn ) - f ( io - km ) + g ( in - jm ) )
            //  14         | m n o |
            //
            // Second Row
            //           3 | b c d |
            // C   = (-1)  | j k l | = - ( b ( kp - lo ) - c ( jp - ln ) + d ( jo - kn ) )
            //  21         | n o p |
            //
            //           4 | a c d |
            // C   = (-1)  | i k l | = + ( a ( kp - lo ) - c ( ip - lm ) + d ( io - km ) )
            //  22         | m o p |
            //
            //           5 | a b d |
            // C   = (-1)  | i j l | = - ( a ( jp - ln ) - b ( ip - lm ) + d ( in - jm ) )
            //  23         | m n p |
            //
            //           6 | a b c |
            // C   = (-1)  | i j k | = + ( a ( jo - kn ) - b ( io - km ) + c ( in - jm ) )
            //  24         | m n o |
            //
            // Third Row
            //           4 | b c d |
            // C   = (-1)  | f g h | = + ( b ( gp - ho ) - c ( fp - hn ) + d ( fo - gn ) )
            //  31         | n o p |
            //
            //           5 | a c d |
            // C   = (-1)  | e g h | = - ( a ( gp - ho ) - c ( ep - hm ) + d ( eo - gm ) )
            //  32         | m o p |
            //
            //           6 | a b d |
            // C   = (-1)  | e f h | = + ( a ( fp - hn ) - b ( ep - hm ) + d ( en - fm ) )
            //  33         | m n p |
            //
            //           7 | a b c |
            // C   = (-1)  | e f g | = - ( a ( fo - gn ) - b ( eo - gm ) + c ( en - fm ) )
            //  34         | m n o |
            //
            // Fourth Row
            //           5 | b c d |
            // C   = (-1)  | f g h | = - ( b ( gl - hk ) - c ( fl - hj ) + d ( fk - gj ) )
            //  41         | j k l |
            //
            //           6 | a c d |
            // C   = (-1)  | e g h | = + ( a ( gl - hk ) - c ( el - hi ) + d ( ek - gi ) )
            //  42         | i k l |
            //
            //           7 | a b d |
            // C   = (-1)  | e f h | = - ( a ( fl - hj ) - b ( el - hi ) + d ( ej - fi ) )
            //  43         | i j l |
            //
            //           8 | a b c |
            // C   = (-1)  | e f g | = + ( a ( fk - gj ) - b ( ek - gi ) + c ( ej - fi ) )
            //  44         | i j k |
            //
            double A = matrix.M11;
            double B = matrix.M12;
            double C = matrix.M13;
            double D = matrix.M14;
            double E = matrix.M21;
            double F = matrix.M22;
            double G = matrix.M23;
            double H = matrix.M24;
            double I = matrix.M31;
            double J = matrix.M32;
            double K = matrix.M33;
            double L = matrix.M34;
            double M = matrix.M41;
            double N = matrix.M42;
            double O = matrix.M43;
            double P = matrix.M44;

            // These 2x2 minors of the last two rows are shared by the first two rows of cofactors
            // and by the second column of the result.
            double a23_34__b24_33 = K * P - L * O;
            double a22_34__b24_32 = J * P - L * N;
            double a22_33__b23_32 = J * O - K * N;
            double a21_34__b24_31 = I * P - L * M;
            double a21_33__b23_31 = I * O - K * M;
            double a21_32__b22_31 = I * N - J * M;

            double c11 = (F * a23_34__b24_33 - G * a22_34__b24_32 + H * a22_33__b23_32);
            double c12 = -(E * a23_34__b24_33 - G * a21_34__b24_31 + H * a21_33__b23_31);
            double c13 = (E * a22_34__b24_32 - F * a21_34__b24_31 + H * a21_32__b22_31);
            double c14 = -(E * a22_33__b23_32 - F * a21_33__b23_31 + G * a21_32__b22_31);

            // The determinant is expanded along the first row, using the cofactors c11 to c14
            // computed just above.
            double det = A * c11 + B * c12 + C * c13 + D * c14;

            // double.Epsilon is the smallest positive subnormal value, so this test only rejects a
            // determinant of exactly zero or a subnormal one. Nearly singular matrices still go on
            // to be inverted.
            if (Math.Abs(det) < double.Epsilon)
            {
                // On failure, result is filled with NaN so callers that ignore the return value
                // cannot mistake it for a valid matrix.
                result = new Matrix4x4(double.NaN, double.NaN, double.NaN, double.NaN,
                                       double.NaN, double.NaN, double.NaN, double.NaN,
                                       double.NaN, double.NaN, double.NaN, double.NaN,
                                       double.NaN, double.NaN, double.NaN, double.NaN);
                return false;
            }

            double invDet = 1.0 / det;

            // The adjugate is the transpose of the cofactor matrix, so the first row of cofactors
            // is stored in the first column.
            result.M11 = c11 * invDet;
            result.M21 = c12 * invDet;
            result.M31 = c13 * invDet;
            result.M41 = c14 * invDet;

            result.M12 = -(B * a23_34__b24_33 - C * a22_34__b24_32 + D * a22_33__b23_32) * invDet;
            result.M22 = (A * a23_34__b24_33 - C * a21_34__b24_31 + D * a21_33__b23_31) * invDet;
            result.M32 = -(A * a22_34__b24_32 - B * a21_34__b24_31 + D * a21_32__b22_31) * invDet;
            result.M42 = (A * a22_33__b23_32 - B * a21_33__b23_31 + C * a21_32__b22_31) * invDet;

            // These minors come from the second and fourth rows and feed the third column of the
            // result.
            double a_3_34__4_24 = G * P - H * O;
            double a_2_34__4_22 = F * P - H * N;
            double a_2_33__4_21 = F * O - G * N;
            double a_1_34__4_24 = E * P - H * M;
            double a_1_33__4_23 = E * O - G * M;
            double a_1_32__4_22 = E * N - F * M;

            result.M13 = (B * a_3_34__4_24 - C * a_2_34__4_22 + D * a_2_33__4_21) * invDet;
            result.M23 = -(A * a_3_34__4_24 - C * a_1_34__4_24 + D * a_1_33__4_23) * invDet;
            result.M33 = (A * a_2_34__4_22 - B * a_1_34__4_24 + D * a_1_32__4_22) * invDet;
            result.M43 = -(A * a_2_33__4_21 - B * a_1_33__4_23 + C * a_1_32__4_22) * invDet;

            // These minors come from the second and third rows and feed the fourth column of the
            // result.
            double a_3_24__4_34 = G * L - H * K;
            double a_2_24__4_32 = F * L - H * J;
            double a_2_23__4_31 = F * K - G * J;
            double a_1_24__4_34 = E * L - H * I;
            double a_1_23__4_33 = E * K - G * I;
            double a_1_22__4_32 = E * J - F * I;

            result.M14 = -(B * a_3_24__4_34 - C * a_2_24__4_32 + D * a_2_23__4_31) * invDet;
            result.M24 = (A * a_3_24__4_34 - C * a_1_24__4_34 + D * a_1_23__4_33) * invDet;
            result.M34 = -(A * a_2_24__4_32 - B * a_1_24__4_34 + D * a_1_22__4_32) * invDet;
            result.M44 = (A * a_2_23__4_31 - B * a_1_23__4_33 + C * a_1_22__4_32) * invDet;
            return true;
        }


        /// <summary>
        /// Creates the transpose matrix of a given one. 
        /// </summary>
        public static Matrix4x4 Transpose(Matrix4x4 matrix)
        {
            // All sixteen fields are assigned, so no constructor call is needed. The diagonal is
            // copied straight across and each off-diagonal pair is swapped.
            Matrix4x4 newMatrix;
            newMatrix.M11 = matrix.M11;
            newMatrix.M12 = matrix.M21;
            newMatrix.M13 = matrix.M31;
            newMatrix.M14 = matrix.M41;
            newMatrix.M21 = matrix.M12;
            newMatrix.M22 = matrix.M22;
            newMatrix.M23 = matrix.M32;
            newMatrix.M24 = matrix.M42;
            newMatrix.M31 = matrix.M13;
            newMatrix.M32 = matrix.M23;
            newMatrix.M33 = matrix.M33;
            newMatrix.M34 = matrix.M43;
            newMatrix.M41 = matrix.M14;
            newMatrix.M42 = matrix.M24;
            newMatrix.M43 = matrix.M34;
            newMatrix.M44 = matrix.M44;
            return newMatrix;
        }

        /// <summary>
        /// Returns the norm of a column vector.
        /// </summary>
        public double ColumnNorm(int idxColumn)
        {
            double x, y, z, w;
            // Any index other than 0, 1 or 2 selects the last group of fields. Out-of-range values
            // do not throw here.
            if (idxColumn == 0)
            {
                x = this.M11;
                y = this.M12;
                z = this.M13;
                w = this.M14;
            }
            else if (idxColumn == 1)
            {
                x = this.M21;
                y = this.M22;
                z = this.M23;
                w = this.M24;
            }
            else if (idxColumn == 2)
            {
                x = this.M31;
                y = this.M32;
                z = this.M33;
                w = this.M34;
            }
            else
            {
                x = this.M41;
                y = this.M42;
                z = this.M43;
                w = this.M44;
            }

            // This is the four-component Euclidean length of the selected field group. It includes
            // the fourth value, so it can differ from the length of the three-dimensional part.
            return Math.Sqrt(x * x + y * y + z * z + w * w);
        }


        /// <summary>
        /// Returns the rotation of this matrix as quaternion components.
        /// </summary>
        public void GetEulerAngles(out double outX, out double outY, out double outZ, out double outW)
        {
            // The rotation is read from the upper 3x3 part, which is assumed to be a pure
            // rotation. Scaling in that part distorts the components.
            var tr = M11 + M22 + M33;
            double pivot;
            if (tr > 0)
            {
                // When the trace is positive, 1 + tr is greater than 1, so the square root and
                // division are well behaved. For example, the identity gives tr = 3, pivot = 0.25,
                // W = 1 and X = Y = Z = 0.
                pivot = 0.5 / Math.Sqrt(1.0 + tr);
                outW = 0.25 / pivot;
                outX = (M23 - M32) * pivot;
                outY = (M31 - M13) * pivot;
                outZ = (M12 - M21) * pivot;
            }
            else
            {
                // Otherwise, the branch chosen is the one with the largest diagonal entry. This
                // keeps the argument of the square root as large as possible and avoids dividing
                // by a pivot near zero.
                if (M11 >= M22 && M11 >= M33)
                {
                    // The component matching the largest diagonal entry becomes 0.25 / pivot,
                    // which is 0.5 * sqrt(1 + M11 - M22 - M33). The other three components are
                    // scaled by the same pivot.
                    pivot = 0.5 / Math.Sqrt(1.0 + M11 - M22 - M33);
                    outW = (M23 - M32) * pivot;
                    outX = 0.25 / pivot;
                    outY = (M12 + M21) * pivot;
                    outZ = (M31 + M13) * pivot;
                }
                else if (M22 >= M33)
                {
                    pivot = 0.5 / Math.Sqrt(1.0 + M22 - M11 - M33);
                    outW = (M31 - M13) * pivot;
                    outX = (M12 + M21) * pivot;
                    outY = 0.25 / pivot;
                    outZ = (M23 + M32) * pivot;
                }
                else
                {
                    pivot = 0.5 / Math.Sqrt(1.0 + M33 - M11 - M22);
                    outW = (M12 - M21) * pivot;
                    outX = (M31 + M13) * pivot;
                    outY = (M23 + M32) * pivot;
                    outZ = 0.25 / pivot;
                }
            }
        }
    }
}
