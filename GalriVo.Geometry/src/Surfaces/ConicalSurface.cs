using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;
using System.Linq;
using GalriVo.Base.Actions;

namespace GalriVo.Geometry.Surfaces
{
    /// <summary>
    /// Elementary surface, conical type
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class ConicalSurface : ElementarySurface,
                                         IEquatable<ConicalSurface>
    {
        #region Attributes
        /// <summary>
        /// This persisted type id selects this class when reading. Changing it breaks the loading
        /// of stored cones.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("A3909E48-7A5E-4E12-8B49-4278335D5DEF");

        /// <summary>
        /// The radius of the cross-section circle at v = 0. The radius at height v is radius + v *
        /// tan(semiAngle).
        /// </summary>
        private double radius;
        /// <summary>
        /// The semi-angle is used directly in Math.Tan, Math.Sin and Math.Cos, so it is held in
        /// radians by those calls.
        /// </summary>
        private double semiAngle;

        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>
        /// The radius.
        /// </value>
        [LengthParameterType(Name = nameof(Resources.ConicalSurface_Radius), ResourceType = typeof(Resources))]
        [DataMember(Name = "Rad")]
        public double Radius
        {
            get { return radius; }
            set { SetRadius(value, true); }
        }

        /// <summary>
        /// Sets the radius.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetRadius(double inValue, bool inManageUndoRedo)
        {
            // Applied through the undo system when inManageUndoRedo is true. The lambda both
            // stores and notifies.
            this.SetLength(radius, inValue,
                                     v =>
                                     {
                                         radius = v;
                                         OnPropertyChanged(nameof(Radius), PropertyModifications.Value);
                                     },
                                     nameof(Radius),
                                     inManageUndoRedo);
        }

        /// <summary>
        /// Sets the radius raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetRadiusRaw(double inValue)
        {
            // Writes the field only, with no undo entry and no notification.
            radius = inValue;
        }

        /// <summary>
        /// Gets or sets the semi angle.
        /// </summary>
        /// <value>
        /// The semi angle.
        /// </value>
        [AngleParameterType(Name = nameof(Resources.ConicalSurface_SemiAngle), ResourceType = typeof(Resources))]
        [DataMember]
        public double SemiAngle
        {
            get { return semiAngle; }
            set { SetSemiAngle(value, true); }
        }

        /// <summary>
        /// Sets the semi angle.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetSemiAngle(double inValue, bool inManageUndoRedo)
        {
            this.SetLength(semiAngle, inValue,
                                     v =>
                                     {
                                         semiAngle = v;
                                         OnPropertyChanged(nameof(SemiAngle), PropertyModifications.Value);
                                     },
                                     nameof(SemiAngle),
                                     inManageUndoRedo);
        }

        /// <summary>
        /// Sets the semi angle raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetSemiAngleRaw(double inValue)
        {
            // Writes the field only, with no undo entry and no notification.
            semiAngle = inValue;
        }
        #endregion Attributes

        #region Methods
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ConicalSurface"/> class.
        /// </summary>
        public ConicalSurface()
        {
            // Default shape for instances made by the factory before data is read into them.
            radius = 15;
            semiAngle = 5;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConicalSurface"/> class.
        /// </summary>
        /// <param name="inIsReversed">if set to <c>true</c> [in is reversed].</param>
        /// <param name="inFrame">The _frame.</param>
        /// <param name="inRadius">The in radius.</param>
        /// <param name="inSemiAngle">The in semi angle.</param>
        public ConicalSurface(bool inIsReversed, FrameRef inFrame, double inRadius, double inSemiAngle)
            : base(inIsReversed, inFrame)
        {
            radius = inRadius;
            semiAngle = inSemiAngle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConicalSurface"/> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        private ConicalSurface(IReader inReader)
            : base(inReader)
        {
            // This reader constructor reads the radius under the same key that WriteRaw writes.
            radius = inReader.ReadDouble(nameof(Radius));
            semiAngle = inReader.ReadDouble(nameof(SemiAngle));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConicalSurface"/> class.
        /// </summary>
        /// <param name="inConicalSurface">The in conical surface.</param>
        public ConicalSurface(ConicalSurface inConicalSurface)
            : this(inConicalSurface, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConicalSurface"/> class.
        /// </summary>
        /// <param name="inConicalSurface">The in conical surface.</param>
        /// <param name="inInfos">The in infos.</param>
        public ConicalSurface(ConicalSurface inConicalSurface, CopyingInfos inInfos)
            : base(inConicalSurface, inInfos)
        {
            // A cone holds no references of its own, so the infos only matter to the base copy.
            radius = inConicalSurface.radius;
            semiAngle = inConicalSurface.semiAngle;
        }
        #endregion Constructors

        #region Object Overrides
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ConicalSurface);
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion Object Overrides

        #region IUnitable Members
        /// <summary>
        /// Applies the unit configuration.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns></returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Lengths and angles use separate factors. For example, a length factor of 10 turns a
            // radius of 1.5 into 15.
            double coef = inConfiguration.LengthFactorFromUnit();
            // The false flag means unit conversion is not recorded as an undoable edit, but change
            // notifications still fire.
            SetRadius(radius * coef, false);

            coef = inConfiguration.AngleFactorFromUnit();
            SetSemiAngle(semiAngle * coef, false);

            return base.ApplyUnits(inConfiguration);
        }
        #endregion IUnitable Members

        #region IUnitableRaw Members
        /// <summary>
        /// Applies the unit configuration.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns></returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Same scaling as ApplyUnits but through the raw setters, so there are no
            // notifications and no undo.
            double coef = inConfiguration.LengthFactorFromUnit();
            SetRadiusRaw(radius * coef);

            coef = inConfiguration.AngleFactorFromUnit();
            SetSemiAngleRaw(semiAngle * coef);

            return base.ApplyUnitsRaw(inConfiguration);
        }
        #endregion IUnitableRaw Members

        #region Surface
        /// <summary>
        /// Returns the axis of the surface. Only used for surfaces of revolution.
        /// </summary>
        /// <param name="outAxis">The axis.</param>
        /// <returns>
        ///   <c>true</c> if the surface has an axis, <c>false</c> otherwise.
        /// </returns>
        public override bool TryGetAxis(out Axis outAxis)
        {
            // Without a frame this falls back to the global Z axis, and the false return tells
            // callers not to rely on it.
            outAxis = null != Frame ? Frame.Az : Axis.OZ;
            return null != Frame;
        }

        /// <summary>
        /// Returns the normal direction and origin of the surface , if any. Only used for planar surfaces.
        /// </summary>
        /// <param name="outDirection">The direction.</param>
        /// <param name="outOrigin"></param>
        /// <returns>
        ///   <c>true</c> if the surface has a normal direction, <c>false</c> otherwise.
        /// </returns>
        public override bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            // Without a frame this falls back to the global Z and origin, and returns false.
            outDirection = null != Frame ? Frame.Vz : UnitVector.VZ;
            outOrigin = null != Frame ? Frame.Po : Point.P0;
            return null != Frame;
        }

        /// <summary>
        /// Discretisates the surface in a <see cref="IPolylineChecker" /> object from two given tolerance.
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <returns>The polyline checker.</returns>
        public override IPolylineChecker GetPolylineChecker(double inLinearTolerance, double inAngularTolerance)
        {
            return new ConicalSurfacePolylineChecker(this, inLinearTolerance, inAngularTolerance);
        }

        /// <summary>
        /// Returns circle, semi-ellipse, cone, cylinder, plane, sphere, ellipsoid, torus or general surface topology.
        /// </summary>
        /// <returns></returns>
        public override Topology GetTopology()
        {
            return Topology.Cone;
        }

        /// <summary>
        /// Returns an offset curve of this instance. Works only if <see cref="Surface.Periodicities.UPeriodic" />  and <see cref="Surface.Periodicities.VPeriodic" />.
        /// </summary>
        /// <param name="inDistance">The distance of offset. Positive if offset to the direction of non normal, to join the one of <see cref="Surface.Periodicities.UPeriodic" /> .</param>
        /// <param name="outSurface">The offset surface.</param>
        /// <returns>
        ///   <c>True</c> if the offset is done and usable, <c>False</c> otherwise.
        /// </returns>
        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            // The offset works on a copy. Only the reference radius moves and the semi-angle is
            // kept, so for a radius of 10 and an offset of 2 the result has a radius of 12 at v =
            // 0.
            ConicalSurface res = new ConicalSurface(this);
            res.SetRadiusRaw(res.radius + (IsReversed ? -inDistance : inDistance));
            outSurface = res;
            return true;
        }

        /// <summary>
        /// Returns the point at the given parameters.
        /// </summary>
        /// <returns></returns>
        public override Point GetPoint(double inU, double inV)
        {
            // v is the height along the frame Z axis. With radius 10, semiAngle π/4 (tan = 1) and
            // v = 2, radiusv is 12, and u = 0 gives the frame point (12, 0, 2).
            double tan = Math.Tan(semiAngle);
            double radiusv = radius + inV * tan;
            return Frame.GetPoint(radiusv * Math.Cos(inU), radiusv * Math.Sin(inU), inV);
        }

        /// <summary>
        /// Gets the size of this instance.
        /// </summary>
        /// <param name="inUVRange"></param>
        /// <param name="outWidth">Width.</param>
        /// <param name="outHeight">Height.</param>
        public override void GetSize(Range2D inUVRange, out double outWidth, out double outHeight)
        {
            // The width is the arc length at the top of the V range, where the radius is largest
            // for a positive tangent.
            double tan = Math.Tan(semiAngle);
            double radiusv = radius + inUVRange.YMax * tan;
            outWidth = inUVRange.Span.X * radiusv;
            // The height is the slant length: a V span of 3 at semiAngle π/3 gives 3 / 0.5 = 6.
            outHeight = inUVRange.Span.Y / Math.Cos(semiAngle);
        }

        /// <summary>
        /// Returns the max range.
        /// </summary>
        /// <param name="outURange">The max u range.</param>
        /// <param name="outVRange">The max v range.</param>
        /// <returns></returns>
        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            double tan = Math.Tan(semiAngle);
            outURange = Range1D.Trigonometric;
            // The V range starts at the apex, where radius + v * tan reaches zero. For radius 10
            // and tan = 1 that is v = -10.
            outVRange = new Range1D(-radius / tan, double.PositiveInfinity);
            // Only U wraps, over the trigonometric range. V is open-ended upward.
            return Periodicities.UPeriodic;
        }
        #endregion Surface

        #region IParameterizableSurface
        /// <summary>
        /// Returns the paramters of the given point.
        /// </summary>
        /// <param name="inPoint">The in point.</param>
        /// <param name="outU">The out u.</param>
        /// <param name="outV">The out v.</param>
        /// <returns></returns>
        public override bool GetParameters(Point inPoint, out double outU, out double outV)
        {
            Point rel = Frame.ToRelative(inPoint);

            // The outputs are zeroed first so that they hold 0 when the point is rejected.
            outU = 0.0;
            outV = 0.0;
            double tg = Math.Tan(semiAngle);
            double x2 = rel.X * rel.X;
            double y2 = rel.Y * rel.Y;
            // Height measured from the apex, which lies at z = -radius / tan in frame coordinates.
            double zr = rel.Z + radius / tg;

            zr *= zr;

            // Implicit cone test: (x² + y²)·cos² must equal (z − z_apex)²·sin² within tolerance.
            // Points off the cone return false.
            if (!0.0.EqualsWithTol((x2 + y2) * (Math.Cos(semiAngle) * Math.Cos(semiAngle)) -
                                   zr * (Math.Sin(semiAngle) * Math.Sin(semiAngle))))
            {
                return false;
            }

            // The expected circle radius at this height is passed to the U solver together with x
            // and y.
            double zAbs = radius + rel.Z * tg;
            outU = CircleUtilities.GetParameter(rel.X, rel.Y, zAbs);

            // V is the height along the frame axis, matching GetPoint.
            outV = rel.Z;

            return true;
        }

        /// <summary>
        /// Gets the paramters at the given list of points.
        /// </summary>
        /// <param name="inPointList">The in point list.</param>
        /// <param name="outU">The out u list.</param>
        /// <param name="outV">The out v list.</param>
        public override void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV)
        {
            // The arrays always have one entry per input point. This bulk version runs no on-cone
            // test.
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];

            // The frame axes are fetched once and points are projected inline, to avoid a
            // ToRelative call per point.
            Frame frame = Frame.Fr;
            Point origin = frame.Po;
            Vector v1 = (Vector) frame.Vx;
            Vector v2 = (Vector) frame.Vy;
            Vector v3 = (Vector) frame.Vz;

            double tg = Math.Tan(semiAngle);

            for (int i = 0; i < inPointList.Count; i++)
            {
                Point point = inPointList[i];
                double vxx = point.X - origin.X;
                double vyy = point.Y - origin.Y;
                double vzz = point.Z - origin.Z;

                // The dot products with the frame axes give frame-relative coordinates, the same
                // values ToRelative gives in the single-point method.
                double rx = vxx * v1.X + vyy * v1.Y + vzz * v1.Z;
                double ry = vxx * v2.X + vyy * v2.Y + vzz * v2.Z;
                double rz = vxx * v3.X + vyy * v3.Y + vzz * v3.Z;

                double zAbs = radius + rz * tg;
                outU[i] = CircleUtilities.GetParameter(rx, ry, zAbs);
                outV[i] = rz;
            }
        }

        /// <summary>
        /// Returns the derivative of this surface to the given degrees.
        /// </summary>
        /// <param name="inUDegree">The U Degree.</param>
        /// <param name="inVDegree">The V degree.</param>
        /// <param name="inU">The U Parameter.</param>
        /// <param name="inV">The V Parameter.</param>
        /// <returns></returns>
        public override Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
        {
            // Degree zero in both directions would be the point itself, which GetPoint serves, so
            // it is rejected.
            if ((Degree.O == inUDegree) && (Degree.O == inVDegree))
            {
                throw new InvalidOperationException("Invalid degree.");
            }

            Frame f = Frame.Fr;

            double tanH = Math.Tan(semiAngle);

            // Pure U derivatives are the circle derivatives scaled by the radius at v. They cycle
            // with a period of four, and only up to the third order is supported.
            if (Degree.O == inVDegree)
            {
                switch (inUDegree)
                {
                    case Degree.I:
                        return (radius + tanH * inV) * (-Math.Sin(inU) * f.Vx + Math.Cos(inU) * f.Vy);
                    case Degree.II:
                        return (radius + tanH * inV) * (-Math.Cos(inU) * f.Vx - Math.Sin(inU) * f.Vy);
                    case Degree.III:
                        return (radius + tanH * inV) * (Math.Sin(inU) * f.Vx - Math.Cos(inU) * f.Vy);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(inUDegree), inUDegree, null);
                }
            }
            // ∂/∂v, the first V derivative with no U derivative.
            if ((Degree.I == inVDegree) && (Degree.O == inUDegree))
            {
                return (tanH * Math.Cos(inU)) * f.Vx + (tanH * Math.Sin(inU)) * f.Vy + new Vector((Vector) f.Vz);
            }
            // The mixed derivative ∂²/∂u∂v is the tangent of the semi-angle times the unit U
            // direction.
            if ((Degree.I == inVDegree) && Degree.I == inUDegree)
            {
                return tanH * (-Math.Sin(inU) * f.Vx + Math.Cos(inU) * f.Vy);
            }

            // Every other combination is zero, since the surface is linear in v.
            return Vector.V0;
        }
        #endregion IParameterizableSurface

        #region I2DSpaceMappableSurface
        /// <summary>
        /// Points to 2D space.
        /// </summary>
        /// <param name="inPoint">The in point.</param>
        /// <returns></returns>
        public override Point2D To2DSpace(Point inPoint)
        {
            // Flattening is a projection onto the frame XY plane, and the height is dropped.
            Point vv = Frame.ToRelative(inPoint);
            double x2D = vv.X;
            double y2D = vv.Y;
            return new Point2D(x2D, y2D);
        }

        /// <summary>
        /// To2s the d space.
        /// </summary>
        /// <param name="inPolylines">The in polylines.</param>
        /// <param name="ioUniqueId">The io unique id.</param>
        /// <returns></returns>
        public override List<MeshMakerPointList> To2DSpace(List<PolylineCurve> inPolylines, ref int ioUniqueId)
        {
            Frame frame = Frame.Fr;
            Point origin = frame.Po;
            Vector v1 = (Vector) frame.Vx;
            Vector v2 = (Vector) frame.Vy;
            Vector v3 = (Vector) frame.Vz;

            List<MeshMakerPointList> res = new List<MeshMakerPointList>(inPolylines.Count);
            for (int i = 0; i < inPolylines.Count; ++i)
            {
                PolylineCurve polyline = inPolylines[i];
                // One output list per polyline, in the same order, with the same point count.
                MeshMakerPointList newPoints = new MeshMakerPointList(polyline.Count);
                for (int j = 0; j < polyline.Count; ++j)
                {
                    Point pt3d = polyline[j];

                    // ioUniqueId is incremented per point across all polylines, so ids stay unique
                    // for the whole call, and the caller continues from the returned value.
                    MeshMakerPoint pt = new MeshMakerPoint(ioUniqueId++) {Po3D = pt3d};

                    double vxx = pt3d.X - origin.X;
                    double vyy = pt3d.Y - origin.Y;
                    double vzz = pt3d.Z - origin.Z;

                    double x2D = vxx * v1.X + vyy * v1.Y + vzz * v1.Z;
                    double y2D = vxx * v2.X + vyy * v2.Y + vzz * v2.Z;
                    double z2D = vxx * v3.X + vyy * v3.Y + vzz * v3.Z;

                    pt.Po2D = new Point2D(x2D, y2D);

                    double rr = Math.Sqrt(x2D * x2D + y2D * y2D);
                    // On the axis the angle is undefined, so U is pinned to 0 instead of being
                    // solved.
                    if (rr.EqualsWithTolFast(0.0))
                    {
                        pt.U = 0.0;
                    }
                    else
                    {
                        pt.U = CircleUtilities.GetParameter(x2D, y2D, rr);
                    }

                    // V is the height along the frame axis, as in GetParameters.
                    pt.V = z2D;
                    newPoints.Add(pt);
                }
                res.Add(newPoints);
            }
            return res;
        }

        /// <summary>
        /// Returns 3D points from 2D points.
        /// </summary>
        /// <param name="inPoint2D">The in point2 d.</param>
        /// <param name="outU">The out u.</param>
        /// <param name="outV">The out v.</param>
        /// <returns></returns>
        public override Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
        {
            // This inverts the XY projection: the radial distance r in the plane gives z =
            // −(radius − r) / tan. For radius 10, tan = 1 and r = 12, that gives z = 2.
            double z = radius - Math.Sqrt(inPoint2D.X * inPoint2D.X + inPoint2D.Y * inPoint2D.Y);
            Point pRes = new Point(inPoint2D.X, inPoint2D.Y, -z / Math.Tan(semiAngle));
            pRes = Frame.ToAbsolute(pRes);
            // The parameters are recomputed from the rebuilt 3D point. If that point fails the
            // cone test, they come back as 0.
            GetParameters(pRes, out outU, out outV);
            return pRes;
        }
        #endregion I2DSpaceMappableSurface

        #region KnownType Methods
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion KnownType Methods

        #region IInformationnalizable Members
        /// <summary>
        /// Add informations to the string.
        /// </summary>
        /// <param name="inStringBuilder">The in string builder.</param>
        public override bool GetInformations(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append(Resources.ConicalSurface_Title);
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.ConicalSurface_Radius);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(radius));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.ConicalSurface_Diameter);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(radius * 2));
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.ConicalSurface_SemiAngle);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatAngles.FormatAngle(semiAngle));
            inStringBuilder.Append(Environment.NewLine);

            return true;
        }
        #endregion IInformationnalizable Members

        #region ISimilar Members
        /// <summary>
        /// Determines whether the specified <see cref="object" /> is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns>True if similar, false otherwise</returns>
        public override bool IsSimilar(object inOther)
        {
            ConicalSurface other = inOther as ConicalSurface;
            if (null == other)
            {
                return false;
            }
            // The radius uses an absolute tolerance of 1e-09. The angle uses its own, looser
            // tolerance.
            if (!radius.EqualsWithTol(other.radius, 1e-09))
            {
                return false;
            }
            if (!semiAngle.EqualsWithTol(other.semiAngle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                return false;
            }

            return base.IsSimilar(other);
        }
        #endregion ISimilar Members

        #region IEquatable<ConicalSurface> Members
        /// <summary>
        /// Determines whether the specified <see cref="ConicalSurface" />, is equal to this instance.
        /// </summary>
        /// <param name="inOther">The in other surface.</param>
        /// <returns></returns>
        public bool Equals(ConicalSurface inOther)
        {
            if (null == inOther)
            {
                return false;
            }
            // Equality is tolerance-based, with the same tolerances as IsSimilar, and is not
            // exact.
            if (!radius.EqualsWithTol(inOther.radius, 1e-09))
            {
                return false;
            }
            if (!semiAngle.EqualsWithTol(inOther.semiAngle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                return false;
            }

            return base.Equals(inOther);
        }
        #endregion IEquatable<ConicalSurface> Members

        #region IEqualisable Members
        /// <summary>
        /// Equalises this instance to another one and returns wether or not this instance was modified by its equalisation to <see cref="other" />.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns><c>true</c> if the instance was modified by its equalisation to <see cref="other" />, <c>false</c> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            ConicalSurface other = inOther as ConicalSurface;
            if (null == other)
            {
                return false;
            }
            bool isDirty = false;

            // Only values outside the tolerance are copied, so near-equal values are left as they
            // are and do not mark the instance dirty.
            if (!radius.EqualsWithTol(other.radius, 1e-09))
            {
                // The public setters are used so that the changes are undoable.
                Radius = other.radius;
                isDirty = true;
            }
            if (!semiAngle.EqualsWithTol(other.semiAngle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                SemiAngle = other.semiAngle;
                isDirty = true;
            }

            // The non-short-circuit | ensures the base surface data is equalised too.
            return isDirty | base.Equalise(inOther);
        }
        #endregion IEqualisable Members

        #region ITypeIdentifiable Members
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate used to instanciate a new object.
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Empty instance with default radius and semi-angle, filled in later by the reader or
            // the data contract.
            return () => new ConicalSurface();
        }

        /// <summary>
        /// Gets the delegate used to instanciate a new object with a reader as argument.
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new ConicalSurface(reader);
        }
        #endregion ITypeIdentifier Members

        #region IKnownObject Members
        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof(ConicalSurface)};
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            return new ConicalSurface(this);
        }

        /// <summary>
        /// Copy this instance
        /// </summary>
        /// <param name="inInfos"></param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new ConicalSurface(this, inInfos);
        }
        #endregion IKnownObject Members

        #region IBinarySerializable Members
        /// <summary>
        /// Write raw data to stream.
        /// </summary>
        /// <param name="inWriter">A Writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long totalSize = base.WriteRaw(inWriter);

            // The fields are written after the base data, with radius before semi-angle. ReadRaw
            // must read in this order.
            totalSize += inWriter.WriteDouble(nameof(Radius), radius);
            totalSize += inWriter.WriteDouble(nameof(SemiAngle), semiAngle);
            return totalSize;
        }

        /// <summary>
        /// Read raw data from stream.
        /// </summary>
        /// <param name="inReader">A Reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // The base data is read first to keep the stream position aligned with WriteRaw.
            base.ReadRaw(inReader);
            radius = inReader.ReadDouble(nameof(Radius));
            semiAngle = inReader.ReadDouble(nameof(SemiAngle));
        }
        #endregion IBinarySerializable Members
        #endregion Methods
    }
}
