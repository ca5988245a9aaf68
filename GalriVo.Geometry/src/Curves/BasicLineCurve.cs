using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// A line curve with an axis.
    /// </summary>
    [DebuggerDisplay("BasicLineCurve Po={Axis.Po} L={Range.Span}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class BasicLineCurve : LineCurve, IEquatable<BasicLineCurve>
    {
        #region Fields

        /// <summary>
        /// Stable identity of this type in the known-object registry. Changing it breaks resolution
        /// of persisted instances that carry the identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7E097BCB-9E9B-47F6-82D8-692D538860C9");

        private Axis axis;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the axis.
        /// </summary>
        /// <value>The axis.</value>
        [AxisParameterType(Name = "BasicLineCurve_Axis", ResourceType = typeof(Resources))]
        [DataMember]
        public Axis Axis
        {
            get { return axis; }
            set { SetAxis(value, true); }
        }

        /// <summary>
        /// Sets the axis.
        /// </summary>
        /// <param name="inValue">The new axis.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetAxis(Axis inValue, bool inManageUndoRedo)
        {
            // Field update and notification run inside the callback, so undo/redo replays both.
            this.SetValue(axis, inValue
                , v =>
                {
                    axis = v;
                    OnPropertyChanged("Axis", PropertyModifications.ValueChanged);
                }, "Axis", inManageUndoRedo);
        }

        /// <summary>
        /// Sets the axis raw.
        /// </summary>
        /// <param name="inValue">The axis.</param>
        public void SetAxisRaw(Axis inValue)
        {
            axis = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        public BasicLineCurve()
            : base(Range1D.Unit)
        {
            // The default line lies along Axis.OZ with the unit range, so the curve is usable
            // without further setup.
            axis = Axis.OZ;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inRange">The domain</param>
        /// <param name="inAxis">The lines' axis</param>
        public BasicLineCurve(Range1D inRange
                              , Axis inAxis)
            : base(inRange)
        {
            axis = inAxis;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inPs">A start point</param>
        /// <param name="inPe">An end point</param>
        public BasicLineCurve(Point inPs, Point inPe)
            : base(Range1D.Unit)
        {
            // Uses the raw setter because a curve under construction has no undo history to record
            // into.
            SetRaw(inPs, inPe);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inPs">A start point</param>
        /// <param name="inV">A direction</param>
        public BasicLineCurve(Point inPs, UnitVector inV)
            : base(Range1D.Unit)
        {
            // The range stays unit, so the curve spans one unit along inV starting at inPs.
            axis = new Axis(inPs, inV);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inReader"></param>
        protected BasicLineCurve(IReader inReader)
            : base(inReader)
        {
            // The field name must match the one used by WriteRaw.
            axis = inReader.ReadReadableStruct<Axis>("Axis");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inBasicLineCurve"></param>
        /// <param name="inRange"></param>
        protected BasicLineCurve(BasicLineCurve inBasicLineCurve, Range1D inRange)
            : base(inBasicLineCurve, inRange)
        {
            // Axis is copied by assignment; the new range comes from inRange rather than from the
            // source curve.
            axis = inBasicLineCurve.axis;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inBasicLineCurve"></param>
        public BasicLineCurve(BasicLineCurve inBasicLineCurve)
            : this(inBasicLineCurve, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BasicLineCurve"/> class.
        /// </summary>
        /// <param name="inBasicLineCurve"></param>
        public BasicLineCurve(BasicLineCurve inBasicLineCurve, CopyingInfos inInfos)
            : base(inBasicLineCurve, inInfos)
        {
            axis = inBasicLineCurve.axis;
        }

        #endregion

        #region IEquatable<Curve3D> Members

        /// <summary>
        /// Check if the curves are the same, ignoring the parent or their owner.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as BasicLineCurve);
        }
        
        /// <summary>
        /// Hash the curve.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Equals compares the axis and the range within a tolerance, which no hash of their
            // values can follow (Axis hashes the boxed instance), so equal curves share one hash.
            return typeof(BasicLineCurve).GetHashCode();
        }

        /// <summary>
        /// Apply the given units configuration on the curve.
        /// </summary>
        /// <param name="inConfiguration"></param>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The range is converted in place and "Range" is notified here, because the base
            // notifications cover only what the base converts.
            var result = Range.ApplyUnits(inConfiguration);
            OnPropertyChanged("Range", PropertyModifications.ValueChanged);

            // &= still calls the base even when the range conversion returned false; the result is
            // true only when both steps succeed.
            result &= base.ApplyUnits(inConfiguration);
            return result;
        }

        /// <summary>
        /// Apply the given units configuration on the curve.
        /// </summary>
        /// <param name="inConfiguration"></param>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Same steps as ApplyUnits but without the property-change notification.
            var result = Range.ApplyUnits(inConfiguration);
            result &= base.ApplyUnitsRaw(inConfiguration);
            return result;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Gets the axis cheked if the curve is valid.
        /// </summary>
        /// <returns></returns>
        protected override Axis GetAxis()
        {
            // Returns the stored axis directly; the range determines how much of that axis the
            // curve covers.
            return axis;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets this curve with the given points.
        /// </summary>
        /// <param name="inPs"></param>
        /// <param name="inPe"></param>
        /// <param name="inManageUndoRedo"></param>
        public void Set(Point inPs, Point inPe, bool inManageUndoRedo)
        {
            // Builds an axis at inPs pointing toward inPe, with a range of 0..length. For example,
            // from (0,0,0) to (3,4,0) the length is 5 and the range is 0..5.
            UnitVector v;
            double l;
            // Coincident points give a null direction and zero length, which avoids normalising a
            // zero vector.
            if (inPs.CoincidesWith(inPe))
            {
                v = UnitVector.NULL;
                l = 0;
            }
            else
            {
                Vector vector = inPs | inPe;
                l = vector.Norm;
                // The precomputed norm is passed in so the UnitVector is built from the length
                // already measured.
                v = new UnitVector(vector, l);
            }

            // Axis and range are set as two separate undoable changes, axis first.
            SetAxis(new Axis(inPs
                             , v)
                    , inManageUndoRedo
                );
            SetRange(new Range1D(0
                                 , l)
                     , inManageUndoRedo
                );
        }

        /// <summary>
        /// Sets this curve with the given points.
        /// </summary>
        /// <param name="inPs"></param>
        /// <param name="inPe"></param>
        public void SetRaw(Point inPs, Point inPe)
        {
            // Same construction as Set, without undo records or notifications.
            UnitVector v;
            double l;
            if (inPs.CoincidesWith(inPe))
            {
                v = UnitVector.NULL;
                l = 0;
            }
            else
            {
                Vector vector = inPs | inPe;
                l = vector.Norm;
                v = new UnitVector(vector, l);
            }

            SetAxisRaw(new Axis(inPs
                             , v)
                );
            SetRangeRaw(new Range1D(0
                                 , l)
                );
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets a same basic new copy but with a wide range.
        /// </summary>
        /// <param name="inRange"></param>
        /// <returns></returns>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            // The copy keeps this axis and uses the given range, which may extend past the current
            // ends.
            return new BasicLineCurve(this, inRange);
        }

        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
        }

        /// <summary>
        /// Reverse the direction of the curve.
        /// </summary>
        /// <param name="inManageUndoRedo"></param>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            // Both endpoints are captured before Set, because Set replaces the axis and range from
            // which Ps and Pe are computed.
            Point ps = Ps;
            Point pe = Pe;
            // Rebuilds the line from the swapped points, so the range is reset to 0..length.
            Set(pe, ps, inManageUndoRedo);
        }

        /// <summary>
        /// Reverse the direction of the curve.
        /// </summary>
        public override void ReverseDirectionRaw()
        {
            Point ps = Ps;
            Point pe = Pe;
            SetRaw(pe, ps);
        }

        /// <summary>
        /// Copies the given curve and apply basis to make it absolute.
        /// </summary>
        /// <param name="inFrame"></param>
        /// <returns></returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            // Only the axis is converted to absolute coordinates; the range is a length along the
            // axis and is kept as it is.
            var resultAxis = inFrame.ToAbsolute(axis);
            var result = new BasicLineCurve(this);
            // Raw setter, because the new copy has no undo history.
            result.SetAxisRaw(resultAxis);
            return result;
        }

        /// <summary>
        /// Check if the shapes are similar, ignoring the parent or their owner.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as BasicLineCurve;
            if (other == null)
                return false;

            // The axis is compared first; the base compares the remaining shared state.
            if (!axis.Equals(other.axis))
                return false;

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Check equality between two line curves.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(BasicLineCurve other)
        {
            if (other == null) return false;
            if (!axis.Equals(other.axis)) return false;
            return base.Equals(other);
        }
        /// <summary>
        /// Equalise its value with the other line curve.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool Equalise(object inOther)
        {
            var curve = inOther as BasicLineCurve;
            if (curve == null)
                return false;

            var result = false;
            if (!axis.Equals(curve.axis))
            {
                // Assigns through the property, so the change is recorded for undo/redo.
                Axis = curve.axis;
                result = true;
            }
            // A non-short-circuit |, so the base equalisation always runs.
            return result | base.Equalise(inOther);
        }
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Get a delegate that can instanciate this type.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Used by the known-object factory to create an empty instance, which is then filled
            // by deserialization.
            return delegate { return new BasicLineCurve(); };
        }

        /// <summary>
        /// Get a delegate that can instanciate this type with an IReader parameter.
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory path that creates the instance straight from a reader.
            return delegate(IReader reader) { return new BasicLineCurve(reader); };
        }

        [Preserve]
        private static new IEnumerable<Type> GetKnownType()
        {
            // Serializer hook named by the KnownType attribute; renaming it breaks the attribute
            // lookup.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets all types this instance references.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[]
                {
                    typeof(BasicLineCurve)
                };
        }

        /// <summary>
        /// Clones with null copying infos, so the axis is simply assigned.
        /// </summary>
        public override object Clone()
        {
            return new BasicLineCurve(this);
        }

        /// <summary>
        /// Copies this element, using copying informations.
        /// </summary>
        /// <param name="inInfos"></param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicLineCurve(this, inInfos);
        }
        #endregion

        #region Persistence

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter"></param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long res = base.WriteRaw(inWriter);
            // The axis is written after the base state and must be read back in the same order.
            res += inWriter.WriteWritableStruct("Axis", ref axis);
            return res;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader"></param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            axis = inReader.ReadReadableStruct<Axis>("Axis");
        }

        #endregion
    }
}
