/*
 * Represents an infinite line in space as an origin point Po and a direction Vx, and answers line
 * queries: the point at a parameter, distance from a point, orthogonal projection, intersection
 * with another line, and building a frame or two planes around the line. The distance, containment
 * and projection formulas use cross and dot products with Vx directly, without dividing by its
 * length, so they assume Vx has length one. Offset, Reverse, Transform and Read change the struct
 * in place, while the unary minus returns a new axis. The struct also plugs into DataContract, XML
 * and the IWriter/IReader serializers, which write and read Po then Vx.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// As a value type, assigning or passing an Axis copies both fields, so in-place methods such
    /// as Offset or Reverse change only the copy they are called on; calling them on a static
    /// readonly field like OX works on a temporary copy and leaves the field unchanged.
    /// </summary>
    [DebuggerDisplay("Po={Po} Vx={Vx}")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public struct Axis : IEquatable<Axis>, IKnownObject, IWritable, IReadable
    {
        #region Fields
        [DataMember]
        [XmlElement(nameof(Po), typeof(Point), Form = System.Xml.Schema.XmlSchemaForm.None)]
        public Point Po;

        [DataMember]
        [XmlElement(nameof(Vx), typeof(UnitVector), Form = System.Xml.Schema.XmlSchemaForm.None)]
        public UnitVector Vx;

        /// <summary>
        /// Shared by ToString and Parse, so text from ToString(format, provider) with the invariant
        /// culture splits back into its six numbers.
        /// </summary>
        public static readonly char Separator = ';';

        public static readonly Axis OX = new Axis(Point.P0, UnitVector.VX);

        public static readonly Axis OY = new Axis(Point.P0, UnitVector.VY);

        public static readonly Axis OZ = new Axis(Point.P0, UnitVector.VZ);

        /// <summary>
        /// Fixed value returned by GetTypeIdentifier for every Axis instance.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C0F86D2C-1ABA-4901-A0AD-9BF563B4A401");
        #endregion

        #region Constructors
        /// <summary>
        /// The axis passes through the given point and uses VZ as its direction.
        /// </summary>
        public Axis(Point inPoint)
        {
            Po = inPoint;
            Vx = UnitVector.VZ;
        }

        public Axis(Point inPoint, UnitVector inVx)
        {
            Po = inPoint;
            Vx = inVx;
        }

        /// <summary>
        /// The direction runs from inPo toward inPx; TryCreate is the variant that reports through
        /// its return value whether the direction could be built.
        /// </summary>
        public Axis(Point inPo, Point inPx)
        {
            Po = inPo;
            Vx = new UnitVector(inPo, inPx);
        }

        /// <summary>
        /// Used by the delegate from GetInstanciateWithReaderKnownObjectDelegate; it reads Po then
        /// Vx, the same names and order that Write uses.
        /// </summary>
        private Axis(IReader inReader)
        {
            Po = inReader.ReadReadableStruct<Point>(nameof(Po));
            Vx = inReader.ReadReadableStruct<UnitVector>(nameof(Vx));
        }

        public Axis(Axis inAxis)
        {
            Po = inAxis.Po;
            Vx = inAxis.Vx;
        }
        #endregion

        #region Override
        /// <summary>
        /// Produces text such as Axis(1.000; 2.000; 3.000; 0.000; 0.000; 1.000), with three
        /// decimals in the current culture.
        /// </summary>
        public override string ToString()
        {
            return "Axis" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Writes origin x, y, z then direction x, y, z inside parentheses, with Separator and a
        /// space between values; for format "0.##" an axis at (1.5, 0, 0) along (0, 0, 1) gives
        /// (1.5; 0; 0; 0; 0; 1).
        /// </summary>
        private static string ToString(Axis inAxis, string inFormat, IFormatProvider inFormatProvider)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.Append(inAxis.Po.X.ToString(inFormat, inFormatProvider));
            sb.Append(Separator);
            sb.Append(" ");
            sb.Append(inAxis.Po.Y.ToString(inFormat, inFormatProvider));
            sb.Append(Separator);
            sb.Append(" ");
            sb.Append(inAxis.Po.Z.ToString(inFormat, inFormatProvider));
            sb.Append(Separator);
            sb.Append(" ");
            sb.Append(inAxis.Vx.X.ToString(inFormat, inFormatProvider));
            sb.Append(Separator);
            sb.Append(" ");
            sb.Append(inAxis.Vx.Y.ToString(inFormat, inFormatProvider));
            sb.Append(Separator);
            sb.Append(" ");
            sb.Append(inAxis.Vx.Z.ToString(inFormat, inFormatProvider));
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Only a boxed Axis can match; any other type, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ((obj is Axis) && this.Equals((Axis)obj));
        }

        public override int GetHashCode()
        {
            // This hash is computed from Po and Vx, matching the fields compared by Equals.
            unchecked
            {
                return (Po.GetHashCode() * 397) ^ Vx.GetHashCode();
            }
        }

        /// <summary>
        /// Both operators delegate to Equals(Axis), so they agree with it exactly.
        /// </summary>
        public static bool operator == (Axis obj1, Axis obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(Axis obj1, Axis obj2)
        {
            return !obj1.Equals(obj2);
        }
        #endregion

        #region Operators
        /// <summary>
        /// Keeps the same origin with the opposite direction; unlike Reverse, it leaves the operand
        /// unchanged.
        /// </summary>
        public static Axis operator -(Axis inAxis)
        {
            return new Axis(inAxis.Po, -inAxis.Vx);
        }
        #endregion

        #region Methods
        /// <summary>
        /// outAxis must be assigned before its Vx field can be passed as an out argument, hence the
        /// OZ start. On success Po is set to inPo; on failure Po keeps the OZ origin and Vx holds
        /// whatever UnitVector.TryCreate wrote, so outAxis has no meaning when false is returned.
        /// </summary>
        public static bool TryCreate(Point inPo, Point inPx, out Axis outAxis)
        {
            outAxis = Axis.OZ;
            if (UnitVector.TryCreate(new Vector(inPo, inPx), out outAxis.Vx))
            {
                outAxis.Po = inPo;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both origins are tested against the other axis, so the position check does not depend on
        /// which axis is the receiver. The directions must then be parallel within the angular
        /// tolerance, and inSense is passed on to IsParallelTo.
        /// </summary>
        public bool CoincidesWith(Axis inAx, bool inSense)
        {
            if (!inAx.Contains(this.Po, Maths.Tolerances.Length))
            {
                return false;
            }
            if (!this.Contains(inAx.Po, Maths.Tolerances.Length))
            {
                return false;
            }
            return this.Vx.IsParallelTo(inAx.Vx, inSense, Maths.Tolerances.AngleRadian);
        }

        /// <summary>
        /// Compares the squared distance with Maths.Tolerances.Length2, which avoids a square root;
        /// the test is strict.
        /// </summary>
        public bool Contains(Point inPt)
        {
            return this.GetSqrDistance(inPt) < Maths.Tolerances.Length2;
        }

        /// <summary>
        /// Squares the tolerance instead of taking a root: inTol 0.01 accepts squared distances
        /// below 0.0001.
        /// </summary>
        public bool Contains(Point inPt, double inTol)
        {
            return this.GetSqrDistance(inPt) < (inTol * inTol);
        }

        /// <summary>
        /// Flips Vx in place while Po is kept, so the axis covers the same line with the opposite
        /// sense.
        /// </summary>
        public void Reverse()
        {
            this.Vx.Reverse();
        }

        /// <summary>
        /// Only the origin is converted, since a direction carries no length unit.
        /// </summary>
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            return this.Po.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Makes the same Point.ApplyUnits call as ApplyUnits, so both give the same result.
        /// </summary>
        public bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            return this.Po.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Expects six ';'-separated invariant numbers: the origin x, y, z, then the direction x,
        /// y, z. If the count is wrong, a format error is raised.
        /// </summary>
        public static Axis Parse(string inString)
        {
            double X1 = Double.NegativeInfinity;
            double Y1 = Double.NegativeInfinity;
            double Z1 = Double.NegativeInfinity;
            double X2 = Double.NegativeInfinity;
            double Y2 = Double.NegativeInfinity;
            double Z2 = Double.NegativeInfinity;

            //remove all ( )
            string str = inString;
            // Stripping parentheses and spaces turns text like "(1; 2; 3; 0; 0; 1)" into
            // "1;2;3;0;0;1" before splitting.
            str = str.Replace("(", "");
            str = str.Replace(")", "");
            str = str.Replace(" ", "");

            string[] values = str.Split(Separator);
            if (values.Length == 6)
            {
                X1 = Double.Parse(values[0], CultureInfo.InvariantCulture);
                Y1 = Double.Parse(values[1], CultureInfo.InvariantCulture);
                Z1 = Double.Parse(values[2], CultureInfo.InvariantCulture);
                X2 = Double.Parse(values[3], CultureInfo.InvariantCulture);
                Y2 = Double.Parse(values[4], CultureInfo.InvariantCulture);
                Z2 = Double.Parse(values[5], CultureInfo.InvariantCulture);
            }
            else
                throw new FormatException();
            // The three direction numbers go through the UnitVector constructor rather than being
            // stored as given.
            return new Axis(new Point(X1, Y1, Z1), new UnitVector(X2, Y2, Z2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Point GetPoint(double inT)
        {
            // Returns the point at signed parameter inT along Vx; with unit Vx, inT is the
            // distance from Po, so inT = -2 lies two units behind Po.
            return this.Po + inT * this.Vx;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Offset(Vector inV)
        {
            // Moves only the origin; the direction is unchanged.
            this.Po += inV;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetDistance(Point inPoint)
        {
            // The distance to the line is |w × Vx| with w = inPoint - Po, which equals the
            // perpendicular distance when Vx has length one. Example: Po at the origin, Vx (0,0,1)
            // and point (3,4,7) give cross (4,-3,0) and result 5.
            double X = inPoint.X - this.Po.X;
            double Y = inPoint.Y - this.Po.Y;
            double Z = inPoint.Z - this.Po.Z;
            double crossX = Y * this.Vx.Z - Z * this.Vx.Y;
            double crossY = Z * this.Vx.X - X * this.Vx.Z;
            double crossZ = X * this.Vx.Y - Y * this.Vx.X;
            return Math.Sqrt(crossX * crossX + crossY * crossY + crossZ * crossZ);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetSqrDistance(Point inPoint)
        {
            // Uses the same cross product as GetDistance but skips the root; for the point (3,4,7)
            // above it returns 25. The Contains methods compare this value with a squared
            // tolerance.
            double X = inPoint.X - this.Po.X;
            double Y = inPoint.Y - this.Po.Y;
            double Z = inPoint.Z - this.Po.Z;
            double crossX = Y * this.Vx.Z - Z * this.Vx.Y;
            double crossY = Z * this.Vx.X - X * this.Vx.Z;
            double crossZ = X * this.Vx.Y - Y * this.Vx.X;
            return crossX * crossX + crossY * crossY + crossZ * crossZ;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetSqrDistance(PointF inPoint)
        {
            // Applies the same formula as GetSqrDistance(Point) to a PointF.
            double X = inPoint.X - Po.X;
            double Y = inPoint.Y - Po.Y;
            double Z = inPoint.Z - Po.Z;

            double crossX = Y * Vx.Z - Z * Vx.Y;
            double crossY = Z * Vx.X - X * Vx.Z;
            double crossZ = X * Vx.Y - Y * Vx.X;

            return crossX * crossX + crossY * crossY + crossZ * crossZ;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double FindParameterOfProjection(Point inP)
        {
            // The dot product of inP - Po with Vx gives the signed parameter of the foot of the
            // perpendicular, which GetPoint turns back into a point. Example: Po at the origin, Vx
            // (0,0,1) and inP (3,4,7) give 7.
            double X = inP.X - this.Po.X;
            double Y = inP.Y - this.Po.Y;
            double Z = inP.Z - this.Po.Z;
            return X * this.Vx.X + Y * this.Vx.Y + Z * this.Vx.Z;
        }

        public Point FindProjection(Point inP)
        {
            // The result equals GetPoint(t); with the example above it is (0,0,7).
            double t = this.FindParameterOfProjection(inP);
            return this.Po + t * this.Vx;
        }

        public Point FindProjection(Axis inAx)
        {
            // Parallel axes have no single closest point, and the cross product below would be
            // zero, so the method throws first.
            if (this.Vx.IsParallelTo(inAx.Vx, false))
            {
                throw new Exception("Axes are parallel.");
            }
            Vector v = this.Po | inAx.Po;
            UnitVector dir1 = this.Vx;
            UnitVector dir2 = inAx.Vx;
            // a is the common normal and b = a × dir2 is normal to the plane holding the other
            // axis and a. The returned point is where this axis crosses that plane, at t =
            // (v·b)/(dir1·b); when v runs from this origin to the other one, this is the point of
            // this axis closest to the other axis.
            Vector a = dir1 ^ dir2;
            Vector b = a ^ dir2;
            return this.Po + v * b / (dir1 * b) * dir1;
        }

        public Point FindProjection(Point inP, UnitVector inDir)
        {
            // Builds an axis through inP along inDir and returns the point where
            // SearchIntersection finds this axis meeting it, using the default 1e-09 linear and
            // angular tolerances; if there is none, it throws.
            Axis inAxis = new Axis(inP, inDir);
            Point result;
            if (!this.SearchIntersection(inAxis, out result))
            {
                throw new InvalidOperationException("Plane and axis do not intersect.");
            }
            return result;
        }

        public bool SearchIntersection(Axis inAxis, out Point outP, out double outD1, out double outD2, double inLinTol, double inAngTol)
        {
            // The outputs are assigned first because every return path must leave them set; on
            // false they stay at P0 and zero.
            outP = Point.P0;
            outD1 = 0d;
            outD2 = 0d;
            Vector a = this.Po | inAxis.Po;
            Vector dir1 = (Vector)this.Vx;
            Vector dir2 = (Vector)inAxis.Vx;
            // normal is the common perpendicular; b and b2 are the normals of the planes spanned
            // by normal with dir1 and with dir2.
            Vector normal = dir1 ^ dir2;
            Vector b = normal ^ dir1;
            Vector b2 = normal ^ dir2;
            // The parallel test must come before the distance test, which divides by
            // normal·normal, and that value is zero for parallel directions.
            if (dir1.IsParallelTo(dir2, false, inAngTol))
            {
                return false;
            }
            // (a·normal)²/|normal|² is the squared gap between the two lines along their common
            // perpendicular; lines further apart than inLinTol are treated as not meeting.
            if ((a * normal) * (a * normal) / (normal * normal) > inLinTol * inLinTol)
            {
                return false;
            }
            // outD1 is the parameter on this axis and outD2 the parameter on inAxis, each taken
            // where that line crosses the plane holding the other line and the normal. outP uses
            // only outD1, so it lies on this axis even when the lines are slightly apart.
            outD1 = a * b2 / (dir1 * b2);
            outD2 = -(a * b) / (dir2 * b);
            outP = this.Po + outD1 * this.Vx;
            return true;
        }

        public bool SearchIntersection(Axis inAxis, out Point outP, out double outD1, out double outD2)
        {
            // The shorter overloads use a fixed 1e-09 linear tolerance, not
            // Maths.Tolerances.Length.
            return this.SearchIntersection(inAxis, out outP, out outD1, out outD2, 1e-09, Maths.Tolerances.AngleRadian);
        }

        public bool SearchIntersection(Axis inAxis, out Point outP)
        {
            double d1;
            double d2;
            return this.SearchIntersection(inAxis, out outP, out d1, out d2, 1e-09, Maths.Tolerances.AngleRadian);
        }

        public bool SearchIntersection(Axis inAxis, out Point outP, double inLinTol, double inAngTol)
        {
            double d1;
            double d2;
            return this.SearchIntersection(inAxis, out outP, out d1, out d2, inLinTol, inAngTol);
        }

        public Frame MakeFrame()
        {
            // Vx becomes the third direction of the frame, and the two directions from GetOrthos
            // become the first two.
            this.Vx.GetOrthos(out var udx, out var udy);
            return new Frame(this.Po, udx, udy, this.Vx);
        }

        public void MakePlanes(out Plane outPlXY, out Plane outPlXZ)
        {
            UnitVector ortho = this.Vx.GetOrtho();
            // ortho2 = Vx × ortho completes the triple. The second plane gets (ortho2, -ortho),
            // which is (ortho, ortho2) turned a quarter turn about Vx.
            UnitVector ortho2 = (UnitVector)(this.Vx ^ ortho);
            outPlXY = new Plane(this.Po, this.Vx, ortho, ortho2);
            outPlXZ = new Plane(this.Po, this.Vx, ortho2, -ortho);
        }

        public void Transform(Matrix4x4 matrix)
        {
            // An identity matrix leaves both parts unchanged, so the work is skipped.
            if (matrix.IsIdentity)
            {
                return;
            }
            // Both parts are changed in place on this struct.
            this.Po.Transform(matrix);
            this.Vx.Transform(matrix);
        }

        #endregion

        #region IKnownObject
        /// <summary>
        /// Supplies the types for the DataContract KnownType attribute: every type registered in
        /// the application's known-object factory.
        /// </summary>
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
            // Returns the default struct, with every field zero-initialized.
            return () => { return new Axis(); };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => { return new Axis(reader); };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Axis) };
        }
        #endregion

        #region IEquatable
        /// <summary>
        /// Compares field by field through Point.Equals and UnitVector.Equals, so whatever
        /// tolerance those use applies here too.
        /// </summary>
        public bool Equals(Axis other)
        {
            if (!Po.Equals(other.Po))
            {
                return false;
            }
            if (!Vx.Equals(other.Vx))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region IWritable
        public long Write(IWriter inWriter)
        {
            // The returned size is the sum of the two writes; Po then Vx must keep the same order
            // and names as Read and the reader constructor.
            long size = inWriter.WriteWritableStruct<Point>(nameof(Po), ref Po);
            size += inWriter.WriteWritableStruct<UnitVector>(nameof(Vx), ref Vx);
            return size;
        }
        #endregion

        #region IReadable
        public void Read(IReader inReader)
        {
            Po = inReader.ReadReadableStruct<Point>(nameof(Po));
            Vx = inReader.ReadReadableStruct<UnitVector>(nameof(Vx));
        }

        /// <summary>
        /// Nothing needs fixing up after reading.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
        }
        #endregion
    }
}
