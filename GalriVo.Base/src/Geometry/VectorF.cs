using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry
{
	#region VectorF Implementation
	/// <summary>
	/// Manages VectorF Data as struct that inherits from <see cref="ValueType"/> 
	/// IWritable and IReadable so as to be serializable
	/// </summary>
	[DebuggerDisplay("({X}, {Y}, {Z})")]
	[DataContract()]
	[KnownType("GetKnownType")]
	public struct VectorF : ITransformableF, IEquatable<VectorF>, IKnownObject, IWritable, IReadable
	{
		#region Internal Datas...
		/// <summary>
		/// VectorF component on Ox-Axis ...
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[System.ComponentModel.DefaultValue(0f)]
		[XmlAttribute("X")]
		public float X;

		/// <summary>
		/// VectorF component on Oy-Axis ...
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[System.ComponentModel.DefaultValue(0f)]
		[XmlAttribute("Y")]
		public float Y;

		/// <summary>
		/// VectorF component on Oz-Axis ...
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[System.ComponentModel.DefaultValue(0f)]
		[XmlAttribute("Z")]
		public float Z;
		#endregion

		#region Serialisation

		// serialization vars

		// make sure to change for each container class
		private static readonly Guid TypeIdentifier = new Guid("A7DC217C-9AD1-4EA2-A106-D5DB02F027F8");

		/// <summary>
		/// Read contructor
		/// </summary>
		/// <param name="inReader">IReader</param>
		private VectorF(IReader inReader)
		{
			// read object in same order we wrote object
			X = inReader.ReadFloat("X");
			Y = inReader.ReadFloat("Y");
			// Reads X, Y, Z in the order Write emits them.
			Z = inReader.ReadFloat("Z");
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Construction by coordinates ...
		/// </summary>
		/// <param name="inX">Value for X</param>
		/// <param name="inY">Value for Y</param>
		/// <param name="inZ">Value for Z</param>
		public VectorF(float inX, float inY, float inZ)
		{
			X = inX;
			Y = inY;
			Z = inZ;
		}

		/// <summary>
		/// Makes a VectorF corresponding to coordinates
		/// of PointF <paramref name="inPoint2"/>
		/// minus those from PointF <paramref name="inPoint1"/>
		/// </summary>
		/// <param name="inPoint1">start of vector</param>
		/// <param name="inPoint2">end of vector</param>
		public VectorF(PointF inPoint1, PointF inPoint2)
		{
			X = inPoint2.X - inPoint1.X;
			Y = inPoint2.Y - inPoint1.Y;
			// The vector runs from the first point to the second. For example, (0, 0, 0) to (1, 2,
			// 3) gives (1, 2, 3).
			Z = inPoint2.Z - inPoint1.Z;
		}

		/// <summary>
		/// Copy Constructor ...
		/// </summary>
		/// <param name="inVector">Vector to copy ...</param>
		public VectorF(VectorF inVector)
		{
			X = inVector.X;
			Y = inVector.Y;
			Z = inVector.Z;
		}
		#endregion

		#region ToString Overrides
		/// <summary>
		/// Overrides the ToString method ...
		/// </summary>
		/// <returns>String representation ...</returns>
		public override string ToString() { return "VectorF" + VectorF.ToString(this, "0.000", System.Globalization.CultureInfo.CurrentCulture); }

		/// <summary>
		/// Makes a string from a VectorF ...
		/// </summary>
		/// <param name="inFormat"> Culture Format ...</param>
		/// <param name="inFormatProvider"> Format Provider ...</param>
		/// <returns> string representation of VectorF ...</returns>
		public string ToString(string inFormat,
								 IFormatProvider inFormatProvider)
		{
			return ToString(this, inFormat, inFormatProvider);
		}

		/// <summary>
		/// Makes a string from a VectorF  ...
		/// </summary>
		/// <param name="inVector"> VectorF to compute string from ...</param>
		/// <param name="inFormat"> Culture Format ...</param>
		/// <param name="inFormatProvider"> Format Provider ...</param>
		/// <returns> string representation of VectorF ...</returns>
		private static string ToString(VectorF inVector,
										 string inFormat,
										 IFormatProvider inFormatProvider)
		{
			// display with format ...
			System.Text.StringBuilder lStBuilder = new System.Text.StringBuilder();
			// Output shape is "(X; Y; Z)", with each separator followed by a space that Parse
			// removes.
			lStBuilder.Append("(");
			lStBuilder.Append(inVector.X.ToString(inFormat, inFormatProvider));
			lStBuilder.Append(VectorF.Separator);
			lStBuilder.Append(" ");
			lStBuilder.Append(inVector.Y.ToString(inFormat, inFormatProvider));
			lStBuilder.Append(VectorF.Separator);
			lStBuilder.Append(" ");
			lStBuilder.Append(inVector.Z.ToString(inFormat, inFormatProvider));
			lStBuilder.Append(")");
			return lStBuilder.ToString();
		}
		#endregion

		#region fixed items
		/// <summary>
		/// Separator used in VectorF Coordinates ...
		/// by user (ToString, Parse)
		/// </summary>
		public static readonly Char Separator = ';';

		/// <summary>
		/// OrignVectorF defined to (0.0, 0.0, 0.0) ...
		/// </summary>
		public static readonly VectorF V0 = new VectorF(0.0f, 0.0f, 0.0f);

		/// <summary>
		/// OxVectorF defined to (1.0, 0.0, 0.0) ...
		/// </summary>
		public static readonly VectorF VX = new VectorF(1.0f, 0.0f, 0.0f);

		/// <summary>
		/// OyVectorF defined to (0.0, 1.0, 0.0) ...
		/// </summary>
		public static readonly VectorF VY = new VectorF(0.0f, 1.0f, 0.0f);

		/// <summary>
		/// OzVectorF defined to (0.0, 0.0, 1.0) ...
		/// </summary>
		public static readonly VectorF VZ = new VectorF(0.0f, 0.0f, 1.0f);
		#endregion

		#region Conversions ...
		/// <summary>
		/// Converts a VectorF as UnitVector ...
		/// </summary>
		/// <param name="inV">VectorF to convert ...</param>
		/// <returns>
		/// Coordinates coversion of VectorF as (UnitVector) ...
		/// </returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static implicit operator UnitVector(VectorF inV) { return new UnitVector(inV.X, inV.Y, inV.Z); }

		#endregion

		#region Operators

		/// <summary>
		/// Unary Minus ...
		/// </summary>
		/// <param name="inVector">VectorF to use ...</param>
		/// <returns>Opposite VectorF ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static VectorF operator -(VectorF inVector) { return new VectorF(-inVector.X, -inVector.Y, -inVector.Z); }

		/// <summary>
		/// Binary Minus ...
		/// </summary>
		/// <param name="inVector1">Source VectorF ...</param>
		/// <param name="inVector2">VectorF to substract ...</param>
		/// <returns>Vector substraction when substracting <paramref name="inVector2"/> from <paramref name="inVector1"/></returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static VectorF operator -(VectorF inVector1, VectorF inVector2) { return new VectorF(inVector1.X - inVector2.X, inVector1.Y - inVector2.Y, inVector1.Z - inVector2.Z); }

		/// <summary>
		/// Binary Plus ...
		/// </summary>
		/// <param name="inVector1">Source VectorF ...</param>
		/// <param name="inVector2">VectorF to add ...</param>
		/// <returns>Vector addition ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static VectorF operator +(VectorF inVector1, VectorF inVector2) { return new VectorF(inVector1.X + inVector2.X, inVector1.Y + inVector2.Y, inVector1.Z + inVector2.Z); }

		/// <summary>
		/// Binary Multiplication with scalar ...
		/// </summary>
		/// <param name="inValue">Scalar value ...</param>
		/// <param name="inVector">VectorF to use ...</param>
		/// <returns>VectorF after scalar application ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static VectorF operator *(float inValue, VectorF inVector) { return new VectorF(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z); }

		/// <summary>
		/// Binary Multiplication with scalar ...
		/// </summary>
		/// <param name="inVector">VectorF to use ...</param>
		/// <param name="inValue">Scalar value ...</param>
		/// <returns>VectorF after scalar application ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static VectorF operator *(VectorF inVector, float inValue) { return new VectorF(inValue * inVector.X, inValue * inVector.Y, inValue * inVector.Z); }

		/// <summary>
		/// scalar product of 2 vectors ...
		/// </summary>
		/// <param name="inVector1">VectorF multiplicator ...</param>
		/// <param name="inVector2">VectorF multiplicand ...</param>
		/// <returns>scalar product when multiplying <paramref name="inVector2"/> by <paramref name="inVector1"/>...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static float operator *(VectorF inVector1, VectorF inVector2)
		{
			// exact formula ...
			return inVector1.X * inVector2.X + inVector1.Y * inVector2.Y + inVector1.Z * inVector2.Z;
		}

		/// <summary>
		/// binary Division with scalar ...
		/// </summary>
		/// <param name="inVector">Vectot to use ...</param>
		/// <param name="inValue">Scalar to use ...</param>
		/// <returns>New vector being result of division (<paramref name="inVector"/> / <paramref name="inValue"/>)</returns>
		/// <exception cref="System.DivideByZeroException"> When scalar is null</exception>
		public static VectorF operator /(VectorF inVector,
										  float inValue)
		{
			// check division by zero
			if (inValue.EqualsWithTol(0.0f)) throw new DivideByZeroException();

			// compute here ...
			float lInverseValue = 1.0f / inValue;

			// multiply with lInverseValue
			return new VectorF(inVector.X * lInverseValue, inVector.Y * lInverseValue, inVector.Z * lInverseValue);
		}

		/// <summary>
		/// Vectorial product ...
		/// </summary>
		/// <param name="inVector1">First vector ...</param>
		/// <param name="inVector2">Second vector ...</param>
		/// <returns>The value of ( <paramref name="inVector1"/> ^ <paramref name="inVector2"/> )</returns>
		/// <remarks>The ^ operator represents the vectorial product ...</remarks>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static VectorF operator ^(VectorF inVector1, VectorF inVector2)
		{
			// exact formula ...
			return new VectorF(inVector1.Y * inVector2.Z - inVector1.Z * inVector2.Y, inVector1.Z * inVector2.X - inVector1.X * inVector2.Z, inVector1.X * inVector2.Y - inVector1.Y * inVector2.X);
		}

		/// <summary>
		/// Index value ...
		/// </summary>
		/// <param name="i">Index of desired value ...</param>
		public float this[int i]
		{
			// Only indices 0 to 2 map to X, Y, Z. Any other index throws IndexOutOfRangeException.
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				switch (i)
				{
					case 0: return X;
					case 1: return Y;
					case 2: return Z;
					default: throw new IndexOutOfRangeException();
				}
			}
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			set
			{
				switch (i)
				{
					case 0: X = value; break;
					case 1: Y = value; break;
					case 2: Z = value; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		#endregion

		#region  IKnownObject Methods ...
		/// <summary>
		/// Method called by KnownType decorator
		/// aims to provide a list of implementing Types
		/// to KnownType decorated members
		/// Typically use by Reflection PRC Serialization dtection
		/// </summary>
		/// <returns>
		/// IEnumerable less generic of Type Objects
		/// representing recognized DataContract entities
		/// </returns>
		[Preserve()]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Gets the type identifier of the IKnownObject compatible instance.
		/// </summary>
		/// <returns>A Guid representing the unique Type ID.</returns>
		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Methot that returns delegateInstanciate
		/// delegate object to provide minimal API instanciation mechanism
		/// (without reader as we hace default object instance)
		/// </summary>
		/// <returns>InstanciateKnownObjectDelegate used by KnownTypeFactory</returns>
		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return new InstanciateKnownObjectDelegate(() => default(VectorF));
		}

		/// <summary>
		/// Methot that returns delegateInstanciateWithReader
		/// delegate object to provide minimal API instanciation mechanism
		/// (with reader as first parameter)
		/// </summary>
		/// <returns>InstanciateWithReaderKnownObjectDelegate used by KnownTypeFactory</returns>
		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return new InstanciateWithReaderKnownObjectDelegate(reader => new VectorF(reader));
		}

		/// <summary>
		/// Method used by Reader Writer Factory
		/// to aggregate known types in DataContract classes
		/// </summary>
		/// <returns>Array of known (serializable) types</returns>
		public Type[] GetKnownTypes()
		{
			return new Type[] { typeof(VectorF) };
		}
		#endregion

		#region Units Management
		/// <summary>
		/// Changes Unit System of the vector ...
		/// </summary>
		/// <param name="inConfiguration">
		/// <para>The Units configuration ...</para>
		/// </param>
		/// <returns>true when unit changes has been applied</returns>
		public bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			// Scale Vector
			float lLengthFactor = (float)inConfiguration.LengthFactorFromUnit();
			// The double factor is narrowed to float before scaling, so very large or very small
			// factors lose precision.
			X *= lLengthFactor;
			Y *= lLengthFactor;
			Z *= lLengthFactor;
			return true;
		}
		#endregion

		#region Parse and ToString Methods
		/// <summary>
		/// Parse a string as a VectorF ...
		/// </summary>
		/// <param name="inString"> string used to create VectorF instance ...</param>
		/// <returns> VectorF created from a string ...</returns>
		public static VectorF Parse(string inString)
		{
			// variables
			float lX = Single.NegativeInfinity;
			// These stay negative infinity unless there are exactly three items after splitting.
			// So "(1; 2)" returns all negative infinity instead of throwing.
			float lY = Single.NegativeInfinity;
			float lZ = Single.NegativeInfinity;

			// check if the format is respected ...
			string lStringVal = inString;
			// Parentheses and spaces are removed before splitting on ';'. Numbers are read with
			// the invariant culture, so decimals must use '.'.
			lStringVal = lStringVal.Replace("(", "");
			lStringVal = lStringVal.Replace(")", "");
			lStringVal = lStringVal.Replace(" ", "");

			// cut down in items ...
			string[] lItems = lStringVal.Split(Separator);
			// Single.Parse still throws on an item that is not a number.
			if (lItems != null && lItems.Length == 3)
			{
				// convert to VectorF Components values ...
				lX = Single.Parse(lItems[0], System.Globalization.CultureInfo.InvariantCulture);
				lY = Single.Parse(lItems[1], System.Globalization.CultureInfo.InvariantCulture);
				lZ = Single.Parse(lItems[2], System.Globalization.CultureInfo.InvariantCulture);
			}

			// return Vector
			return new VectorF(lX, lY, lZ);
		}

		/// <summary>
		/// Tries to compute normal from 3 points ...
		/// </summary>
		/// <param name="inPoint0">PointF 0 ...</param>
		/// <param name="inPoint1">PointF 1 ...</param>
		/// <param name="inPoint2">PointF 2 ...</param>
		/// <param name="outNormal">ouptut normal</param>
		/// <returns>true vector normal built</returns>
		public static bool TryGetNormal(PointF inPoint0,
										 PointF inPoint1,
										 PointF inPoint2,
										 out VectorF outNormal)
		{
			// outNormal is preset to VZ, so every false return leaves it as (0, 0, 0, 1)-free VZ
			// (0, 0, 1).
			outNormal = VectorF.VZ;

			VectorF lV01 = inPoint0 | inPoint1;

			// 1e-18 on the squared norm rejects coincident points closer than about 1e-9.
			if (lV01.SqrNorm < Maths.Tolerances.Length2)
				return false;
			lV01 = (VectorF)new UnitVectorF(lV01);
			VectorF lV12 = inPoint0 | inPoint2;

			if (lV12.SqrNorm < Maths.Tolerances.Length2)
				return false;
			lV12 = (VectorF)new UnitVectorF(lV12);

			// Both directions start at inPoint0. Equal unit directions mean inPoint1 and inPoint2
			// lie on the same ray from it, which gives no plane.
			if (lV01.Equals(lV12)) return false;
			
			// This rejects the case where inPoint1 and inPoint2 coincide, which the two previous
			// checks do not catch.
			VectorF lV23 = inPoint1 | inPoint2;

			if (lV23.SqrNorm < Maths.Tolerances.Length2)
				return false;

			UnitVectorF lNormalUV;
			// Fails when the cross product of the two directions cannot form a unit vector, for
			// example when the points are collinear in opposite directions.
			if (!UnitVectorF.TryCreate((lV01 ^ lV12), out lNormalUV)) return false;

			// Copying the components back gives a plain VectorF result.
			outNormal = new VectorF(lNormalUV.X, lNormalUV.Y, lNormalUV.Z);
			return true;
		}
		#endregion

		#region Norm and Sqr Norm methods
		/// <summary>
		/// Computes one norm of the 3D vector
		/// </summary>
		/// <returns>VectorF Norm</returns>
		public float Norm { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return (float)System.Math.Sqrt(X * X + Y * Y + Z * Z); } }

		/// <summary>
		/// Computes the squared norm of the 3D vector
		/// </summary>
		/// <returns>VectorF squared norm</returns>
		public float SqrNorm { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return X * X + Y * Y + Z * Z; } }
		#endregion

		#region VectorF comparisons methods
		/// <summary>
		/// Test to check if the vector is a null vector or not
		/// </summary>
		/// <returns>true if null<br/>false otherwise</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsNull()
		{
			return (X.EqualsWithTol(0.0f) && Y.EqualsWithTol(0.0f) && Z.EqualsWithTol(0.0f));
		}

		/// <summary>
		/// Test to check if the vector is a null vector or not
		/// </summary>
		/// <param name="inTol">Considered tolerance double, sqrt is used for squared calculations</param>
		/// <returns>true if null<br/>false otherwise</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsNull(float inTol)
		{
			// Strict comparison of squared length against squared tolerance, with no square root.
			return (X * X + Y * Y + Z * Z < inTol * inTol);
		}

		/// <summary>
		/// Computes angle with provided vector (return in radian)
		/// </summary>
		/// <returns>Angle in radian</returns>
		public float GetAngle(VectorF inVector)
		{
			// Any zero vector yields an angle of 0 rather than an undefined value.
			if (this.IsNull())
			{
				return 0.0f;
			}
			if (inVector.IsNull())
			{
				return 0.0f;
			}

			// The copies are normalized, so this and inVector keep their original lengths.
			VectorF lV1 = this;
			VectorF lV2 = inVector;

			lV1.MakeUnit();
			lV2.MakeUnit();
			// Both vectors are unit length here, so the dot product is the cosine of the angle.
			double lCos = lV1 * lV2;

			// Near cosine 1, Acos is imprecise. The cross product norm (the sine) is used with
			// Asin instead, giving a small angle.
			if (lCos > 0.999)
			{
				lCos = (lV1 ^ lV2).Norm;
				return (float)Math.Asin(lCos);
			}

			if (lCos < -0.999)
			{
				lCos = (lV1 ^ lV2).Norm;
				// Near cosine -1, the small Asin angle is measured back from pi.
				return (float)(System.Math.PI - Math.Asin(lCos));
			}

			// The unoriented result is always in [0, pi].
			return (float)Math.Acos(lCos);
		}

		/// <summary>
		/// Computes angle with provided vector (return in radian)
		/// </summary>
		/// <param name="inVector">Vector which we want to get angle with</param>
		/// <param name="inVn">Normalized projection vector</param>
		/// <returns>Angle in radian</returns>
		public float GetAngle(VectorF inVector, VectorF inVn)
		{
			if (this.IsNull())
			{
				return 0.0f;
			}
			if (inVector.IsNull())
			{
				return 0.0f;
			}

			// The magnitude comes from the unoriented angle; only its sign is decided below.
			float lAngle = GetAngle(inVector);

			VectorF lVn = this ^ inVector;

			// The angle is negated when the cross product points against inVn. A zero inVn gives a
			// zero product, so the angle stays positive.
			if ((lVn * inVn) < 0)
			{
				lAngle = -lAngle;
			}
			return lAngle;
		}

		/// <summary>
		/// check if both vectors are parallel ...
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <returns>
		/// true if Vectors are parallel<br/>
		/// false otherwise
		/// </returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsParallelTo(VectorF inV)
		{
			// The squared cross product norm is compared with the product of squared norms times a
			// fixed factor. A zero vector counts as parallel to everything.
			return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * Maths.Tolerances.AngleRadian2;
		}

		/// <summary>
		/// check if both vectors are parallel ...
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <param name="inSense">
		/// <para>true for parallel vectors in same sense</para>
		/// <para>note : identical vectors are considered as parallel and in the same sense</para>
		/// </param>
		/// <returns>
		/// true if Vectors are parallel<br/>
		/// false otherwise
		/// </returns>
		public bool IsParallelTo(VectorF inV, bool inSense)
		{
			// check in same sense ...
			if (inSense && this * inV < 0) return false;

			// A negative dot product rejects opposite senses before the parallel test.
			return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * Maths.Tolerances.AngleRadian2;
		}

		/// <summary>
		/// check if both vectors are parallel, with an epsilon angle 
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <param name="inAngTol">Vectors are considered as parallell within this epsilon angle </param>
		/// <returns>
		/// true if Vectors are parallel<br/>
		/// false otherwise
		/// </returns>
		public bool IsParallelTo(VectorF inV, float inAngTol)
		{
			// inAngTol bounds the sine of the angle between the vectors.
			return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol;
		}

		/// <summary>
		/// check if both vectors are parallel, with an epsilon angle 
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <param name="inSense">
		/// <para>true for parallel vectors in same sense</para>
		/// <para>note : identical vectors are considered as parallel and in the same sense</para>
		/// </param>
		/// <param name="inAngTol">Vectors are considered as parallell within this epsilon angle </param>
		/// <returns>
		/// true if Vectors are parallel<br/>
		/// false otherwise
		/// </returns>
		public bool IsParallelTo(VectorF inV,
								  bool inSense,
								  float inAngTol)
		{
			// check in same sense ...
			if (inSense && this * inV < 0) return false;

			// Opposite senses are rejected first, then the sine bound is applied.
			return (this ^ inV).SqrNorm <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol;
		}

		/// <summary>
		/// check if both vectors are orthogonal
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <returns>
		/// true if Vectors are orthogonal<br/>
		/// false otherwise
		/// </returns>
		public bool IsOrthoTo(VectorF inV)
		{
			float lCosine = this * inV;

			// A zero vector satisfies 0 <= 0 and so counts as orthogonal to every vector.
			return (lCosine * lCosine <= this.SqrNorm * inV.SqrNorm * Maths.Tolerances.AngleRadian2);
		}

		/// <summary>
		/// check if both vectors are orthogonal, with an epsilon angle 
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <param name="inAngTol">Vectors are considered as orthogonal within this epsilon angle </param>
		/// <returns>
		/// true if Vectors are orthogonal<br/>
		/// false otherwise
		/// </returns>
		public bool IsOrthoTo(VectorF inV, float inAngTol)
		{
			float lCosine = this * inV;

			// inAngTol bounds the cosine of the angle between the vectors.
			return (lCosine * lCosine <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
		}
		#endregion

		#region VectorF Modification methods
		/// <summary>
		/// Normalizes vector ...
		/// </summary>
		/// <returns> old magnitude ...</returns>
		/// <exception cref="DivideByZeroException">For a null vector</exception>
		public float MakeUnit()
		{
			// A zero norm leaves the vector unchanged, so the exception leaves the components as
			// they were.
			float lOldNorm = TryMakeUnit();
			if (lOldNorm.EqualsWithTol(0))
				throw new DivideByZeroException();

			return lOldNorm;
		}

		/// <summary>
		/// Normalizes vector when possible ...
		/// </summary>
		/// <returns> old magnitude ...</returns>
		public float TryMakeUnit()
		{
			// compute old norm ...
			float lOldNorm = this.Norm;

			// make unit if the norm is not null ...
			if (lOldNorm.EqualsWithTol(0)) return lOldNorm;

			// compute here ...
			float lInvNorm = 1.0f / lOldNorm;

			// self multiply by lInvNorm
			X *= lInvNorm;
			Y *= lInvNorm;
			Z *= lInvNorm;
			// For example, (2, 3, 6) becomes about (0.286, 0.429, 0.857) and 7 is returned.
			return lOldNorm;
		}

		/// <summary>
		/// Normalizes vector when possible 
		/// </summary>
		/// <param name="outNorm">Norm before making vector unit</param>
		/// <returns>true when could normalize vector, false if norm was null</returns>
		public bool TryMakeUnit(out float outNorm)
		{
			// compute old norm ...
			float lOldNorm = this.Norm;
			// outNorm is set even when the method returns false.
			outNorm = lOldNorm;

			// make unit if the norm is not null ...
			if (lOldNorm.EqualsWithTol(0)) return false;

			// compute here ...
			float lInvNorm = 1.0f / lOldNorm;

			// self multiply by lInvNorm
			X *= lInvNorm;
			Y *= lInvNorm;
			Z *= lInvNorm;
			return true;
		}

		/// <summary>
		/// Manage flipping vector state ...
		/// </summary>
		public void Reverse() { X = -X; Y = -Y; Z = -Z; }

		/// <summary>
		/// Adds another VectorF to VectorF  ...
		/// </summary>
		/// <param name="inVector">Vector to add</param>
		public void Add(VectorF inVector)
		{
			X += inVector.X;
			Y += inVector.Y;
			Z += inVector.Z;
		}

		/// <summary>
		/// Subtracts another VectorF to VectorF  ...
		/// </summary>
		/// <param name="inVector">Vector to substract</param>
		public void Subtract(VectorF inVector)
		{
			X -= inVector.X;
			Y -= inVector.Y;
			Z -= inVector.Z;
		}

		/// <summary>
		/// Multiplies Vector with scalar value
		/// </summary>
		/// <param name="inValue">scalar value to multiply vector ...</param> 
		public void Multiply(float inValue)
		{
			X *= inValue;
			Y *= inValue;
			Z *= inValue;
		}

		/// <summary>
		/// Divides Vector with scalar value
		/// </summary>
		/// <param name="inValue">scalar value to divide vector </param>
		/// <exception cref="System.DivideByZeroException">
		/// When inValue is null
		/// </exception>
		public void Divide(float inValue)
		{
			// check for divisor value and divide by zero ...
			if (inValue.EqualsWithTol(0.0f))
				throw new System.DivideByZeroException();

			// Compute inverse value ...
			float lInverseValue = 1.0f / inValue;

			// apply ...
			X *= lInverseValue;
			Y *= lInverseValue;
			Z *= lInverseValue;
		}
		#endregion

		#region ITransformable<VectorF> Method
		/// <summary>
		/// Transforms the vector in place by the specified matrix.
		/// </summary>
		/// <param name="inMatrix">The specified transformation matrix.</param>
		public void Transform(Matrix4x4F inMatrix)
		{
			// The new Z is computed from the old X and Y. X and Y are therefore buffered and
			// written last; writing them first would corrupt Z.
			float lTempX;
			float lTempY;

			// only transform vectors
			lTempX = X * inMatrix.M11 + Y * inMatrix.M21 + Z * inMatrix.M31;
			lTempY = X * inMatrix.M12 + Y * inMatrix.M22 + Z * inMatrix.M32;
			// Only the upper 3x3 part of the matrix is used, so translation terms have no effect
			// on a vector.
			Z = X * inMatrix.M13 + Y * inMatrix.M23 + Z * inMatrix.M33;
			X = lTempX;
			Y = lTempY;
		}

		/// <summary>
		/// Transforms the vector by the specified matrix.
		/// </summary>
		/// <param name="inVector">The vector to transform.</param>
		/// <param name="inMatrix">The specified transformation matrix.</param>
		/// <returns>A <see cref="VectorF"/> struct representing the transformed vector</returns>
		public static VectorF Transform(VectorF inVector,
										 Matrix4x4F inMatrix)
		{
			// initial instance
			VectorF lVector = VectorF.V0;

			// compute not in place ...
			lVector.X = inVector.X * inMatrix.M11 + inVector.Y * inMatrix.M21 + inVector.Z * inMatrix.M31;
			// Results go into a separate copy, so every row reads the unchanged input and no
			// temporaries are needed.
			lVector.Y = inVector.X * inMatrix.M12 + inVector.Y * inMatrix.M22 + inVector.Z * inMatrix.M32;
			lVector.Z = inVector.X * inMatrix.M13 + inVector.Y * inMatrix.M23 + inVector.Z * inMatrix.M33;
			return lVector;
		}
		#endregion

		#region IEquatable<VectorF>  implementation

		/// <summary>
		/// Gets HashCode
		/// </summary>
		/// <returns>HashCode</returns>
		public override int GetHashCode()
		{
			// The hash comes from the ValueType base implementation, not from the tolerant
			// component comparison in Equals.
			return base.GetHashCode();
		}

		/// <summary>
		/// Compares against other Vector
		/// </summary>
		/// <param name="other">Other vector to compare with</param>
		/// <returns>true if all components kept identical</returns>
		public bool Equals(VectorF other)
		{
			// Each component is compared with EqualsWithTol rather than exact float equality.
			if (!this.X.EqualsWithTol(other.X)) return false;
			if (!this.Y.EqualsWithTol(other.Y)) return false;
			if (!this.Z.EqualsWithTol(other.Z)) return false;

			return true;
		}

		/// <summary>
		/// Compares against other object
		/// </summary>
		/// <returns>true if object is an identical vector</returns>
		public override bool Equals(object obj)
		{
			// Boxed values of any other type, including Vector2D, compare unequal.
			return obj is VectorF && this.Equals((VectorF)obj);
		}
		#endregion

		#region IWritable Implementation

		/// <summary>
		/// Writes object data copy to passed writer
		/// Instance type may be retreived by reader
		/// Uses Type.GetKnownType method to retrieve instance to build
		/// </summary>
		/// <param name="inWriter">IWriter to use to provide writing mechanism</param>
		/// <returns>Number of bytes written by all IWriter methods to aggregate instance serialized data</returns>
		public long Write(IWriter inWriter)
		{
			// make sure data are still correctly ordered when we read them back
			long lWrittenBytes = inWriter.WriteFloat("X", this.X);
			// The byte count is the sum of all three writes. The X, Y, Z order must match Read and
			// the read constructor.
			lWrittenBytes += inWriter.WriteFloat("Y", this.Y);
			lWrittenBytes += inWriter.WriteFloat("Z", this.Z);
			return lWrittenBytes;
		}
		#endregion

		#region IReadable Implementation
		/// <summary>
		/// Calls optionnal ReadXXX methods from passed reader to retreive data using reader method
		/// NOTE: when deserializing Back Ref objects, beware of ordering operations !
		/// </summary>
		/// <param name="inReader">IReader to use to provide reading mechanism</param>
		public void Read(IReader inReader)
		{
			// make sure data are still correctlyordered
			this.X = inReader.ReadFloat("X");
			// The order must match Write: X, Y, then Z.
			this.Y = inReader.ReadFloat("Y");
			this.Z = inReader.ReadFloat("Z");
		}


		/// <summary>
		/// Calls optionnal post read code within ReadXXX was invoked
		/// NOTE: when deserializing Back Ref objects, beware of ordering operations !
		/// </summary>
		/// <param name="inReader">IReader passed to allow custom side-tasks</param>
		public void AfterRead(IReader inReader)
		{
		}
		#endregion
	}

	#endregion
}
