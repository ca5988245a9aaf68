/*
 * Models an infinite circular cylinder of a given radius, placed by the frame that
 * ElementarySurface holds. A point at parameters (u, v) lies at angle u around the frame's Z axis
 * and height v along it. Evaluation, inverse parameters, derivatives, offsets and the flattening
 * to and from a 2D plane all work in the frame's local coordinates and map back through it. The
 * radius is the only state of its own, and it goes through undo-aware, raw, copy and serialization
 * paths the same way the frame does in the base class.
 */
namespace GalriVo.Geometry.Surfaces
{
    using System;
    using GalriVo.Base.Context;
    using GalriVo.Base.Extensions;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownTypeAttribute("GetKnownType")]
    public sealed class CylindricalSurface : ElementarySurface, System.IEquatable<CylindricalSurface>
    {
        /// <summary>
        /// Radius in length units; ApplyUnits rescales it, and the offset can drive it to zero or
        /// below.
        /// </summary>
        private double radius;
        [GalriVo.Base.Attributes.LengthParameterTypeAttribute(Name = "CylindricalSurface_Radius", ResourceType = typeof(GalriVo.Geometry.Properties.Resources))]
        [System.Runtime.Serialization.DataMember()]
        public double Radius
        {
            get { return this.radius; }
            set { this.SetRadius(value, true); }
        }

        /// <summary>
        /// Passes the old and new values to SetLength. The lambda is what assigns the field and
        /// raises the "Radius" change notification.
        /// </summary>
        public void SetRadius(double inValue, bool inManageUndoRedo)
        {
            this.SetLength(this.radius, inValue, v => { this.radius = v; this.OnPropertyChanged("Radius", GalriVo.Base.Editables.PropertyModifications.Value); }, "Radius", inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field with no notification and no undo step. Raw unit conversion, offsets
        /// and the copy path rely on this.
        /// </summary>
        public void SetRadiusRaw(double inValue)
        {
            this.radius = inValue;
        }

        /// <summary>
        /// Parameterless instances start at radius 15 and, through the base constructor, on the
        /// OXYZ frame. The known-object factory delegate relies on this.
        /// </summary>
        public CylindricalSurface()
        {
            this.radius = 15.0;
        }

        public CylindricalSurface(bool inIsReversed, FrameRef inFrame, double inRadius)
            : base(inIsReversed, inFrame)
        {
            this.radius = inRadius;
        }

        /// <summary>
        /// The base constructor reads its own data first, then "Radius" is read, in the same order
        /// that WriteRaw writes them.
        /// </summary>
        private CylindricalSurface(GalriVo.Base.RW.Serializers.IReader inReader)
            :
            base(inReader)
        {
            this.radius = inReader.ReadDouble("Radius");
        }

        public CylindricalSurface(CylindricalSurface inCylindricalSurface) : this(inCylindricalSurface, null) { }

        /// <summary>
        /// The base decides whether the frame is copied through inInfos or shared, and the radius
        /// is copied by value.
        /// </summary>
        public CylindricalSurface(CylindricalSurface inCylindricalSurface, GalriVo.Base.Editables.CopyingInfos inInfos)
            : base(inCylindricalSurface, inInfos)
        {
            this.radius = inCylindricalSurface.radius;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as CylindricalSurface);
        }

        public override int GetHashCode()
        {
            // Equals compares radius within a tolerance, so the hash is the same for every
            // cylinder to keep equal surfaces in the same bucket.
            return CylindricalSurface.TypeIdentifier.GetHashCode();
        }

        /// <summary>
        /// Scales the radius by the unit length factor without recording undo, then lets the base
        /// convert its own data; a radius of 2 with a factor of 10 becomes 20.
        /// </summary>
        public override bool ApplyUnits(GalriVo.Base.Parameters.Units.UnitsConfiguration inConfiguration)
        {
            double factor = inConfiguration.LengthFactorFromUnit();
            this.SetRadius(this.radius * factor, false);
            return base.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Same scaling as ApplyUnits, but through the raw setter, so no change notification is
        /// raised.
        /// </summary>
        public override bool ApplyUnitsRaw(GalriVo.Base.Parameters.Units.UnitsConfiguration inConfiguration)
        {
            double factor = inConfiguration.LengthFactorFromUnit();
            this.SetRadiusRaw(this.radius * factor);
            return base.ApplyUnitsRaw(inConfiguration);
        }

        /// <summary>
        /// With no frame, the out value falls back to OZ and the method returns false, so callers
        /// must check the result.
        /// </summary>
        public override bool TryGetAxis(out GalriVo.Base.Geometry.Axis outAxis)
        {
            outAxis = this.Frame != null ? this.Frame.Az : GalriVo.Base.Geometry.Axis.OZ;
            return this.Frame != null;
        }

        /// <summary>
        /// The direction and origin fall back to VZ and P0 together when there is no frame, and the
        /// method then returns false.
        /// </summary>
        public override bool TryGetDirection(out GalriVo.Base.Geometry.UnitVector outDirection, out GalriVo.Base.Geometry.Point outOrigin)
        {
            outDirection = this.Frame != null ? this.Frame.Vz : GalriVo.Base.Geometry.UnitVector.VZ;
            outOrigin = this.Frame != null ? this.Frame.Po : GalriVo.Base.Geometry.Point.P0;
            return this.Frame != null;
        }

        public override IPolylineChecker GetPolylineChecker(double inLinearTolerance, double inAngularTolerance)
        {
            return new CylindricalSurfacePolylineChecker(this, inLinearTolerance, inAngularTolerance);
        }

        public override Topology GetTopology()
        {
            return Topology.Cylinder;
        }

        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            CylindricalSurface surface = new CylindricalSurface(this);
            // The copy keeps the frame and sense, and the distance is added to the radius (taken
            // off it when reversed, as the normal then points inward); a radius of 10 offset by -3
            // gives 7, and an offset of -10 or less gives zero or a negative radius without any
            // check.
            surface.SetRadiusRaw(surface.radius + (IsReversed ? -inDistance : inDistance));
            outSurface = surface;
            return true;
        }

        /// <summary>
        /// uv = (theta, h)
        /// </summary>
        public override GalriVo.Base.Geometry.Point GetPoint(double inU, double inV)
        {
            // The local point is (R cos u, R sin u, v). For R = 10, u = π/2 and v = 5 it is (0,
            // 10, 5), which the frame then maps to absolute space.
            double cos = Math.Cos(inU);
            double sin = Math.Sin(inU);
            return this.Frame.GetPoint(this.radius * cos, this.radius * sin, inV);
        }

        public override GalriVo.Base.Geometry.Vector GetNormal(double inU, double inV)
        {
            // The radial direction at angle u has no Z component, so the normal does not depend on
            // v. A reversed surface flips it to point toward the axis.
            double cos = Math.Cos(inU);
            double sin = Math.Sin(inU);
            GalriVo.Base.Geometry.Vector normal = this.Frame.GetVector(cos, sin, 0);
            if (this.IsReversed)
            {
                normal = normal * -1;
            }
            return normal;
        }

        public override void GetSize(Range2D inUVRange, out double outWidth, out double outHeight)
        {
            // The U span is an angle, so multiplying by the radius gives the arc length; a span of
            // π on radius 2 gives a width of 2π, while the height is the V span itself.
            outWidth = inUVRange.Span.X * this.radius;
            outHeight = inUVRange.Span.Y;
        }

        public override bool GetParameters(GalriVo.Base.Geometry.Point inPoint, out double outU, out double outV)
        {
            // coordinates in frame 
            // (ux, uy, uz)
            GalriVo.Base.Geometry.Point origin = this.Frame.Po;
            GalriVo.Base.Geometry.Vector vx = this.Frame.Vx;
            GalriVo.Base.Geometry.Vector vy = this.Frame.Vy;
            GalriVo.Base.Geometry.Vector vz = this.Frame.Vz;
            // Dot products with each frame axis give the point's local coordinates. The Z part is
            // the height v directly.
            double ux = (inPoint.X - origin.X) * vx.X + (inPoint.Y - origin.Y) * vx.Y + (inPoint.Z - origin.Z) * vx.Z;
            double uy = (inPoint.X - origin.X) * vy.X + (inPoint.Y - origin.Y) * vy.Y + (inPoint.Z - origin.Z) * vy.Z;
            double uz = (inPoint.X - origin.X) * vz.X + (inPoint.Y - origin.Y) * vz.Y + (inPoint.Z - origin.Z) * vz.Z;
            outV = uz;
            double norm = ux * ux + uy * uy;
            // The difference compares squared distances, |x²+y² − R²|. For R = 10, a point at
            // distance 10.000001 gives about 2e-5 and fails the 1e-9 test, while u and v are still
            // filled in.
            double diff = (norm < this.radius * this.radius ? (this.radius * this.radius - norm) : (norm - this.radius * this.radius));
            outU = GalriVo.Geometry.Algos.CircleUtilities.GetParameter(ux, uy, this.radius);
            return diff < 1e-9;
        }

        public override void GetParameters(System.Collections.Generic.IList<GalriVo.Base.Geometry.Point> inPointList, out double[] outU, out double[] outV)
        {
            // The batch version reads the frame once for the whole list and does no on-surface
            // check. An empty list gives two empty arrays.
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];
            GalriVo.Base.Geometry.Frame frame = this.Frame.Fr;
            GalriVo.Base.Geometry.Point origin = frame.Po;
            GalriVo.Base.Geometry.Vector vx = frame.Vx;
            GalriVo.Base.Geometry.Vector vy = frame.Vy;
            GalriVo.Base.Geometry.Vector vz = frame.Vz;
            for (int inc = 0; inc < inPointList.Count; inc++)
            {
                GalriVo.Base.Geometry.Point p = inPointList[inc];
                double ux = (p.X - origin.X) * vx.X + (p.Y - origin.Y) * vx.Y + (p.Z - origin.Z) * vx.Z;
                double uy = (p.X - origin.X) * vy.X + (p.Y - origin.Y) * vy.Y + (p.Z - origin.Z) * vy.Z;
                double uz = (p.X - origin.X) * vz.X + (p.Y - origin.Y) * vz.Y + (p.Z - origin.Z) * vz.Z;
                outU[inc] = GalriVo.Geometry.Algos.CircleUtilities.GetParameter(ux, uy, this.radius);
                outV[inc] = uz;
            }
        }

        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            // U wraps around the trigonometric range and is the only periodic direction, while V
            // is unbounded along the axis.
            outURange = Range1D.Trigonometric;
            outVRange = Range1D.Infinite;
            return Periodicities.UPeriodic;
        }

        public override GalriVo.Base.Geometry.Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
        {
            // Derivatives of R(cos u·Vx + sin u·Vy) + v·Vz. At least one degree must be set, or
            // the call throws.
            if ((inUDegree == Degree.None) && (inVDegree == Degree.None))
                throw new InvalidOperationException("Invalid degree.");
            if (inVDegree == Degree.None)
            {
                switch (inUDegree)
                {
                    case Degree.I:
                        // The first three U derivatives cycle through −sin/cos, −cos/−sin and
                        // sin/−cos, each scaled by R. Higher U degrees fall to the default branch
                        // and throw.
                        return this.radius * (-Math.Sin(inU) * this.Frame.Vx + Math.Cos(inU) * this.Frame.Vy);
                    case Degree.II:
                        return this.radius * (-Math.Cos(inU) * this.Frame.Vx + (-Math.Sin(inU)) * this.Frame.Vy);
                    case Degree.III:
                        return this.radius * (Math.Sin(inU) * this.Frame.Vx + (-Math.Cos(inU) * this.Frame.Vy));
                    default:
                        throw new ArgumentOutOfRangeException("inUDegree", inUDegree, null);
                }
            }
            else if ((inVDegree == Degree.I) && (inUDegree == Degree.None))
            {
                // The height appears only linearly, so the first V derivative is the axis itself.
                return this.Frame.Vz;
            }
            else
            {
                // Mixed derivatives and V degrees above one are all zero.
                return GalriVo.Base.Geometry.Vector.V0;
            }
        }

        public override GalriVo.Base.Geometry.Point2D To2DSpace(GalriVo.Base.Geometry.Point inPoint)
        {
            // Flattening maps a point at local height z along its angular direction to a plane
            // radius of R + z. For R = 10 and the local point (0, 5, 3), the result is (0, 13).
            GalriVo.Base.Geometry.Point pointInCylinderFrame = this.Frame.ToRelative(inPoint);
            double norm = Math.Sqrt(pointInCylinderFrame.X * pointInCylinderFrame.X + pointInCylinderFrame.Y * pointInCylinderFrame.Y);
            // A point on or within 1e-9 of the axis has no direction and throws.
            if (norm - 1e-9 < 0)
            {
                throw new InvalidOperationException("Norm must be superior than zero");
            }
            double invNorm = 1.0 / norm;
            double deltaZForDesroulement = this.radius + pointInCylinderFrame.Z;
            // R + z must stay positive, otherwise the flattened radius would be zero or reverse
            // its direction.
            if (deltaZForDesroulement - 1e-9 < 0)
            {
                throw new InvalidOperationException("Point altitude in cylinder frame must be strictly superior than -Radius");
            }
            double u = pointInCylinderFrame.X * invNorm * deltaZForDesroulement;
            double v = pointInCylinderFrame.Y * invNorm * deltaZForDesroulement;
            return new GalriVo.Base.Geometry.Point2D(u, v);
        }


        /// <summary>
        /// Inverts To2DSpace: the plane radius gives the height as norm − R, and the direction is
        /// rescaled to length R. The plane point (0, 13) with R = 10 gives local (0, 10, 3) and v =
        /// 3.
        /// </summary>
        public override GalriVo.Base.Geometry.Point From2DSpace(GalriVo.Base.Geometry.Point2D inPoint2D, out double outU, out double outV)
        {
            double norm = Math.Sqrt(inPoint2D.X * inPoint2D.X + inPoint2D.Y * inPoint2D.Y);
            double moduleToApplyToHaveRightRadius = this.radius / norm;
            outU = GalriVo.Geometry.Algos.CircleUtilities.GetParameter(inPoint2D.X * moduleToApplyToHaveRightRadius, inPoint2D.Y * moduleToApplyToHaveRightRadius, this.radius);
            outV = norm - this.radius;
            return this.Frame.ToAbsolute(new GalriVo.Base.Geometry.Point(inPoint2D.X * moduleToApplyToHaveRightRadius, inPoint2D.Y * moduleToApplyToHaveRightRadius, norm - this.radius));
        }

        public override void AdjustTolerances(ref double ioLinearTolerance, ref double ioAngularTolerance)
        {
            // Computes the chord between two points of the circle an angle ioAngularTolerance
            // apart, which equals 2R·sin(a/2). For R = 10 and a = 0.1 this is about 0.9996, and
            // the linear tolerance is lowered to it if larger.
            double delta = this.Radius * Math.Sin(ioAngularTolerance);
            double norm = this.Radius - this.Radius * Math.Cos(ioAngularTolerance);
            double toleranceToApply = Math.Sqrt(delta * delta + norm * norm);
            ioLinearTolerance = Math.Min(toleranceToApply, ioLinearTolerance);
        }


        #region Fonctions internes

        /// <summary>
        /// Fixed identifier for this type in the known-object system. GetTypeIdentifier returns it
        /// and the hash is built from it.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("48F7634A-C7C7-4A68-BEAA-6EE5CBA91CED");

        [GalriVo.Base.Attributes.PreserveAttribute]
        private static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion Fonctions internes

        // overrides

        /// <returns>Toujours vrai.</returns>
        public override bool GetInformations(System.Text.StringBuilder inStringBuilder)
        {
            // Writes the localized title, the radius and the diameter (twice the radius), each
            // line formatted as a length and ended by a newline.
            inStringBuilder.Append(GalriVo.Geometry.Properties.Resources.CylindricalSurface_Title);
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(GalriVo.Geometry.Properties.Resources.CylindricalSurface_Radius);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(GalriVo.Base.Formats.FormatLengths.FormatLength(this.radius));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(GalriVo.Geometry.Properties.Resources.CylindricalSurface_Diameter);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(GalriVo.Base.Formats.FormatLengths.FormatLength(this.radius * 2));
            inStringBuilder.Append(Environment.NewLine);
            return true;
        }

        public override bool IsSimilar(object inOther)
        {
            CylindricalSurface other = inOther as CylindricalSurface;
            // Radii count as equal within 1e-9 before the base compares frames by similarity.
            if (other == null || !this.radius.EqualsWithTol(other.radius, 1e-9))
            {
                return false;
            }
            return base.IsSimilar(other);
        }

        public bool Equals(CylindricalSurface other)
        {
            // Same radius test as IsSimilar, but the base Equals then requires the very same frame
            // reference.
            if (other == null || !this.radius.EqualsWithTol(other.radius, 1e-9))
            {
                return false;
            }
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            CylindricalSurface other = inOther as CylindricalSurface;
            if (other == null)
            {
                return false;
            }
            bool modify = false;
            // Assigns through Radius so the change is undoable and notified. The non-short-circuit
            // | makes base.Equalise run even when the radius changed, and the result is true if
            // either side changed.
            if (!this.radius.EqualsWithTol(other.radius, 1e-9))
            {
                this.Radius = other.radius;
                modify = true;
            }
            return modify | base.Equalise(inOther);
        }

        public override Guid GetTypeIdentifier()
        {
            return CylindricalSurface.TypeIdentifier;
        }

        public override GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory delegates used by the known-object system. The reader variant is the only
            // way to reach the private reader constructor.
            return () => { return new CylindricalSurface(); };
        }

        public override GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new CylindricalSurface(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(CylindricalSurface) };
        }

        public override object Clone()
        {
            // Clone passes no CopyingInfos, so the copy shares the frame reference.
            return new CylindricalSurface(this);
        }

        public override object Copy(GalriVo.Base.Editables.CopyingInfos inInfos)
        {
            return new CylindricalSurface(this, inInfos);
        }

        public override I2DSpaceTransformer GetTransformer(double inLinearTolerance, double inAngularTolerance)
        {
            return new Cylindrical2DSpaceTransformer(this);
        }

        protected override long WriteRaw(GalriVo.Base.RW.Serializers.IWriter inWriter)
        {
            // Base data first, then "Radius", matching ReadRaw and the reader constructor; the
            // byte count sums both parts.
            long written = base.WriteRaw(inWriter);
            written += inWriter.WriteDouble("Radius", this.radius);
            return written;
        }

        protected override void ReadRaw(GalriVo.Base.RW.Serializers.IReader inReader)
        {
            base.ReadRaw(inReader);
            this.radius = inReader.ReadDouble("Radius");
        }
    }
}
