/*
 * Represents a closed float interval [Min; Max] as a mutable struct with public fields. Sentinels
 * such as Empty (Min at +inf, Max at -inf) and Infinite are provided, and properties sort the
 * bounds into finite, infinite or semi-infinite. Span and Center build on that sorting, and the
 * periodic helpers use Span as the period. Equality compares each bound within a tolerance, and
 * ==, != and Equals(object) all go through it. The struct registers as a known object with a fixed
 * type identifier and writes and reads Min then Max under their field names.
 */
namespace GalriVo.Geometry
{
    using global::GalriVo.Base.Attributes;
    using global::GalriVo.Base.Extensions;
    using global::GalriVo.Base.Maths;
    using global::GalriVo.Base.Parameters.Units;
    using global::GalriVo.Base.RW.Serializers;
    using global::GalriVo.Base.Types;
    using global::GalriVo.Base;
    using global::GalriVo.Base.Context;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Text;


    [DebuggerDisplay("[{Min} ; {Max}]")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public struct RangeF1D : IEquatable<RangeF1D>, IKnownObject, IWritable, IReadable
    {
        //---------------------------------------------------------------------
        //DataMembers
        //---------------------------------------------------------------------
        [DataMember(EmitDefaultValue = false)] public float Min;
        /// <summary>
        /// With EmitDefaultValue false, a bound equal to 0 is left out of data contract output and
        /// comes back as the default 0 on read.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public float Max;


        //---------------------------------------------------------------------
        //Properties
        //---------------------------------------------------------------------
        public bool IsEmpty => Min == float.PositiveInfinity && Max == float.NegativeInfinity;

        /// <summary>
        /// NaN fails every comparison, so a NaN bound makes the range non-finite; the infinities
        /// fail too, including those of Empty and Infinite.
        /// </summary>
        public bool IsFinite => (float.MinValue <= Min && Min <= float.MaxValue && float.MinValue <= Max && Max <= float.MaxValue);

        public bool IsInfinite => Min == float.NegativeInfinity && Max == float.PositiveInfinity;
        /// <summary>
        /// True when exactly one side is unbounded: Positive and Negative give true, Infinite and
        /// Unit give false.
        /// </summary>
        public bool IsSemiInfinite => (Min == float.NegativeInfinity) != (Max == float.PositiveInfinity);

        public bool IsLeftInfinite => Min == float.NegativeInfinity;
        public bool IsRightInfinite => Max == float.PositiveInfinity;

        /// <summary>
        /// Ranges that are not finite, including Empty and any range with a NaN bound, report +inf
        /// instead of a difference, so Empty's span is neither 0 nor negative; Unit gives 1.
        /// </summary>
        public float Span
        {
            get
            {
                if (!IsFinite)
                    return float.PositiveInfinity;
                return Max - Min;
            }
        }

        /// <summary>
        /// A fully unbounded range is centered at 0 and a half-unbounded one at its infinite side;
        /// for Empty neither test matches and 0.5 * (+inf + -inf) gives NaN.
        /// </summary>
        public float Center
        {
            get
            {
                if (IsLeftInfinite && IsRightInfinite)
                    return 0.0f;
                if (IsLeftInfinite)
                    return float.NegativeInfinity;
                if (IsRightInfinite)
                    return float.PositiveInfinity;
                return 0.5f * (Min + Max);
            }
        }


        //---------------------------------------------------------------------
        //Static fields
        //---------------------------------------------------------------------
        public static readonly char Separator = ';';
        /// <summary>
        /// Inverted infinite bounds: Min minus any finite tolerance stays +inf, so Contains and
        /// Intersects return false for this value.
        /// </summary>
        public static readonly RangeF1D Empty = new RangeF1D(float.PositiveInfinity, float.NegativeInfinity);
        public static readonly RangeF1D Infinite = new RangeF1D(float.NegativeInfinity, float.PositiveInfinity);
        public static readonly RangeF1D Positive = new RangeF1D(0.0f, float.PositiveInfinity);
        public static readonly RangeF1D Negative = new RangeF1D(float.NegativeInfinity, 0.0f);
        public static readonly RangeF1D Unit = new RangeF1D(0.0f, 1.0f);
        public static readonly RangeF1D UnitCentered = new RangeF1D(-0.5f, 0.5f);
        /// <summary>
        /// Angles are computed in double and only then narrowed to float.
        /// </summary>
        public static readonly RangeF1D Trigonometric = new RangeF1D(0.0f, (float)(2.0 * Math.PI));
        public static readonly RangeF1D TrigonometricCentered = new RangeF1D(-(float)Math.PI, (float)Math.PI);
        public static readonly RangeF1D SemiTrigonometricCentered = new RangeF1D(-(float)(Math.PI / 2.0), (float)(Math.PI / 2.0));


        //---------------------------------------------------------------------
        //Construction
        //---------------------------------------------------------------------
        public RangeF1D(float inMin, float inMax)
        {
            // Bounds are stored in the order given without swapping, so RangeF1D(3, 1) keeps Min 3
            // and Max 1.
            Min = inMin;
            Max = inMax;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Constructeur-copieur
        /// </summary>
        public RangeF1D(RangeF1D inRangeF1D)
        {
            Min = inRangeF1D.Min;
            Max = inRangeF1D.Max;
        }

        //---------------------------------------------------------------------
        public override string ToString() => $"RangeF1D{ToString(this, "0.000", CultureInfo.CurrentCulture)}";

        //---------------------------------------------------------------------
        public string ToString(string inFormat, IFormatProvider inFormatProvider) => ToString(this, inFormat, inFormatProvider);

        //---------------------------------------------------------------------
        private static string ToString(RangeF1D inPoint, string inFormat, IFormatProvider inFormatProvider)
        {
            // Builds "(Min; Max)" with each bound formatted by the given format and provider, e.g.
            // "(0.000; 1.000)" for Unit with format "0.000" in the invariant culture; ToString()
            // adds the type name in front and uses the current culture.
            var stringBuilder = new StringBuilder();

            stringBuilder.Append("(");
            stringBuilder.Append(inPoint.Min.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(Separator);
            stringBuilder.Append(" ");
            stringBuilder.Append(inPoint.Max.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(")");

            return stringBuilder.ToString();
        }

        //---------------------------------------------------------------------
        //Operations
        //---------------------------------------------------------------------
        #region Egal
        [SuppressMessage("Style", "IDE0060:Supprimer le paramètre inutilisé", Justification = "<En attente>")]
        public override bool Equals(object obj)
        {
            // A boxed value of another type returns false; a boxed RangeF1D goes through the
            // tolerance-based Equals(RangeF1D).
            return obj is RangeF1D d && Equals(d);
        }
        
        
        //---------------------------------------------------------------------
        public override int GetHashCode()
        {
            // Equals compares bounds within a tolerance, so only a constant hash stays consistent with it.
            return 0;
        }

        //---------------------------------------------------------------------
        public static bool operator ==(RangeF1D obj1, RangeF1D obj2)
        {
            return obj1.Equals(obj2);
        }

        //---------------------------------------------------------------------
        public static bool operator !=(RangeF1D obj1, RangeF1D obj2)
        {
            return !obj1.Equals(obj2);
        }
        #endregion Egal

        //---------------------------------------------------------------------
        public static RangeF1D operator *(float inD, RangeF1D inE)
        {
            // Both bounds are scaled without reordering, so a negative factor leaves Min above
            // Max: -2 * [1; 3] gives [-2; -6].
            return new RangeF1D(inD * inE.Min, inD * inE.Max);
        }

        //---------------------------------------------------------------------
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The factor from the units configuration is narrowed to float and applied to both
            // bounds, and the method returns true in every case.
            var lengthFactor = (float)inConfiguration.LengthFactorFromUnit();
            Min *= lengthFactor;
            Max *= lengthFactor;
            return true;
        }

        //---------------------------------------------------------------------
        public static RangeF1D Parse(string inString)
        {
            // Both bounds start at -inf and are returned that way when the text does not split
            // into exactly two parts, as with "(1;2;3)" or text without the separator.
            var min = float.NegativeInfinity;
            var max = float.NegativeInfinity;
            var stringTransformee = inString;
            // Parentheses and spaces are removed so the "(Min; Max)" shape from ToString(format,
            // provider) reduces to "Min;Max".
            stringTransformee = stringTransformee.Replace("(", "");
            stringTransformee = stringTransformee.Replace(")", "");
            stringTransformee = stringTransformee.Replace(" ", "");
            var strings = stringTransformee.Split(new char[] { Separator });
            if (strings.Length == 2)
            {
                // Each part is parsed with the invariant culture, so a '.' decimal separator is
                // expected; float.Parse throws on text it cannot read.
                min = float.Parse(strings[0], CultureInfo.InvariantCulture);
                max = float.Parse(strings[1], CultureInfo.InvariantCulture);
            }
            return new RangeF1D(min, max);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Test if contains value.
        /// </summary>
        /// <returns>Returns true if value is inside this range.</returns>
        public bool Contains(double inValue)
        {
            // The default tolerance 1e-9 is a double, so for float bounds of ordinary size this is
            // almost an exact inclusive test.
            return Contains(inValue, 1e-9);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Test if contains value.
        /// </summary>
        /// <returns>Returns true if value is inside this range.</returns>
        public bool Contains(double inValue, double inTolerance)
        {
            // Inclusive test widened by the tolerance on both sides; for Empty, Min minus the
            // tolerance stays +inf, so no value is contained.
            return Min - inTolerance <= inValue && inValue <= Max + inTolerance;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns true is this range intersects the specified range.
        /// </summary>
        public bool Intersects(RangeF1D inRange)
        {
            return Intersects(inRange, 1e-9f);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns true is this range intersects the specified range.
        /// </summary>
        public bool Intersects(RangeF1D inRange, float inTolerance)
        {
            // Ranges overlap when the larger minimum, lowered by the tolerance, does not pass the
            // smaller maximum: [0; 1] and [1; 2] give 1 - 1e-9 <= 1, so touching ranges intersect.
            return Math.Max(Min, inRange.Min) - inTolerance <= Math.Min(Max, inRange.Max);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Mappage of a number for range [Min;Max].
        /// </summary>
        public float Fit(float ioValue)
        {
            return Number.Fit(Min, Max, ioValue);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Projection of parameter inValue within a periodic interval [Min;Max].
        /// </summary>
        public double FitPeriodic(double inValue)
        {
            return Number.FitPeriodic(Min, Max, inValue);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Projection of ioValue within the periodic interval [Min;Min+inPeriod],
        /// then onto the nearest bound of [Min;Max] if it falls beyond Max.
        /// </summary>
        public void FitPeriodic(double inPeriod, ref double ioValue)
        {
            // The value is first wrapped into one period starting at Min; a result in the gap
            // above Max moves to whichever bound is nearer around the cycle. With Min 0, Max 3,
            // period 10 and value 8, 8 - 3 = 5 exceeds 0 + 10 - 8 = 2, so the value becomes Min.
            ioValue = Number.FitPeriodic(Min, Min + inPeriod, ioValue);
            if (ioValue > Max)
            {
                if (ioValue - Max > Min + inPeriod - ioValue)
                    ioValue = Min;
                else
                    ioValue = Max;
            }
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns the distance between the specified values, base as cyclic coordinates.
        /// </summary>
        public double PeriodicDistance(double inValue1, double inValue2)
        {
            // Span serves as the period, so an unbounded or Empty range passes +inf.
            return Number.PeriodicDistance(Span, inValue1, inValue2);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns the distance between the specified values, base as cyclic coordinates.
        /// </summary>
        public double PeriodicDistance(double inValue1, double inValue2, bool inParametricSenseOnly, double inAccuracy)
        {
            double resultat;
            // The period is Span, and the signed difference from the first value to the second is
            // projected into the periodic interval starting at 0.
            var period = Span;
            var delta = inValue2 - inValue1;
            resultat = Number.FitPeriodic(0.0, period, delta);
            if (inParametricSenseOnly)
            {
                // In parametric-sense mode a projection near zero while delta is above the
                // accuracy means a full turn, so the whole period is returned instead of 0.
                if (resultat < inAccuracy && delta > inAccuracy)
                {
                    resultat = period;
                }
            }
            else
            {
                // With period 10 and a projection of 7, going the other way is shorter and 3 is
                // returned.
                resultat = Math.Min(resultat, period - resultat); // the distance must not exceed half a period
            }

            return resultat;
        }


        //---------------------------------------------------------------------
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
        /// <summary>
        /// The fixed identifier below ties serialized data to this type; the two delegates create
        /// either a default range or one read from a reader.
        /// </summary>
        public Guid GetTypeIdentifier() => TypeIdentifier;
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => new InstanciateKnownObjectDelegate(() => new RangeF1D());
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => new InstanciateWithReaderKnownObjectDelegate((reader) => new RangeF1D(reader));
        public Type[] GetKnownTypes() => new Type[] { typeof(RangeF1D) };
        private static readonly Guid TypeIdentifier = new Guid("3D6E9E03-A6A0-4B62-8ADE-0FD388527A51");
        //---------------------------------------------------------------------
        private RangeF1D(IReader inReader)
        {
            // Reads the bounds by field name in the same order Write stores them.
            Min = inReader.ReadFloat(nameof(Min));
            Max = inReader.ReadFloat(nameof(Max));
        }
        //---------------------------------------------------------------------
        public bool Equals(RangeF1D other)
        {
            // Each bound must match the other's within EqualsWithTol's tolerance, and the first
            // mismatch returns false.
            if (!Min.EqualsWithTol(other.Min))
                return false;

            if (!Max.EqualsWithTol(other.Max))
                return false;

            return true;
        }
        //---------------------------------------------------------------------
        public long Write(IWriter inWriter)
        {
            // Returns the sum of the sizes the writer reports for Min and Max, written in that
            // order.
            long sizeWritten = 0;
            sizeWritten += inWriter.WriteFloat(nameof(Min), Min);
            sizeWritten += inWriter.WriteFloat(nameof(Max), Max);
            return sizeWritten;
        }
        public void Read(IReader inReader)
        {
            Min = inReader.ReadFloat(nameof(Min));
            Max = inReader.ReadFloat(nameof(Max));
        }
        public void AfterRead(IReader inReader)
        {
        }
    }
}
