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

	#region Vector2D Implementation
	/// <summary>
	/// Manages bi-dimensionnal Vector Data as struct that inherits from <see cref="ValueType"/>,
	/// IKnownObject and IWritable, IReadable so as to be serializable
	/// </summary>
	[DebuggerDisplay("({X}, {Y})")]
	[DataContract()]
	[KnownType("GetKnownType")]
	public struct Vector2D : IEquatable<Vector2D>, IKnownObject, IWritable, IReadable
	{
		#region Internal Data...
		/// <summary>
		/// Vector component on Ox-Axis ...
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[System.ComponentModel.DefaultValue(0d)]
		[XmlAttribute("X")]
		public double X;
		/// <summary>
		/// Vector component on Oy-Axis ...
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		[System.ComponentModel.DefaultValue(0d)]
		[XmlAttribute("Y")]
		public double Y;

		#endregion

		#region Serialization

		// serialization vars

		private static readonly Guid TypeIdentifier = new Guid("DCC5F86C-BE5F-42D8-98C7-D524B9259825");

		/// <summary>
		/// Read contructor
		/// </summary>
		/// <param name="inReader">IReader</param>
		private Vector2D(IReader inReader)
		{
			// read object in same order we wrote object
			X = inReader.ReadDouble("X");
			// Reads X then Y, the same order Write emits them, so a stream written by Write loads
			// back into the same components.
			Y = inReader.ReadDouble("Y");
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Construction by coordinates ...
		/// </summary>
		/// <param name="inX">Value for ewXComponent ...</param>
		/// <param name="inY">Value for ewYComponent ...</param>
		public Vector2D(double inX, double inY)
		{
			X = inX;
			Y = inY;
		}

		/// <summary>
		/// Copy Constructor ...
		/// </summary>
		/// <param name="inVector">Vector to copy ...</param>
		public Vector2D(Vector2D inVector)
		{
			X = inVector.X;
			Y = inVector.Y;
		}

		/// <summary>
		/// Creates Vector2D from 2 points
		/// </summary>
		/// <param name="inPoint1">Point</param>
		/// <param name="inPoint2">Point</param>
		public Vector2D(Point2D inPoint1, Point2D inPoint2)
		{
			// The vector runs from the first point to the second. For example, (1, 2) to (4, 6)
			// gives (3, 4).
			X = inPoint2.X - inPoint1.X;
			Y = inPoint2.Y - inPoint1.Y;
		}

		#endregion


		#region Static Default Datas

		// fixed items
		/// <summary>
		/// Separator used in Vector2D Coordinates ...
		/// by user (ToString, Parse ...)
		/// </summary>
		public static readonly Char Separator = ';';

		/// <summary>
		/// OrignVector2D defined to (0.0, 0.0) ...
		/// </summary>
		public static readonly Vector2D V0 = new Vector2D(0.0, 0.0);

		/// <summary>
		/// OxVector2D defined to (1.0, 0.0) ...
		/// </summary>
		public static readonly Vector2D VX = new Vector2D(1.0, 0.0);

		/// <summary>
		/// OyVector2D defined to (0.0, 1.0) ...
		/// </summary>
		public static readonly Vector2D VY = new Vector2D(0.0, 1.0);
		#endregion

		#region Operators
		//
		// unary operators
		//

		/// <summary>
		/// Unary Minus ...
		/// </summary>
		/// <param name="inVector">Vector to use ...</param>
		/// <returns>Opposite Vector2D ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector2D operator -(Vector2D inVector) { return new Vector2D(-inVector.X, -inVector.Y); }

		//
		// binary operators
		//

		/// <summary>
		/// Binary Minus ...
		/// </summary>
		/// <param name="inVector1">Source Vector2D ...</param>
		/// <param name="inVector2">Vector2D to substract ...</param>
		/// <returns>Vector substraction ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector2D operator -(Vector2D inVector1, Vector2D inVector2) { return new Vector2D(inVector1.X - inVector2.X, inVector1.Y - inVector2.Y); }

		/// <summary>
		/// Binary Plus ...
		/// </summary>
		/// <param name="inVector1">Source Vector2D ...</param>
		/// <param name="inVector2">Vector2D to add ...</param>
		/// <returns>Vector addition ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector2D operator +(Vector2D inVector1, Vector2D inVector2) { return new Vector2D(inVector1.X + inVector2.X, inVector1.Y + inVector2.Y); }

		/// <summary>
		/// Binary Multiplication with scalar ...
		/// </summary>
		/// <param name="inValue">Scalar value ...</param>
		/// <param name="inVector">Vector2D to use ...</param>
		/// <returns>Vector2D after scalar application ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector2D operator *(double inValue, Vector2D inVector) { return new Vector2D(inValue * inVector.X, inValue * inVector.Y); }

		/// <summary>
		/// Binary Multiplication with scalar ...
		/// </summary>
		/// <param name="inVector">Vector2D to use ...</param>
		/// <param name="inValue">Scalar value ...</param>
		/// <returns>Vector2D after scalar application ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector2D operator *(Vector2D inVector, double inValue) { return new Vector2D(inValue * inVector.X, inValue * inVector.Y); }

		/// <summary>
		/// scalar product of 2 vectors ...
		/// </summary>
		/// <param name="inVector1">Vector multiplicator ...</param>
		/// <param name="inVector2">Vector multiplicand ...</param>
		/// <returns>scalar product ...</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static double operator *(Vector2D inVector1, Vector2D inVector2)
		{
			// exact formula ...
			return inVector1.X * inVector2.X + inVector1.Y * inVector2.Y;
		}

		/// <summary>
		/// binary Division with scalar ...
		/// </summary>
		/// <param name="inVector">Vector to use ...</param>
		/// <param name="inValue">Scalar to use ...</param>
		/// <returns>New vector being result of division (<paramref name="inVector"/> / <paramref name="inValue"/>)</returns>
		/// <exception cref="System.DivideByZeroException"> When scalar is null</exception>
		public static Vector2D operator /(Vector2D inVector, double inValue)
		{
			// check division by zero
			if (inValue.EqualsWithTol(0.0)) throw new DivideByZeroException();

			// compute here ...
			double lInverseValue = 1.0 / inValue;

			// multiply with lInverseValue
			return new Vector2D(inVector.X * lInverseValue, inVector.Y * lInverseValue);
		}

		/// <summary>
		/// Vectorial product ...
		/// </summary>
		/// <param name="inVector1">First vector ...</param>
		/// <param name="inVector2">Second vector ...</param>
		/// <returns>The value of ( <paramref name="inVector1"/> ^ <paramref name="inVector2"/> )</returns>
		/// <remarks>
		/// <para>The ^ operator represents the vectorial product ...</para>
		/// </remarks>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static double operator ^(Vector2D inVector1, Vector2D inVector2) { return inVector1.X * inVector2.Y - inVector1.Y * inVector2.X; }

		/// <summary>
		/// Index value ...
		/// </summary>
		/// <param name="i">Index of desired value ...</param>
		public double this[int i]
		{
			// Only index 0 (X) and 1 (Y) are accepted. Any other index throws
			// IndexOutOfRangeException, for both get and set.
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				switch (i)
				{
					case 0: return X;
					case 1: return Y;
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
					default: throw new IndexOutOfRangeException();
				}
			}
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
			double lLengthFactor = inConfiguration.LengthFactorFromUnit();
			// Both components are scaled by the same length factor. The method always returns
			// true, so callers cannot tell whether the factor was 1.
			X *= lLengthFactor;
			Y *= lLengthFactor;
			return true;
		}
		#endregion

		#region Conversions ...
		/// <summary>
		/// Parse a string as a Vector2D ...
		/// </summary>
		/// <param name="inString"> string used to create Vector2D instance ...</param>
		/// <returns> Vector2D created from a string ...</returns>
		public static Vector2D Parse(string inString)
		{
			// variables
			double lX = Double.NegativeInfinity;
			// These stay negative infinity unless the string splits into exactly two items. So
			// "(1; 2; 3)" or "5" returns (-inf, -inf) instead of throwing, while a non-numeric
			// item still makes Double.Parse throw.
			double lY = Double.NegativeInfinity;

			// check if the format is respected ...
			string lStringVal = inString;
			// Parentheses and spaces are stripped so the "(x; y)" text from ToString parses back.
			// Items are read with the invariant culture, so decimals must use '.'.
			lStringVal = lStringVal.Replace("(", "");
			lStringVal = lStringVal.Replace(")", "");
			lStringVal = lStringVal.Replace(" ", "");

			// cut down in items ...
			string[] lItems = lStringVal.Split(Separator);
			if (lItems != null && lItems.Length == 2)
			{
				// convert to Vector2D Components values ...
				lX = Double.Parse(lItems[0], System.Globalization.CultureInfo.InvariantCulture);
				lY = Double.Parse(lItems[1], System.Globalization.CultureInfo.InvariantCulture);
			}

			// return Vector
			return new Vector2D(lX, lY);
		}

		/// <summary>
		/// Makes a string from a vector ...
		/// </summary>
		/// <param name="inFormat"> Culture Format ...</param>
		/// <param name="inFormatProvider"> Format Provider ...</param>
		/// <returns> string representation of Vector2D ...</returns>
		public string ToString(string inFormat,
								 IFormatProvider inFormatProvider)
		{
			return ToString(this, inFormat, inFormatProvider);
		}

		/// <summary>
		/// Overrides the ToString method ...
		/// </summary>
		/// <returns>String representation ...</returns>
		public override string ToString()
		{
			// Prefixes the type name and uses three decimals in the current culture. For example,
			// (1, 2.5) gives "Vector2D(1.000; 2.500)" under an invariant-style culture.
			return "Vector2D" + Vector2D.ToString(this, "0.000", System.Globalization.CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Makes a string from a vector ...
		/// </summary>
		/// <param name="inVector"> Vector to display ...</param>
		/// <param name="inFormat"> Culture Format ...</param>
		/// <param name="inFormatProvider"> Format Provider ...</param>
		/// <returns> string representation of Vector2D ...</returns>
		private static string ToString(Vector2D inVector,
										 string inFormat,
										 IFormatProvider inFormatProvider)
		{
			// display with format ...
			System.Text.StringBuilder lStBuilder = new System.Text.StringBuilder();
			// Output shape is "(X; Y)", with the separator followed by one space. Parse strips
			// that space.
			lStBuilder.Append("(");
			lStBuilder.Append(inVector.X.ToString(inFormat, inFormatProvider));
			lStBuilder.Append(Vector2D.Separator);
			lStBuilder.Append(" ");
			lStBuilder.Append(inVector.Y.ToString(inFormat, inFormatProvider));
			lStBuilder.Append(")");
			return lStBuilder.ToString();
		}
		#endregion

		#region Norm and Sqr Norm methods
		/// <summary>
		/// Computes one norm of the 2D vector
		/// </summary>
		/// <returns>Vector Norm</returns>
		public double Norm { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return Math.Sqrt(X * X + Y * Y); } }

		/// <summary>
		/// Computes the squared norm of the 2D vector
		/// </summary>
		/// <returns>Vector squared norm</returns>
		public double SqrNorm { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { return X * X + Y * Y; } }
		#endregion

		#region Vector2D comparisons methods
		/// <summary>
		/// Test to check if the vector is a null vector or not ...
		/// </summary>
		/// <returns>
		/// true when the null vector has its components equal to zero<br/>
		/// false otherwise
		/// </returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsNull()
		{
			// Each component is tested separately with EqualsWithTol. IsNull(double) instead
			// compares the squared length with the squared tolerance.
			return X.EqualsWithTol(0.0) && Y.EqualsWithTol(0.0);
		}

		/// <summary>
		/// Test to check if the vector is a null vector or not
		/// </summary>
		/// <param name="inTol">Considered tolerance double, sqrt is used for squared calculations</param>
		/// <returns>
		/// true when the null vector has its components equal to zero<br/>
		/// false otherwise
		/// </returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsNull(double inTol)
		{
			// Compares squared values to avoid a square root. The comparison is strict: with tol
			// 0.1, (0.06, 0.08) has squared length 0.01, which is not < 0.01, so the result is
			// false.
			return (X * X + Y * Y < inTol * inTol);
		}

		/// <summary>
		/// Gets the angle of the vector in radians, the range will be : -pi &lt; Theta &lt;= pi
		/// </summary>
		/// <returns>A <see cref="System.Double"/>The angle with the ox axis</returns>
		public double GetAngle()
		{
			// Math.Atan2 takes Y first. For example, (0, 1) gives pi/2 and (-1, 0) gives pi.
			return Math.Atan2(Y, X);
		}

		/// <summary>
		/// Computes angle of vector with another, 0 &lt;= angle &lt;= pi ...
		/// </summary>
		/// <param name="inVec">Vector to compute angle from ...</param>
		/// <param name="inWantsOriented">
		/// <para>true when we want sense in the angle. we have -pi &lt;= angle &lt;= pi</para>
		/// <para>false when we only want non oriented angle. we have 0 &lt;= angle &lt;= pi</para>
		/// </param>
		/// <returns>Angle between the 2 vectors ...</returns>
		public double GetAngle(Vector2D inVec, bool inWantsOriented)
		{
			// Null check : If any vector is null return 0
			if (IsNull() || inVec.IsNull())
				return 0;

			// compute with epsilon tolerance ...
			// to avoid rounding/truncating issues ...
			double lOneOverNorms = 1.0 / Math.Sqrt(SqrNorm * inVec.SqrNorm);
			// Here lSin holds the normalized dot product and lCos the normalized cross product.
			// Dividing once by the square root of the product of squared norms avoids two separate
			// square roots.
			double lSin = lOneOverNorms * (this * inVec);
			double lCos;
			if (inWantsOriented)
			{
				lCos = lOneOverNorms * (this ^ inVec);

				// Away from ±1 the dot term is used with Acos. Near ±1, Acos loses precision, so
				// the code switches to Asin of the cross term.
				if (Math.Abs(lSin) < 0.999)
				{
					// A negative cross product means the second vector is clockwise from this one,
					// so the angle is negated. For example, this = (1, 0) and inVec = (0, -1)
					// gives -pi/2.
					if (lCos < 0)
						return -Math.Acos(lSin);
					else
						return Math.Acos(lSin);
				}
				else
				{
					// A dot product near +1 means nearly the same direction. Asin of the signed
					// cross term then gives a small angle that keeps its sign.
					if (lSin >= 0)
						return Math.Asin(lCos);
					else
					{
						// A dot product near -1 means nearly opposite directions. The result is
						// placed near -pi or pi according to the cross sign, so it stays within
						// [-pi, pi].
						if (lCos < 0)
							return -Math.Asin(lCos) - Math.PI;
						else
							return -Math.Asin(lCos) + Math.PI;
					}
				}
			}
			else
			{
				// In the unoriented case the result of Acos is already in [0, pi] and needs no
				// sign.
				if (Math.Abs(lSin) < 0.999)
				{
					return Math.Acos(lSin);
				}
				// The cross term is only computed once the dot product is near ±1. Its absolute
				// value is used because orientation is dropped.
				lCos = lOneOverNorms * (this ^ inVec);
				// Near opposite directions the small Asin angle is measured from pi. For example,
				// cross 0.01 gives pi - 0.01.
				if (lSin < 0.0)
					return Math.PI - Math.Abs(Math.Asin(lCos));
				else
					return Math.Abs(Math.Asin(lCos));
			}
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
		public bool IsParallelTo(Vector2D inV)
		{
			double lSine = this ^ inV;

			// Compares the squared cross product with the product of the squared norms times a
			// fixed factor, which avoids square roots. A zero vector gives 0 <= 0, so it counts as
			// parallel to everything.
			return (lSine * lSine <= this.SqrNorm * inV.SqrNorm * Maths.Tolerances.AngleRadian2);
		}

		/// <summary>
		/// Check if both vectors are parallel ...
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
		public bool IsParallelTo(Vector2D inV,
								  bool inSense)
		{
			// check in same sense ...
			if (inSense)
			{
				// A negative dot product rejects opposite senses. A zero dot product (a null
				// vector) passes on to the parallel test.
				if (this * inV < 0) return false;
			}

			// make computations ...
			double lSine = this ^ inV;

			return (lSine * lSine <= this.SqrNorm * inV.SqrNorm * Maths.Tolerances.AngleRadian2);
		}

		/// <summary>
		/// Check if both vectors are parallel, with an epsilon angle 
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <param name="inAngTol">Vectors are considered as parallell within this epsilon angle </param>
		/// <returns>
		/// true if Vectors are parallel<br/>
		/// false otherwise
		/// </returns>
		public bool IsParallelTo(Vector2D inV, double inAngTol)
		{
			double lSine = this ^ inV;

			// inAngTol acts as a bound on the sine of the angle. For example, 0.01 accepts vectors
			// whose sine of the angle is at most 0.01.
			return (lSine * lSine <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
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
		public bool IsParallelTo(Vector2D inV,
								  bool inSense,
								  double inAngTol)
		{
			if (inSense)
			{
				if (this * inV < 0) return false;
			}

			double lSine = this ^ inV;

			// The sense check has already run, so an opposite-direction pair is rejected before
			// the tolerance test.
			return (lSine * lSine <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
		}

		/// <summary>
		/// Check if both vectors are orthogonal
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <returns>
		/// true if Vectors are orthogonal<br/>
		/// false otherwise
		/// </returns>
		public bool IsOrthoTo(Vector2D inV)
		{
			double lCosine = this * inV;

			// Same form as the parallel test but with the dot product. A zero vector is therefore
			// orthogonal to every vector.
			return (lCosine * lCosine <= this.SqrNorm * inV.SqrNorm * Maths.Tolerances.AngleRadian2);
		}

		/// <summary>
		/// Check if both vectors are orthogonal, with an epsilon angle 
		/// </summary>
		/// <param name="inV">Second vector ...</param>
		/// <param name="inAngTol">Vectors are considered as orthogonal within this epsilon angle </param>
		/// <returns>
		/// true if Vectors are orthogonal<br/>
		/// false otherwise
		/// </returns>
		public bool IsOrthoTo(Vector2D inV, double inAngTol)
		{
			double lCosine = this * inV;

			// Here inAngTol bounds the cosine of the angle. For example, 0.01 accepts angles whose
			// cosine magnitude is at most 0.01.
			return (lCosine * lCosine <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
		}
		#endregion

		#region Vector2D Modification methods
		/// <summary>
		/// Swaps two vectors
		/// </summary>
		/// <param name="ioV1">Vector to swap</param>
		/// <param name="ioV2">Vector to swap</param>
		public static void Swap(ref Vector2D ioV1, ref Vector2D ioV2)
		{
			// make swap ...
			Vector2D lVector = ioV1;
			// ioV1 is copied first, so both values survive the exchange.
			ioV1 = ioV2;
			ioV2 = lVector;
		}

		/// <summary>
		/// Normalizes vector ...
		/// </summary>
		/// <returns> old magnitude ...</returns>
		/// <exception cref="DivideByZeroException">For a null vector</exception>
		public double MakeUnit()
		{
			// When TryMakeUnit finds a zero norm it leaves the vector unchanged, so the exception
			// is thrown with the components intact.
			double lOldNorm = TryMakeUnit();
			if (lOldNorm.EqualsWithTol(0))
				throw new DivideByZeroException();

			return lOldNorm;
		}

		/// <summary>
		/// Normalizes vector when possible ...
		/// </summary>
		/// <returns> old magnitude ...</returns>
		public double TryMakeUnit()
		{
			// compute old norm ...
			double lOldNorm = this.Norm;

			// make unit if the norm is not null ...
			if (lOldNorm.EqualsWithTol(0)) return lOldNorm;
			// compute here ...
			double lInvNorm = 1.0 / lOldNorm;

			// self multiply by lInvNorm
			X *= lInvNorm;
			// For example, (3, 4) becomes (0.6, 0.8) and 5 is returned.
			Y *= lInvNorm;
			return lOldNorm;
		}

		/// <summary>
		/// Normalizes vector when possible 
		/// </summary>
		/// <param name="outNorm">Norm before making vector unit</param>
		/// <returns>true when could normalize vector, false if norm was null</returns>
		public bool TryMakeUnit(out double outNorm)
		{
			// compute old norm ...
			double lOldNorm = Norm;
			// outNorm is set before the zero check, so callers get the norm even when false is
			// returned.
			outNorm = lOldNorm;

			// make unit if the norm is not null ...
			if (lOldNorm.EqualsWithTol(0)) return false;
			//compute here ...
			double lInvNorm = 1.0 / lOldNorm;

			// self multiply by lInvNorm
			X *= lInvNorm;
			Y *= lInvNorm;
			return true;
		}
		/// <summary>
		/// Manage flipping vector state ...
		/// </summary>
		public void Reverse() { X = -X; Y = -Y; }

		/// <summary>
		/// Manage flipping vector state ...
		/// </summary>
		public void Reverse(bool inManageUndoRedo)
		{
			// The flag is not used; this does exactly what Reverse() does.
			Reverse();
		}

		/// <summary>
		/// Manage flipping vector state ...
		/// </summary>
		public void ReverseRaw() { Reverse(); }

		/// <summary>
		/// Adds another Vector2D  to Vector2D  ...
		/// </summary>
		/// <param name="inVector">Vector to add ...</param>
		public void Add(Vector2D inVector)
		{
			X += inVector.X;
			Y += inVector.Y;
		}

		/// <summary>
		/// Subtracts another Vector2D  from Vector2D  ...
		/// </summary>
		/// <param name="inVector">Vector to substract ...</param>
		public void Subtract(Vector2D inVector)
		{
			X -= inVector.X;
			Y -= inVector.Y;
		}

		/// <summary>
		/// Multiplies Vector2D  with scalar value
		/// </summary>
		/// <param name="inValue">scalar value to multiply vector ...</param> 
		public void Multiply(double inValue)
		{
			X *= inValue;
			Y *= inValue;
		}

		/// <summary>
		/// Divides Vector2D with scalar value ...
		/// </summary>
		/// <param name="inValue">scalar value to divide vector </param>
		/// <exception cref="System.DivideByZeroException">
		/// When inValue is null
		/// </exception>
		public void Divide(double inValue)
		{
			// check for divisor value and divide by zero ...
			if (inValue.EqualsWithTol(0.0))
				throw new System.DivideByZeroException();

			// Compute inverse value ...
			double lInverseValue = 1.0 / inValue;

			// apply ...
			X *= lInverseValue;
			Y *= lInverseValue;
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
			// Returns every type registered in the current application context's factory.
			// ApplicationContext.Current must be set up before data-contract serialization asks
			// for known types.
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
			// The parameterless instance is the zero vector (0, 0).
			return new InstanciateKnownObjectDelegate(() => default(Vector2D));
		}

		/// <summary>
		/// Methot that returns delegateInstanciateWithReader
		/// delegate object to provide minimal API instanciation mechanism
		/// (with reader as first parameter)
		/// </summary>
		/// <returns>InstanciateWithReaderKnownObjectDelegate used by KnownTypeFactory</returns>
		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Uses the private read constructor, which consumes X then Y from the reader.
			return new InstanciateWithReaderKnownObjectDelegate(reader => new Vector2D(reader));
		}

		/// <summary>
		/// Method used by Reader Writer Factory
		/// to aggregate known types in DataContract classes
		/// </summary>
		/// <returns>Array of known (serializable) types</returns>
		public Type[] GetKnownTypes()
		{
			return new Type[] { typeof(Vector2D) };
		}
		#endregion

		#region IEquatable<Vector2D>  implementation

		/// <summary>
		/// Compares against other Vector
		/// </summary>
		/// <param name="other">Other vector to compare with</param>
		/// <returns>true if all components kept identical</returns>
		public bool Equals(Vector2D other)
		{
			// Each component is compared with EqualsWithTol, so values that are close but not
			// bit-identical compare equal.
			if (!X.EqualsWithTol(other.X)) return false;
			if (!Y.EqualsWithTol(other.Y)) return false;
			return true;
		}

		/// <summary>
		/// Compares against other object
		/// </summary>
		/// <returns>true if object is an identical vector</returns>
		public override bool Equals(object obj)
		{
			return obj is Vector2D && Equals((Vector2D)obj);
		}

		/// <summary>
		/// Gets HashCode
		/// </summary>
		/// <returns>HashCode</returns>
		public override int GetHashCode()
		{
			// The hash comes from the ValueType base implementation, not from the tolerant
			// comparison used by Equals.
			return base.GetHashCode();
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
			long lWrittenBytes = inWriter.WriteDouble("X", this.X);
			// The byte count is the sum of both WriteDouble results. Changing the write order
			// would break the X-then-Y read in Read and the read constructor.
			lWrittenBytes += inWriter.WriteDouble("Y", this.Y);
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
			X = inReader.ReadDouble("X");
			// The order must match Write: X first, then Y.
			Y = inReader.ReadDouble("Y");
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
