/*
 * Models a surface swept by turning SweptCurve about an axis held through an AxisRef reference. U
 * is the curve parameter and V is the rotation angle. GetPoint evaluates the curve at U and
 * rotates the result by V. GetParameters reverses this: it rotates a point toward the curve
 * start's half-plane, projects it on the curve to get U, then measures its angle to get V. The
 * axis reference takes part in undo/redo, data-contract and reader/writer serialization, copying,
 * reference replacement and comparison, alongside the base swept-surface state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Surfaces
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RevoluteSurface : SweptSurface, IEquatable<RevoluteSurface>
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("C9D0B095-C54B-4A24-9A0D-6F2D64DCF4DB");
        private const PropertyModifications AxisPositionPM = PropertyModifications.NewValue;
        /// <summary>
        /// May be null after Unreference or when null is passed in. TryGetAxis, TryGetDirection,
        /// AxisPositionId and GetReferencedItems allow for null, while the geometry methods and
        /// GetInformations require the axis to be set.
        /// </summary>
        private AxisRef axisPosition;

        /// <summary>
        /// Kept out of the data contract, where AxisPositionId carries the axis as a reference id.
        /// </summary>
        [IgnoreEntityFrameworkAttribute]
        [IgnoreDataMember]
        public AxisRef AxisPosition
        {
            get
            {
                return axisPosition;
            }
            set
            {
                SetAxisPosition(value, true);
            }
        }

        /// <summary>
        /// Both the assignment and the AxisPosition change notification happen inside the callback
        /// handed to SetAddress, together with the old value and the undo/redo choice.
        /// </summary>
        public void SetAxisPosition(AxisRef inValue, bool inManageUndoRedo)
        {
            this.SetAddress(axisPosition, inValue, v =>
            {
                axisPosition = v;
                OnPropertyChanged("AxisPosition", AxisPositionPM);
            }, "AxisPosition", inManageUndoRedo);
        }

        /// <summary>
        /// Assigns directly, with no notification and no undo/redo handling.
        /// </summary>
        public void SetAxisPositionRaw(AxisRef inValue)
        {
            axisPosition = inValue;
        }

        [DataMember(Name = "AxisPosition")]
        public int AxisPositionId
        {
            // -1 stands for no axis; the setter resolves the id back to an AxisRef through
            // ResolveAddress, which assigns the field through its callback.
            get { return axisPosition == null ? -1 : axisPosition.RefId; }
            set { ResolveAddress(value, axisPosition, (r => axisPosition = (AxisRef)r), "AxisPosition"); }
        }

        public RevoluteSurface()
        {
            axisPosition = new BasicAxisRef(Axis.OZ);
        }

        public RevoluteSurface(bool inIsReversed, Curves.Curve inSweptCurve, AxisRef inAxisPosition)
            : base(inIsReversed, inSweptCurve)
        {
            axisPosition = inAxisPosition;
        }

        /// <summary>
        /// Used by the reader delegate; the axis is read as an address after the base state.
        /// </summary>
        private RevoluteSurface(IReader inReader)
            : base(inReader)
        {
            inReader.ReadAddress<AxisRef>("AxisPosition", this, r => axisPosition = r);
        }

        public RevoluteSurface(RevoluteSurface inRevoluteSurface)
            : this(inRevoluteSurface, null)
        { }

        public RevoluteSurface(RevoluteSurface inRevoluteSurface, CopyingInfos inInfos)
            : base(inRevoluteSurface, inInfos)
        {
            // With copying infos, the axis is copied through them; otherwise, as in Clone, the
            // same AxisRef instance is shared, which Equals treats as equal.
            axisPosition = inInfos != null && inRevoluteSurface.axisPosition != null ? inInfos.Copy(inRevoluteSurface.axisPosition) : inRevoluteSurface.axisPosition;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RevoluteSurface);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override void Unreference(bool inManageUndoRedo)
        {
            // The axis is cleared before the base drops its own references.
            SetAxisPosition(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Returns false and OZ when no axis is set; TryGetDirection falls back the same way to VZ
        /// and P0.
        /// </summary>
        public override bool TryGetAxis(out Axis outAxis)
        {
            outAxis = axisPosition != null ? axisPosition.Ax : Axis.OZ;
            return axisPosition != null;
        }

        public override bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            outDirection = axisPosition != null ? axisPosition.Ax.Vx : UnitVector.VZ;
            outOrigin = axisPosition != null ? axisPosition.Ax.Po : Point.P0;
            return axisPosition != null;
        }

        public override Surface.Topology GetTopology()
        {
            return Topology.Revolved;
        }

        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            outSurface = null;
            return false;
        }

        public override Point GetPoint(double inU, double inV)
        {
            var lPoint = SweptCurve.GetPoint(inU);
            // V is an angle, so V = π/2 turns the curve point a quarter turn about the axis.
            var lMatrix = Matrix4x4.CreateFromAxisAngle(axisPosition.Ax, inV);
            lPoint.Transform(lMatrix);
            return lPoint;
        }

        public override bool GetParameters(Point inPoint, out double outU, out double outV)
        {
            var lAxis = axisPosition.Ax;
            var vx = lAxis.Vx;
            var lProjection = lAxis.FindProjection(inPoint);
            var angle = 0.0;
            // A point on the axis has no defined angle, so it is left unrotated.
            if (!lProjection.CoincidesWith(inPoint))
            {
                var v1 = new UnitVector(lProjection, SweptCurve.Ps);
                var v2 = new UnitVector(lProjection, inPoint);
                // The point is rotated about the axis by this angle before its projection onto the
                // curve gives U.
                angle = v2.GetAngle(v1, vx);
            }
            var lPoint = inPoint;
            if (!angle.EqualsWithTolFast(0.0))
            {
                var lMatrix = Matrix4x4.CreateFromAxisAngle(lAxis, angle);
                lPoint.Transform(lMatrix);
            }
            outU = SweptCurve.FindParameterOfProjection(lPoint);
            var lPoint2 = SweptCurve.GetPoint(outU);
            lProjection = lAxis.FindProjection(lPoint2);
            // V is the angle from the found curve point to the original point; a curve point lying
            // on the axis gives V = 0.
            if (!lProjection.CoincidesWith(lPoint2))
            {
                var v1 = new UnitVector(lProjection, lPoint2);
                var v2 = new UnitVector(lProjection, inPoint);
                outV = v1.GetAngle(v2, vx);
            }
            else outV = 0.0;
            return true;
        }

        /// <summary>
        /// Batch form of GetParameters, with names as written: the curve parameter, held in v, goes
        /// to outU, and the angle, held in u, goes to outV.
        /// </summary>
        public override void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV)
        {
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];
            var lAxis = axisPosition.Ax;
            var vx = lAxis.Vx;
            var lCurve = SweptCurve;
            var lPs = lCurve.Ps;
            // Marks points whose curve point lies on the axis, where no angle could be measured.
            var lFlag = new bool[inPointList.Count];

            for (var i = 0; i < inPointList.Count; ++i)
            {
                var lPointOnLine = inPointList[i];
                var lProjection = lAxis.FindProjection(lPointOnLine);
                var angle = 0.0;
                if (!lProjection.CoincidesWith(lPointOnLine))
                {
                    var v1 = new UnitVector(lProjection, lPs);
                    var v2 = new UnitVector(lProjection, lPointOnLine);
                    angle = v2.GetAngle(v1, vx);
                }
                var lPoint = lPointOnLine;
                if (!angle.EqualsWithTolFast(0.0))
                {
                    var lMatrix = Matrix4x4.CreateFromAxisAngle(lAxis, angle);
                    lPoint.Transform(lMatrix);
                }
                var v = lCurve.FindParameterOfProjection(lPoint);
                var lPoint2 = lCurve.GetPoint(v);
                lProjection = lAxis.FindProjection(lPoint2);
                var u = 0.0;
                if (!lProjection.CoincidesWith(lPoint2))
                {
                    var v1 = new UnitVector(lProjection, lPoint2);
                    var v2 = new UnitVector(lProjection, lPointOnLine);
                    u = v1.GetAngle(v2, vx);
                }
                else lFlag[i] = true;
                outU[i] = v;
                outV[i] = u;
            }

            // Each marked point borrows outV from the next unmarked point, searching forward and
            // wrapping to index 0; with marks [true, true, false], index 0 skips index 1 and takes
            // outV[2]. Filled points are unmarked, so later ones may borrow from them. If every
            // point is marked, the search comes back to i2, lIndex stays -1 and outV keeps 0.
            for (var i2 = 0; i2 < lFlag.Length; ++i2)
            {
                if (!lFlag[i2])
                    continue;
                var lIndex = -1;
                var lNxtId = i2 + 1 == lFlag.Length ? 0 : i2 + 1;
                for (var j = 0; j <= lFlag.Length; ++j)
                {
                    if (lNxtId == i2)
                        break;
                    if (lNxtId == lFlag.Length)
                        lNxtId = 0;
                    if (!lFlag[lNxtId])
                    {
                        lIndex = lNxtId;
                        break;
                    }
                    ++lNxtId;
                }
                if (lIndex == -1)
                    continue;
                outV[i2] = outV[lIndex];
                lFlag[i2] = false;
            }
        }

        public override Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            // V is always periodic, and U is periodic only when the curve's GetFullRange returns
            // true.
            outVRange = Range1D.TrigonometricCentered;
            return SweptCurve.GetFullRange(out outURange) ? Periodicities.UPeriodic | Periodicities.VPeriodic : Periodicities.VPeriodic;
        }

        public override Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV)
        {
            // Asking for degree Null in both U and V throws. With only V Null, the swept curve's
            // own U derivative at inU is returned.
            if (inUDegree == Degree.Null && inVDegree == Degree.Null)
                throw new InvalidOperationException("Invalid degree.");
            if (inVDegree == Degree.Null)
                return SweptCurve.GetDerivative(Convert(inUDegree), inU);
            var lAxis = AxisPosition.Ax;
            // With U Null, the vector from the axis origin to the curve point is what gets
            // rotated; otherwise the curve's U derivative is.
            Vector lBase = inUDegree == Degree.Null
                ? lAxis.Po | SweptCurve.GetPoint(inU)
                : SweptCurve.GetDerivative(Convert(inUDegree), inU);
            // Each V derivative (degree I to III) turns the part normal to the axis by a further
            // quarter turn.
            return RotatePerpendicular(lAxis, lBase, inV + (int)inVDegree * Math.PI / 2.0);
        }

        /// <summary>
        /// Example: V degree II at inV = 0 passes an angle of π, which reverses the part normal to
        /// the axis.
        /// </summary>
        private static Vector RotatePerpendicular(Axis inAxis, Vector inVector, double inAngle)
        {
            // The part along the axis is dropped; a vector's transform ignores the translation.
            Vector lPerpendicular = inVector - (inVector * inAxis.Vx) * inAxis.Vx;
            lPerpendicular.Transform(Matrix4x4.CreateFromAxisAngle(inAxis, inAngle));
            return lPerpendicular;
        }

        /// <summary>
        /// Maps the surface degree to the curve degree; Null or any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static Curves.Curve.Degree Convert(Degree inDegree)
        {
            switch (inDegree)
            {
                case Degree.I:
                    return Curves.Curve.Degree.I;
                case Degree.II:
                    return Curves.Curve.Degree.II;
                case Degree.III:
                    return Curves.Curve.Degree.III;
                default:
                    throw new ArgumentOutOfRangeException("inDegree", inDegree, null);
            }
        }

        /// <summary>
        /// Writes the title, then the axis origin and direction as "label = value" lines, each
        /// ended by a newline, and always returns true.
        /// </summary>
        public override bool GetInformations(StringBuilder inStringBuilder)
        {
            /* Title */
            inStringBuilder.Append(Resources.RevoluteSurface_Title);
            inStringBuilder.Append(Environment.NewLine);

            /* Origin */
            inStringBuilder.Append(Resources.RevoluteSurface_Origin);
            inStringBuilder.Append(" = ");
            var lValue = axisPosition.Ax;
            lValue.Po.ToString(inStringBuilder);
            inStringBuilder.Append(Environment.NewLine);

            /* Direction */
            inStringBuilder.Append(Resources.RevoluteSurface_Direction);
            inStringBuilder.Append(" = ");
            lValue = axisPosition.Ax;
            lValue.Vx.ToString(inStringBuilder);
            inStringBuilder.Append(Environment.NewLine);
            return true;
        }

        public override I2DSpaceTransformer GetTransformer(double inLinearTolerance, double inAngularTolerance)
        {
            return null;
        }

        /// <summary>
        /// Base references come first, then the axis when one is set.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var lReferenced in base.GetReferencedItems())
                yield return lReferenced;
            if (axisPosition != null)
                yield return axisPosition;
        }

        /// <summary>
        /// Named by the KnownType attribute on the class; supplies every type from the
        /// application's known-object factory to the data-contract serializer.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Compares axes with AreSimilar, while Equals below requires the very same AxisRef
        /// instance.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as RevoluteSurface;
            if (other == null)
                return false;
            if (!AreSimilar(axisPosition, other.axisPosition))
                return false;
            return base.IsSimilar(other);
        }

        public bool Equals(RevoluteSurface other)
        {
            if (other == null)
                return false;
            if (!ReferenceEquals(axisPosition, other.axisPosition))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Takes the other surface's axis through the AxisPosition setter, which turns undo/redo
        /// management on; the non-short-circuit | always runs base.Equalise as well.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as RevoluteSurface;
            if (other == null)
                return false;
            var result = false;
            if (!ReferenceEquals(axisPosition, other.axisPosition))
            {
                AxisPosition = other.axisPosition;
                result = true;
            }
            return result | base.Equalise(inOther);
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Known-object factories: this one builds a default instance with an OZ axis, and the next
        /// reads one through the private reader constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RevoluteSurface();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new RevoluteSurface(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(RevoluteSurface) };
        }

        public override object Clone()
        {
            return new RevoluteSurface(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new RevoluteSurface(this, inInfos);
        }

        /// <summary>
        /// Only the type is checked here; this override leaves the axis alone and hands the rest to
        /// the base.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as RevoluteSurface;
            if (other == null)
                return false;
            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Replace gets a callback that sets the axis with the given undo/redo choice, and |
            // keeps the base call running whatever the first result is.
            var result = inInfos.Replace(this, axisPosition, inOld, inNew, (v, b) => SetAxisPosition(v, b));
            return result | base.ReplaceReference(inOld, inNew, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // The base state is written before the axis address, and ReadRaw reads in the same
            // order, so the two must stay matched.
            var lBytesWrote = base.WriteRaw(inWriter);
            lBytesWrote += inWriter.WriteAddress("AxisPosition", axisPosition);
            return lBytesWrote;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress<AxisRef>("AxisPosition", this, r => axisPosition = r);
        }
    }
}
