/*
 * Represents a local coordinate frame as an origin Po and three unit axes Vx, Vy and Vz, and
 * converts points, vectors, planes, axes and other frames between this frame and absolute space.
 * Several constructors and the rotation and transform methods derive one axis from the other two
 * with the ^ product, so the order in which fields are assigned matters. ToAbsolute builds results
 * as the origin plus weighted axes, while ToRelative and the projection methods take the scalar *
 * product with each axis. The struct also writes and reads itself field by field and registers
 * with the known-object factory under a fixed type identifier.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Marked for data contract serialization; the KnownType attribute names the static
    /// GetKnownType method further down, which supplies the extra types the serializer may meet.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public struct Frame : IFrame, IEquatable<Frame>, IKnownObject, IWritable, IReadable
    {
        /// <summary>
        /// Placed between the origin and each axis by ToString, so changing it changes every
        /// formatted frame.
        /// </summary>
        public readonly static char Separator = ';';

        /// <summary>
        /// Explicit interface members return the public fields, so callers using IFrame see the
        /// same values as callers using the struct.
        /// </summary>
        Point IFrame.Po { get { return this.Po; } }
        UnitVector IFrame.Vx { get { return this.Vx; } }
        UnitVector IFrame.Vy { get { return this.Vy; } }
        UnitVector IFrame.Vz { get { return this.Vz; } }

        /// <summary>
        /// Each plane is built from the origin, two in-plane axes and the remaining axis as the
        /// last argument; only Pxz passes that axis negated.
        /// </summary>
        public Plane Pxy { get { return new Plane(this.Po, this.Vx, this.Vy, this.Vz); } }
        public Plane Pxz { get { return new Plane(this.Po, this.Vx, this.Vz, -this.Vy); } }
        public Plane Pyz { get { return new Plane(this.Po, this.Vy, this.Vz, this.Vx); } }
        public Plane Pzx { get {return new Plane(this.Po, this.Vz, this.Vx, this.Vy);} }

        /// <summary>
        /// Each axis shares the frame origin and takes one frame axis as its direction, so a new
        /// value is built on every read.
        /// </summary>
        public Axis Ax { get {return new Axis(this.Po, this.Vx);} }
        public Axis Ay { get {return new Axis(this.Po, this.Vy);} }
        public Axis Az { get {return new Axis(this.Po, this.Vz);} }

        /// <summary>
        /// The four public fields are the whole state: equality, hashing, formatting and
        /// serialization all use exactly these, in the order Po, Vx, Vy, Vz.
        /// </summary>
        [DataMember]
        [XmlElement("Po", typeof(Point), Form=XmlSchemaForm.None)]
        public Point Po;

        [DataMember]
        [XmlElement("Vx", typeof(UnitVector), Form=XmlSchemaForm.None)]
        public UnitVector Vx;

        [DataMember]
        [XmlElement("Vy", typeof(UnitVector), Form = XmlSchemaForm.None)]
        public UnitVector Vy;

        [DataMember]
        [XmlElement("Vz", typeof(UnitVector), Form = XmlSchemaForm.None)]
        public UnitVector Vz;

        /// <summary>
        /// The frame at the shared origin with the default axes; IsAbsolute compares against it
        /// with tolerance.
        /// </summary>
        public static readonly Frame OXYZ = new Frame(Point.P0, UnitVector.VX, UnitVector.VY, UnitVector.VZ);

        /// <summary>
        /// Keeps the default axes and only moves the origin.
        /// </summary>
        public Frame(Point inPoint)
        {
            this.Po = inPoint;
            this.Vx = UnitVector.VX;
            this.Vy = UnitVector.VY;
            this.Vz = UnitVector.VZ;
        }

        /// <summary>
        /// Stores all three axes as given with no check that they are perpendicular or consistently
        /// oriented.
        /// </summary>
        public Frame(Point inPoint, UnitVector inVx, UnitVector inVy, UnitVector inVz)
        {
            this.Po = inPoint;
            this.Vx = inVx;
            this.Vy = inVy;
            this.Vz = inVz;
        }

        /// <summary>
        /// The ^ product of Vx and Vy gives Vz, and Vy is then rebuilt from Vz and Vx, so inVy only
        /// chooses which side Vz lies on; Vz must be assigned before Vy reads it.
        /// </summary>
        public Frame(Point inPoint, UnitVector inVx, UnitVector inVy)
        {
            this.Po = inPoint;
            this.Vx = inVx;
            this.Vz = (inVx ^ inVy);
            this.Vy = (Vz ^ inVx);
        }

        /// <summary>
        /// Putting the point last gives this overload a signature distinct from (Point, UnitVector,
        /// UnitVector). Here Vx and Vz are kept and only Vy is derived from them.
        /// </summary>
        public Frame(UnitVector inVx, UnitVector inVz, Point inPoint)
        {
            this.Po = inPoint;
            this.Vx = inVx;
            this.Vz = inVz;
            this.Vy = (inVz ^ inVx);
        }

        /// <summary>
        /// Vx is taken from GetOrtho of inVz, and Vy reads the Vx field just set, so these two
        /// assignments cannot be swapped.
        /// </summary>
        public Frame(Point inPoint, UnitVector inVz)
        {
            this.Po = inPoint;
            this.Vx = inVz.GetOrtho();
            this.Vy = (inVz ^ Vx);
            this.Vz = inVz;
        }

        /// <summary>
        /// Used by the reader delegate to build a frame from stored data; it reads the same names
        /// in the same order that Write writes.
        /// </summary>
        private Frame(IReader inReader)
        {
            Po = inReader.ReadReadableStruct<Point>("Po");
            Vx = inReader.ReadReadableStruct<UnitVector>("Vx");
            Vy = inReader.ReadReadableStruct<UnitVector>("Vy");
            Vz = inReader.ReadReadableStruct<UnitVector>("Vz");
        }

        /// <summary>
        /// Copies the four fields one by one; being a struct, the result is independent of inFrame
        /// afterwards.
        /// </summary>
        public Frame(Frame inFrame)
        {
            this.Po = inFrame.Po;
            this.Vx = inFrame.Vx;
            this.Vy = inFrame.Vy;
            this.Vz = inFrame.Vz;
        }

        /// <summary>
        /// Formats with three decimals in the current culture, giving text of the form
        /// "Frame(origin; x; y; z)".
        /// </summary>
        public override string ToString()
        {
            return "Frame" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Builds "(" + Po + "; " + Vx + "; " + Vy + "; " + Vz + ")", each part formatted by its
        /// own ToString with the given format and provider.
        /// </summary>
        private static string ToString(Frame inFrame, string inFormat, IFormatProvider inFormatProvider)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("(");
            stringBuilder.Append(inFrame.Po.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(Frame.Separator);
            stringBuilder.Append(" ");
            stringBuilder.Append(inFrame.Vx.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(Frame.Separator);
            stringBuilder.Append(" ");
            stringBuilder.Append(inFrame.Vy.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(Frame.Separator);
            stringBuilder.Append(" ");
            stringBuilder.Append(inFrame.Vz.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(")");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns false for null or any other type, otherwise defers to the exact field comparison
        /// in Equals(Frame).
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Frame && this.Equals((Frame)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow instead of throwing; mixing all
            // four fields keeps the hash in step with Equals.
            unchecked
            {
                int hash = this.Po.GetHashCode();
                hash = (hash * 397) ^ this.Vx.GetHashCode();
                hash = (hash * 397) ^ this.Vy.GetHashCode();
                hash = (hash * 397) ^ this.Vz.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Both operators use exact Equals, not the tolerant CoincidesWith, so frames differing by
        /// rounding compare as unequal.
        /// </summary>
        public static bool operator ==(Frame obj1, Frame obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(Frame obj1, Frame obj2)
        {
            return !obj1.Equals(obj2);
        }

        /// <summary>
        /// Index 0, 1 and 2 map to Vx, Vy and Vz; any other index throws IndexOutOfRangeException.
        /// Because Frame is a struct, setting through a copy leaves the original unchanged.
        /// </summary>
        public UnitVector this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0:
                        return Vx;
                    case 1:
                        return Vy;
                    case 2:
                        return Vz;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0:
                        this.Vx = value;
                        break;
                    case 1:
                        this.Vy = value;
                        break;
                    case 2:
                        this.Vz = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Starts from the default axes at the shared origin, then sets the axis named by the up
        /// vector to the default Z axis or its negation, places the front choice on the default X
        /// axis or its negation, and derives the third axis with ^. Any up or front value without a
        /// case leaves the default axes in place.
        /// </summary>
        public static Frame ToXYZCoordinateSystem(CoordinateSystem inCoordinateSystem)
        {
            CoordinateSystemFrontVector frontVectorIndex;
            Frame frame = new Frame(Point.P0);
            frame.Vx = UnitVector.VX;
            frame.Vy = UnitVector.VY;
            frame.Vz = UnitVector.VZ;

            // Each up-vector pair shares one branch; the ternary picks the positive or negated
            // default Z axis for the up axis.
            switch (inCoordinateSystem.UpVector)
            {
                case CoordinateSystemUpVector.Xup:
                case CoordinateSystemUpVector.minusXup:
                    frame.Vx = inCoordinateSystem.UpVector == CoordinateSystemUpVector.Xup ? UnitVector.VZ : -UnitVector.VZ;
                    frontVectorIndex = inCoordinateSystem.FrontVector;
                    switch (frontVectorIndex)
                    {
                        case CoordinateSystemFrontVector.minusY:
                            frame.Vy = UnitVector.VX;
                            // A left-handed system takes the ^ product as is, any other type
                            // negates it; the same pattern decides the derived axis in every inner
                            // case.
                            frame.Vz = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vx ^ frame.Vy : -(frame.Vx ^ frame.Vy));
                            break;
                        case CoordinateSystemFrontVector.Y:
                            frame.Vy = -UnitVector.VX;
                            frame.Vz = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vx ^ frame.Vy : -(frame.Vx ^ frame.Vy));
                            break;
                        case CoordinateSystemFrontVector.minusZ:
                            frame.Vz = UnitVector.VX;
                            frame.Vy = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vz ^ frame.Vx : -(frame.Vz ^ frame.Vx));
                            break;
                        case CoordinateSystemFrontVector.Z:
                            frame.Vz = -UnitVector.VX;
                            frame.Vy = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vz ^ frame.Vx : -(frame.Vz ^ frame.Vx));
                            break;
                    }
                    break;

                case CoordinateSystemUpVector.Yup:
                case CoordinateSystemUpVector.minusYup:
                    frame.Vy = inCoordinateSystem.UpVector == CoordinateSystemUpVector.Yup ? UnitVector.VZ : -UnitVector.VZ;
                    frontVectorIndex = inCoordinateSystem.FrontVector;
                    switch (frontVectorIndex)
                    {
                        case CoordinateSystemFrontVector.minusY:
                            frame.Vx = UnitVector.VX;
                            frame.Vz = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vx ^ frame.Vy : -(frame.Vx ^ frame.Vy));
                            break;
                        case CoordinateSystemFrontVector.Y:
                            frame.Vx = -UnitVector.VX;
                            frame.Vz = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vx ^ frame.Vy : -(frame.Vx ^ frame.Vy));
                            break;
                        case CoordinateSystemFrontVector.minusZ:
                            // Here the up axis is Vy, so the derived axis is Vx, built from Vy and
                            // Vz after Vz has been set.
                            frame.Vz = UnitVector.VX;
                            frame.Vx = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vy ^ frame.Vz : -(frame.Vy ^ frame.Vz));
                            break;
                        case CoordinateSystemFrontVector.Z:
                            frame.Vz = -UnitVector.VX;
                            frame.Vx = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vy ^ frame.Vz : -(frame.Vy ^ frame.Vz));
                            break;
                    }
                    break;

                case CoordinateSystemUpVector.Zup:
                case CoordinateSystemUpVector.minusZup:
                    frame.Vz = inCoordinateSystem.UpVector == CoordinateSystemUpVector.Zup ? UnitVector.VZ : -UnitVector.VZ;
                    // In the Z-up branch the front vector decides whether Vx or Vy is placed on
                    // the default X axis, and the other of the two is derived from Vz.
                    switch (inCoordinateSystem.FrontVector)
                    {
                        case CoordinateSystemFrontVector.minusY:
                            frame.Vx = UnitVector.VX;
                            frame.Vy = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vz ^ frame.Vx : -(frame.Vz ^ frame.Vx));
                            break;
                        case CoordinateSystemFrontVector.Y:
                            frame.Vx = -UnitVector.VX;
                            frame.Vy = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vz ^ frame.Vx : -(frame.Vz ^ frame.Vx));
                            break;
                        case CoordinateSystemFrontVector.minusZ:
                            frame.Vy = UnitVector.VX;
                            frame.Vx = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vy ^ frame.Vz : -(frame.Vy ^ frame.Vz));
                            break;
                        case CoordinateSystemFrontVector.Z:
                            frame.Vy = -UnitVector.VX;
                            frame.Vx = (inCoordinateSystem.Type == CoordinateSystemType.LeftHanded ? frame.Vy ^ frame.Vz : -(frame.Vy ^ frame.Vz));
                            break;
                    }
                    break;
            }

            return frame;
        }

        /// <summary>
        /// Tolerant check against OXYZ, using the default tolerances of CoincidesWith.
        /// </summary>
        public bool IsAbsolute()
        {
            return this.CoincidesWith(Frame.OXYZ);
        }

        /// <summary>
        /// Compares origins with the default point tolerance, then each axis in turn with
        /// IsParallelTo; the first mismatch returns false without testing the rest.
        /// </summary>
        public bool CoincidesWith(Frame inFr)
        {
            if (!this.Po.CoincidesWith(inFr.Po))
            {
                return false;
            }
            if (!this.Vx.IsParallelTo(inFr.Vx, true))
            {
                return false;
            }
            if (!this.Vy.IsParallelTo(inFr.Vy, true))
            {
                return false;
            }
            if (!this.Vz.IsParallelTo(inFr.Vz, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks as the overload above, but with caller-supplied distance and angular
        /// tolerances.
        /// </summary>
        public bool CoincidesWith(Frame inFr, double inDistanceTolerance, double inAngularTolerance)
        {
            if (!this.Po.CoincidesWith(inFr.Po, inDistanceTolerance))
            {
                return false;
            }
            if (!this.Vx.IsParallelTo(inFr.Vx, true, inAngularTolerance))
            {
                return false;
            }
            if (!this.Vy.IsParallelTo(inFr.Vy, true, inAngularTolerance))
            {
                return false;
            }
            if (!this.Vz.IsParallelTo(inFr.Vz, true, inAngularTolerance))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the origin is passed on; the axes are left as they are, and the result is whatever
        /// Po.ApplyUnits reports.
        /// </summary>
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            return this.Po.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Vx is untouched, so only the Y and Z axes change direction.
        /// </summary>
        public void ReverseYZ()
        {
            this.Vy.Reverse();
            this.Vz.Reverse();
        }

        /// <summary>
        /// Treats the arguments as coordinates in this frame; for example (1, 2, 3) gives Po + 1·Vx
        /// + 2·Vy + 3·Vz.
        /// </summary>
        public Point GetPoint(double inX, double inY, double inZ)
        {
            return this.Po + inX * this.Vx + inY * this.Vy + inZ * this.Vz;
        }

        public Point GetPoint(Point inPoint)
        {
            return this.Po + inPoint.X * this.Vx + inPoint.Y * this.Vy + inPoint.Z * this.Vz;
        }

        /// <summary>
        /// Polar coordinates in the Vx–Vy plane with the angle in radians; r = 2 and a = π/2 give
        /// Po + 2·Vy.
        /// </summary>
        public Point GetPolarPoint(double inR, double inA)
        {
            return this.Po + inR * (Math.Cos(inA) * this.Vx + Math.Sin(inA) * this.Vy);
        }

        public Point GetCylindricalPoint(double inR, double inA, double inZ)
        {
            // The polar point of GetPolarPoint lifted by inZ along Vz.
            return this.Po + inR * (Math.Cos(inA) * this.Vx + Math.Sin(inA) * this.Vy) + inZ * this.Vz;
        }

        public Point GetSphericalPoint(double inR, double inPhi, double inTheta)
        {
            // inTheta is measured from Vz and inPhi around it from Vx: theta 0 gives Po + r·Vz
            // whatever phi is, and theta π/2 with phi 0 gives Po + r·Vx.
            return this.Po + inR * (Math.Sin(inTheta) * (Math.Cos(inPhi) * this.Vx + Math.Sin(inPhi) * this.Vy) + Math.Cos(inTheta) * this.Vz);
        }

        public Vector GetVector(double inX, double inY, double inZ)
        {
            // Same weighting as GetPoint but without the origin, so the result is a direction
            // only.
            return inX * this.Vx + inY * this.Vy + inZ * this.Vz;
        }

        public Vector GetVector(Vector inVector)
        {
            return inVector.X * this.Vx + inVector.Y * this.Vy + inVector.Z * this.Vz;
        }

        /// <summary>
        /// Same result as GetPoint(Point); Po is added because a point, unlike a vector, depends on
        /// where the frame sits.
        /// </summary>
        public Point ToAbsolute(Point inPoint)
        {
            return this.Po + inPoint.X * this.Vx + inPoint.Y * this.Vy + inPoint.Z * this.Vz;
        }

        public PointF ToAbsolute(PointF inPoint)
        {
            // Converts the origin and each axis to their float types first, so the sum is computed
            // in single precision.
            return new PointF(this.Po) + inPoint.X * new UnitVectorF(this.Vx) + inPoint.Y * new UnitVectorF(this.Vy) + inPoint.Z * new UnitVectorF(this.Vz);
        }

        public Vector ToAbsolute(Vector inV)
        {
            return inV.X * this.Vx + inV.Y * this.Vy + inV.Z * this.Vz;
        }

        public VectorF ToAbsolute(VectorF inV)
        {
            // Each axis contribution is multiplied in double and cast to float per component
            // before the three float vectors are added.
            return new VectorF((float)(inV.X * this.Vx.X), (float)(inV.X * this.Vx.Y), (float)(inV.X * this.Vx.Z)) + new VectorF((float)(inV.Y * this.Vy.X), (float)(inV.Y * this.Vy.Y), (float)(inV.Y * this.Vy.Z)) + new VectorF((float)(inV.Z * this.Vz.X), (float)(inV.Z * this.Vz.Y), (float)(inV.Z * this.Vz.Z));
        }

        /// <summary>
        /// Maps the plane through its frame and rebuilds a Plane from the result.
        /// </summary>
        public Plane ToAbsolute(Plane inPl)
        {
            return new Plane(this.ToAbsolute(inPl.Frame));
        }

        public Frame ToAbsolute(Frame inFr)
        {
            // Uses the three-argument constructor, so the result's Vz is rebuilt from the mapped
            // Vx and Vy rather than mapped from inFr.Vz.
            return new Frame(this.ToAbsolute(inFr.Po), this.ToAbsolute(inFr.Vx), this.ToAbsolute(inFr.Vy));
        }

        public Axis ToAbsolute(Axis inAx)
        {
            // The axis origin is mapped as a point, including Po, and its direction as a vector,
            // without Po.
            return new Axis(this.ToAbsolute(inAx.Po), this.ToAbsolute(inAx.Vx));
        }

        public UnitVector ToAbsolute(UnitVector inV)
        {
            // Weighted sum of the axes passed to the UnitVector constructor.
            return new UnitVector(inV.X * this.Vx + inV.Y * this.Vy + inV.Z * this.Vz);
        }

        /// <summary>
        /// Subtracts the origin, then takes the scalar * product with each axis; this undoes
        /// ToAbsolute only while the three axes are mutually perpendicular unit vectors.
        /// </summary>
        public Point ToRelative(Point inP)
        {
            Vector vector = new Vector(inP.X - Po.X, inP.Y - Po.Y, inP.Z - Po.Z);
            return new Point(vector * Vx, vector * Vy, vector * Vz);
        }

        public PointF ToRelative(PointF inP)
        {
            // The origin is cast to float before subtracting, so large coordinates lose precision
            // before the projection.
            VectorF vector = new VectorF(inP.X - (float)this.Po.X, inP.Y - (float)this.Po.Y, inP.Z - (float)this.Po.Z);

            return new PointF(
                vector * new VectorF((float)this.Vx.X, (float)this.Vx.Y, (float)this.Vx.Z),
                vector * new VectorF((float)this.Vy.X, (float)this.Vy.Y, (float)this.Vy.Z),
                vector * new VectorF((float)this.Vz.X, (float)this.Vz.Y, (float)this.Vz.Z));
        }

        public Vector ToRelative(Vector inV)
        {
            // No origin subtraction, because a vector has no position.
            return new Vector(inV * this.Vx, inV * this.Vy, inV * this.Vz);
        }

        public VectorF ToRelative(VectorF inV)
        {
            return new VectorF(inV * new VectorF((float)this.Vx.X, (float)this.Vx.Y, (float)this.Vx.Z), inV * new VectorF((float)this.Vy.X, (float)this.Vy.Y, (float)this.Vy.Z), inV * new VectorF((float)this.Vz.X, (float)this.Vz.Y, (float)this.Vz.Z));
        }

        public UnitVector ToRelative(UnitVector inV)
        {
            return new UnitVector(inV * this.Vx, inV * this.Vy, inV * this.Vz);
        }

        public UnitVectorF ToRelative(UnitVectorF inV)
        {
            return new UnitVectorF(inV * new VectorF((float)this.Vx.X, (float)this.Vx.Y, (float)this.Vx.Z), inV * new VectorF((float)this.Vy.X, (float)this.Vy.Y, (float)this.Vy.Z), inV * new VectorF((float)this.Vz.X, (float)this.Vz.Y, (float)this.Vz.Z));
        }

        public Plane ToRelative(Plane inPl)
        {
            return new Plane(this.ToRelative(inPl.Frame));
        }

        /// <summary>
        /// As with ToAbsolute(Frame), Vz of the result is derived from the converted Vx and Vy.
        /// </summary>
        public Frame ToRelative(Frame inFr)
        {
            return new Frame(this.ToRelative(inFr.Po), this.ToRelative(inFr.Vx), this.ToRelative(inFr.Vy));
        }

        public Axis ToRelative(Axis inAx)
        {
            return new Axis(this.ToRelative(inAx.Po), this.ToRelative(inAx.Vx));
        }

        /// <summary>
        /// Keeps only the Vx and Vy components, dropping the offset along Vz.
        /// </summary>
        public Point2D ToRelative2D(Point inP)
        {
            Vector vector = this.Po | inP;
            return new Point2D(vector * this.Vx, vector * this.Vy);
        }

        public Vector2D ToRelative2D(Vector inV)
        {
            return new Vector2D(inV * this.Vx, inV * this.Vy);
        }

        /// <summary>
        /// An identity matrix returns early. Vx and Vz are transformed, then Vy is rebuilt from
        /// them with ^, so it must come after both; Po is transformed last.
        /// </summary>
        public void Transform(Matrix4x4 inMatrix)
        {
            if (inMatrix.IsIdentity)
            {
                return;
            }
            this.Vx.Transform(inMatrix);
            this.Vz.Transform(inMatrix);
            this.Vy = new UnitVector(Vz ^ Vx);
            this.Po.Transform(inMatrix);
        }

        /// <summary>
        /// Moves the origin only; the axes keep their directions.
        /// </summary>
        public void Shift(Vector inTranslation)
        {
            this.Po.Shift(inTranslation);
        }

        /// <summary>
        /// Angles within the angular tolerance of zero are ignored. The new Y direction cos·Vy +
        /// sin·Vz gives Vz by ^ with the unchanged Vx, then Vy is rebuilt from the new Vz; swapping
        /// these two lines would use a stale Vz.
        /// </summary>
        public void RotateX(double inAngle)
        {
            if (inAngle.EqualsWithTol(0.0, Maths.Tolerances.AngleRadian))
            {
                return;
            }
            Vector vector = Math.Cos(inAngle) * Vy + Math.Sin(inAngle) * Vz;
            this.Vz = (Vx ^ vector);
            this.Vy = (Vz ^ Vx);
        }

        /// <summary>
        /// Same scheme about Vy: the rotated direction in the Vz–Vx plane gives Vx, then Vz is
        /// rebuilt from the new Vx and the unchanged Vy.
        /// </summary>
        public void RotateY(double inAngle)
        {
            if (inAngle.EqualsWithTol(0.0, Maths.Tolerances.AngleRadian))
            {
                return;
            }
            Vector vector = Math.Cos(inAngle) * Vz + Math.Sin(inAngle) * Vx;
            this.Vx = (Vy ^ vector);
            this.Vz = (Vx ^ Vy);
        }

        /// <summary>
        /// Same scheme about Vz: the rotated X direction gives Vy, then Vx is rebuilt from the new
        /// Vy and the unchanged Vz.
        /// </summary>
        public void RotateZ(double inAngle)
        {
            if (inAngle.EqualsWithTol(0.0, Maths.Tolerances.AngleRadian))
            {
                return;
            }
            Vector vector = Math.Cos(inAngle) * Vx + Math.Sin(inAngle) * Vy;
            this.Vy = (Vz ^ vector);
            this.Vx = (Vy ^ Vz);
        }

        /// <summary>
        /// Discards the in-plane coordinates that the three-argument overload returns.
        /// </summary>
        public Point FindProjection(Point inP)
        {
            double inDx, inDy;
            return this.FindProjection(inP, out inDx, out inDy);
        }

        /// <summary>
        /// Drops the Vz component of the offset: for inP = Po + 1·Vx + 2·Vy + 3·Vz with
        /// perpendicular unit axes, outDx = 1, outDy = 2 and the result is Po + Vx + 2·Vy.
        /// </summary>
        public Point FindProjection(Point inP, out double outDx, out double outDy)
        {
            Vector vector = new Vector(this.Po, inP);
            outDx = vector * this.Vx;
            outDy = vector * this.Vy;
            return this.Po + outDx * this.Vx + outDy * this.Vy;
        }

        /// <summary>
        /// Throws a plain Exception when SearchIntersection reports no intersection; callers that
        /// expect parallel axes should call SearchIntersection instead.
        /// </summary>
        public Point FindIntersection(Axis inAxis)
        {
            Point outPoint;
            if (!this.SearchIntersection(inAxis, out outPoint))
            {
                throw new Exception("Frame plane and axis do not intersect.");
            }
            return outPoint;
        }

        /// <summary>
        /// The denominator is the axis direction against the plane normal Vz. Below the angular
        /// tolerance the axis counts as parallel, the shared origin point is returned and the
        /// result is false. Otherwise the axis origin moves numerator/denominator along its
        /// direction; a numerator of 2 over 0.5 gives inAxis.Po + 4·inAxis.Vx.
        /// </summary>
        public bool SearchIntersection(Axis inAxis, out Point outPoint)
        {
            Double denominator = inAxis.Vx * this.Vz;
            if (Math.Abs(denominator) < Maths.Tolerances.AngleRadian)
            {
                outPoint = Point.P0;
                return false;
            }
            Double numerator = new Vector(inAxis.Po, this.Po) * this.Vz;
            outPoint = inAxis.Po + numerator / denominator * inAxis.Vx;
            return true;
        }

        /// <summary>
        /// Magnitude of the offset along Vz, so points on either side of the Vxy plane at equal
        /// depth give the same value.
        /// </summary>
        public double GetDistance(Point inPt)
        {
            return Math.Abs((this.Po | inPt) * this.Vz);
        }

        /// <summary>
        /// Same offset along Vz as GetDistance but keeping its sign, which tells which side of the
        /// plane the point is on.
        /// </summary>
        public double GetSignedDistance(Point inPt)
        {
            return (this.Po | inPt) * this.Vz;
        }

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier; changing it would stop stored data from
        /// matching this type.
        /// </summary>
        private static readonly System.Guid TypeIdentifier = new System.Guid("FB381145-231B-491F-8348-F995B2D249F4");

        /// <summary>
        /// Named by the KnownType attribute; it asks the current application context's factory for
        /// every registered type.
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

        /// <summary>
        /// Returns default(Frame), whose fields are all zero, not OXYZ.
        /// </summary>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => default(Frame);
        }

        /// <summary>
        /// Builds the frame through the private reader constructor.
        /// </summary>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new Frame(reader);
        }

        public Type[] GetKnownTypes()
        {
            return new[] { typeof(Frame) };
        }

        /// <summary>
        /// Exact comparison field by field, stopping at the first difference; no tolerance is
        /// applied.
        /// </summary>
        public bool Equals(Frame other)
        {
            if (!Po.Equals(other.Po))
                return false;
            if (!Vx.Equals(other.Vx))
                return false;
            if (!Vy.Equals(other.Vy))
                return false;
            if (!Vz.Equals(other.Vz))
                return false;
            return true;
        }

        /// <summary>
        /// Writes Po, Vx, Vy, Vz under their names and returns the sum of the sizes reported by
        /// each write; Read and the reader constructor depend on this order and these names.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            long lSize = inWriter.WriteWritableStruct<Point>("Po", ref Po);
            lSize += inWriter.WriteWritableStruct<UnitVector>("Vx", ref Vx);
            lSize += inWriter.WriteWritableStruct<UnitVector>("Vy", ref Vy);
            lSize += inWriter.WriteWritableStruct<UnitVector>("Vz", ref Vz);
            return lSize;
        }

        /// <summary>
        /// Overwrites every field in the same order that Write uses.
        /// </summary>
        public void Read(IReader inReader)
        {
            Po = inReader.ReadReadableStruct<Point>("Po");
            Vx = inReader.ReadReadableStruct<UnitVector>("Vx");
            Vy = inReader.ReadReadableStruct<UnitVector>("Vy");
            Vz = inReader.ReadReadableStruct<UnitVector>("Vz");
        }

        /// <summary>
        /// Nothing has to be fixed up after reading, since the four fields are read directly.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
            return;
        }
    }
}
