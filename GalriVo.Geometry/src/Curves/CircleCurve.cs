using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Curves
{
    [DebuggerDisplay("CircleCurve Radius={Radius} Po={Frame.Po}")]
    [DataContract()]
    [KnownType("GetKnownType")]
    public class CircleCurve : TrigonometricCurve, IEquatable<CircleCurve>
    {
        private const PropertyModifications FramePM = PropertyModifications.Value;
        private const PropertyModifications RadiusPM = PropertyModifications.Value;

        #region Attributes

        private FrameRef frame;
        /// <summary>
        /// Gets or sets the frame.
        /// </summary>
        /// <value>The frame.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public FrameRef Frame { get => frame; set => SetFrame(value, true); }
        /// <summary>
        /// Set the frame.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> undos evantually previous action and saves this one.</param>
        public void SetFrame(FrameRef inValue, bool inManageUndoRedo)
            => this.SetAddress(frame, inValue, v =>
            {
                // The assignment and the notification run inside the delegate, so that undo and
                // redo replay them through SetAddress with the same notification.
                frame = v;
                this.OnPropertyChanged("Frame", FramePM);
            }, "Frame", inManageUndoRedo);
        /// <summary>
        /// Set the frame without additional info, undo managament and OnPropertyChange thrown.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetFrameRaw(FrameRef inValue)
        {
            // This bypasses undo and change notification. It is meant for callers that manage
            // those themselves.
            frame = inValue;
        }
        /// <summary>
        /// Gets or sets the frame identifier.
        /// </summary>
        /// <value>The frame identifier.</value>
        [DataMember()] public int FrameId
        {
            // A missing frame is serialized as -1.
            get => frame?.RefId ?? -1;
            // The id is resolved through ResolveAddress, and the field is set in the callback. The
            // frame may therefore be assigned only once the referenced item is known.
            set => ResolveAddress(value, frame, r =>
            {
                frame = (FrameRef)r;
            }, "Frame");
        }

        private double radius;
        /// <summary>
        /// Gets or sets the radius.
        /// </summary>
        /// <value>The radius.</value>
        [LengthParameterType(Name = "CircleCurve_Radius", ResourceType = typeof(Resources))]
        [DataMember()] public double Radius { get => radius; set => SetRadius(value, true); }
        /// <summary>
        /// Set the radius length.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> undos evantually previous action and saves this one.</param>
        public void SetRadius(double inValue, bool inManageUndoRedo)
            => this.SetLength(radius, inValue, v =>
            {
                radius = v;
                this.OnPropertyChanged("Radius", RadiusPM);
            }, "Radius", inManageUndoRedo);
        /// <summary>
        /// Set the radius length without additional info, undo managament and OnPropertyChange thrown.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetRadiusRaw(double inValue)
        {
            radius = inValue;
        }
        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve"/> class.
        /// </summary>
        public CircleCurve() : base(Range1D.Trigonometric)
        {
            // The default curve lies in the global XY plane around the origin with radius 15, over
            // the full trigonometric range.
            frame = new BasicFrameRef(GalriVo.Base.Geometry.Frame.OXYZ);
            radius = 15;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve"/> class.
        /// </summary>
        /// <param name="inFrame">The in frame.</param>
        /// <param name="inRadius">The in radius.</param>
        public CircleCurve(FrameRef inFrame, double inRadius) : base(Range1D.Trigonometric)
        {
            frame = inFrame;
            radius = inRadius;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve" /> class.
        /// </summary>
        /// <param name="inRange"></param>
        /// <param name="inFrame"></param>
        /// <param name="inRadius"></param>
        public CircleCurve(Range1D inRange, FrameRef inFrame, double inRadius) : base(inRange)
        {
            frame = inFrame;
            radius = inRadius;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve"/> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected CircleCurve(IReader inReader) : base(inReader)
        {
            // The frame arrives through a callback, because the addressed item may be resolved
            // after this constructor returns.
            inReader.ReadAddress("Frame", this, (Action<FrameRef>)(r => frame = r));

            // Fields are read in the same order WriteRaw writes them: Frame, then Radius.
            radius = inReader.ReadDouble("Radius");
        }

        #endregion Constructor

        #region Constructor by copy

        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve" /> class.
        /// </summary>
        /// <param name="inCircleCurve"></param>
        /// <param name="inRange"></param>
        /// <param name="inFrame"></param>
        protected CircleCurve(CircleCurve inCircleCurve, Range1D inRange, FrameRef inFrame)
            : base(inCircleCurve, inRange)
        {
            frame = inFrame;
            radius = inCircleCurve.radius;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve"/> class.
        /// </summary>
        /// <param name="inCircleCurve">The in circle curve.</param>
        public CircleCurve(CircleCurve inCircleCurve) : this(inCircleCurve, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve"/> class.
        /// </summary>
        /// <param name="inCircleCurve">The in circle curve.</param>
        /// <param name="inInfos">The in infos.</param>
        public CircleCurve(CircleCurve inCircleCurve, CopyingInfos inInfos) : base(inCircleCurve, inInfos)
        {
            // This copy shares the same FrameRef instance with the source. Equals compares frames
            // by reference, so such a copy can compare equal to its source.
            frame = inCircleCurve.frame;
            radius = inCircleCurve.radius;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleCurve" /> class.
        /// </summary>
        /// <param name="inCircleCurve"></param>
        /// <param name="inFrame"></param>
        private CircleCurve(CircleCurve inCircleCurve, Frame inFrame) : base(inCircleCurve, null)
        {
            // The curve's own frame is expressed in inFrame to build an absolute frame. It is
            // wrapped in a new BasicFrameRef, so the copy holds no reference to the source's
            // frame.
            var newFrame = inFrame.ToAbsolute(inCircleCurve.frame.Fr);
            frame = new BasicFrameRef(newFrame);
            radius = inCircleCurve.radius;
        }
        #endregion Constructor by copy
        #region IEquatable
        /// <summary>Determines whether the specified <see cref="object" />, is equal to this instance.</summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj) => Equals(obj as CircleCurve);
        /// <summary>Returns a hash code for this instance.</summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        #endregion IEquatable
        #region IApplyChangedUnits

        /// <summary>
        /// Copies the modified informations by defined UnitsConfiguration.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns><c>true</c> if the unit was recorded.</returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The radius is a length, so it scales by the length factor alone. With a factor of
            // 10, a radius of 15 becomes 150. The frame and base data are converted by the base
            // call.
            var factor = inConfiguration.LengthFactorFromUnit();
            // Undo is not recorded here, but the change notification still fires. ApplyUnitsRaw
            // skips both.
            SetRadius(radius * factor, false);

            return base.ApplyUnits(inConfiguration);
        }
        /// <summary>
        /// Applies the changed units without management.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns><c>true</c> if the unit was recorded.</returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            var factor = inConfiguration.LengthFactorFromUnit();
            SetRadiusRaw(radius * factor);

            return base.ApplyUnitsRaw(inConfiguration);
        }
        #endregion IApplyChangedUnits

        #region IUnreferenceable
        /// <summary>
        /// Unreferences itself and all the referenced. This means setting all reference link to null or to an equivalent.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redo if needed.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The frame is cleared through the setter, so the unreference can be undone when
            // inManageUndoRedo is true.
            SetFrame(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }
        #endregion IUnreferenceable

        #region ITangible and related
        /// <summary>
        /// Try to get the actual point (to build the primitives).
        /// </summary>
        /// <param name="outPoint">The out point.</param>
        /// <returns><c>true</c> if the get succeed, otherwise <c>false</c>.</returns>
        public override bool TryGetPoint(out Point outPoint)
        {
            outPoint = frame.Po;
            return true;
        }
        /// <summary>
        /// Gets the axis.
        /// </summary>
        /// <param name="outAxis">The out axis.</param>
        /// <returns><c>true</c> if success, otherwise <c>false</c></returns>
        public override bool TryGetAxis(out Axis outAxis)
        {
            outAxis = frame.Az;

            return true;
        }
        /// <summary>
        /// Gets the bounded axis.
        /// </summary>
        /// <param name="outAxis">The out axis.</param>
        /// <returns><c>true</c> if success, otherwise <c>false</c></returns>
        public override bool TryGetBoundedAxis(out BoundedAxis outAxis)
        {
            // The axis is the frame's Z axis, bounded by ±radius around the origin, so the bounded
            // axis is as long as the diameter.
            outAxis = new BoundedAxis(frame.Az, new Range1D(-radius, radius));

            return true;
        }
        /// <summary>
        /// Tries to get the direction of the current instance.
        /// </summary>
        /// <param name="outDirection">The direction.</param>
        /// <param name="outOrigin">The origin.</param>
        /// <returns><c>true</c> if the try succeed, otherwise <c>false</c>.</returns>
        public override bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            outOrigin = frame.Po;
            outDirection = frame.Vz;

            return true;
        }
        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <param name="outFrame">The out frame.</param>
        /// <returns><c>true</c> if the try succeed, otherwise <c>false</c>.</returns>
        public override bool TryGetFrame(out Frame outFrame)
        {
            outFrame = frame.Fr;

            return true;
        }
        #endregion ITangible and related

        #region Curve
        /// <summary>
        /// Gets the curve topology.
        /// </summary>
        /// <returns>The topology of the curve.</returns>
        public override Topology GetTopology()
        {
            return Topology.Circle;
        }
        /// <summary>
        /// Gets the length of the curve.
        /// </summary>
        /// <returns></returns>
        public double GetLength()
        {
            // The span may be negative for a reversed range, so the absolute value is taken. A
            // span of 1.5 with radius 10 gives 15.
            var length = Range.Span * radius;

            return length >= 0 ? length : -length;
        }
        /// <summary>
        /// Gets the original curve.
        /// </summary>
        /// <returns>Curve.</returns>
        public override Curve GetOriginalCurve()
        {
            return this;
        }

        #region ICurveEvaluation

        /// <summary>Gets the point.</summary>
        /// <param name="inParameter">The parameter.</param>
        /// <returns>Returns a createdPoint.</returns>
        public override Point GetPoint(double inParameter)
        {
            return frame.GetPoint(radius * Math.Cos(inParameter), radius * Math.Sin(inParameter), 0);
        }
        /// <summary>
        /// Gets the full range.
        /// </summary>
        /// <param name="outRange">The out range.</param>
        /// <returns><c>true</c> if the curve has a full range, otherwise <c>false</c>.</returns>
        public override bool GetFullRange(out Range1D outRange)
        {
            outRange = Range1D.Trigonometric;
            return true;
        }
        /// <summary>
        /// Checks if periodic when the whole curve is adressed.
        /// </summary>
        /// <returns></returns>
        public override bool IsFullRangePeriodic()
        {
            return true;
        }
        /// <summary>
        /// Gets the derivative.
        /// </summary>
        /// <param name="inDegree">The degree.</param>
        /// <param name="inParameter">The parameter to evaluate.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentOutOfRangeException" />
        public override Vector GetDerivative(Degree inDegree, double inParameter)
        {
            switch (inDegree)
            {
                case Degree.I:
                    // These are the first three derivatives of radius·(cos t, sin t) in the
                    // frame's XY plane. The derivatives repeat with period four, so the third one
                    // is the negated first.
                    return radius * frame.GetVector(-Math.Sin(inParameter), Math.Cos(inParameter), 0);
                case Degree.II:
                    return radius * frame.GetVector(-Math.Cos(inParameter), -Math.Sin(inParameter), 0);
                case Degree.III:
                    return radius * frame.GetVector(Math.Sin(inParameter), -Math.Cos(inParameter), 0);

                default:
                    throw new ArgumentOutOfRangeException(nameof(inDegree), inDegree, null);
            }
        }
        /// <summary>
        /// Gets the derivatives of the curves.
        /// </summary>
        /// <param name="inDegree">The degree.</param>
        /// <param name="inParameter">The parameter.</param>
        /// <param name="inSide">The curve is composed of several curves, this defines on which side we want to calculate the derivative.</param>
        /// <param name="ioDerivatives">List of vectors, one for each derivative.</param>
        /// <param name="outPoint">The out point, may be null.</param>
        public override void GetDerivatives(Degree inDegree, double inParameter, DerivativeSideType inSide, Vector[] ioDerivatives, out Point outPoint)
        {
            var cosTime = Math.Cos(inParameter);
            var sinTime = Math.Sin(inParameter);

            outPoint = frame.GetPoint(radius * cosTime, radius * sinTime, 0);

            // Only the first three slots are filled. Extra slots in a longer array are left
            // untouched, and inDegree and inSide do not change the result.
            for (var i = 0; i < ioDerivatives.Length; i++)
            {
                if (i == 0)
                    ioDerivatives[i] = radius * frame.GetVector(-sinTime, cosTime, 0);
                else if (i == 1)
                    ioDerivatives[i] = radius * frame.GetVector(-cosTime, -sinTime, 0);
                else if (i == 2)
                    ioDerivatives[i] = radius * frame.GetVector(sinTime, -cosTime, 0);
                else
                    break;
            }
        }
        /// <summary>
        /// Gets a polyline of the curve.
        /// </summary>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inEval">The in eval, optional, allows to test if the current created point is inside a desirable bounding area. If there is a rejection of a point (inEval returns <c>false</c>), then the algorithm has to focus its point creation towards other desirable areas (in order to get a nice local monotonic angle).</param>
        /// <returns>PolylineCurve.</returns>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
        {
            // rotation management (startAngle is always < endAngle, only the polyline is reverted)
            var totalAngle = Range1D.Trigonometric.Max;

            var startAngle = Range.Min;
            var endAngle = Range.Max;
            var angleToCover = endAngle - startAngle;
            // A negative span means the arc wraps past the period end, so one full turn
            // (totalAngle) is added. For example, Min 5.5 and Max 0.5 give -5.0 + totalAngle. A
            // span of exactly minus one full turn is left alone so that a whole circle is not
            // folded down to zero.
            if (angleToCover < 0 && !Math.Abs(angleToCover).EqualsWithTolFast(totalAngle))
                angleToCover += totalAngle;
            angleToCover = Math.Abs(angleToCover);
            // For an anti-trigonometric arc the covered sweep is the complement of the
            // trigonometric one. The full-turn case is left alone because its complement would be
            // zero.
            if (Orientation == Rotation.AntiTrigo && !angleToCover.EqualsWithTolFast(totalAngle))
                angleToCover = totalAngle - angleToCover;

            // lenghts
            var fullLength = angleToCover * radius;

            // ponctual calculation
            var nbValuesAngle = (int)(angleToCover / inAngularTolerance);
            // Each tolerance gives its own point count. With a sweep of 1.5 rad, radius 10,
            // angular tolerance 0.1 and linear tolerance 0.5, this gives 15 angular values and 30
            // linear values. The linear count drives, so the step is 0.05 rad.
            var nbValuesLinear = (int)(fullLength / inLinearTolerance);
            // The larger count wins, so both tolerances are met by the chosen step.
            var angleDriven = nbValuesLinear < nbValuesAngle;
            var nbValues = angleDriven ? nbValuesAngle : nbValuesLinear;
            // At least three segments are kept, so that a tiny arc or a loose tolerance still
            // yields a polyline with real curvature. A whole circle built from two points would
            // collapse to a line.
            nbValues = nbValues < 3 ? 3 : nbValues;
            var step = angleToCover / nbValues;

            // not precise ?
            if ((angleDriven && step > inAngularTolerance) || (!angleDriven && step * radius > inLinearTolerance))
            {
                nbValues++;
                step = angleToCover / nbValues;
            }
            // reversing step
            if (Orientation == Rotation.AntiTrigo)
                step *= -1;

            // creation of the points
            var wholeCircle = IsFullRanged(out var _);
            // A closed polyline repeats no end point, while an open arc needs nbValues + 1 points.
            var pointList = new List<Point>(wholeCircle ? nbValues : nbValues + 1);
            var f = frame.Fr;
            var pt0 = f.Po;
            var vx = (Vector) f.Vx;
            var vy = (Vector) f.Vy;
            // The points start at startAngle. For an anti-trigonometric arc the step is negative,
            // so the points run backwards from Min around the circle, and only their order is
            // reverted.
            for (var i = 0; i < nbValues; i++)
            {
                // Each angle is computed from i rather than summed step by step, so rounding
                // errors do not build up along the arc.
                var angle = startAngle + i * step;
                var cosAngle = radius * Math.Cos(angle);
                var sinAngle = radius * Math.Sin(angle);
                // This expands frame.GetPoint by hand from the cached origin and axes, which
                // avoids a call and a lookup per point.
                pointList.Add(new Point(pt0.X + cosAngle * vx.X + sinAngle * vy.X, pt0.Y + cosAngle * vx.Y + sinAngle * vy.Y, pt0.Z + cosAngle * vx.Z + sinAngle * vy.Z));
            }

            // add last point if needed
            if (!wholeCircle)
            {
                var cosAngle = radius * Math.Cos(endAngle);
                var sinAngle = radius * Math.Sin(endAngle);
                pointList.Add(new Point(pt0.X + cosAngle * vx.X + sinAngle * vy.X, pt0.Y + cosAngle * vx.Y + sinAngle * vy.Y, pt0.Z + cosAngle * vx.Z + sinAngle * vy.Z));
            }

            // The closed flag must agree with the capacity chosen above. A whole circle gets no
            // duplicated end point.
            return new PolylineCurve(pointList, wholeCircle);
        }
        /// <summary>
        /// Finds the orthogonal projection of the specified point on the curve to a parameter. If the point isn't on the curve, the projected point is chosen according to a algorithm specific to the curve.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <returns>The parameter.</returns>
        public override double FindParameterOfProjection(Point inPoint)
        {
            var vector = frame.ToRelative2D(inPoint);
            // At the center every parameter is equally near, and Atan2 would give an arbitrary
            // angle. The start parameter Ts is returned instead. The threshold compares the
            // squared norm, so it is 1e-9 squared.
            if (vector.SqrNorm < 1e-9 * 1e-9)
                return Ts;
            var t = Math.Atan2(vector.Y, vector.X);
            // Atan2 returns a value in (-π, π], so it is mapped into the curve's period before it
            // is compared with the range.
            t = PeriodRange.FitPeriodic(t);

            // Parameters that coincide with Ts within tolerance are snapped to it, so that a point
            // at the seam gives the start parameter rather than its value one period away.
            if (AreCoincidentParameters(t, Ts))
                t = Ts;

            return t;
        }
        #endregion ICurveEvaluation
        /// <summary>
        /// Creates a new instance of class from this object, but with a new range.
        /// This is a basic copy: only the Curve specific informations are retained: refers the MakeCopy methods 
        /// to get a similar copy of an ICurve.
        /// </summary>
        /// <param name="inRange">The in range.</param>
        /// <returns>Curve.</returns>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            // MakeBasicCopy gives the copy its own frame copy from frame.MakeBasicCopy(), unlike
            // the CopyingInfos constructor.
            return new CircleCurve(this, inRange, frame.MakeBasicCopy());
        }
        /// <summary>
        /// Determines whether this instance is full circle the specified in radius.
        /// </summary>
        /// <param name="inRadius">The in radius of the required circle. If set to 0, this criteria is disabled.</param>
        /// <param name="outCircleCurve">The out circle curve.</param>
        /// <returns><c>true</c> if this instance is a full circle with the specified in radius; otherwise, <c>false</c>.</returns>
        public override bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve)
        {
            outCircleCurve = null;
            // An inRadius of zero or less disables the radius check. Otherwise the radius must
            // match within tolerance before the range is checked.
            if (inRadius > 0 && !radius.EqualsWithTolFast(inRadius))
                return false;
            // The sweep is taken as an absolute value, so a reversed full range also counts as a
            // full circle.
            var range = Range.Max - Range.Min;
            if (range < 0)
                range = -range;
            var eq = range.EqualsWithTolFast(Range1D.Trigonometric.Max);
            if (eq)
                outCircleCurve = this;

            return eq;
        }
        #endregion Curve


        /// <summary>Gets the directly or indirectly (by its children, note it's recursive, so includes the indirect children) contained editable references.</summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }
            // A null frame is skipped, so callers never receive a null item.
            if (frame != null)
                yield return frame;
        }

        #region IInformative members

        /// <summary>
        /// Gets the informations of an object under a string.
        /// </summary>
        /// <param name="inStringBuilder">The in string builder.</param>
        /// <returns><c>true</c> if there were informations to be added, otherwise <c>false</c>.</returns>
        public override bool GetInformations(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append(Resources.CircleCurve_Title);
            inStringBuilder.Append(Environment.NewLine);
            // radius
            inStringBuilder.Append(Resources.CircleCurve_Radius);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(radius));
            inStringBuilder.Append(Environment.NewLine);

            // origin
            inStringBuilder.Append(Resources.CircleCurve_Origin);
            inStringBuilder.Append(" = ");
            frame.Po.ToString(inStringBuilder);

            inStringBuilder.Append(Environment.NewLine);

            // start angle
            inStringBuilder.Append(Resources.CircleCurve_StartAngle);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatAngles.FormatAngle(Range.Min));
            inStringBuilder.Append(Environment.NewLine);

            // end angle
            inStringBuilder.Append(Resources.CircleCurve_EndAngle);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatAngles.FormatAngle(Range.Max));
            inStringBuilder.Append(Environment.NewLine);

            // length
            inStringBuilder.Append(Resources.CircleCurve_Length);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(GetLength()));
            inStringBuilder.Append(Environment.NewLine);

            return true;
        }
        #endregion IInformative members

        #region ITransformableByItsFrame
        /// <summary>
        /// Gets the item defined transformation frame.
        /// </summary>
        /// <returns></returns>
        public override Frame GetItemDefinedTransformationFrame()
        {
            // A curve without a frame transforms relative to the global OXYZ frame.
            if (Frame == null) return GalriVo.Base.Geometry.Frame.OXYZ;
            return Frame.Fr;
        }
        #endregion ITransformableByItsFrame
        #region ICopiable members & overrides
        #region ICopiableAbsolute

        /// <summary>
        /// Copies the current instance absolute allowing to completely remake independant from the current reference environment. <see cref="IReferenceable" />
        /// </summary>
        /// <param name="inFrame">The in frame.</param>
        /// <returns>IAbsoluteableGeometry.</returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            return new CircleCurve(this, inFrame);
        }
        #endregion ICopiableAbsolute

        /// <summary>Determines whether the specified object is different than the original one.</summary>
        /// <param name="inOther">The in other.</param>
        /// <returns>
        ///   <c>true</c> if is similar the specified object; otherwise, <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            // Any type other than CircleCurve, including null, is never similar.
            if ((inOther as CircleCurve) is not CircleCurve other)
                return false;

            // Frames are compared by similarity here, unlike Equals, which requires the same frame
            // instance.
            if (!Editable.AreSimilar(frame, other.frame)) return false;
            if (!radius.EqualsWithTol(other.radius)) return false;

            return base.IsSimilar(inOther);
        }
        #region IEquatable
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(CircleCurve? other)
        {
            if (other == null)
                return false;

            // reference
            if (!ReferenceEquals(frame, other.frame)) return false;
            // radius
            if (!radius.EqualsWithTol(other.radius)) return false;

            //inherited
            return base.Equals(other);
        }
        #endregion IEquatable

        #region IEqualise

        public override bool Equalise(object? inOther)
        {
            if (inOther is not CircleCurve other)
                return false;

            var modify = false;
            // The public setters are used, so each change is recorded for undo and notified.
            if (!ReferenceEquals(frame, other.frame))
            {
                Frame = other.frame;
                modify = true;
            }
            if (!radius.EqualsWithTol(other.radius))
            {
                Radius = other.radius;
                modify = true;
            }

            // The non-short-circuit | makes the base class equalise its members even when this
            // level already changed something.
            return modify | base.Equalise(inOther);
        }
        #endregion IEqualise
        #endregion ICopiable members & overrides

        #region IObjectKnowable members

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the type identifier of this instance class.
        /// </summary>
        /// <returns>Guid.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// This identifier names the type in serialized data, so changing it would stop existing
        /// data from mapping to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new("80F82F8B-3742-423B-AF36-4184A627CC4F");

        /// <summary>
        /// Gets the delegate that creates a default instance of the object.
        /// </summary>
        /// <returns>Returns a delegate that allow to create a default instance (without using reader capabilities).</returns>
        public override InstanciateKnownObjectDelegate? GetInstanciateKnownObjectDelegate()
        {
            // The parameterless constructor gives the OXYZ frame and radius 15.
            return static () => new CircleCurve();
        }

        /// <summary>
        /// Gets the delegate that create an instance of the object filled by an <paramref name="inReader" />.
        /// </summary>
        /// <returns>InstanciateWithReaderKnownObjectDelegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate? GetInstanciateWithReaderKnownObjectDelegate()
        {
            return static reader => new CircleCurve(reader);
        }

        /// <summary>
        /// Gets the known types of an object (withtout recursion, only the current level).
        /// Used for serialization.
        /// </summary>
        /// <returns>Type[].</returns>
        public override Type[]? GetKnownTypes()
        {
            return new[] { typeof(CircleCurve) };
        }
        #endregion IObjectKnowable members

        #region ICloneable overrides members
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new CircleCurve(this);
        }

        /// <summary>Copies the specified info.</summary>
        /// <param name="inInfos">The in infos.</param>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new CircleCurve(this, inInfos);
        }
        #endregion ICloneable members

        #region IReplaceable overrides
        /// <summary>
        /// Replaces members of the instance by the other instance's members.
        /// <param name="inOther">The parameter from which the copy is done.</param>
        /// <param name="inInfos">The replacing informations, to track the non existent references.</param>
        /// <returns><c>true</c> if any property was changed during the copy, and not only the references changed, otherwise <c>false</c></returns>
        /// </summary>
        public override bool Replace(object? inOther, ReplacingInfos inInfos)
        {
            if (inOther is not CircleCurve other)
                return false;

            // Frame and radius are not copied here. They change only through ReplaceReference or
            // Equalise.
            return base.Replace(other, inInfos);
        }

        /// <summary>Replaces one of the references with another one if a reference was used.
        /// This method replaces a reference from a certain object (<paramref name="inOld" />)
        /// by another one (<paramref name="inNew" />) in the current one. This method replaces all subobjects references
        /// that are handled by the current instance, directly or indirectly. 
        /// Behaves slightly differently depending on it's implementation in regards of the type of <paramref name="inInfos" />:
        /// 1) If it's a plain ReplacingInfos then it's enough to call this function alone to insure
        /// the update to a consistent state.
        /// 2) If it the ReplacingInfos is a ReplacingTransactInfos then this  Replace function must be called on all
        /// replaceable parts before calling <see cref="M:GalriVo.Base.Editables.IReplaceable.ManageReplaceUndoRedo(GalriVo.Base.Editables.ReplacingInfos)" /> on
        /// this instance to insure consistent state. If no matching element is found, then the inOld instance is unreferenced.</summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="inOld">The old instance.</param>
        /// <param name="inNew">The new instance.</param>
        /// <param name="inInfos">The in replace informations.</param>
        /// <returns><c>true</c> if any ieditable references changed (internal query or parameters), otherwise <c>false</c></returns>
        /// <exception cref="System.InvalidCastException"><see cref="IMultiReplaceableInfos" />
        /// should not appear here : you should have called first
        /// one of the Multireplace functions of IReplaceable to ensure all the stacks are properly collecting the old</exception>
        /// <see cref="M:GalriVo.Base.Editables.IMultiReplaceableInfos.CollectMappingUndoInfos``1(``0,``0,System.Action{``0})" />
        /// <see cref="M:GalriVo.Base.Editables.IMultiReplaceableInfos.CollectMappingRedoInfos``1(``0,``0,System.Action{``0})" />
        public override bool ReplaceReference(IReferenceable? inOld, IReferenceable? inNew, ReplacingInfos inInfos)
        {
            // SetFrame is passed as the setter, so the replacement follows the undo rule carried
            // by inInfos.
            var modified = inInfos.Replace(this, frame, inOld, inNew, (v, b) => SetFrame(v, b));

            // The | operator again makes the base replacement always run.
            return modified | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion IReplaceable members

        #region IWritable and IReadable members

        /// <summary>
        /// Do the actual write work. To be redefined in all writables (must call the parents write raw too)
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        /// <returns>The number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // WHOLE-CLASS
            var size = base.WriteRaw(inWriter);

            // RANGE is handled at this level
            // FRAME
            size += inWriter.WriteAddress("Frame", frame);

            // RADIUS
            size += inWriter.WriteDouble("Radius", radius);

            return size;
        }

        /// <summary>
        /// Do the actual read work. To be redefined in all readables (must call the parents read raw too)
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // WHOLE-CLASS
            base.ReadRaw(inReader);

            // FRAME
            inReader.ReadAddress("Frame", this, (Action<FrameRef>)(r => { frame = r; }));

            // RADIUS
            radius = inReader.ReadDouble("Radius");
        }
        #endregion IWritable and IReadable members
    }
}
