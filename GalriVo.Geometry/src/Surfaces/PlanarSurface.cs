/*
 * Describes a plane whose parameters are the frame's own X and Y coordinates: GetPoint builds
 * origin + u Vx + v Vy, and GetParameters, To2DSpace and From2DSpace undo that with dot products
 * on the same axes, so uv space and 2D space are the same. The only state is the frame, held by
 * the ElementarySurface base. GetPoint, GetParameters, the offset and the 2D mappings read Frame
 * with no null test, so they need a frame to be set. Orientation comes only from IsReversed, which
 * flips the normal, the plane queries and the offset direction. Equality, similarity and
 * equalisation add only a type check and then defer to the base's frame comparison.
 */
namespace GalriVo.Geometry.Surfaces
{
    using System;
    using GalriVo.Base.Context;

    /// <summary>
    /// Plane through the frame origin spanned by Vx and Vy; u and v are distances along those axes.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownTypeAttribute("GetKnownType")]
    public class PlanarSurface : ElementarySurface, System.IEquatable<PlanarSurface>
    {
        /// <summary>
        /// Constructeur par défaut.<see cref="PlanarSurface"/>.
        /// </summary>
        public PlanarSurface()
        {
        }

        /// <summary>
        /// The given frame is stored by reference, as is, and the sense is passed to the base.
        /// </summary>
        public PlanarSurface(bool inIsReversed, FrameRef inFrame)
            : base(inIsReversed, inFrame)
        {
        }

        protected PlanarSurface(GalriVo.Base.RW.Serializers.IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Null copy infos make the copy share the source's frame object instead of copying it.
        /// </summary>
        public PlanarSurface(PlanarSurface inPlanarSurface) : this(inPlanarSurface, null) { }

        public PlanarSurface(PlanarSurface inPlanarSurface, GalriVo.Base.Editables.CopyingInfos inInfos)
            : base(inPlanarSurface, inInfos)
        {

        }


        public override bool Equals(object obj)
        {
            // Any object that is not a PlanarSurface, including other elementary surfaces, goes
            // through the null path and compares unequal.
            return this.Equals(obj as PlanarSurface);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }


        public override bool TryGetPlane(out GalriVo.Base.Geometry.Plane outPlane)
        {
            // With no frame the world XY plane is returned, and it is still reversed when
            // IsReversed is set, but the result is false.
            outPlane = this.Frame != null ? new GalriVo.Base.Geometry.Plane(this.Frame.Pxy) : GalriVo.Base.Geometry.Plane.Oxy;
            if (this.IsReversed)
            {
                // Orientation flips the plane, as in TryGetBoundedPlane below.
                outPlane.Reverse();
            }
            return this.Frame != null;
        }


        public override bool TryGetBoundedPlane(out BoundedPlane outPlane)
        {
            // Bounds are left empty; only the plane is carried.
            outPlane = this.Frame != null ? new BoundedPlane(this.Frame.Pxy, Range2D.Empty) : BoundedPlane.Oxy;
            if (this.IsReversed)
            {
                outPlane.Reverse();
            }
            return this.Frame != null;
        }

        /// <summary>
        /// The direction is the frame's Z axis and is not flipped for a reversed surface, unlike
        /// GetNormal.
        /// </summary>
        public override bool TryGetDirection(out GalriVo.Base.Geometry.UnitVector outDirection, out GalriVo.Base.Geometry.Point outOrigin)
        {
            outDirection = this.Frame != null ? this.Frame.Vz : GalriVo.Base.Geometry.UnitVector.VZ;
            outOrigin = this.Frame != null ? this.Frame.Po : GalriVo.Base.Geometry.Point.P0;
            return this.Frame != null;
        }

        public override Topology GetTopology()
        {
            return Topology.Plane;
        }

        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            PlanarSurface surface = new PlanarSurface(this);
            // Moves the origin along the surface normal in a fresh frame, so the source frame is
            // untouched; the normal is flipped for a reversed surface.
            GalriVo.Base.Geometry.Frame fr = this.Frame.Fr;
            // On an unreversed surface with origin (0, 0, 0) and Vz = (0, 0, 1), a distance of 2
            // moves the origin to (0, 0, 2); the axes are kept, so u and v keep their meaning.
            fr.Po = fr.Po + this.GetNormal() * inDistance;
            // Set raw: the copy is new, so no undo record is wanted.
            surface.SetFrameRaw(new BasicFrameRef(fr));
            outSurface = surface;
            return true;
        }

        public override GalriVo.Base.Geometry.Point GetPoint(double inU, double inV)
        {
            GalriVo.Base.Geometry.Frame fr = this.Frame.Fr;
            // With origin (1, 0, 0) and the world axes, u = 3, v = 4 gives (4, 4, 0); nothing is
            // scaled, so u and v are lengths when the axes are unit.
            return fr.Po + inU * fr.Vx + inV * fr.Vy;
        }

        public GalriVo.Base.Geometry.Vector GetNormal()
        {
            // The frame Z flipped when reversed; the same for every (u, v).
            return this.IsReversed ? -this.Frame.Vz : this.Frame.Vz;
        }

        public override GalriVo.Base.Geometry.Vector GetNormal(double inU, double inV)
        {
            return this.GetNormal();
        }

        public override void GetSize(Range2D inUVRange, out double outWidth, out double outHeight)
        {
            // The spans are returned as they are, because the parameters are already lengths; a
            // range of 0..5 by 0..2 gives 5 by 2.
            outWidth = inUVRange.Span.X;
            outHeight = inUVRange.Span.Y;
        }

        public override bool GetParameters(GalriVo.Base.Geometry.Point inPoint, out double outU, out double outV)
        {
            GalriVo.Base.Geometry.Frame fr = this.Frame.Fr;
            var origin = fr.Po;
            var vx = fr.Vx;
            var vy = fr.Vy;
            var vz = fr.Vz;
            double dx = inPoint.X - origin.X;
            double dy = inPoint.Y - origin.Y;
            double dz = inPoint.Z - origin.Z;
            // The dot products give frame-local coordinates only if the frame axes are unit and
            // orthogonal.
            outU = dx * vx.X + dy * vx.Y + dz * vx.Z;
            outV = dx * vy.X + dy * vy.Y + dz * vy.Z;
            // On the world frame the point (4, 4, 1) gives u = 4, v = 4 and z = 1, so the method
            // returns false but still fills u and v.
            double z = dx * vz.X + dy * vz.Y + dz * vz.Z;
            // On the plane only if the distance along the normal is below 1e-9; u and v are the
            // projection anyway.
            return (z < 0 ? -z : z) < 1e-9;
        }

        public override void GetParameters(System.Collections.Generic.IList<GalriVo.Base.Geometry.Point> inPointList, out double[] outU, out double[] outV)
        {
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];
            GalriVo.Base.Geometry.Frame fr = this.Frame.Fr;
            var origin = fr.Po;
            var vx = fr.Vx;
            var vy = fr.Vy;
            // Normal distance is not computed, so no on-plane check is made for a list.
            for (int inc = 0; inc < inPointList.Count; inc++)
            {
                GalriVo.Base.Geometry.Point p = inPointList[inc];
                double dx = p.X - origin.X;
                double dy = p.Y - origin.Y;
                double dz = p.Z - origin.Z;
                outU[inc] = dx * vx.X + dy * vx.Y + dz * vx.Z;
                outV[inc] = dx * vy.X + dy * vy.Y + dz * vy.Z;
            }
        }

        /// <summary>
        /// Calcule les plage de variation des paramètres (u,v) de la surface.
        /// </summary>
        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            // Both parameters are unbounded and neither one wraps, so a plane reports no
            // periodicity.
            outURange = Range1D.Infinite;
            outVRange = Range1D.Infinite;
            return Periodicities.None;
        }

        public override GalriVo.Base.Geometry.Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
        {
            if ((inUDegree == Degree.None) && (inVDegree == Degree.None))
                throw new InvalidOperationException("Invalid degree.");
            // The first derivatives are the fixed frame axes, the same for every (u, v).
            if ((inUDegree == Degree.I) && (inVDegree == Degree.None))
                return this.Frame.Vx;
            if ((inVDegree == Degree.I) && (inUDegree == Degree.None))
                return this.Frame.Vy;
            // A plane has no curvature, so every second and mixed derivative is zero.
            return GalriVo.Base.Geometry.Vector.V0;
        }

        public override GalriVo.Base.Geometry.Point2D To2DSpace(GalriVo.Base.Geometry.Point inPoint)
        {
            GalriVo.Base.Geometry.Frame fr = this.Frame.Fr;
            // Vector from the origin to the point; its projections are the same u and v as
            // GetParameters, so 2D space equals uv space.
            GalriVo.Base.Geometry.Vector v = fr.Po | inPoint;
            return new GalriVo.Base.Geometry.Point2D(v * fr.Vx, v * fr.Vy);
        }

        public override GalriVo.Base.Geometry.Point From2DSpace(GalriVo.Base.Geometry.Point2D inPoint2D, out double outU, out double outV)
        {
            // The 2D coordinates pass straight through as u and v, which undoes To2DSpace.
            outU = inPoint2D.X;
            outV = inPoint2D.Y;
            GalriVo.Base.Geometry.Frame fr = this.Frame.Fr;
            return fr.Po + inPoint2D.X * fr.Vx + inPoint2D.Y * fr.Vy;
        }

        #region Fonctions internes

        private static readonly Guid TypeIdentifier = new Guid("8E84C613-2D62-40D7-959B-8FD28A1F181A");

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
            // Only the title is written, because a plane has no size parameter to report.
            inStringBuilder.Append(GalriVo.Geometry.Properties.Resources.PlanarSurface_Title);
            inStringBuilder.Append(Environment.NewLine);
            return true;
        }

        public override bool IsSimilar(object inOther)
        {
            PlanarSurface other = inOther as PlanarSurface;
            if (other == null)
            {
                return false;
            }
            return base.IsSimilar(other);
        }

        public bool Equals(PlanarSurface other)
        {
            if (other == null)
            {
                return false;
            }
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            // A plane has nothing of its own to align, so the result is the base's, which
            // reassigns the frame when the two references differ.
            PlanarSurface other = inOther as PlanarSurface;
            if (other == null)
            {
                return false;
            }
            return base.Equalise(inOther);
        }

        public override Guid GetTypeIdentifier()
        {
            // The GUID is static, so every planar instance returns the same identifier.
            return PlanarSurface.TypeIdentifier;
        }

        public override GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new PlanarSurface(); };
        }

        public override GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // This delegate is the way to reach the protected reader constructor from outside the
            // type.
            return (reader) => { return new PlanarSurface(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PlanarSurface) };
        }

        public override object Clone()
        {
            // Clone passes null copy infos, so the clone shares the frame object; Copy lets the
            // infos copy the frame instead.
            return new PlanarSurface(this);
        }

        public override object Copy(GalriVo.Base.Editables.CopyingInfos inInfos)
        {
            return new PlanarSurface(this, inInfos);
        }
    }
}
