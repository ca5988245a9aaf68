using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry {
    /// <summary>
    /// Represents a plane, which is bounded by a minimum and a maximum 2d point.
    /// </summary>
    [DataContract]
    [KnownType(@"GetKnownType")]
    public partial struct BoundedPlane : IEquatable<BoundedPlane>, IKnownObject, IWritable, IReadable {

        /// <summary>
        /// Gets the separator token.
        /// </summary>
        public static readonly char Separator = ';';

        /// <summary>
        /// Bounding box on planes.
        /// </summary>
        public static readonly BoundedPlane Oxy = new BoundedPlane(Plane.Oxy, Range2D.Unit);

        /// <summary>
        /// Bounding box on planes.
        /// </summary>
        public static readonly BoundedPlane Oxz = new BoundedPlane(Plane.Oxz, Range2D.Unit);

        /// <summary>
        /// Bounding box on planes.
        /// </summary>
        public static readonly BoundedPlane Oyz = new BoundedPlane(Plane.Oyz, Range2D.Unit);

        /// <summary>
        /// Bounding box on planes.
        /// </summary>
        public static readonly BoundedPlane OxyCentered = new BoundedPlane(Plane.Oxy, Range2D.UnitCentered);

        /// <summary>
        /// Bounding box on planes.
        /// </summary>
        public static readonly BoundedPlane OxzCentered = new BoundedPlane(Plane.Oxz, Range2D.UnitCentered);

        /// <summary>
        /// Bounding box on planes.
        /// </summary>
        public static readonly BoundedPlane OyzCentered = new BoundedPlane(Plane.Oyz, Range2D.UnitCentered);

        /// <summary>
        /// The plane.
        /// </summary>
        [DataMember]
        public Plane Plane;

        /// <summary>
        /// The range.
        /// </summary>
        [DataMember]
        public Range2D Extent;

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedPlane"/> struct.
        /// </summary>
        /// <param name="inPx">The plane.</param>
        /// <param name="inExtent">The bounds.</param>
        public BoundedPlane(Plane inPx, Range2D inExtent) {
            // The extent is stored in the plane's own 2D coordinates, as Center and GetCorner read
            // it. Neither argument is checked.
            this.Plane = inPx;
            this.Extent = inExtent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedPlane"/> struct.
        /// </summary>
        /// <param name="inPo">The origin point.</param>
        /// <param name="inVx">The X direction.</param>
        /// <param name="inVy">The Y direction.</param>
        /// <param name="inExtent">The bounds.</param>
        public BoundedPlane(Point inPo, UnitVector inVx, UnitVector inVy, Range2D inExtent) {
            this.Plane = new Plane(inPo, inVx, inVy);
            this.Extent = inExtent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedPlane"/> struct.
        /// </summary>
        /// <param name="inPo">The origin point.</param>
        /// <param name="inVx">The X direction.</param>
        /// <param name="inVy">The Y direction.</param>
        /// <param name="inVz">The Z direction.</param>
        /// <param name="inExtent">The bounds.</param>
        public BoundedPlane(Point inPo, UnitVector inVx, UnitVector inVy, UnitVector inVz, Range2D inExtent) {
            this.Plane = new Plane(inPo, inVx, inVy, inVz);
            this.Extent = inExtent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedPlane"/> struct.
        /// </summary>
        /// <param name="inPo">The origin point.</param>
        /// <param name="inVz">The Z direction.</param>
        /// <param name="inExtent">The bounds.</param>
        public BoundedPlane(Point inPo, UnitVector inVz, Range2D inExtent) {
            this.Plane = new Plane(inPo, inVz);
            this.Extent = inExtent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedPlane"/> struct.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        private BoundedPlane(IReader inReader) {
            // Reads Plane and then Extent under the same keys that Write uses, so the key names in
            // both places must stay in step.
            this.Plane = inReader.ReadReadableStruct<Plane>("Plane");
            this.Extent = inReader.ReadReadableStruct<Range2D>("Extent");
        }

        /// <summary>
        /// Copies the specified bounding box.
        /// </summary>
        /// <param name="inBoundedPlane">The bounding box.</param>
        public BoundedPlane(BoundedPlane inBoundedPlane) {
            // Builds new Plane and Range2D values from the source's fields rather than assigning
            // the struct as a whole.
            this.Plane = new Plane(inBoundedPlane.Plane);
            this.Extent = new Range2D(inBoundedPlane.Extent);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString() {
            // Uses three decimals and the current culture, so the text depends on the machine's
            // locale. The shape is "BoundedPlane(<plane>; <extent>)".
            return "BoundedPlane" + BoundedPlane.ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <param name="inFormat">The format.</param>
        /// <param name="inFormatProvider">The format provider.</param>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public string ToString(string inFormat, IFormatProvider inFormatProvider) {
            return BoundedPlane.ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <param name="inBoundedPlane">The bounded plane.</param>
        /// <param name="inFormat">The format.</param>
        /// <param name="inFormatProvider">The format provider.</param>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        private static string ToString(BoundedPlane inBoundedPlane, string inFormat, IFormatProvider inFormatProvider) {
            // The layout is "(", the plane, the separator and a space, the extent, then ")". Any
            // parser of this text relies on that order.
            var builder = new StringBuilder();
            builder.Append("(");
            builder.Append(inBoundedPlane.Plane.ToString(inFormat, inFormatProvider));
            builder.Append(BoundedPlane.Separator);
            builder.Append(" ");
            builder.Append(inBoundedPlane.Extent.ToString(inFormat, inFormatProvider));
            builder.Append(")");
            return builder.ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj) {
            // A null or a boxed value of another type gives false. Otherwise the comparison is
            // field by field through Equals(BoundedPlane).
            return obj is BoundedPlane && this.Equals((BoundedPlane)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Implements the == operator.
        /// </summary>
        /// <param name="obj1">The first object.</param>
        /// <param name="obj2">The second object.</param>
        /// <returns>
        /// <c>true</c> if both are equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator ==(BoundedPlane obj1, BoundedPlane obj2) {
            // Same value comparison as Equals(BoundedPlane): the plane and the extent must both
            // match.
            return obj1.Equals(obj2);
        }

        /// <summary>
        /// Implements the != operator.
        /// </summary>
        /// <param name="obj1">The first object.</param>
        /// <param name="obj2">The second object.</param>
        /// <returns>
        /// <c>true</c> if both are different; otherwise, <c>false</c>.
        /// </returns>
        public static bool operator !=(BoundedPlane obj1, BoundedPlane obj2) {
            return !obj1.Equals(obj2);
        }

        /// <summary>
        /// Gets the origin.
        /// </summary>
        /// <value>
        /// The origin.
        /// </value>
        public Point Po {
            get { return this.Plane.Po; }
        }

        /// <summary>
        /// Gets the first direction.
        /// </summary>
        /// <value>
        /// The X direction.
        /// </value>
        public UnitVector Vx {
            get { return this.Plane.Vx; }
        }

        /// <summary>
        /// Gets the second direction.
        /// </summary>
        /// <value>
        /// The Y direction.
        /// </value>
        public UnitVector Vy {
            get { return this.Plane.Vy; }
        }

        /// <summary>
        /// Gets the third direction.
        /// </summary>
        /// <value>
        /// The Z direction.
        /// </value>
        public UnitVector Vz {
            get { return this.Plane.Vz; }
        }

        /// <summary>
        /// Gets the center.
        /// </summary>
        /// <value>
        /// The center.
        /// </value>
        public Point Center {
            get {
                // The middle of the 2D extent is mapped through the plane. For example, an extent
                // from (0,0) to (2,4) gives the plane point at local (1,2).
                Point2D center = this.Extent.Center;
                return this.Plane.GetPoint(center.X, center.Y);
            }
        }

        /// <summary>
        /// Creates the axis that is formed by the 2 corners with the Around Z angle.
        /// </summary>
        /// <param name="inPlane">The plane.</param>
        /// <param name="outAxis">The axis.</param>
        /// <returns>
        /// <c>true</c> if an intersection was found; otherwise, <c>false</c>.
        /// </returns>
        public bool SearchIntersection(BoundedPlane inPlane, out BoundedAxis outAxis) {
            Axis axis;
            // The line shared by the two unbounded planes is found first; the extents only set how
            // long it is.
            if (!this.Plane.SearchIntersection(inPlane.Plane, out axis)) {
                // With no shared line, the out value is still assigned a unit centered axis, so
                // callers must test the return value before using it.
                outAxis = BoundedAxis.OXCentered;
                return false;
            }

            outAxis.Axis = axis;
            // Starts empty so that the first projected value sets both ends of the range.
            outAxis.Extent = Range1D.Empty;

            var points = new List<Point>();
            // Only finite extents add corners; an infinite extent has no corners that can bound
            // the line.
            if (this.Extent.IsFinite) {
                // GetCorners clears the list first, so reusing the same list for the second plane
                // does not keep stale points.
                this.GetCorners(true, points);
                foreach (Point point in points) {
                    // Each corner is projected onto the line and its parameter widens the range.
                    // The result spans the corners of both rectangles, the union rather than the
                    // overlap.
                    double value = axis.FindParameterOfProjection(point);
                    outAxis.Extent.Extend(value);
                }
            }

            if (inPlane.Extent.IsFinite) {
                // Adds this plane's corners as well, so the range covers both extents when both
                // are finite.
                inPlane.GetCorners(true, points);
                foreach (Point point in points) {
                    double value = axis.FindParameterOfProjection(point);
                    outAxis.Extent.Extend(value);
                }
            }

            // When neither extent is finite, nothing was added, so a unit range centered on the
            // axis origin is used instead.
            if (outAxis.Extent.IsEmpty) {
                outAxis.Extent = Range1D.UnitCentered;
            }

            return true;
        }

        /// <summary>
        /// Reverses the Xy axis.
        /// </summary>
        public void Reverse() {
            this.Plane.Reverse();
            // The Y range is negated and its ends swapped so that Min stays below Max. For
            // example, Y from 1 to 3 becomes -3 to -1. X is left unchanged.
            double min = -this.Extent.Max.Y;
            double max = -this.Extent.Min.Y;
            this.Extent.Min.Y = min;
            this.Extent.Max.Y = max;
        }

        /// <summary>
        /// Applies the units.
        /// </summary>
        /// <param name="inConfiguration">The config.</param>
        /// <returns>
        /// <c>true</c> if this instance was modified; otherwise, <c>false</c>.
        /// </returns>
        public bool ApplyUnits(UnitsConfiguration inConfiguration) {
            // Both calls always run because & does not short-circuit. The result is true only when
            // both the plane and the extent report a change.
            bool modified = this.Plane.ApplyUnits(inConfiguration);
            modified = modified & this.Extent.ApplyUnits(inConfiguration);
            return modified;
        }

        /// <summary>
        /// Gets the specified <see cref="Point"/>.
        /// </summary>
        /// <param name="inCorner">The corner.</param>
        /// <returns>
        /// The requested <see cref="Point"/>.
        /// </returns>
        public Point GetCorner(Range2D.Corners inCorner) {
            // The corner is chosen in 2D on the extent and then lifted onto the plane.
            return this.Plane.GetPoint(this.Extent.GetCorner(inCorner));
        }

        /// <summary>
        /// Gets the corners.
        /// </summary>
        /// <param name="inRotatesClockwise">if set to <c>true</c> [in rotates clockwise].</param>
        /// <param name="outPoints">The out points.</param>
        public void GetCorners(bool inRotatesClockwise, List<Point> outPoints) {
            // Existing content of the caller's list is discarded.
            outPoints.Clear();

            var corners = new List<Point2D>(4);
            // Corner order and winding come from Range2D.GetCorners with the given flag.
            this.Extent.GetCorners(inRotatesClockwise, corners);
            for (int i = 0; i < corners.Count; i++) {
                outPoints.Add(this.Plane.GetPoint(corners[i]));
            }
        }

        /// <summary>
        /// Transforms by the specified matrix.
        /// </summary>
        /// <param name="inMatrix">The matrix.</param>
        public void Transform(Matrix4x4 inMatrix) {
            // Only the plane moves. The extent, kept in the plane's local coordinates, is not
            // changed.
            this.Plane.Transform(inMatrix);
        }

        /// <summary>
        /// Creates a new instance using the relativity of the transformation to the new frame.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        /// <returns>
        /// The relative frame.
        /// </returns>
        public BoundedPlane ToRelative(Frame inFrame) {
            // Only the plane is re-expressed in the frame; the local extent stays as is.
            Plane plane = this.Plane;
            plane = inFrame.ToRelative(plane);
            return new BoundedPlane(plane, this.Extent);
        }

        /// <summary>
        /// Creates a new instance using the absoluteness of the transformation to the reference frame.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        /// <returns>
        /// The absolute frame.
        /// </returns>
        public BoundedPlane ToAbsolute(Frame inFrame) {
            Plane plane = this.Plane;
            plane = inFrame.ToAbsolute(plane);
            return new BoundedPlane(plane, this.Extent);
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>
        /// The known types.
        /// </returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType() {
            // The data contract serializer takes its known types from the application's factory,
            // so ApplicationContext.Current must be set before serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
    }
}
