using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry {
  /// <summary>
  /// Class Plane.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public struct Plane : IPlane, IEquatable<Plane>, IKnownObject, IWritable, IReadable {
    #region Properties

    #region Static
    /// <summary>
    /// The separator
    /// </summary>
    public static readonly char Separator = ';';

    /// <summary>
    /// The canonical XY Plane when viewed in the Top, of a Right Hand system.
    /// </summary>
    public static readonly Plane Oxy = new Plane(Point.P0, UnitVector.VX, UnitVector.VY, UnitVector.VZ);

    /// <summary>
    /// The canonical XZ Plane, of a Right Hand system.
    /// </summary>
    public static readonly Plane Oxz = new Plane(Point.P0, UnitVector.VX, UnitVector.VZ, -UnitVector.VY);

    /// <summary>
    /// The canonical YX Plane, of a Right Hand system.
    /// </summary>
    public static readonly Plane Oyx = new Plane(Point.P0, UnitVector.VY, UnitVector.VX, -UnitVector.VZ);

    /// <summary>
    /// The canonical YZ Plane, of a Right Hand system.
    /// </summary>
    public static readonly Plane Oyz = new Plane(Point.P0, UnitVector.VY, UnitVector.VZ, UnitVector.VX);

    /// <summary>
    /// The canonical ZX Plane, of a Right Hand system.
    /// </summary>
    public static readonly Plane Ozx = new Plane(Point.P0, UnitVector.VZ, UnitVector.VX, UnitVector.VY);

    /// <summary>
    /// The canonical ZY Plane, of a Right Hand system.
    /// </summary>
    public static readonly Plane Ozy = new Plane(Point.P0, UnitVector.VZ, UnitVector.VY, -UnitVector.VX);
    #endregion

    /// <summary>
    /// Internal use.
    /// </summary>
    [DataMember]
    [XmlElement("Frame", typeof(Frame), Form = XmlSchemaForm.None)]
    public Frame Frame;

    /// <summary>
    /// Gets the origin.
    /// </summary>
    /// <value>The origin.</value>
    public Point Po {
      get { return Frame.Po; }
      set { Frame.Po = value; }
    }

    /// <summary>
    /// Gets the X axis vector.
    /// </summary>
    /// <value>The vx.</value>
    public UnitVector Vx => Frame.Vx;

    /// <summary>
    /// Gets the Y axis vector.
    /// </summary>
    /// <value>The vy.</value>
    public UnitVector Vy => Frame.Vy;

    /// <summary>
    /// Gets the Z axis vector.
    /// </summary>
    /// <value>The vz.</value>
    public UnitVector Vz => Frame.Vz;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="Plane"/> struct.
    /// </summary>
    /// <param name="inFrame">The in frame.</param>
    public Plane(Frame inFrame) {
      Frame = inFrame;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Plane"/> struct.
    /// </summary>
    /// <param name="inPoint">The point.</param>
    /// <param name="inVx">The vx.</param>
    /// <param name="inVy">The vy.</param>
    public Plane(Point inPoint, UnitVector inVx, UnitVector inVy) {
      Frame = new Frame(inPoint, inVx, inVy);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Plane"/> struct.
    /// </summary>
    /// <param name="inPoint">The point.</param>
    /// <param name="inVx">The vx.</param>
    /// <param name="inVy">The vy.</param>
    /// <param name="inVz">The vz.</param>
    public Plane(Point inPoint, UnitVector inVx, UnitVector inVy, UnitVector inVz) {
      Frame = new Frame(inPoint, inVx, inVy, inVz);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Plane"/> struct.
    /// </summary>
    /// <param name="inPoint">The point.</param>
    /// <param name="inVz">The vz.</param>
    public Plane(Point inPoint, UnitVector inVz) {
      Frame = new Frame(inPoint, inVz);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Plane"/> struct.
    /// </summary>
    /// <param name="inPoint1">The in point1.</param>
    /// <param name="inPoint2">The in point2.</param>
    /// <param name="inPoint3">The in point3.</param>
    /// <exception cref="System.Exception"></exception>
    public Plane(Point inPoint1, Point inPoint2, Point inPoint3) {
      // A throwing wrapper over TryMakePlane. The out parameter assigns this struct directly, so
      // every field is set before the constructor returns, whether or not the points are usable.
      if(!TryMakePlane(inPoint1, inPoint2, inPoint3, out this, out string errorMessage)) {
        // TryMakePlane always sets a message when it fails, so the fallback text only covers a
        // null message.
        throw new Exception(errorMessage ?? "Invalid plane.");
      }
    }

    /// <summary>
    /// Hydrate the plane via Reader
    /// </summary>
    /// <param name="inReader"></param>
    private Plane(IReader inReader) {
      // This is the reader-driven path used by the known-object factory delegate. The "Frame" key
      // must match the name used in Write, or round-tripping loses the frame.
      Frame = inReader.ReadReadableStruct<Frame>("Frame");
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Plane"/> struct.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    public Plane(Plane inPlane) {
      // Builds a new Frame from the source frame, so later edits to this plane's Po or axes go
      // through its own Frame field.
      Frame = new Frame(inPlane.Frame);
    }
    #endregion

    #region strings
    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString() {
      // Uses the current culture with three decimals, so the output follows the local decimal
      // mark. It is not meant to be parsed back in an invariant culture.
      return nameof(Plane) + ToString(this, "0.000", System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <param name="inFormat">The in format.</param>
    /// <param name="inFormatProvider">The in format provider.</param>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public string ToString(string inFormat, IFormatProvider inFormatProvider) {
      return ToString(this, inFormat, inFormatProvider);
    }

    /// <summary>
    /// Converts to string.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <param name="inFormat">The in format.</param>
    /// <param name="inFormatProvider">The in format provider.</param>
    /// <returns>System.String.</returns>
    private static string ToString(Plane inPlane, string inFormat, IFormatProvider inFormatProvider) {
      // The layout is "(Po; Vx; Vy; Vz)", with Separator between the parts and one space after
      // each separator. For Oxy with format "0.000" this gives "(" then the origin, "; ", the X
      // axis, "; ", the Y axis, "; ", the Z axis and ")", each part formatted by its own ToString.
      var sb = new System.Text.StringBuilder();
      sb.Append("(");

      sb.Append(inPlane.Frame.Po.ToString(inFormat, inFormatProvider));
      sb.Append(Separator);

      sb.Append(" ");
      sb.Append(inPlane.Frame.Vx.ToString(inFormat, inFormatProvider));
      sb.Append(Separator);

      sb.Append(" ");
      sb.Append(inPlane.Frame.Vy.ToString(inFormat, inFormatProvider));
      sb.Append(Separator);

      sb.Append(" ");
      sb.Append(inPlane.Frame.Vz.ToString(inFormat, inFormatProvider));
      sb.Append(")");

      return (sb.ToString());
    }
    #endregion

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns><c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj) {
      // Equality is delegated entirely to Frame, so two planes with the same geometric plane but
      // different origin or in-plane axes are not equal. Use CoincidesWith for geometric sameness.
      return obj is Plane && this.Equals((Plane)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode() {
      // The hash comes only from Frame, which keeps it consistent with Equals as long as Frame's
      // own Equals and GetHashCode agree.
      return Frame.GetHashCode();
    }

    /// <summary>
    /// Implements the == operator.
    /// </summary>
    /// <param name="obj1">The obj1.</param>
    /// <param name="obj2">The obj2.</param>
    /// <returns>The result of test == operator.</returns>
    public static bool operator ==(Plane obj1, Plane obj2) {
      return obj1.Equals(obj2);
    }
    /// <summary>
    /// Implements the != operator.
    /// </summary>
    /// <param name="obj1">The obj1.</param>
    /// <param name="obj2">The obj2.</param>
    /// <returns>The result of test != operator.</returns>
    public static bool operator !=(Plane obj1, Plane obj2) {
      return !obj1.Equals(obj2);
    }

    #region Methods
    #region Public

    #region CoincidesWith
    /// <summary>
    /// Coincides the with.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <returns>True or false.</returns>
    public bool CoincidesWith(Plane inPlane) {
      // The defaults are a linear tolerance of 1e-09, an angular tolerance of
      // 1.7453292519943296e-05, and either normal direction accepted.
      return CoincidesWith(inPlane, false, 1e-09, Maths.Tolerances.AngleRadian);
    }

    /// <summary>
    /// Coincides the with.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <param name="inSense">if set to <c>true</c> [in sense].</param>
    /// <returns>True or false.</returns>
    public bool CoincidesWith(Plane inPlane, bool inSense) {
      // This overload uses the same default tolerances as the one above but lets the caller
      // require same-sense normals.
      return CoincidesWith(inPlane, inSense, 1e-09, Maths.Tolerances.AngleRadian);
    }

    /// <summary>
    /// Coincides the with.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <param name="inLinTol">The in lin tol.</param>
    /// <param name="inAngTol">The in ang tol.</param>
    /// <returns>True or false.</returns>
    public bool CoincidesWith(Plane inPlane, double inLinTol, double inAngTol) {
      return CoincidesWith(inPlane, false, inLinTol, inAngTol);
    }

    /// <summary>
    /// Coincides the with.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <param name="inSense">if set to <c>true</c> [in sense].</param>
    /// <param name="inLinTol">The in lin tol.</param>
    /// <param name="inAngTol">The in ang tol.</param>
    /// <returns>True or false.</returns>
    public bool CoincidesWith(Plane inPlane, bool inSense, double inLinTol, double inAngTol) {
      //test if inPlane passes through Po
      if(!inPlane.Contains(Po, inLinTol)) {
        // The test runs both ways: each plane must contain the other's origin. With normals that
        // are almost parallel, one-way containment alone could pass for planes that drift apart
        // away from the origin.
        return false;
      }
      // test if this passes through inPlane.Po
      if(!Contains(inPlane.Po, inLinTol)) {
        // The second containment uses this plane's normal, measured against the other plane's
        // origin.
        return false;
      }
      // test if the normals are parallel
      return Vz.IsParallelTo(inPlane.Vz, inSense, inAngTol);
    }
    #endregion

    #region Contains
    /// <summary>
    /// Determines whether the plane contains the specified point with a Default Precise LinearTolerance.
    /// </summary>
    /// <param name="inPt">The point to check.</param>
    /// <returns>true if the point is in the plane; false otherwise.</returns>
    public bool Contains(Point inPt) {
      // The comparison is strict, so a point at exactly the tolerance distance is outside. The
      // default 1e-09 matches the linear tolerance used by CoincidesWith.
      return GetDistance(inPt) < 1e-09;
    }

    /// <summary>
    /// Contains the specified in pt.
    /// </summary>
    /// <param name="inPt">The in pt.</param>
    /// <param name="inTol">The in tol.</param>
    /// <returns>True or false.</returns>
    public bool Contains(Point inPt, double inTol) {
      // inTol is compared against an unsigned distance, so a zero or negative tolerance makes
      // every point fail.
      return GetDistance(inPt) < inTol;
    }
    #endregion

    #region Reverse
    /// <summary>
    /// Reverses the plane: Vz=-Vz.
    /// </summary>
    public void Reverse() {
      // Flipping Y together with Z keeps the frame right-handed: X is kept, Y becomes -Y and Z
      // becomes -Z. Reversing Z alone would mirror the frame.
      Frame.ReverseYZ();
    }
    #endregion

    #region ApplyUnits
    /// <summary>
    /// Applies the units.
    /// </summary>
    /// <param name="inConfiguration">The in configuration.</param>
    /// <returns>True or false.</returns>
    public bool ApplyUnits(UnitsConfiguration inConfiguration) {
      // Plane is a struct, so this scales the Frame held by this copy only. A plane read from a
      // collection or a readonly field is changed only in that temporary copy.
      return Frame.ApplyUnits(inConfiguration);
    }
    #endregion

    #region ToAbsolute
    /// <summary>
    /// Gets the given vector in the plane coordinate system.
    /// </summary>
    /// <param name="inPoint">The in p.</param>
    /// <returns>Point.</returns>
    public Point ToAbsolute(Point inPoint) {
      // Maps plane-local coordinates to world coordinates. For example, (1, 2, 0) on Oxy gives P0
      // + 1·VX + 2·VY. A nonzero Z moves the point off the plane along the normal.
      return Po + (inPoint.X * Vx) + (inPoint.Y * Vy) + (inPoint.Z * Vz);
    }

    /// <summary>
    /// Gets the given vector in the current coordinate system.
    /// </summary>
    /// <param name="inV">The in v.</param>
    /// <returns>Vector.</returns>
    public Vector ToAbsolute(Vector inV) {
      // Vectors have no position, so the origin is left out and only the axes rotate the
      // components.
      return (inV.X * Vx) + (inV.Y * Vy) + (inV.Z * Vz);
    }

    /// <summary>
    /// Gets the given vector in the current coordinate system.
    /// </summary>
    /// <param name="inV">The in v.</param>
    /// <returns>UnitVector.</returns>
    public UnitVector ToAbsolute(UnitVector inV) {
      // The result is renormalised through the UnitVector constructor. With orthonormal axes the
      // combination already has unit length, so this only absorbs rounding.
      return new UnitVector((inV.X * Vx) + (inV.Y * Vy) + (inV.Z * Vz));
    }
    #endregion

    #region ToRelative
    /// <summary>
    /// Gets the given vector in the current coordinate system.
    /// </summary>
    /// <param name="inP">The in p.</param>
    /// <returns>Point.</returns>
    public Point ToRelative(Point inP) {
      // The "|" operator builds the vector from Po to inP. Dotting it with each axis gives local
      // coordinates, which is the inverse of ToAbsolute(Point) when the axes are orthonormal.
      var vector = Po | inP;
      return new Point(vector * Vx, vector * Vy, vector * Vz);
    }

    /// <summary>
    /// Gets the given vector in the current coordinate system.
    /// </summary>
    /// <param name="inV">The in v.</param>
    /// <returns>Vector.</returns>
    public Vector ToRelative(Vector inV) {
      // The dot products with the axes give local components. This inverts ToAbsolute(Vector) only
      // because the axes are orthonormal.
      return new Vector(inV * Vx, inV * Vy, inV * Vz);
    }

    /// <summary>
    /// Gets the given vector in the current coordinate system.
    /// </summary>
    /// <param name="inV">The in v.</param>
    /// <returns>UnitVector.</returns>
    public UnitVector ToRelative(UnitVector inV) {
      // The components go straight into the UnitVector constructor. With an orthonormal frame the
      // input length is already 1.
      return new UnitVector(inV * Vx, inV * Vy, inV * Vz);
    }
    #endregion

    #region GetPoint
    /// <summary>
    /// Return the 3D Point from its 2D coordinates.
    /// </summary>
    /// <param name="inU">The in u.</param>
    /// <param name="inV">The in v.</param>
    /// <returns>Point.</returns>
    public Point GetPoint(double inU, double inV) {
      // Here u runs along Vx and v along Vy. For example, GetPoint(3, 4) on Oxy is (3, 4, 0). The
      // result always lies on the plane.
      return Po + (inU * Vx) + (inV * Vy);
    }

    /// <summary>
    /// Return the 3D Point from its 2D coordinates.
    /// </summary>
    /// <param name="inUv">The in uv.</param>
    /// <returns>Point.</returns>
    public Point GetPoint(Point2D inUv) {
      // Uses the same mapping as GetPoint(u, v), with X as u and Y as v.
      return Po + (inUv.X * Vx) + (inUv.Y * Vy);
    }
    #endregion
    #region GetDistance
    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <param name="inPt">The in pt.</param>
    /// <returns>Distance.</returns>
    public double GetDistance(Point inPt) {
      // This is the absolute projection of Po→inPt onto the normal. It is exact only because Vz
      // has unit length.
      return Math.Abs((Po | inPt) * Vz);
    }

    /// <summary>
    /// Gets the square distance.
    /// </summary>
    /// <param name="inPt">The in pt.</param>
    /// <returns>Distance.</returns>
    public double GetSqrDistance(Point inPt) {
      // This skips the Abs and squares the signed value instead, which gives the same result as
      // GetDistance squared.
      double dist = (Po | inPt) * Vz;
      return dist * dist;
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <param name="inAxis">The in axis.</param>
    /// <returns>Distance.</returns>
    public double GetDistance(Axis inAxis) {
      // An axis that is not orthogonal to the normal crosses the plane somewhere, so 0 is
      // returned. An orthogonal axis is parallel to the plane, and the distance is measured from
      // its origin.
      if(inAxis.Vx.IsOrthoTo(this.Vz))
        return Math.Abs((inAxis.Po|Po)*Vz);
      return 0;
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <returns>Distance.</returns>
    public double GetDistance(Plane inPlane) {
      // Non-parallel planes intersect, so their distance is 0. Parallel planes of either sense are
      // measured from this plane's normal to the other plane's origin.
      if(IsParallelTo(inPlane, false))
        return Math.Abs((Po|inPlane.Po)*Vz);
      return 0;
    }

    /// <summary>
    /// Gets the signed distance.
    /// </summary>
    /// <param name="inPt">The in pt.</param>
    /// <returns>Distance.</returns>
    public double GetSignedDistance(Point inPt) {
      // The result is positive on the side Vz points to and negative behind. Reverse flips the
      // sign.
      return ((Po|inPt)*Vz);
    }
    #endregion
    #region IsParallelTo
    /// <summary>
    /// Returns whether the plane is parallel to a Plane.
    /// </summary>
    /// <param name="inPl">The in pl.</param>
    /// <param name="inSense">if set to <c>true</c> [in sense].</param>
    /// <returns>True or false.</returns>
    public bool IsParallelTo(Plane inPl, bool inSense) {
      // This uses the default angular tolerance of UnitVector.IsParallelTo. inSense set to false
      // accepts opposite normals.
      return Vz.IsParallelTo(inPl.Vz, inSense);
    }
    #endregion

    #region IsOrthoTo
    /// <summary>
    /// Determines whether the specified in PL is ortho to.
    /// </summary>
    /// <param name="inPl">The in pl.</param>
    /// <returns><c>true</c> if the specified in PL is ortho to; otherwise, <c>false</c>.</returns>
    public bool IsOrthoTo(Plane inPl) {
      // Planes are orthogonal when their normals are orthogonal, using the default angular
      // tolerance.
      return Vz.IsOrthoTo(inPl.Vz);
    }

    /// <summary>
    /// Determines whether the specified in PL is ortho to.
    /// </summary>
    /// <param name="inPl">The in pl.</param>
    /// <param name="inAngTol">The in ang tol.</param>
    /// <returns><c>true</c> if the specified in PL is ortho to; otherwise, <c>false</c>.</returns>
    public bool IsOrthoTo(Plane inPl, double inAngTol) {
      return Vz.IsOrthoTo(inPl.Vz, inAngTol);
    }
    #endregion

    #region FindProjection
    /// <summary>
    /// Finds the projection.
    /// </summary>
    /// <param name="inP">The in p.</param>
    /// <returns>Projection.</returns>
    public Point FindProjection(Point inP) {
      // The in-plane coordinates are computed but thrown away; only the projected point is
      // returned.
      double dx;
      double dy;
      return FindProjection(inP, out dx, out dy);
    }

    /// <summary>
    /// Finds the projection.
    /// </summary>
    /// <param name="inP">The in p.</param>
    /// <param name="outDx">The out dx.</param>
    /// <param name="outDy">The out dy.</param>
    /// <returns>Point.</returns>
    public Point FindProjection(Point inP, out double outDx, out double outDy) {
      // Drops the normal component of Po→inP. outDx and outDy are the 2D coordinates that
      // GetPoint(outDx, outDy) maps back to the same projected point.
      var v = new Vector(Po, inP);
      outDx = v * Vx;
      outDy = v * Vy;
      return Po + (outDx * Vx) + (outDy * Vy);
    }
    #endregion

    #region Offset
    /// <summary>
    /// Offsets the specified in distance.
    /// </summary>
    /// <param name="inDistance">The in distance.</param>
    public void Offset(double inDistance) {
      // The Po setter writes into Frame, so the axes stay the same and only the origin moves along
      // Vz. A negative distance moves against the normal.
      Po += inDistance * Vz;
    }
    #endregion

    #region Transformation
    /// <summary>
    /// Transforms the specified in matrix.
    /// </summary>
    /// <param name="inMatrix">The in matrix.</param>
    public void Transform(Matrix4x4 inMatrix) {
      // Position and axes are handled entirely by Frame.Transform.
      Frame.Transform(inMatrix);
    }
    #endregion
    #endregion

    #region Intersection
    /// <summary>
    /// Finds the intersection.
    /// </summary>
    /// <param name="inAxis">The in axis.</param>
    /// <returns>Intersection.</returns>
    /// <exception cref="System.Exception"></exception>
    public Point FindIntersection(Axis inAxis) {
      Point result;
      // This throwing variant treats an axis parallel to the plane, within the threshold used by
      // SearchIntersection, as an error.
      if(!SearchIntersection(inAxis, out result)) {
        throw new Exception("Plane and axis do not intersect.");
      }
      return result;
    }

    /// <summary>
    /// Searches the intersection.
    /// </summary>
    /// <param name="inAxis">The in axis.</param>
    /// <param name="outPoint">The out point.</param>
    /// <returns><c>true</c> if the axis intersects the plane; otherwise, <c>false</c>.</returns>
    public bool SearchIntersection(Axis inAxis, out Point outPoint) {
      // The denominator is the cosine between the axis direction and the normal. Near zero means
      // the axis runs parallel to the plane.
      var denom = (inAxis.Vx * Vz);

      if(Math.Abs(denom) < Maths.Tolerances.AngleRadian) {
        // On failure the out point is P0 only so that it is assigned. Callers must check the
        // return value.
        outPoint = Point.P0;
        return false;
      }

      // The parameter along the axis is t = ((Po − axisPo)·Vz) / (axisVx·Vz). For example, the
      // axis at (0, 0, 5) with direction −Z meets Oxy at t = (−5)/(−1) = 5, which is the point (0,
      // 0, 0).
      double num = new Vector(inAxis.Po, Po) * Vz;

      outPoint = inAxis.Po + num / denom * inAxis.Vx;
      return true;
    }

    /// <summary>
    /// Searches the intersection.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <param name="outAxis">The out axis.</param>
    /// <returns><c>true</c> if the planes intersect; otherwise, <c>false</c>.</returns>
    public bool SearchIntersection(Plane inPlane, out Axis outAxis) {
      // Parallel planes, of either sense, have no line of intersection. Axis.OX is only a
      // placeholder value for the out parameter.
      if(IsParallelTo(inPlane, false)) {
        outAxis = Axis.OX;
        return false;
      }
      // The line direction is the cross product of the two normals. Once the planes are known not
      // to be parallel, it is nonzero and can be normalised.
      var ax = (UnitVector)(Vz ^ inPlane.Vz);
      // temp lies in this plane and is perpendicular to the line, so moving from Po along temp
      // reaches the line.
      var temp = Vz ^ ax;
      // Chooses the step s along temp so that the point satisfies the other plane's equation: s =
      // ((Po→inPlane.Po)·n2) / (temp·n2). The denominator is nonzero because temp is not parallel
      // to the line.
      var pt = Po + ((Po | inPlane.Po) * inPlane.Vz / (temp * inPlane.Vz)) * temp;
      outAxis = new Axis(pt, ax);
      return true;
    }
    #endregion
    #region MakePlane

    /// <summary>
    /// Makes the offset plane.
    /// </summary>
    /// <param name="inOffsetDistance">The in offset distance.</param>
    /// <returns>A new plane.</returns>
    public Plane MakeOffsetPlane(double inOffsetDistance) {
      // Returns a new plane with the same axes and only the origin moved. Offset is the version
      // that changes this plane in place.
      return new Plane(Po + inOffsetDistance * Vz, Vx, Vy, Vz);
    }

    /// <summary>
    /// Makes the mid plane.
    /// </summary>
    /// <param name="inPlane">The in plane.</param>
    /// <returns>Mid plane.</returns>
    public Plane MakeMidPlane(Plane inPlane) {
      Axis ax;
      if(SearchIntersection(inPlane, out ax)) {
        // The difference of the unit normals bisects one of the two angles between the planes.
        // Crossing it with the line direction gives the mid plane's in-plane Y axis.
        var temp = Vz - inPlane.Vz;
        return new Plane(ax.Po, ax.Vx, (UnitVector)(temp ^ ax.Vx));
      }
      // For parallel planes the result goes through the midpoint of the two origins with this
      // plane's normal. Its in-plane axes come from the normal-only Frame constructor, not from
      // either input.
      return new Plane(0.5 * (Po + inPlane.Po), Vz);
    }
    #endregion
    #region GetKnownType
    ///<summary>
    /// Needed to serialize the inner points
    ///</summary>
    [Preserve]
    static IEnumerable<Type> GetKnownType() {
      // This supplies DataContract known types for serialisation. It depends on
      // ApplicationContext.Current having been set up before serialisation runs.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    #endregion
    #region TryMakePlane
    /// <summary>
    /// Tries to make a plane from 3 points.
    /// </summary>
    /// <param name="inP0">A point on the plane.</param>
    /// <param name="inP1">Another point on the plane.</param>
    /// <param name="inP2">Another point on the plane.</param>
    /// <param name="outPlane">The out plane.</param>
    /// <returns><c>true</c> if all points are distinct and not aligned; otherwise, <c>false</c>.</returns>
    public static bool TryMakePlane(Point inP0, Point inP1, Point inP2, out Plane outPlane) {
      return TryMakePlane(inP0, inP1, inP2, out outPlane, out _);
    }

    /// <summary>
    /// Tries to make a plane from 3 points.
    /// </summary>
    /// <param name="inP0">A point on the plane.</param>
    /// <param name="inP1">Another point on the plane.</param>
    /// <param name="inP2">Another point on the plane.</param>
    /// <param name="outPlane">The out plane.</param>
    /// <param name="outErrorMessage">The out error message.</param>
    /// <returns><c>true</c> if all points are distinct and not aligned; otherwise, <c>false</c>.</returns>
    public static bool TryMakePlane(Point inP0, Point inP1, Point inP2, out Plane outPlane, out string outErrorMessage) {
      // outPlane gets a defined value first, so every failing return still leaves the out
      // parameter assigned.
      outPlane = Oxy;
      var ax = inP0 | inP1;
      // Coincident points are rejected before normalising. A squared length below 1e-18 means the
      // points are less than 1e-09 apart, which matches the default linear tolerance.
      if(ax.SqrNorm < Maths.Tolerances.Length2) {
        outErrorMessage = "The points are aligned.";
        return false;
      }

      var v = inP0 | inP2;
      if(v.SqrNorm < Maths.Tolerances.Length2) {
        outErrorMessage = "The points are aligned.";
        return false;
      }

      // This third pair check catches p1 equal to p2, which the two checks from p0 do not cover.
      var temp = inP1 | inP2;
      if(temp.SqrNorm < Maths.Tolerances.Length2) {
        outErrorMessage = "The points are aligned.";
        return false;
      }

      // Collinear, distinct points share a direction from p0, so there is no unique normal.
      if(ax.IsParallelTo(v)) {
        outErrorMessage = "The points are aligned.";
        return false;
      }

      // The normal follows the right-hand rule from p0→p1 to p0→p2. Swapping p1 and p2 flips the
      // plane's normal.
      var normal = ax ^ v;
      // Recomputing v as normal × ax makes it exactly perpendicular to ax. This gives an
      // orthonormal right-handed frame with X along p0→p1.
      v = normal ^ ax;

      outPlane = new Plane(new Frame(inP0, (UnitVector)ax, (UnitVector)v, (UnitVector)normal));
      outErrorMessage = null;
      return true;
    }
    #endregion
    #endregion
    #region IKnownObject Members
    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    /// <returns>Guid.</returns>
    public Guid GetTypeIdentifier() {
      return TypeIdentifier;
    }

    /// <summary>
    /// Gets the instantiate known object delegate.
    /// </summary>
    /// <returns>InstanciateKnownObjectDelegate.</returns>
    public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
      return delegate {
        // This creates the default struct, whose Frame is default as well. The object is meant to
        // be filled by Read afterwards.
        return new Plane();
      };
    }

    /// <summary>
    /// This identifier keys the type in the known-object factory and must stay fixed, or existing
    /// serialised data will no longer resolve.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("E1879DE1-EAE4-47C9-A37D-1DF45EE7501A");

    /// <summary>
    /// Gets the instantiate with reader known object delegate.
    /// </summary>
    /// <returns>InstanciateWithReaderKnownObjectDelegate.</returns>
    public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
      return delegate (IReader reader) {
        return new Plane(reader);
      };
    }

    /// <summary>
    /// Gets the known types.
    /// </summary>
    /// <returns>Known types.</returns>
    public Type[] GetKnownTypes() {
      return new[] { typeof(Plane) };
    }
    #endregion

    #region IEquatable<Plane> Members
    /// <summary>
    /// Equalses the specified in other.
    /// </summary>
    /// <param name="inOther">The in other.</param>
    /// <returns><c>true</c> if it has the same values; otherwise, <c>false</c>.</returns>
    public bool Equals(Plane inOther) {
      return Frame.Equals(inOther.Frame);
    }
    #endregion
    #region IWritable Members
    /// <summary>
    /// Write the values on the writer.
    /// </summary>
    /// <param name="inWriter">The in writer.</param>
    /// <returns>The total number of bytes written.</returns>
    public long Write(IWriter inWriter) {
      // The "Frame" key must match the one read in Read and in the reader constructor. The field
      // is passed by ref, so the writer can access it without a copy.
      return inWriter.WriteWritableStruct("Frame", ref Frame);
    }
    #endregion

    #region IReadable Members
    /// <summary>
    /// Read values from the reader.
    /// </summary>
    /// <param name="inReader">The in reader.</param>
    public void Read(IReader inReader) {
      // Read replaces the whole frame. AfterRead has nothing to do afterwards.
      Frame = inReader.ReadReadableStruct<Frame>("Frame");
    }

    /// <summary>
    /// Perform action after the values are read from the reader.
    /// </summary>
    /// <param name="inReader">The in reader.</param>
    public void AfterRead(IReader inReader) {
    }
    #endregion  
  }
}
