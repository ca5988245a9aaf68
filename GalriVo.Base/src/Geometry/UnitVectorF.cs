using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry
{
	//! \brief Unit vector (3D float unit vector with components coerced to range [-1.0, 1.0]).
	[DebuggerDisplay("({X}, {Y}, {Z})")]
	[DataContract]
    [KnownType("GetKnownType")]
    public struct UnitVectorF: System.IEquatable<UnitVectorF>, IKnownObject, IWritable, IReadable
	{
		//! \brief The separator character.
		public static readonly char Separator = ';';

        //! \brief Initialize a vector aligned with axis X
		public static readonly UnitVectorF VX = new UnitVectorF(1, 0, 0, 1);
        //! \brief Initialize a vector aligned with axis Y
		public static readonly UnitVectorF VY = new UnitVectorF(0, 1, 0, 1);
        //! \brief Initialize a vector aligned with axis Z
		public static readonly UnitVectorF VZ = new UnitVectorF(0, 0, 1, 1);

		/// \brief The x coordinate of this unit vector.
		/// \details It is in the range of [-1.0, 1.0].
		[DataMember(EmitDefaultValue=false)]
		[DefaultValue(0f)]
		[XmlAttribute("X")]
		public float X;

		/// \brief The y coordinate of this unit vector. 
		/// \details It is in the range of [-1.0, 1.0].
		[DataMember(EmitDefaultValue=false)]
		[DefaultValue(0f)]
		[XmlAttribute("Y")]
		public float Y;

		/// \brief The z coordinate of this unit vector. 
		/// \details It is in the range of [-1.0, 1.0].
		[DataMember(EmitDefaultValue=false)]
		[DefaultValue(0f)]
		[XmlAttribute("Z")]
		public float Z;

		/// \brief Construct the vector from its 3 coordinates. 
		/// \details If the resulting vector is not normalized (vector.SquareNorm() is not 1), the vector is normalized.
		public UnitVectorF(float inX, float inY, float inZ)
		{
			// A struct constructor must assign every field before it can call an instance method
			// such as CreateUnitVector, so the zeros are placeholders that get overwritten.
			X = 0;
            Y = 0;
            Z = 0;

            CreateUnitVector(inX, inY, inZ);
		}

        /// \brief Construct from a given unit vector.
        public UnitVectorF(UnitVector inVector)
        {
            // Every field is assigned first so that CreateUnitVector can be called on this struct.
            X = 0;
            Y = 0;
            Z = 0;

            // The double components are narrowed to float before normalizing, so the float result
            // is renormalized on its own precision.
            CreateUnitVector((float)inVector.X, (float)inVector.Y, (float)inVector.Z);
        }

		/// \brief Construct from 3 coordinates and a norm.
		/// \details you must ensure that inNorm is the norm of inX, inY and inZ even if they are not used (-> 2x slower than other constructor):
		public UnitVectorF(float inX, float inY, float inZ, float inNorm)
		{
            // The norm is taken on trust. When it is within tolerance of 1, the components are
            // stored unscaled even if their real length differs.
            if (EqualsExtension.EqualsWithTol(inNorm, 1.0f))
            {
                X = inX;
                Y = inY;
                Z = inZ;
                return;
            }
            else if (EqualsExtension.EqualsWithTol(inNorm, 0.0f))
            {
                throw new System.DivideByZeroException();
            }

            // One reciprocal and three multiplies replace three divisions.
            float lkNormInv = 1.0f / inNorm;
            X = inX * lkNormInv; 
            Y = inY * lkNormInv;
            Z = inZ * lkNormInv;
		}
		
		/// \brief Construct by copying the given vector. 
		/// \details If the given vector is not normalized (vector.SquareNorm() is not 1), the unit vector is computed as above. 
		public UnitVectorF(VectorF inV)
		{
            float sqrNorm = inV.SqrNorm;
            float deviation = System.Math.Abs(sqrNorm - 1.0f);

            // Components are copied unchanged only when the square norm is already within 2e-10 of
            // 1, so unit input keeps its exact bits.
            if (deviation < 2.0E-10)
            {
                X = inV.X;
                Y = inV.Y;
                Z = inV.Z;
            }
            else if (deviation < 1.0E-5)
            {
                // Near-unit input avoids the square root: 1/sqrt(1+x) is about 1 - x/2 + 3x²/8.
                // With a square norm of 1.000004, x = 4e-6 and the scale is about 0.999998.
                float sqnn = sqrNorm - 1.0f;
                float a = 1.0f + sqnn * (-0.5f + (3.0f / 8.0f) * sqnn);
                X = inV.X * a;
                Y = inV.Y * a;
                Z = inV.Z * a;
            }
            else
            {
                // Only an exact zero square norm throws here; a tiny non-zero vector is still
                // scaled up to unit length.
                if (sqrNorm == 0)
                {
                    throw new System.DivideByZeroException();
                }

                float norm = 1.0f / (float)System.Math.Sqrt(sqrNorm);
                X = inV.X * norm;
                Y = inV.Y * norm;
                Z = inV.Z * norm;
            }
		}

		/// \brief Construct by copying the given vector and its norm.
		/// \details you must ensure that inNorm is the norm of inV even if it is not used (-> 2x slower):	
		public UnitVectorF(VectorF inV, float inNorm)
		{
            // As in the float constructor, a norm near 1 stores the vector as given without
            // checking its real length.
            if (EqualsExtension.EqualsWithTol(inNorm, 1.0f))
            {
                X = inV.X;
                Y = inV.Y;
                Z = inV.Z;
                return;
            }
            else if (EqualsExtension.EqualsWithTol(inNorm, 0.0f))
            {
                throw new System.DivideByZeroException();
            }

            float normInv = 1.0f / inNorm;
            X = inV.X * normInv;
            Y = inV.Y * normInv;
            Z = inV.Z * normInv;
		}

		/// \brief Construct from 2 points: Unit( inPe - inPs) 
		public UnitVectorF(PointF inPs, PointF inPe)
			: this(inPe.X - inPs.X, inPe.Y - inPs.Y, inPe.Z - inPs.Z)
		{
		}

		/// \brief Construct from 2 points and their Euclidean distance: Unit(inPe - inPs, inNorm)
		public UnitVectorF(PointF inPs, PointF inPe, float inNorm) 
			: this(inPs | inPe, inNorm)
		{
		}

		#region Serialization

        /// <summary>
        /// The reader is expected to hold X, Y and Z under these names, as Write stores them. The
        /// values are not renormalized on read.
        /// </summary>
        private UnitVectorF(IReader inReader)
        {
            X = inReader.ReadFloat(nameof(X));
            Y = inReader.ReadFloat(nameof(Y));
            Z = inReader.ReadFloat(nameof(Z));
        }

        #endregion

        //! Object ToString method.
        public override string ToString()
		{
			// The current culture is used here, while Parse always reads invariant culture. Text
			// from ToString may therefore not parse back in cultures that use a comma as the
			// decimal mark.
			return "UnitVectorF" + ToString(this, "0.000", CultureInfo.CurrentCulture);
		}

		//! Object ToString method.
		public string ToString(string inFormat, System.IFormatProvider inFormatProvider)
		{
			return ToString(this, inFormat, inFormatProvider);
		}

		//! Returns String representation of unit vector.
		private static string ToString(UnitVectorF inVector, string inFormat, System.IFormatProvider inFormatProvider)
		{
			StringBuilder lsRes = new StringBuilder();
			lsRes.Append("(");
			lsRes.Append(inVector.X.ToString(inFormat, inFormatProvider));
			lsRes.Append(Separator);
			lsRes.Append(" ");
			lsRes.Append(inVector.Y.ToString(inFormat, inFormatProvider));
			lsRes.Append(Separator);
			lsRes.Append(" ");
			lsRes.Append(inVector.Z.ToString(inFormat, inFormatProvider));
			lsRes.Append(")");
			return lsRes.ToString();
		}

		//! Object Equals method.
		public override bool Equals(object obj)
		{
            // Equality is per component within the EqualsWithTol tolerance, so it is not
            // transitive.
            return !ReferenceEquals(null, obj) && obj is UnitVectorF && this.Equals((UnitVectorF) obj);
		}

		//! Object GetHashCode method.
		public override int GetHashCode()
		{
			// Equality uses a tolerance, so vectors that compare equal may differ slightly in
			// their components; a constant keeps equal vectors on the same hash.
			return 0;
        }

		//! Conversion to VectorF operator.
		public static implicit operator VectorF(UnitVectorF inV)
		{
			return new VectorF(inV.X, inV.Y, inV.Z);
        }

		//! Unary negation operator.
		public static UnitVectorF operator -(UnitVectorF inVector)
		{
			// Negation keeps the length, so passing norm 1 skips renormalization.
			return new UnitVectorF(-inVector.X, -inVector.Y, -inVector.Z, 1.0F);
		}

		//! Vector substraction operator.
		public static VectorF operator -(UnitVectorF inVector1, UnitVectorF inVector2)
		{
			return new VectorF(inVector1.X - inVector2.X, inVector1.Y - inVector2.Y, inVector1.Z - inVector2.Z);
		}

		//! Vector addition operator.
		public static VectorF operator +(UnitVectorF inVector1, UnitVectorF inVector2)
		{
			return new VectorF(inVector1.X + inVector2.X, inVector1.Y + inVector2.Y, inVector1.Z + inVector2.Z);
        }
		
		//! Scale operator.
		public static VectorF operator *(float inValue, UnitVectorF inVector)
		{
			return new VectorF(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z);
        }

		//! Commutative scale operator.
		public static VectorF operator *(UnitVectorF inVector, float inValue)
		{
			return new VectorF(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z);
        }
		
		//! Scalar product.	
		public static float operator *(UnitVectorF inV1, UnitVectorF inV2)
		{
			return inV1.X * inV2.X + inV1.Y * inV2.Y + inV1.Z * inV2.Z;
        }

		//! Scalar product.	
		public static float operator *(VectorF inV1, UnitVectorF inV2)
		{
			return inV1.X * inV2.X + inV1.Y * inV2.Y + inV1.Z * inV2.Z;
        }

		//! Scalar product.	
		public static float operator *(UnitVectorF inVector1, VectorF inVector2)
		{
			return inVector1.X * inVector2.X + inVector1.Y * inVector2.Y + inVector1.Z * inVector2.Z;
        }

		//! Scalar division operator.
		public static VectorF operator /(UnitVectorF inVector, float inValue)
		{
            if (EqualsExtension.EqualsWithTol(inValue, 0.0f))
            {
                throw new System.DivideByZeroException();
            }

            float v = 1.0f / inValue;
            return new VectorF(inVector.X * v, inVector.Y * v, inVector.Z * v);
        }

		//! Vector product operator.
		public static VectorF operator ^(UnitVectorF inVector1, UnitVectorF inVector2)
		{
			return new VectorF(inVector1.Y * inVector2.Z - inVector1.Z * inVector2.Y,
			                  inVector1.Z * inVector2.X - inVector1.X * inVector2.Z,
			                  inVector1.X * inVector2.Y - inVector1.Y * inVector2.X);
        }

		//! Vector product operator.
		public static VectorF operator ^(VectorF inV1, UnitVectorF inV2)
		{
			return new VectorF(inV1.Y * inV2.Z - inV1.Z * inV2.Y,
			                  inV1.Z * inV2.X - inV1.X * inV2.Z,
			                  inV1.X * inV2.Y - inV1.Y * inV2.X);
        }

		//! Vector product operator.
		public static VectorF operator ^(UnitVectorF inV1, VectorF inV2)
		{
			return new VectorF(inV1.Y * inV2.Z - inV1.Z * inV2.Y,
			                  inV1.Z * inV2.X - inV1.X * inV2.Z,
			                  inV1.X * inV2.Y - inV1.Y * inV2.X);
        }
		
		//! Equality operator.
		public static bool operator ==(UnitVectorF inV1, UnitVectorF inV2)
		{
            // Each component is compared with a tolerance rather than bit for bit.
            return EqualsExtension.EqualsWithTol(inV1.X, inV2.X)
                   && EqualsExtension.EqualsWithTol(inV1.Y, inV2.Y)
                   && EqualsExtension.EqualsWithTol(inV1.Z, inV2.Z);
        }

		//! Inequality operator.
		public static bool operator !=(UnitVectorF inV1, UnitVectorF inV2)
		{
            return !EqualsExtension.EqualsWithTol(inV1.X, inV2.X)
                   || !EqualsExtension.EqualsWithTol(inV1.Y, inV2.Y)
                   || !EqualsExtension.EqualsWithTol(inV1.Z, inV2.Z);
        }

		//! Indexer. Gets or sets the vector elements by their indices: 0 returns X, 1 returns Y and 2 returns Z.
		public float this[int i]
		{
			get
			{
				switch (i)
				{
                    case 0: return this.X; 
					case 1: return this.Y; 
					case 2: return this.Z; 
					default: throw new System.IndexOutOfRangeException();
				}
			}
			// The setter writes one component with no renormalization, so the vector can leave
			// unit length until Set or CreateUnitVector is called.
			set
			{
				switch (i)
				{
					case 0: X = value; break; 
					case 1: Y = value; break; 
					case 2: Z = value; break; 
					default: throw new System.IndexOutOfRangeException();
				}
			}
		}


		//! Try convert a vector to UnitVectorF
		public static bool TryCreate(VectorF inVector, out UnitVectorF outUnitVector)
		{
			// On failure the out value stays (0, 0, 0), which is not a unit vector.
			outUnitVector = new UnitVectorF();

            float sqrNorm = inVector.SqrNorm;
            float deviation = System.Math.Abs(sqrNorm - 1.0f);

            if (deviation < 2.0E-10f)
            {
                outUnitVector.X = inVector.X;
                outUnitVector.Y = inVector.Y;
                outUnitVector.Z = inVector.Z;
            }
            else if (deviation < 1.0E-5f)  // use efficient second degree approximation of 1.0f / Math.Sqrt(1.0f + x);
            {
                float sqnn = sqrNorm - 1.0f;
				float a = 1.0f + sqnn * (-0.5f + (3.0f / 8.0f) * sqnn);
                outUnitVector.X = inVector.X * a;
                outUnitVector.Y = inVector.Y * a;
                outUnitVector.Z = inVector.Z * a;
            }
            else
            {
                // Only an exact zero is rejected. Any non-zero square norm, however small, is
                // normalized.
                if (sqrNorm == 0d) return false;

				// The reciprocal square root is taken in double and then narrowed to float.
				float norm = (float)(1.0d / System.Math.Sqrt(sqrNorm));

                outUnitVector.X = (inVector.X * norm);
                outUnitVector.Y = (inVector.Y * norm);
                outUnitVector.Z = (inVector.Z * norm);
            }
			
			return true;
		}
		
		
		//! Create a unit vector from a string "(x; y; z)". Invariant culture is used (ie 1.0 not 1,0).
        public static UnitVectorF Parse(string inString)
		{
			// If the text does not split into exactly three parts, a format error is raised.
			float lX = float.NegativeInfinity;
			float lY = float.NegativeInfinity;
			float lZ = float.NegativeInfinity;

			string lString = inString;
			// Parentheses and spaces are stripped, so "(1; 0; 0)" and "1;0;0" parse the same. A
			// null string throws here.
			lString = lString.Replace("(", "");
			lString = lString.Replace(")", "");
			lString = lString.Replace(" ", "");

			string[] ls = lString.Split(Separator);
			
			if (null != ls && ls.Length == 3)
			{
				// float.Parse throws FormatException on a part that is not a number in invariant
				// culture.
				lX = float.Parse(ls[0],CultureInfo.InvariantCulture);
				lY = float.Parse(ls[1],CultureInfo.InvariantCulture);
				lZ = float.Parse(ls[2],CultureInfo.InvariantCulture);
			}
			else
				throw new System.FormatException();

            return new UnitVectorF(lX, lY, lZ);
		}

		//! Check that the vector has its square norm till with an acceptable deviation.
		public bool IsValid
		{
			// This tolerance is looser than the 2e-10 used when normalizing, so slightly drifted
			// vectors still count as valid.
			get { return System.Math.Abs(X * X + Y * Y + Z * Z - 1.0f) < 2.0E-5; }
		}
		
		
		//! Compute the unit vector in the given vector direction, and return true
		//! if computation was possible (input vector' square norm is greater than a given tolerance)
		public bool TryMakeUnit(VectorF inVector)
		{
			float lfNorm = inVector.Norm;
			// Compares the norm, not the square norm. When it returns false, this vector is left
			// unchanged.
			if (System.Math.Abs(lfNorm) < 1e-9) return false;
			this = new UnitVectorF(inVector, lfNorm);
			return true;
		}

		
		//! Compute the unit vector in the given vector direction, and return true
		//! if computation was possible (input vector' square norm is greater than a given tolerance). Return the vector' initial Norm.
		public bool TryMakeUnit(VectorF inVector, out float outNorm)
		{
			// outNorm is set even when the method returns false.
			outNorm = inVector.Norm;
			if (System.Math.Abs(outNorm) < 1e-9) return false;

			this = new UnitVectorF(inVector, outNorm);
			return true;
		}

		//! Set inX to X, inY to Y and inZ to Z and make the normalization of the new unit vector.
		public void Set(float inX, float inY, float inZ)
		{
			float lSqrNorm =  inX * inX + inY * inY + inZ * inZ;

            // This branch has a tighter tolerance of 2e-9 on the square norm; components inside it
            // are kept as given.
            if (EqualsExtension.EqualsWithTol(lSqrNorm, 1.0f, 2e-9f))
            {
                this.X = inX;
                this.Y = inY;
                this.Z = inZ;
            }
            else if (EqualsExtension.EqualsWithTol(lSqrNorm, 0.0f))
            {
                throw new System.DivideByZeroException();
            }
            else
            {
                // Since sqNorm != 0, norm != 0, so we can divide.
                float norm = 1.0f / (float)System.Math.Sqrt(lSqrNorm);
                this.X = inX * norm;
                this.Y = inY * norm;
                this.Z = inZ * norm;
            }
		}

		//! Set inX to X, inY to Y and inZ to Z and make the normalization of the new unit vector from the given norm.
		//! you must ensure that inNorm is the norm of inX, inY and inZ even if they are not used (-> 2x slower):	
		public void Set(float inX, float inY, float inZ, float inNorm)
		{
            // The given norm is trusted; it is not recomputed from the components.
            if (System.Math.Abs(inNorm - 1.0f) < 1e-9)
            {
                X = inX;
                Y = inY;
                Z = inZ;
            }
            else if (System.Math.Abs(inNorm - 0) < 1e-9)
            {
                throw new System.DivideByZeroException();
            }
            else
            {
                float norm = 1.0f / inNorm;
                X = inX * norm;
                Y = inY * norm;
                Z = inZ * norm;
            }
		}

		//! Set Set random value for the unit vector.
		public void SetRandom(System.Random inRandom)
		{
			// Marsaglia's method: (X, Y) is drawn uniformly inside the unit disc by rejection,
			// then mapped onto the sphere. The resulting direction is uniform over the sphere.
			float lSqr;		
			do 
			{
				X = -1.0f + 2.0f * (float)inRandom.NextDouble();
				Y = -1.0f + 2.0f * (float)inRandom.NextDouble();
				lSqr = X * X + Y * Y;
			} while (lSqr > 1.0f);
			
			// With s = X² + Y², the values z = 2s - 1 and scale = 2·sqrt(1 - s) give 4s(1 - s) +
			// (2s - 1)² = 1, so no normalization is needed.
			Z = -1.0f + 2.0f * lSqr;
			
			float lScale = 2.0f * (float)System.Math.Sqrt(1.0f - lSqr);
			X *= lScale;
			Y *= lScale;
		}

		//! Resturn the angle in [0, PI] between two UnitVectorF.
		public double GetAngle(UnitVectorF inVector)
		{
			float dot = this * inVector;

			// Near 0 and PI, acos changes quickly for small changes in its input and loses
			// precision. For unit vectors the norm of the cross product equals sin(angle), and
			// asin of that is well conditioned there.
			if (dot > 0.999)
			{
				dot = (this ^ inVector).Norm;
				return System.Math.Asin(dot);
			}

			if (dot < -0.999)
			{
				dot = (this ^ inVector).Norm;
				// For opposite vectors the sine gives the small angle to the reversed direction,
				// so it is subtracted from PI.
				return System.Math.PI - System.Math.Asin(dot);
			}

			return System.Math.Acos(dot);
		}

        //! Returns the angle in [-PI, PI] between two UnitVectorF according an UnitVectorF normal
        public double GetAngle(UnitVectorF inVector, VectorF inVn)
        {
            double lfAngle = GetAngle(inVector);

            // The sign comes from which side of the plane through inVn the cross product lies on.
            // A zero angle, or a cross product at right angles to inVn, keeps the positive value.
            if ((this ^ inVector) * inVn < 0)
            {
                lfAngle = -lfAngle;
            }

            return lfAngle;
        }

        /// Return the angle between two UnitVector projected onto inNormal plane.
        public double GetPlaneAngle(UnitVectorF inV, UnitVectorF inNormal)
        {
            // Builds a frame in the plane normal to inNormal. vz is this vector projected into
            // that plane, and vy is at right angles to it, so the angle is measured from this
            // vector's projection toward vy.
            VectorF vy = inNormal ^ this;    // Y = N x X
            vy.MakeUnit();
            VectorF vz = vy ^ inNormal;		// Z = Y x N

            return System.Math.Atan2(inV * vy, inV * vz);
        }

		/// Test if two vectors are parallel with the default angular tolerance set to 1e-5 rad.
		public bool IsParallelTo(UnitVectorF inV)
		{
			// For unit vectors the squared cross norm is sin² of the angle, so no square root is
			// needed. Anti-parallel vectors also pass.
			return (this ^ inV).SqrNorm <= Maths.Tolerances.AngleRadian2;
		}

		//! Test if two vectors are anti-parallel with the default angular tolerance set to 1e-5 rad.
		public bool IsAntiParallelTo(UnitVectorF inV)
		{
			// A dot product above zero means the angle is under 90 degrees, so the pair cannot be
			// anti-parallel.
			if (this * inV > 0)
			{
				return false;
			}

			return (this ^ inV).SqrNorm <= Maths.Tolerances.AngleRadian2;
		}

        //! Test if two vectors are parallel with the default angular tolerance set to 1e-5 rad.
        //! If inSense is true, two anti-parallel vectors are not considered parallel.
        public bool IsParallelTo(UnitVectorF inV, bool inSense)
        {
            if (inSense && (this * inV < 0))
            {
                return false;
            }

            return (this ^ inV).SqrNorm <= Maths.Tolerances.AngleRadian2;
        }

        //! Test if two vectors are parallel with the provided angular tolerance.
        public bool IsParallelTo(UnitVectorF inV, float inAngTol)
        {
            // inAngTol is compared with the sine of the angle, which is close to the angle in
            // radians only for small tolerances.
            return (this ^ inV).SqrNorm <= inAngTol * inAngTol;
        }

        //! Test if two vectors are anti-parallel with the provided angular tolerance.
        public bool IsAntiParallelTo(UnitVectorF inV, float inAngTol)
        {
            if (this * inV > 0)
            {
                return false;
            }

            return (this ^ inV).SqrNorm <= inAngTol * inAngTol;
        }

        //! Test if two vectors are parallel with the provided angular tolerance.
        //! If inSense is true, two anti-parallel vectors are not considered parallel.
        public bool IsParallelTo(UnitVectorF inV, bool inSense, float inAngTol)
        {
            if (inSense && (this * inV < 0))
            {
                return false;
            }

            return (this ^ inV).SqrNorm <= inAngTol * inAngTol;
        }

		/// Test perpendicularity of two vectors with the default angular tolerance.
		public bool IsOrthoTo(UnitVectorF inV)
		{
			float lfExp = this * inV;
			// The dot product equals cos(angle), and it is near zero when the vectors are
			// perpendicular, so its square is tested.
			return lfExp * lfExp <= Maths.Tolerances.AngleRadian2;
		}

		/// Test perpendicularity of two vectors with the provided angular tolerance.
		public bool IsOrthoTo(UnitVectorF inV, float inAngTol)
		{
			float lfExp = this * inV;
			return lfExp * lfExp <= inAngTol * inAngTol;
		}

		/// Return a unit vector of unknown ortho direction.
		public UnitVectorF GetOrtho()
		{
			// The axis used for the cross product is chosen to be far from this vector. With |Z| <
			// 0.99, VZ is not near parallel, so VZ ^ this is long enough to normalize accurately.
			if (System.Math.Abs(Z) < 0.99) // X or Y has large component
			{
				return new UnitVectorF(VZ ^ this);
			}
			
			// With |Z| >= 0.99, the vector is close to Z and so far from Y.
			return new UnitVectorF(VY ^ this);
		}

        // Reverse this unit vector. Same as unary operator "-". 
        public void Reverse()
		{
			X = -X;
			Y = -Y;
			Z = -Z;
		}

		/// Swap vector0 and vector1.
		public static void Swap(ref UnitVectorF inV0, ref UnitVectorF inV1)
		{
			UnitVectorF lVectorTmp = inV0;
			inV0 = inV1;
			inV1 = lVectorTmp;
		}

		//! Returns two perpendicular (orthogonal) unit vectors to this. No guarantee of any circular continuity.
		public void GetOrthos(out UnitVectorF outVx, out UnitVectorF outVy)
		{
			outVx = GetOrtho();
			// Two perpendicular unit vectors have a cross product of length 1, so norm 1 is passed
			// and the normalization is skipped.
			outVy = new UnitVectorF(this ^ outVx, 1);
		}

		/// Transform the current unit vector by transposed(inMatrix) (or inMatrix-1).
		public void Transform(Matrix4x4F matrix)
		{
			// The matrix is read by columns, which applies its transpose. Only the 3x3 part is
			// used, so translation has no effect.
			float x = X * matrix.M11 + Y * matrix.M21 + Z * matrix.M31;
			float y = X * matrix.M12 + Y * matrix.M22 + Z * matrix.M32;
			float z = X * matrix.M13 + Y * matrix.M23 + Z * matrix.M33;
			// Renormalizes because the matrix may scale or shear. A matrix that maps this vector
			// to zero throws DivideByZeroException.
			CreateUnitVector(x, y, z);
		}

		#region IKnownObject Member

        /// <summary>
        /// This is the method named by the KnownType attribute on the struct. It is only reached by
        /// reflection, so it must keep this name and stay static.
        /// </summary>
        [Preserve]
        private static IEnumerable<System.Type> GetKnownType()
        {
	        return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

		/// <summary>
		/// This identifier is returned by GetTypeIdentifier for this type and must not change.
		/// </summary>
		private static readonly System.Guid TypeIdentifier = new System.Guid("A618F247-59DD-4959-94E1-EE7317B4AD9A");
		
		
		private void CreateUnitVector(float inX, float inY, float inZ)
		{
            float sqNorm = inX * inX + inY * inY + inZ * inZ;
            float deviation = System.Math.Abs(sqNorm - 1.0f);

            // Uses the same three tiers as the VectorF constructor: keep unchanged, apply the
            // series approximation, or divide by the square root.
            if (deviation < 2.0E-10)
            {
                X = inX;
                Y = inY;
                Z = inZ;
            }
            else if (deviation < 1.0E-5)
            {
                float x = sqNorm - 1.0f;
                float t = 1.0f + x * (-0.5f + (3.0f / 8.0f) * x);
                X = inX * t;
                Y = inY * t;
                Z = inZ * t;
            }
            else
            {
                // Unlike the VectorF constructor, a square norm below 1e-9 throws here, not just
                // an exact zero.
                if (System.Math.Abs(sqNorm) < 1e-9)
                {
                    throw new System.DivideByZeroException();
                }

                float norm = 1.0f / (float)System.Math.Sqrt(sqNorm);
                X = inX * norm;
                Y = inY * norm;
                Z = inZ * norm;
            }
		}

        public System.Guid GetTypeIdentifier()
        {
	        return TypeIdentifier;
        }

		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// The default value is (0, 0, 0), which is not a unit vector until it is read or set.
			return () => default(UnitVectorF);
		}
	
		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new UnitVectorF(reader);
		}
	
		public System.Type[] GetKnownTypes()
		{
			return new[] {typeof(UnitVectorF)};
		}

        #endregion


		#region IEquatable<UnitVectorF> Members
        
		public bool Equals(UnitVectorF other)
		{
			if (!X.EqualsWithTol(other.X))
            {
				return false;
            }

			if (!Y.EqualsWithTol(other.Y))
            {
				return false;
            }

			if (!Z.EqualsWithTol(other.Z))
            {
				return false;
            }

			return true;
		}

		#endregion

        #region Serialization
	
		public long Write(IWriter inWriter)
        {
            // X, Y and Z are written in the same order, and under the same names, that Read and
            // the reader constructor expect.
            long lByteWritten = inWriter.WriteFloat(nameof(X), X);
		
            lByteWritten += inWriter.WriteFloat(nameof(Y), Y);
		
            lByteWritten += inWriter.WriteFloat(nameof(Z), Z);
		
            return lByteWritten;
        }

		public void Read(IReader inReader) 
        {
            // The stored values are assigned directly with no normalization.
            X = inReader.ReadFloat(nameof(X));

            Y = inReader.ReadFloat(nameof(Y));

            Z = inReader.ReadFloat(nameof(Z));
        }

        public void AfterRead(IReader inReader) { }

		#endregion
	}
}
