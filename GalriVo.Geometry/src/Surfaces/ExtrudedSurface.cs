/*
 * Models a surface made by moving a curve in a straight line along an axis vector. u is the
 * curve's own parameter and v is distance along the normalized axis, so a point is the curve point
 * at u plus v times the unit axis. The axis is held as a VectorRef reference. It is set through
 * SetExtrusionAxis for undo and change notification, written and read as an address, and copied or
 * shared by the copy constructor. Parameter inversion projects onto the curve for u and takes the
 * dot product with the unit axis for v. The full v range runs from zero to the axis length.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Curves;

namespace GalriVo.Geometry.Surfaces
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ExtrudedSurface : SweptSurface, IEquatable<ExtrudedSurface>
    {
        /// <summary>
        /// Axis changes are reported through OnPropertyChanged as geometry modifications.
        /// </summary>
        private const PropertyModifications ExtrusionAxisPM = PropertyModifications.GeometryModification;

        #region Properties

        /// <summary>
        /// Shared reference to the axis vector. Its direction sets the sweep direction and its
        /// length (Norm) sets the end of the full v range. The evaluation methods dereference it,
        /// so it must be non-null when they are called.
        /// </summary>
        private VectorRef extrusionAxis;
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public VectorRef ExtrusionAxis
        {
            get { return extrusionAxis; }
            set { SetExtrusionAxis(value, true); }
        }
        public void SetExtrusionAxis(VectorRef inValue, bool inManageUndoRedo)
        {
            // SetAddress receives the old and new references and a callback that stores the field
            // and raises the geometry change. inManageUndoRedo is passed on, so the caller decides
            // whether the change is recorded for undo.
            this.SetAddress(extrusionAxis, inValue, v => { extrusionAxis = v;  OnPropertyChanged(nameof(ExtrusionAxis), ExtrusionAxisPM); }, nameof(ExtrusionAxis), inManageUndoRedo);
        }
        /// <summary>
        /// *** FOR INTERNAL USE ONLY ***
        /// </summary>
        public void SetExtrusionAxisRaw(VectorRef inValue)
        {
            // Assigns the field only, with no change notification and no undo record.
            extrusionAxis = inValue;
        }

        [DataMember]
        public int ExtrusionAxisId
        {
            // Serialized as the referenced object's RefId, with -1 standing for no axis.
            get { return extrusionAxis == null ? -1 : extrusionAxis.RefId; }
            // An incoming id is resolved back to a VectorRef through ResolveAddress, whose
            // callback stores the result.
            set { ResolveAddress(value, extrusionAxis, r => { extrusionAxis = (VectorRef)r; }, "ExtrusionAxis"); }
        }
        #endregion
        #region Constructors

        public ExtrudedSurface()
        {
            // A default surface starts with a BasicVectorRef wrapping Vector.VZ rather than null,
            // so evaluation works before any axis is assigned.
            extrusionAxis = new BasicVectorRef(Vector.VZ);
        }
        public ExtrudedSurface(bool inIsReversed, Curve inSweptCurve, VectorRef inExtrusionAxis) : base(inIsReversed, inSweptCurve)
        {
            // The given axis reference is stored as is and stays shared with the caller.
            this.extrusionAxis = inExtrusionAxis;
        }
        private ExtrudedSurface(IReader inReader) :
            base(inReader)
        {
            // The base constructor has already read the base fields. The axis is then read as an
            // address whose callback assigns the field.
            inReader.ReadAddress<VectorRef>("ExtrusionAxis", this, r => { extrusionAxis = r; });
        }
        public ExtrudedSurface(ExtrudedSurface inExtrudedSurface) :
            this(inExtrudedSurface, null)
        { }
        public ExtrudedSurface(ExtrudedSurface inExtrudedSurface, CopyingInfos inInfos)
            : base(inExtrudedSurface, inInfos)
        {
            // When copying infos are given and an axis is present, the axis is copied through
            // inInfos and the copy gets its own reference. Otherwise the copy shares the source's
            // axis object.
            extrusionAxis = (inInfos != null && inExtrudedSurface.extrusionAxis != null) ? inInfos.Copy(inExtrudedSurface.extrusionAxis) : inExtrudedSurface.extrusionAxis;
        }
        #endregion
        #region 'Object’ Overrides

        public override bool Equals(object obj)
        {
            return Equals(obj as ExtrudedSurface);
        }
        public override int GetHashCode()
        {
            // The hash is the reference identity and does not depend on the axis or the base
            // fields.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion
        public override void Unreference(bool inManageUndoRedo)
        {
            // The axis is detached through the undo-aware setter before the base clears its own
            // references.
            SetExtrusionAxis(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        #region 'Surface’ Overrides

        public override Topology GetTopology()
        {
            return Topology.Extruded;
        }
        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            // No exact offset is produced. When OffsetSurface gets false here, it falls back to
            // moving basis points along the basis normal.
            outSurface = null;
            return false;
        }
        public override Point GetPoint(double inU, double inV)
        {
            Point point = SweptCurve.GetPoint(inU);
            // The axis is normalized, so v measures length along it. With axis (0,0,2), curve
            // point (1,0,0) and v = 3, the result is (1,0,3).
            point += new UnitVector(extrusionAxis.X, extrusionAxis.Y, extrusionAxis.Z) * inV;
            return point;
        }
        public override void GetSize(Range2D inUVRange, out double outWidth, out double outHeight)
        {
            // Width and height are the raw UV parameter spans, with no conversion through curve
            // length or axis length.
            outWidth = inUVRange.Span.X;
            outHeight = inUVRange.Span.Y;
        }
        public override bool GetParameters(Point inPoint, out double outU, out double outV)
        {
            Curve curve = SweptCurve;
            // u comes from projecting the point onto the curve. v is then the part of the
            // remaining offset that lies along the unit axis.
            outU = curve.FindParameterOfProjection(inPoint);
            Point curvePoint = curve.GetPoint(outU);
            UnitVector axis = new UnitVector(extrusionAxis.X, extrusionAxis.Y, extrusionAxis.Z);
            double xa = axis.X;
            double ya = axis.Y;
            double za = axis.Z;
            double dx = inPoint.X - curvePoint.X;
            double dy = inPoint.Y - curvePoint.Y;
            double dz = inPoint.Z - curvePoint.Z;

            // Dot product of the offset from the curve point with the unit axis. Point (1,0,3)
            // against curve point (1,0,0) with direction (0,0,1) gives v = 3. Any part of the
            // offset not along the axis is dropped, and the method always returns true.
            outV = dx * xa + dy * ya + dz * za;
            return true;
        }
        public override void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV)
        {
            // Output arrays match the input count, so an empty list yields two empty arrays.
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];

            Curve curve = SweptCurve;
            // The unit axis is built once and reused for every point. Each point then goes through
            // the same projection and dot-product steps as in the single-point overload.
            UnitVector axis = new UnitVector(extrusionAxis.X, extrusionAxis.Y, extrusionAxis.Z);
            double xa = axis.X;
            double ya = axis.Y;
            double za = axis.Z;
            for (int i = 0; i < inPointList.Count; i++)
            {
                Point point = inPointList[i];
                double u = curve.FindParameterOfProjection(point);
                Point curvePoint = curve.GetPoint(u);
                double dx = point.X - curvePoint.X;
                double dy = point.Y - curvePoint.Y;
                double dz = point.Z - curvePoint.Z;
                double v = dx * xa + dy * ya + dz * za;
                outU[i] = u;
                outV[i] = v;
            }
        }
        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            // v spans zero to the axis length. With axis (0,0,2) the full range is [0, 2], and its
            // end is the curve point plus the whole axis.
            outVRange = new Range1D(0, extrusionAxis.Norm);
            // U periodicity comes from the swept curve's GetFullRange result. v is never reported
            // periodic.
            return SweptCurve.GetFullRange(out outURange) ? Periodicities.UPeriodic : Periodicities.None;
        }
        public override Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
        {
            // A request for no derivative in either direction is rejected.
            if (inUDegree == Degree.None && inVDegree == Degree.None)
                throw new InvalidOperationException("Invalid degree.");
            // Pure u derivatives are the curve's, because the sweep shifts every curve point by
            // the same v offset.
            if (inVDegree == Degree.None)
                return SweptCurve.GetDerivative(Convert(inUDegree), inU);
            // The first v derivative is the unit axis, because the point is linear in v.
            if (inVDegree == Degree.I && inUDegree == Degree.None)
                return new UnitVector(ExtrusionAxis.X, ExtrusionAxis.Y, ExtrusionAxis.Z);
            // Mixed derivatives and v derivatives above the first are zero for a straight sweep.
            return Vector.V0;
        }
        /// <summary>
        /// Maps surface degrees to curve degrees, and None or any other value throws. GetDerivative
        /// only calls this after excluding the case where both degrees are None.
        /// </summary>
        private static Curve.Degree Convert(Degree inDegree)
        {
            switch (inDegree)
            {
                case Degree.I:
                    return Curve.Degree.I;
                case Degree.II:
                    return Curve.Degree.II;
                case Degree.III:
                    return Curve.Degree.III;
                default:
                    throw new ArgumentOutOfRangeException(nameof(inDegree), inDegree, null);
            }
        }
        /// <summary>
        /// Returns the I2DSpaceTransformer corresponding to current surface.
        /// </summary>
        /// <param name="inLinearTolerance">The tolerance to use for transformation.</param>
        /// <returns>The new I2DSpaceTransformer.</returns>
        public override I2DSpaceTransformer GetTransformer(double inLinearTolerance, double inAngularTolerance)
        {
            return new ExtrudedSurface2DSpaceTransformer(this, inLinearTolerance, inAngularTolerance);
        }
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base references come first, then the axis when one is set.
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;

            if (extrusionAxis != null)
                yield return extrusionAxis;
        }
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The KnownType attribute names this method. It gives the data-contract serializer
            // every type registered with the current application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion
        #region 'I2DSpaceTransformer’ Overrides

        public override bool IsSimilar(object inOther)
        {
            ExtrudedSurface other = inOther as ExtrudedSurface;
            if (other == null)
                return false;
            // The axis is checked with Editable.AreSimilar before the base comparison is reached.
            if (!Editable.AreSimilar(extrusionAxis, other.extrusionAxis))
                return false;
            return base.IsSimilar(other);
        }
        public bool Equals(ExtrudedSurface other)
        {
            if (other == null)
                return false;
            // Unlike IsSimilar, this compares the axis with the != operator.
            if (extrusionAxis != other.extrusionAxis)
                return false;
            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            ExtrudedSurface other = inOther as ExtrudedSurface;
            if (other == null)
                return false;
            bool equal = false;

            // A differing axis is copied through the public property, so the change goes through
            // undo and notification.
            if (extrusionAxis != other.extrusionAxis)
            {
                ExtrusionAxis = other.extrusionAxis;
                equal = true;
            }
            // The non-short-circuit | makes the base always equalise as well. The result is true
            // if either level changed something.
            return equal | base.Equalise(inOther);
        }
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion
        #region 'IInstanciable’ Implementations

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factories for the known-object system, one giving a blank surface and one building a
            // surface from a reader.
            return () => new ExtrudedSurface();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new ExtrudedSurface(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ExtrudedSurface) };
        }
        #endregion
        #region 'ICloneable’ Implementations

        public override object Clone()
        {
            return new ExtrudedSurface(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new ExtrudedSurface(this, inInfos);
        }
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            ExtrudedSurface other = inOther as ExtrudedSurface;
            if (other == null)
                return false;
            return base.Replace(other, inInfos);
        }
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives the undo-aware setter as its callback. The | operator keeps
            // the base replacement running even when the axis was replaced.
            bool replaced = inInfos.Replace(this, extrusionAxis, inOld, inNew, (v, b) => SetExtrusionAxis(v, b));
            return replaced | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion
        #region Input and Output

        protected override long WriteRaw(IWriter inWriter)
        {
            long written = base.WriteRaw(inWriter);

            // The axis is written after the base fields, in the same order ReadRaw reads them
            // back.
            written += inWriter.WriteAddress("ExtrusionAxis", extrusionAxis);

            return written;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The base fields are read first, then the axis address, mirroring WriteRaw.
            inReader.ReadAddress<VectorRef>("ExtrusionAxis", this, r => { extrusionAxis = r; });
        }
        #endregion

        /// <summary>
        /// Fixed identifier that GetTypeIdentifier returns for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("{D9ABD2AF-4389-4E5B-A27A-5A1378F2BCF1}");
    }
}
