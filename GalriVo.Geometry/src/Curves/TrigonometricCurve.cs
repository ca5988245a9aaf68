using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// Base for curves whose parameter is an angle, adding a Trigo/AntiTrigo orientation on top of
    /// the range kept by Curve. Equality, similarity, copying and persistence all include the
    /// orientation after the base state.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class TrigonometricCurve : Curve
    {
        private Rotation orientation;

        /// <summary>
        /// Gets or sets the orientation of the curve.
        /// </summary>
        /// <value>The orientation.</value>
        [EnumByteParameterType(Name = "TrigonometricCurve_Orientation", ResourceType = typeof(Resources), EnumType =typeof(Rotation) )]
        [DataMember]
        public Rotation Orientation
        {
            get { return orientation; }
            // Goes through the undo-aware path, so a plain property assignment is always recorded
            // for undo/redo.
            set { SetOrientation(value, true); }
        }

        /// <summary>
        /// Sets the orientation.
        /// </summary>
        /// <param name="inValue">The new orientation.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetOrientation(Rotation inValue, bool inManageUndoRedo)
        {
            // The lambda runs only when SetValue applies the change, so the field write and the
            // change notification stay together for both the do and the undo direction.
            this.SetValue(orientation, inValue
                , v =>
                {
                    orientation = v;
                    OnPropertyChanged("Orientation", PropertyModifications.ValueChanged);
                }, "Orientation", inManageUndoRedo);
        }

        /// <summary>
        /// Sets the orientation raw.
        /// </summary>
        /// <param name="inValue">The orientation.</param>
        public void SetOrientationRaw(Rotation inValue)
        {
            // Writes the field with no undo record and no change notification; callers must raise
            // any needed events themselves.
            orientation = inValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrigonometricCurve"/> class.
        /// </summary>
        protected TrigonometricCurve()
            : base(Range1D.Trigonometric)
        {
            orientation = Rotation.Trigo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrigonometricCurve"/> class.
        /// </summary>
        protected TrigonometricCurve(Range1D inRange)
            : base(inRange)
        {
            orientation = Rotation.Trigo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrigonometricCurve"/> class.
        /// </summary>
        protected TrigonometricCurve(IReader inReader)
            : base(inReader)
        {
            // Must read the same byte that WriteRaw writes, under the same "Orientation" key.
            orientation = (Rotation)inReader.ReadEnumAsByte("Orientation");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrigonometricCurve"/> class.
        /// </summary>
        protected TrigonometricCurve(TrigonometricCurve inTrigonometricCurve, Range1D inRange)
            : base(inTrigonometricCurve, inRange)
        {
            orientation = inTrigonometricCurve.orientation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrigonometricCurve"/> class.
        /// </summary>
        protected TrigonometricCurve(TrigonometricCurve inTrigonometricCurve)
            : this(inTrigonometricCurve, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TrigonometricCurve"/> class.
        /// </summary>
        protected TrigonometricCurve(TrigonometricCurve inTrigonometricCurve, CopyingInfos inInfos)
            : base(inTrigonometricCurve, inInfos)
        {
            orientation = inTrigonometricCurve.orientation;
        }
        /// <summary>
        /// Check if the curves are the same, ignoring the parent or their owner.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Delegates to the typed overload; a non-TrigonometricCurve becomes null there and
            // compares unequal.
            return Equals(obj as TrigonometricCurve);
        }

        /// <summary>
        /// Hash the curve.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes by reference identity, unlike Equals, which compares values. Two equal curves
            // may therefore hash differently, so value-keyed hash collections do not treat equal
            // curves as one key.
            return RuntimeHelpers.GetHashCode(this);
        }


        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage undo redo.</param>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
            // Rotation has only two members, so anything other than Trigo becomes Trigo.
            var reversedOrientation = orientation == Rotation.Trigo ? Rotation.AntiTrigo : Rotation.Trigo;
            SetOrientation(reversedOrientation, inManageUndoRedo);
        }
        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        public override void ReverseOrientationRaw()
        {
            var reversedOrientation = orientation == Rotation.Trigo ? Rotation.AntiTrigo : Rotation.Trigo;
            SetOrientationRaw(reversedOrientation);
        }

        /// <summary>
        /// Reverse the direction of the curve.
        /// </summary>
        /// <param name="inManageUndoRedo"></param>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            // Reversing direction flips both the orientation and the range bounds. For example, a
            // range of 0..π becomes π..0 with the opposite orientation, tracing the same points
            // backwards.
            ReverseOrientation(inManageUndoRedo);
            // Range.Max and Range.Min are read after the orientation change, which leaves the
            // range untouched, so the swap uses the original bounds.
            SetRange(new Range1D(Range.Max, Range.Min), inManageUndoRedo);
        }

        /// <summary>
        /// Reverse the direction of the curve.
        /// </summary>
        public override void ReverseDirectionRaw()
        {
            ReverseOrientationRaw();
            SetRangeRaw(new Range1D(Range.Max, Range.Min));
        }

        /// <summary>
        /// Return the trimmed curve from this point to this point.
        /// </summary>
        /// <param name="inTrimStart"></param>
        /// <param name="inTrimEnd"></param>
        /// <param name="inSameOrientation"></param>
        /// <returns></returns>
        public override Curve GetTrimCurve(ITrimmingPoint inTrimStart, ITrimmingPoint inTrimEnd, bool inSameOrientation)
        {
            // Trimming works in parameter space. A null trim point keeps the corresponding bound
            // of the current range.
            var range = GetRange(false, false);

            double val1 = range.Min, val2 =range.Max;
            double non1 = (inTrimStart != null) ? inTrimStart.GetTrimmingParameter(this) : val1;
            double non2 = (inTrimEnd != null) ? inTrimEnd.GetTrimmingParameter(this) : val2;

            // When both trim parameters already match the bounds within tolerance, an untrimmed
            // copy is returned. That copy has its orientation reversed when
            // inSameOrientation is false.
            if (non1.EqualsWithTol(val1) && non2.EqualsWithTol(val2))
            {
                var copy = MakeBasicCopy(Range);
                if (!inSameOrientation)
                    copy.ReverseOrientationRaw();
                return copy;
            }

            if (inTrimStart != null)
                val1 = non1;
            if (inTrimEnd != null)
                val2 = non2;

            //Compute the orientation
            var axisOrientation = orientation;
            if (!inSameOrientation)
            {
                if (orientation == Rotation.Trigo)
                    axisOrientation = Rotation.AntiTrigo;
                else
                    axisOrientation = Rotation.Trigo;
            }
            bool isFullRange;
            // On a full-ranged curve, equal start and end mean one whole turn, not an empty arc,
            // so the other bound is pushed one span further. For example, with a span of 2π and
            // val1 = π under Trigo, val2 becomes 3π.
            if (IsFullRanged(out isFullRange) && isFullRange && val1.EqualsWithTol(val2))
            {
                if (axisOrientation == Rotation.Trigo)
                    val2 = val1 + range.Span;
                else
                    val1 = val2 + range.Span;
            }
            else
            {
                //Complete the parameterization
                if (axisOrientation == Rotation.Trigo)
                {
                    // A Trigo arc wrapping past zero (start 3π/2, end 0) gets its end set to the
                    // trigonometric maximum, so that the range stays increasing.
                    if (val1 > val2 && val2.EqualsWithTol(0))
                        val2 = Range1D.Trigonometric.Max;
                }
                else
                {
                    // This is the mirror case for AntiTrigo, where the start is the bound that can
                    // land on zero.
                    if (val2 > val1 && val1.EqualsWithTol(0))
                        val1 = Range1D.Trigonometric.Max;
                }
            }
            // The copy is built with the computed bounds. Its orientation is flipped afterwards
            // without undo records, because the copy is not yet part of any undo history.
            var curve = MakeBasicCopy(new Range1D(val1, val2));
            if (!inSameOrientation)
                curve.ReverseOrientationRaw();
            return curve;
        }

        /// <summary>
        /// Check if the shapes are similar, ignoring the parent or their owner.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as TrigonometricCurve;
            if (other == null)
                return false;

            // Orientation is compared before the base comparison, so the cheaper check rejects
            // first.
            if (orientation != other.orientation)
                return false;

            return base.IsSimilar(other);
        }


        /// <summary>
        /// Check equality between two trigonometric curves.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TrigonometricCurve other)
        {
            if (other == null) return false;
            if (orientation != other.orientation) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Equalise its value with the other trigometric curve.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool Equalise(object inOther)
        {
            var curve = inOther as TrigonometricCurve;
            if (curve == null)
                return false;

            var result = false;
            if (orientation != curve.orientation)
            {
                // Assigns through the property, so the change is recorded for undo/redo.
                Orientation = curve.orientation;
                result = true;
            }
            // Uses a non-short-circuit |, so base.Equalise always runs even when the orientation
            // already changed.
            return result | base.Equalise(inOther);
        }
        
        [Preserve]
        private static new IEnumerable<Type> GetKnownType()
        {
            // Serializer hook named by the KnownType attribute. It returns every type registered
            // with the application's known-object factory and must not be renamed without updating
            // the attribute.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        /// <summary>
        /// Gets all types this instance references.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            // Lists the types this class itself brings in; subclasses return their own lists.
            return new[]
                {
                    typeof (TrigonometricCurve),
                    typeof (Rotation)
                };
        }
        #region Persistence

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter"></param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base state is written first. ReadRaw and the reader constructor must consume the
            // fields in the same order.
            long res = base.WriteRaw(inWriter);
            // Stored as a single byte, which matches the byte-backed Rotation enum.
            res += inWriter.WriteEnumAsByte<Rotation>("Orientation", (byte)orientation);
            return res;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader"></param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            orientation = (Rotation)inReader.ReadEnumAsByte("Orientation");
        }

        #endregion

        #region Rotation enum
        /// <summary>
        /// The direction of the circle.
        /// </summary>
        [DataContract]
        public enum Rotation : byte
        {
            /// <summary>
            /// Trigonometric direction
            /// </summary>
            [EnumMember]
            Trigo = 0,
            /// <summary>
            /// Anti trigonometric direction
            /// </summary>
            [EnumMember]
            AntiTrigo = 1
        }
        #endregion
    }
}
