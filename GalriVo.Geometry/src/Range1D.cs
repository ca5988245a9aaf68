namespace GalriVo.Geometry
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.CompilerServices;
	using System.Runtime.Serialization;
	using GalriVo.Base;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Extensions;
	using GalriVo.Base.Maths;
	using GalriVo.Base.Parameters.Units;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;

	[DebuggerDisplay("[{Min} ; {Max}]")]
	[DataContract]
	[KnownType("GetKnownType")]
	public struct Range1D : IEquatable<Range1D>, IKnownObject, IWritable, IReadable
	{
		public static readonly char Separator = ';';

		/// <summary>
		/// Inverted infinite bounds make any first Extend set both Min and Max to that value; for
		/// example, Extend(3) gives [3 ; 3].
		/// </summary>
		public static readonly Range1D Empty = new Range1D(Double.PositiveInfinity, Double.NegativeInfinity);

		public static readonly Range1D Infinite = new Range1D(Double.NegativeInfinity, Double.PositiveInfinity);

		public static readonly Range1D Positive = new Range1D(0, Double.PositiveInfinity);

		public static readonly Range1D Negative = new Range1D(Double.NegativeInfinity, 0);

		public static readonly Range1D Unit = new Range1D(0, 1.0);

		public static readonly Range1D UnitCentered = new Range1D(-0.5, 0.5);

		public static readonly Range1D Trigonometric = new Range1D(0, 2.0 * Math.PI);

		public static readonly Range1D TrigonometricCentered = new Range1D(-Math.PI, Math.PI);

		public static readonly Range1D SemiTrigonometricCentered = new Range1D(-0.5 * Math.PI, 0.5 * Math.PI);

		public bool IsValid
		{
			get
			{
				// This differs from !IsEmpty: a range with only Min at +infinity, or only Max at
				// -infinity, is neither valid nor empty.
				return (Min != double.PositiveInfinity) && (Max != double.NegativeInfinity);
			}
		}

		public bool IsEmpty
		{
			get
			{
				return (Min == double.PositiveInfinity) && (Max == double.NegativeInfinity);
			}
		}

		public bool IsFinite
		{
			get
			{
				// Infinite bounds and NaN both fail these comparisons, so any such range, Empty
				// included, reports false.
				return (Double.MinValue <= this.Min) && (this.Min <= Double.MaxValue) && (Double.MinValue <= this.Max) && (this.Max <= Double.MaxValue);
			}
		}

		public bool IsInfinite
		{
			get
			{
				return (Min == double.NegativeInfinity) && (Max == double.PositiveInfinity);
			}
		}

		public bool IsSemiInfinite
		{
			get
			{
				// True when exactly one side is unbounded, as with Positive or Negative, and false
				// for Infinite.
				return (Min == double.NegativeInfinity) != (Max == double.PositiveInfinity);
			}
		}

		public bool IsLeftInfinite
		{
			get
			{
				return (Min == double.NegativeInfinity);
			}
		}

		public bool IsRightInfinite
		{
			get
			{
				return (Max == double.PositiveInfinity);
			}
		}

		public double Span
		{
			get
			{
				// Any non-finite range, Empty included, reports an infinite span rather than a
				// subtraction of infinities.
				if (!this.IsFinite)
				{
					return Double.PositiveInfinity;
				}
				return this.Max - this.Min;
			}
		}

		public double Center
		{
			get
			{
				if (this.IsLeftInfinite)
				{
					if (this.IsRightInfinite)
					{
						// The fully unbounded range is treated as centered on zero, which avoids
						// -inf + +inf giving NaN.
						return 0;
					}
					else
					{
						return Double.NegativeInfinity;
					}
				}
				else if (this.IsRightInfinite)
				{
					return Double.PositiveInfinity;
				}
				else
				{
					return 0.5 * (this.Min + this.Max);
				}
			}
		}

		/// <summary>
		/// With EmitDefaultValue off, a zero bound is left out of the output and comes back as the
		/// default 0 when read.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public double Min;

		[DataMember(EmitDefaultValue = false)]
		public double Max;
		private static readonly Guid TypeIdentifier = new Guid("887E77F0-97FF-40FE-A100-0FA3CC7886D1");

		public Range1D(double inMin, double inMax)
		{
			this.Min = inMin;
			this.Max = inMax;
		}

		public Range1D(Range1D inRange1D)
		{
			this.Min = inRange1D.Min;
			this.Max = inRange1D.Max;
		}

		private Range1D(IReader inReader)
		{
			// The field order, Min then Max, must match Write and Read.
			this.Min = inReader.ReadDouble("Min");
			this.Max = inReader.ReadDouble("Max");
		}

		public override string ToString()
		{
			// This uses the current culture, while Parse always reads the invariant culture.
			return "Range1D" + ToString(this, "0.000", CultureInfo.CurrentCulture);
		}

		public string ToString(string inFormat, IFormatProvider inFormatProvider)
		{
			return ToString(this, inFormat, inFormatProvider);
		}

		private static string ToString(Range1D inPoint, string inFormat, IFormatProvider inFormatProvider)
		{
			var lStringBuilder = new System.Text.StringBuilder();
			lStringBuilder.Append("(");
			lStringBuilder.Append(inPoint.Min.ToString(inFormat, inFormatProvider));
			// The output looks like "(1.000; 2.000)", which is the shape Parse strips and splits.
			lStringBuilder.Append(Separator);
			lStringBuilder.Append(" ");
			lStringBuilder.Append(inPoint.Max.ToString(inFormat, inFormatProvider));
			lStringBuilder.Append(")");
			return lStringBuilder.ToString();
		}

		/// <summary>
		/// Indicates whether this instance and a specified objects are equal.
		/// </summary>
		/// <param name="obj">Another object to compare to.</param>
		/// <returns>
		/// <b>True</b> if obj and this instance are the same type and represent the same value; otherwise, <b>false</b>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return obj is Range1D && this.Equals((Range1D)obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// Equals compares bounds within a tolerance, so only a constant hash stays consistent with it.
			return 0;
		}

		public static bool operator ==(Range1D obj1, Range1D obj2)
		{
			return obj1.Equals(obj2);
		}

		public static bool operator !=(Range1D obj1, Range1D obj2)
		{
			return !obj1.Equals(obj2);
		}

		/// <summary>
		/// Bounds order is reversed if inD is negative
		/// </summary>
		public static Range1D operator *(double inD, Range1D inE)
		{
			return new Range1D(inD * inE.Min, inD * inE.Max);
		}

		#region Range update

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Extend(double inValue)
		{
			if (inValue < Min)
			{
				this.Min = inValue;
			}
			if (inValue > Max)
			{
				this.Max = inValue;
			}
		}
		#endregion

		#region Units

		public bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			double lUnitFactor = inConfiguration.LengthFactorFromUnit();
			// Both bounds are scaled by the same factor, so a factor of 1000 turns [1 ; 2] into
			// [1000 ; 2000].
			this.Min *= lUnitFactor;
			this.Max *= lUnitFactor;
			return true;
		}

		#endregion

		#region Static Methods

		public static Range1D Parse(string inString)
		{
			double lMin = Double.NegativeInfinity;
			double lMax = Double.NegativeInfinity;
			var lString = inString;
			// Parentheses and spaces are removed so that ToString output such as "(1; 2)" splits
			// into two numbers.
			lString = lString.Replace("(", "");
			lString = lString.Replace(")", "");
			lString = lString.Replace(" ", "");

			string[] lStringSplitted = lString.Split(Separator);
			// Any other count of parts leaves both bounds at -infinity.
			if (lStringSplitted.Length == 2)
			{
				lMin = Double.Parse(lStringSplitted[0], CultureInfo.InvariantCulture);
				lMax = Double.Parse(lStringSplitted[1], CultureInfo.InvariantCulture);
			}

			return new Range1D(lMin, lMax);
		}
		#endregion

		#region Methods

		public bool Contains(double inValue)
		{
			return Contains(inValue, 1e-09);
		}

		public bool Contains(double inValue, double inTolerance)
		{
			// The tolerance widens both ends, so [0 ; 1] contains 1 + 5e-10 with the default
			// tolerance. Empty contains no finite value because +inf - tolerance stays +inf.
			return (Min - inTolerance <= inValue) && (inValue <= Max + inTolerance);
		}

		public bool Intersects(Range1D inRange)
		{
			return Intersects(inRange, 1e-09);
		}

		public bool Intersects(Range1D inRange, double inTolerance)
		{
			// The ranges overlap when the larger Min does not exceed the smaller Max by more than
			// the tolerance. For example, [0 ; 1] and [1 + 5e-10 ; 2] intersect with the default
			// tolerance.
			return Math.Max(this.Min, inRange.Min) - inTolerance <= Math.Min(this.Max, inRange.Max);
		}

		/// <summary>
		/// Re-map ioValue so that it belongs to the range [Min .. Max]
		/// </summary>
		/// <param name="ioValue">Value to re-map</param>
		/// <returns>Re-mapped value</returns>
		public double Fit(double ioValue)
		{
			return Number.Fit(this.Min, this.Max, ioValue);
		}

		/// <summary>
		/// Re-map inValue so that it belongs to the periodic range [Min .. Max]
		/// </summary>
		/// <param name="inValue">Value to re-map</param>
		/// <returns>Re-mapped value</returns>
		public double FitPeriodic(double inValue)
		{
			return Number.FitPeriodic(this.Min, this.Min + 0 + (this.Max - this.Min), inValue);
		}

		/// <summary>
		/// Re-map ioValue so that it belongs to the periodic range [Min .. Min + inPeriod], then snap it to the nearest bound if it lies beyond Max
		/// </summary>
		/// <param name="inPeriod">Period</param>
		/// <param name="ioValue">Value to re-map, receives the re-mapped value</param>
		public void FitPeriodic(double inPeriod, ref double ioValue)
		{
			ioValue = Number.FitPeriodic(this.Min, this.Min + inPeriod, ioValue);
			// A wrapped value can fall in the gap (Max, Min + inPeriod], which is outside the
			// range and is moved to the closer end.
			if (ioValue > Max)
			{
				// This compares the distance above Max with the distance to the next period start.
				// With Min 0, Max 3 and a period of 4, the value 3.8 snaps to Min because 0.8 >
				// 0.2.
				if (ioValue - Max > Min + inPeriod - ioValue)
				{
					ioValue = Min;
				}
				else
				{
					ioValue = Max;
				}
			}
		}

		/// <summary>
		/// Give distance between Value1 and Value2 in Range [Min .. Max]
		/// </summary>
		/// <param name="inValue1">First value</param>
		/// <param name="inValue2">Second value</param>
		/// <returns>Periodical distance</returns>
		public double PeriodicDistance(double inValue1, double inValue2)
		{
			return Number.PeriodicDistance(this.Span, inValue1, inValue2);
		}

		/// <summary>
		/// Give distance between Value1 and Value2 in a Periodical trigonometrical range
		/// </summary>
		/// <param name="inValue1">First value</param>
		/// <param name="inValue2">Second value</param>
		/// <returns>Periodical distance taking into parameter around [Min, Max]</returns>
		public double PeriodicDistance(double inValue1, double inValue2, bool inParametricSenseOnly, double inAccuracy)
		{
			double lSpan = this.Span;

			//value2 - value1
			var lDelta = inValue2 - inValue1;
			// This wraps the signed difference into [0, span), so the result measures the forward
			// direction from inValue1 to inValue2.
			double lDistance = Number.FitPeriodic(0.0, lSpan, lDelta);

			if (inParametricSenseOnly)
			{
				// A positive difference that wraps to nearly zero is a full turn, so the whole
				// span is returned instead of 0. For example, with a span of 2π, a difference of
				// 2π gives 2π.
				if ((lDistance < inAccuracy) && (lDelta > inAccuracy))
				{
					return lSpan;
				}
			}
			else
			{
				// Without the sense restriction, the shorter way round is used. On a span of 10, a
				// forward distance of 7 becomes 3.
				lDistance = Math.Min(lDistance, lSpan - lDistance);
			}

			return lDistance;
		}
		#endregion

		#region IWrite Members

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new Range1D();
		}

		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new Range1D(reader);
		}

		public Type[] GetKnownTypes()
		{
			return new[] { typeof(Range1D) };
		}

		#endregion

		public bool Equals(Range1D other)
		{
			// Each bound is compared with EqualsWithTol, not exact equality.
			if (Min.EqualsWithTol(other.Min) == false)
			{
				return false;
			}

			if (Max.EqualsWithTol(other.Max) == false)
			{
				return false;
			}

			return true;
		}

		public long Write(IWriter inWriter)
		{
			var lSize = inWriter.WriteDouble("Min", this.Min);
			lSize += inWriter.WriteDouble("Max", this.Max);

			return lSize;
		}

		public void Read(IReader inReader)
		{
			this.Min = inReader.ReadDouble("Min");
			this.Max = inReader.ReadDouble("Max");
		}

		public void AfterRead(IReader inReader)
		{
		}
	}
}
