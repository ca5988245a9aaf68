using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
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

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// Implements the curve base on curve (e.g. polyline) and its direction/orientation.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class SurfaceCurve : Curve, IEquatable<SurfaceCurve>
    {
        private const PropertyModifications CurvePM = PropertyModifications.Other1;

        /// <summary>
        /// A reference to another curve. Every geometric query is passed to it, and most of them
        /// assume it is not null.
        /// </summary>
        private Curve curve;

        /// <summary>
        /// Gets or sets the curve.
        /// </summary>
        /// <value>The curve.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Curve Curve
        {
            get { return curve; }
            set { SetCurve(value, true); }
        }

        /// <summary>
        /// Sets the curve.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetCurve(Curve inValue, bool inManageUndoRedo)
        {
            // SetAddress tracks the curve as a reference, so the change supports undo/redo and
            // reference replacement.
            SetAddress(curve, inValue, v => { curve = v; OnPropertyChanged(nameof(Curve), CurvePM); }, nameof(Curve), inManageUndoRedo);
        }

        /// <summary>
        /// Bypasses undo/redo and change notification.
        /// </summary>
        public void SetCurveRaw(Curve inValue)
        {
            curve = inValue;
        }

        /// <summary>
        /// Gets the curve reference identifier.
        /// </summary>
        /// <value>The curve reference identifier.</value>
        [DataMember]
        public int CurveId
        {
            // -1 marks a missing curve in the serialized id.
            get { return curve?.RefId ?? -1; }
            set { ResolveAddress(value, curve, r => curve = (Curve) r, nameof(Curve)); }
        }

        /// <summary>
        /// The wrapper's own range is the unit range; queries use the inner curve's parameters.
        /// </summary>
        public SurfaceCurve() : base(Range1D.Unit)
        {
            curve = null;
        }

        /// <summary>
        /// Constructor with specified curve.
        /// </summary>
        /// <param name="inCurve">The in curve.</param>
        public SurfaceCurve(Curve inCurve) : base(Range1D.Unit)
        {
            curve = inCurve;
        }

        protected SurfaceCurve(IReader inReader) : base(inReader)
        {
            // Reads the inner curve address in the same position WriteRaw writes it.
            inReader.ReadAddress<Curve>(nameof(Curve), this, r => curve = r);
        }

        public SurfaceCurve(SurfaceCurve inSurfaceCurve) : this(inSurfaceCurve, null)
        {
        }

        public SurfaceCurve(SurfaceCurve inSurfaceCurve, CopyingInfos inInfos) : base(inSurfaceCurve, inInfos)
        {
            // Without copy infos, the copy shares the same inner curve object.
            curve = (inInfos != null && inSurfaceCurve.curve != null) ? inInfos.Copy(inSurfaceCurve.curve) : inSurfaceCurve.curve;
        }

        private SurfaceCurve(SurfaceCurve inSurfaceCurve, Frame inFrame) : base(inSurfaceCurve, null)
        {
            // The inner curve is copied into absolute coordinates, so the result does not share it
            // with this curve.
            curve = inSurfaceCurve.curve.CopyAbsolute(inFrame);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SurfaceCurve);
        }

        /// <summary>
        /// Identity hash, because Equals compares mutable state.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Unreferences the content of this object.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetCurve(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Gets the topology.
        /// </summary>
        /// <returns>This curve's topology.</returns>
        public override Topology GetTopology()
        {
            // Unknown is reported when no curve is set; the other queries need a curve.
            return curve == null ? Topology.Unknown : curve.GetTopology();
        }

        /// <summary>
        /// Gets the original curve.
        /// </summary>
        /// <returns></returns>
        public override Curve GetOriginalCurve()
        {
            // Returns the curve underneath rather than this wrapper; null when none is set.
            return curve?.GetOriginalCurve();
        }

        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
            curve.ReverseOrientation(inManageUndoRedo);
        }

        /// <summary>
        /// Reverses the direction.
        /// </summary>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            curve.ReverseDirection(inManageUndoRedo);
        }

        /// <summary>
        /// Gets the point at indicated parameter.
        /// </summary>
        /// <param name="inParameter">The parameter.</param>
        /// <returns>
        /// The point at indicated parameter
        /// </returns>
        public override Point GetPoint(double inParameter)
        {
            return curve.GetPoint(inParameter);
        }

        /// <summary>
        /// Gets the full range of this curve. For a closed curve, the value of min point for example.
        /// </summary>
        /// <param name="outRange">Output curve's range</param>
        /// <returns>
        /// True if method found full range.
        /// </returns>
        public override bool GetFullRange(out Range1D outRange)
        {
            return curve.GetFullRange(out outRange);
        }

        /// <summary>
        /// Determines whether this full range is periodic.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this curve is periodic; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsFullRangePeriodic()
        {
            return curve.IsFullRangePeriodic();
        }

        /// <summary>
        /// Gets the derivative at indicated parameter.
        /// </summary>
        /// <param name="inDegree">Degree of derivative.</param>
        /// <param name="inParameter">The parameter.</param>
        /// <returns>
        /// Derivative of indicated degree at indicated parameter.
        /// </returns>
        public override Base.Geometry.Vector GetDerivative(Degree inDegree, double inParameter)
        {
            return curve.GetDerivative(inDegree, inParameter);
        }

        /// <summary>
        /// Gets polyline representation.
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inEval">Customized evaluation filter. Can be null. If defined, method should evaluate for given curve, start and end points if operation may continue or should stop. In this case no new points are produced by evaluation.</param>
        /// <returns>
        /// Polyline representation of this object according to given tolerances
        /// </returns>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
        {
            return curve.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
        }

        /// <summary>
        /// Computes box of this curve.
        /// </summary>
        /// <param name="inFrame">The frame for box computation.</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inBox">The output box.</param>
        public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
        {
            // A missing curve leaves the box unchanged.
            if (curve != null)
            {
                curve.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
            }
        }

        /// <summary>
        /// Finds the parameter of projection of point on this curve.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <returns></returns>
        public override double FindParameterOfProjection(Point inPoint)
        {
            return curve.FindParameterOfProjection(inPoint);
        }

        public override Curve MakeBasicCopy(Range1D inRange)
        {
            var result = new SurfaceCurve(this);
            // The shared inner curve from the copy constructor is replaced by a copy limited to
            // inRange, so the original curve is left untouched.
            Curve newCurve = curve.MakeBasicCopy(inRange);
            result.SetCurveRaw(newCurve);
            
            return result;
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
                yield return item;

            if (curve != null)
                yield return curve;
        }

        /// <summary>
        /// Copies this instance in absolute coordinate system.
        /// </summary>
        /// <param name="inFrame">The frame in which this curve is defined.</param>
        /// <returns>
        /// This curve in absolute coordinate system
        /// </returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            return new SurfaceCurve(this, inFrame);
        }

        /// <summary>
        /// Determines whether this curve is similar to other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///   <c>True</c> if this instance is equal to other; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            SurfaceCurve curve1 = inOther as SurfaceCurve;
            if (curve1 == null)
                return false;

            if (!AreSimilar(curve, curve1.curve))
                return false;

            return base.IsSimilar(curve1);
        }

        public bool Equals(SurfaceCurve other)
        {
            if (other == null) return false;

            // Reference comparison: both wrappers must point at the same curve object.
            if (curve != other.curve)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        public override bool Equalise(object inOther)
        {
            SurfaceCurve curve1 = inOther as SurfaceCurve;
            if (curve1 == null)
                return false;

            bool changed = false;

            if (curve != curve1.curve)
            {
                // The public setter is used so the change is recorded for undo/redo.
                Curve = curve1.curve;
                changed = true;
            }

            return changed | base.Equalise(inOther);
        }

        /// <summary>
        /// Called by name from the KnownType attribute, so it must keep this name and must not be
        /// stripped.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new SurfaceCurve();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new SurfaceCurve(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[]
            {
                typeof(SurfaceCurve)
            };
        }

        public override object Clone()
        {
            return new SurfaceCurve(this);
        }


        public override object Copy(CopyingInfos inInfos)
        {
            return new SurfaceCurve(this, inInfos);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            SurfaceCurve surface = inOther as SurfaceCurve;
            // Only the type is checked here; the base does the replacing.
            if (surface == null)
                return false;

            return base.Replace(surface, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The inner curve is swapped for inNew when it matches inOld, using the undoable
            // setter.
            bool changed0 = inInfos.Replace(this, curve, inOld, inNew, (v, b) => SetCurve(v, b));
            return changed0 | base.ReplaceReference(inOld, inNew, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long length = base.WriteRaw(inWriter);
            // The write order must match ReadRaw and the reader constructor.
            length += inWriter.WriteAddress(nameof(Curve), curve);
            return length;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress<Curve>(nameof(Curve), this, r => curve = r);
        }

        /// <summary>
        /// Persisted type identifier; changing it breaks reading of stored data.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("3A4FE66D-084A-417F-BBDB-FE050EAC06A4");
    }
}
