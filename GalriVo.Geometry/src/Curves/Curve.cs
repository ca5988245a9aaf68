#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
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
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Representations;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Providers;

#endregion

namespace GalriVo.Geometry.Curves
{
    // Define the “Curve” object.
    /// <summary>
    ///     This is a root abstract class for curves a CAD envirronment has to manage.
    /// </summary>
    /// <remarks>
    ///     A Curve definition has to consider :<br />
    ///     - the curve itself : what’s the geometrical definition ? (line, arc, spline) <br />
    ///     - the curve limits<br />
    ///     - the topology of this curve : can be defined simply as the second order continuous piecewise set of
    ///     <see
    ///         cref="T:GalriVo.Base.Geometry.Point" />
    ///     .<br />
    ///     Some of these have an affine space iso model (<see cref="T:GalriVo.Geometry.Curves.LineCurve" />,
    ///     <see
    ///         cref="T:GalriVo.Geometry.Curves.CircleCurve" />
    ///     ,...) and as such
    ///     this information is accessible directly from Curve accessors.
    /// </remarks>
    [DataContract, KnownType("GetKnownType")]
    public abstract class Curve : Referenceable, ICurve, IGeometricalInformationsProvider, IEquatable<Curve>
    {
        #region Types

        /// <summary>
        ///     Derivative degree enumeration.<br />
        ///     <list type="bullet">
        ///         <item>
        ///             <term>I</term>
        ///             <description>Gets the curve first order derivative.</description>
        ///         </item>
        ///         <item>
        ///             <term>II</term>
        ///             <description>Gets the curve second order derivative.</description>
        ///         </item>
        ///         <item>
        ///             <term>III</term>
        ///             <description>Gets the curve III order derivative.</description>
        ///         </item>
        ///     </list>
        /// </summary>
        /// <seealso cref="GalriVo.Geometry.Curves.Curve.GetDerivative" />
        public enum Degree : byte
        {
            /// <summary>
            ///     First derivative.
            /// </summary>
            I,
            /// <summary>
            ///     Second derivative.
            /// </summary>
            II,
            /// <summary>
            ///     Third derivative.
            /// </summary>
            III,

            /// <summary>Same as I.</summary>
            Zero = I,

            /// <summary>Same as I.</summary>
            First = I,

            /// <summary>Same as II.</summary>
            Second = II,

            /// <summary>Same as III.</summary>
            Third = III,

            /// <summary>Same as I.</summary>
            Degree0 = I,

            /// <summary>Same as II.</summary>
            Degree1 = II,

            /// <summary>Same as III.</summary>
            Degree2 = III,

            /// <summary>Same as I.</summary>
            D0 = I,

            /// <summary>Same as II.</summary>
            D1 = II,

            /// <summary>Same as III.</summary>
            D2 = III
        }

        /// <summary>
        ///     Derivative side enumeration :<br />
        /// </summary>
        /// <seealso cref="GalriVo.Geometry.Curves.Curve.GetDerivative" />
        public enum DerivativeSideType : byte
        {
            /// <summary>
            ///     no side. (unknown between left and right)
            /// </summary>
            None,

            /// <summary>
            ///     left side.
            /// </summary>
            Left,

            /// <summary>
            ///     right side.
            /// </summary>
            Right
        }

        /// <summary>
        ///     Topology enumeration :<br />
        ///     <list type="bullet">
        ///         <item>
        ///             <term>Unknown</term>
        ///             <description>Unidentified type.</description>
        ///         </item>
        ///         <item>
        ///             <term>Line</term>
        ///             <description>
        ///                 <see cref="T:GalriVo.Geometry.Curves.LineCurve" />
        ///                 type.
        ///             </description>
        ///         </item>
        ///         <item>
        ///             <term>Circle</term>
        ///             <description>
        ///                 <see cref="T:GalriVo.Geometry.Curves.CircleCurve" />
        ///                 type.
        ///             </description>
        ///         </item>
        ///         <item>
        ///             <term>BSpline</term>
        ///             <description>
        ///                 <see cref="T:GalriVo.Geometry.Curves.BSplineCurve" />
        ///                 type.
        ///             </description>
        ///         </item>
        ///     </list>
        /// </summary>
        public enum Topology
        {
            /// <summary>
            ///     Unidentified type.
            /// </summary>
            Unknown,

            /// <summary>
            ///     <see cref="T:GalriVo.Geometry.Curves.LineCurve" />
            ///     type.
            /// </summary>
            Line,

            /// <summary>
            ///     <see cref="T:GalriVo.Geometry.Curves.CircleCurve" />
            ///     type.
            /// </summary>
            Circle,

            /// <summary>
            ///     <see cref="T:GalriVo.Geometry.Curves.EllipseCurve" />
            ///     type.
            /// </summary>
            Ellipse,

            /// <summary>
            ///     <see cref="T:GalriVo.Geometry.Curves.BSplineCurve" />
            ///     type.
            /// </summary>
            BSpline,

            /// <summary>
            ///     <see cref="T:GalriVo.Geometry.Curves.CompositeCurve" />
            ///     type.
            /// </summary>
            Composite,

            /// <summary>
            ///     <see cref="T:GalriVo.Geometry.Curves.PolylineCurve" />
            ///     type.
            /// </summary>
            Polyline,

            /// <summary>
            ///     Same as Unknown.
            /// </summary>
            Undefined = Unknown,

            /// <summary>
            ///     A circle arc.
            /// </summary>
            Arc
        }

        #endregion

        #region Propriétés et indexeurs

        /// <summary>
        /// Parameter interval of the curve. It may be reversed (Min &gt; Max) after an
        /// opposite-orientation trim, and either bound may be infinite for unbounded curves.
        /// </summary>
        private Range1D range;

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_Range"]/docParameters/docParameter'/>
        [Range1DParameterType(Name = "Curve_Range", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public virtual Range1D Range
        {
            get { return range; }
            // Goes through SetRange, so every assignment records undo/redo and raises a
            // ChangingParameter notification.
            set { SetRange(value, true); }
        }

        /// <summary>
        ///     Set range value.
        /// </summary>
        /// <param name="inValue">Range value to set.</param>
        /// <param name="inManageUndoRedo">If true, manage the undo/redo process.</param>
        public void SetRange(Range1D inValue, bool inManageUndoRedo)
        {
            // SetValue receives the old and new values and the setter lambda, so undo can replay
            // the same assignment. Whether the lambda runs when the values are equal is decided by
            // SetValue.
            SetValue(range, inValue, v =>
                                     {
                                         range = v;
                                         OnPropertyChanged("Range", PropertyModifications.ChangingParameter);
                                     }, "Range", inManageUndoRedo);
        }

        /// <summary>
        ///     Set range value without undo/redo management nor notification.
        /// </summary>
        /// <param name="inValue">Range value to set.</param>
        public void SetRangeRaw(Range1D inValue)
        {
            // Skips undo and notifications. It is used by GetTrimCurve on a fresh copy that
            // nothing observes yet.
            range = inValue;
        }

        /// <summary>
        ///     Gets the range definition of the curve.
        /// </summary>
        /// <value> This is the limits of the definition of the curve. </value>
        /// <remarks>
        ///     Note : this definition can be a geometrical only, which means that it can’t considerate bounded
        ///     limits.
        /// </remarks>
        public Range1D PeriodRange
        {
            get
            {
                Range1D periodRange;
                // Only periodic curves report a full range. The window starts at the current Min
                // and spans one period. For example, Min 1 and period span 2π give [1, 1+2π].
                if (GetFullRange(out periodRange))
                {
                    // Obtention de la paramètre en cours.
                    return new Range1D(range.Min, range.Min + periodRange.Span);
                }

                // Non-periodic curves have no period, so asking for one is an error rather than
                // returning a default.
                throw new InvalidOperationException(
                    "The property Curve.PeriodRange is not meaningful for non periodic curves.");
            }
        }

        /// <summary>
        ///     Gets or sets the starting parameter.
        /// </summary>
        /// <value>
        ///     It is equivalent to :<br />
        ///     get { return Range.Min; } <br />
        ///     set { range.Min = value; } <br />
        /// </value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public double Ts
        {
            get { return range.Min; }
            // Writes the field directly and bypasses SetRange, so no undo entry is recorded and no
            // change notification is raised.
            set { range.Min = value; }
        }

        /// <summary>
        ///     Gets or sets the ending parameter.
        /// </summary>
        /// <value>
        ///     It is equivalent to :<br />
        ///     get { return Range.Max; } <br />
        ///     set { range.Max = value; } <br />
        /// </value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public double Te
        {
            get { return range.Max; }
            // Same as Ts: a direct field write with no undo entry and no notification.
            set { range.Max = value; }
        }

        /// <summary>
        ///     Gets the starting point of the curve.
        /// </summary>
        /// <value>
        ///     It is equivalent to :<br />
        ///     get { return GetPoint(Ts); }
        /// </value>
        /// <exception cref="T:System.InvalidOperationException">
        ///     Range left has an infinite value, consequently, this property should be ambiguous.
        /// </exception>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Point Ps
        {
            get
            {
                // Only negative infinity is rejected here. A reversed range with Min = +∞ would
                // still reach GetPoint.
                if (range.Min == double.NegativeInfinity)
                {
                    throw new InvalidOperationException("Left unbounded curve has no starting point.");
                }

                return GetPoint(range.Min);
            }
        }

        /// <summary>
        ///     Gets the ending point of the curve.
        /// </summary>
        /// <value>
        ///     It is equivalent to : get { return GetPoint(range.max); } <br />
        /// </value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Point Pe
        {
            get
            {
                if (range.Max == double.PositiveInfinity)
                {
                    throw new InvalidOperationException("Right unbounded curve has no ending point.");
                }

                return GetPoint(range.Max);
            }
        }

        /// <summary>
        ///     Gets the middle point of the curve.
        /// </summary>
        /// <value>
        ///     It is equivalent to :<br />
        ///     get { return GetPoint( Range.Center ) }
        /// </value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Point Pm
        {
            get
            {
                // Only +∞ is tested. A range with infinite bounds gives a Center that is infinite
                // or NaN, and either way GetPoint receives a non-finite parameter.
                if (range.Center == double.PositiveInfinity)
                {
                    throw new InvalidOperationException("Center unbounded curve has no centering point.");
                }

                return GetPoint(range.Center);
            }
        }

        #endregion

        #region Constructeurs

        /// <summary>
        ///     Initializes a curve with a unit range.
        /// </summary>
        protected Curve()
        {
            // The default range is Range1D.Unit, which subclasses such as LineCurve also use.
            range = Range1D.Unit;
        }

        /// <summary>
        ///     Initializes a curve with an explicit range.
        /// </summary>
        /// <param name="inRange">Range to use.</param>
        protected Curve(Range1D inRange)
        {
            range = inRange;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Curve"/> class
        /// by reading from  <see cref="IReader"/>.
        /// </summary>
        /// <param name="inReader">Reader to use.</param>
        protected Curve(IReader inReader)
            : base(inReader)
        {
            // Must read the same "Range" key that WriteRaw writes.
            range = inReader.ReadReadableStruct<Range1D>("Range");
        }

        /// <summary>
        ///     Copies a curve.
        /// </summary>
        /// <param name="inCurve">Original curve.</param>
        /// <param name="inRange">Range to use.</param>
        protected Curve(Curve inCurve, Range1D inRange)
            : base(inCurve, (CopyingInfos)null)
        {
            // The base is given null copying infos and the source range is discarded, so the new
            // curve takes the range passed in.
            range = inRange;
        }

        /// <summary>
        ///     Copy constructor.
        /// </summary>
        /// <param name="inCurve">Curve to be copied.</param>
        protected Curve(Curve inCurve)
            : this(inCurve, null)
        {
        }

        /// <summary>
        ///     Copy constructor particularized by a copying infos.
        /// </summary>
        /// <param name="inCurve">Curve to be copied.</param>
        /// <param name="inInfos">Copying information.</param>
        protected Curve(Curve inCurve, CopyingInfos inInfos)
            : base(inCurve, inInfos)
        {
            range = inCurve.range;
        }

        #endregion

        #region Méthodes et fonctions

        /// <summary>
        ///     Gets the topology of the curve.
        /// </summary>
        /// <returns>Return the topological type of the curve.</returns>
        public abstract Topology GetTopology();

        /// <inheritdoc cref="ICurve.GetOriginalCurve" />
        public abstract Curve GetOriginalCurve();

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetPoint"]/docMethod/*' />
        public abstract Point GetPoint(double inParameter);

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetFullRange"]/docMethod/*' />
        public abstract bool GetFullRange(out Range1D outRange);

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_IsFullRangePeriodic"]/docMethod/*' />
        public abstract bool IsFullRangePeriodic();

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetPolyline"]/docMethod/*' />
        public virtual PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance)
        {
            return GetPolyline(inLinearTolerance, inAngularTolerance, null);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetPolyline"]/docMethod/*' />
        /// <param name="inEval">Eval function.</param>
        public abstract PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance,
                                                  Func<Curve, Point, Point, bool> inEval);

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_ComputeBox"]/docMethod/*' />
        public virtual void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance,
                                       ref Range3D inBox)
        {
            // The base box is only as tight as the polyline tolerances allow. Subclasses with
            // exact extremes can override it, as LineCurve does.
            PolylineCurve polyline = GetPolyline(inLinearTolerance, inAngularTolerance, null);
            // A null polyline leaves the box untouched rather than failing.
            if (polyline == null)
            {
                return;
            }

            int length = polyline.Count;

            for (int i = 0; i < length; i++)
            {
                // Points are converted into the frame's local coordinates before extending, so the
                // box is relative to inFrame.
                inBox.Extend(inFrame.ToRelative(polyline[i]));
            }
        }

        /// <summary>
        ///     Computes a polyline approximating the curve, sampling each interval between the given
        ///     parameters in a fixed number of steps and refining where the tolerances require it.
        /// </summary>
        /// <param name="inLinearTolerance">Linear tolerance.</param>
        /// <param name="inAngularTolerance">Angular tolerance.</param>
        /// <param name="inTs">Ordered parameters delimiting the intervals.</param>
        /// <param name="inNs">Number of steps per interval.</param>
        /// <param name="inEval">Eval function forcing a refinement when it returns true.</param>
        /// <returns>The approximating polyline.</returns>
        protected PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, List<double> inTs,
                                            int inNs, Func<Curve, Point, Point, bool> inEval)
        {
            // Needs at least one parameter in inTs; an empty list throws here. With a single
            // parameter the result has only the start point.
            double previousParameter = inTs[0];
            Point previousPoint = GetPoint(previousParameter);
            // The capacity is only a hint, because refinement can add many more points than
            // inTs.Count.
            var polyline = new PolylineCurve(inTs.Count);
            polyline.Add(previousPoint);

            // The tolerance is shrunk to 75% and then squared, so later tests compare squared
            // lengths without square roots. For example, a tolerance of 0.01 gives 0.0075² =
            // 5.625e-5.
            double sqrLinearTolerance = inLinearTolerance * 0.75;
            sqrLinearTolerance *= sqrLinearTolerance;
            // Floors the squared tolerance at 1e-18 (a 1e-9 distance). This prevents endless
            // subdivision when the tolerance is zero or tiny.
            if (sqrLinearTolerance < 1e-18)
            {
                sqrLinearTolerance = 1e-18;
            }

            double angularTolerance = inAngularTolerance;
            // Stored as sin² so GrowPolygon can compare it with |a×b|² / (|a|²|b|²) without
            // calling trigonometric functions.
            double maxSin2Tolerance = Math.Sin(angularTolerance);
            maxSin2Tolerance *= maxSin2Tolerance;

            for (int i = 0; i < inTs.Count - 1; i++)
            {
                double intervalStart = inTs[i];
                double intervalEnd = inTs[i + 1];
                for (int step = 1; step <= inNs; step++)
                {
                    // Linear interpolation is written as a weighted sum, so step == inNs lands
                    // exactly on intervalEnd. For example, with 4 steps over [0, 2], step 1 gives
                    // (3·0 + 1·2)/4 = 0.5.
                    double parameter = ((inNs - step) * intervalStart + step * intervalEnd) / inNs;
                    Point point = GetPoint(parameter);
                    // Tangents are passed as V0 so that GrowPolygon computes them lazily only when
                    // the angular test is reached.
                    GrowPolygon(sqrLinearTolerance, angularTolerance, maxSin2Tolerance, previousPoint,
                                previousParameter, Vector.V0, point, parameter, Vector.V0, polyline, inNs, inEval);
                    previousParameter = parameter;
                    previousPoint = point;
                }
            }

            return polyline;
        }

        /// <summary>
        /// Recursive bisection. It always appends inPe, never inPs, so the caller must have already
        /// added the first point. The recursion depth is bounded only by the parameter tolerance
        /// test at the top.
        /// </summary>
        private void GrowPolygon(double inSqrLinearTolerance, double inAngularTolerance, double inMaxSin2Tolerance,
                                 Point inPs, double inTs, Vector inVs, Point inPe, double inTe, Vector inVe,
                                 PolylineCurve ioPolyline, int inNs, Func<Curve, Point, Point, bool> inEval)
        {
            // Stops once the parameter interval collapses within tolerance, whatever the other
            // tests say. This is the recursion's guaranteed exit.
            if (inTs.EqualsWithTolFast(inTe))
            {
                ioPolyline.Add(inPe);
                return;
            }

            // The caller's eval can force a split even when the chord is already short.
            bool mustSplit = inEval != null && inEval(this, inPs, inPe);
            Vector chord = inPs | inPe;
            double sqrChord = chord * chord;
            // A chord shorter than the tolerance is accepted as is.
            if (!mustSplit && sqrChord < inSqrLinearTolerance)
            {
                ioPolyline.Add(inPe);
                return;
            }

            double middleParameter = 0.5 * (inTs + inTe);
            Point middlePoint = GetPoint(middleParameter);
            // Cross product of the chord and the vector to the midpoint. Its squared norm divided
            // by |chord|² is the squared distance from the midpoint to the chord line.
            Vector deviation = chord ^ (inPs | middlePoint);
            double sqrDeviation = deviation * deviation;
            double sqrDistance = sqrDeviation / sqrChord;
            if (!mustSplit)
            {
                mustSplit = sqrDistance > inSqrLinearTolerance;
            }

            // The angular checks are skipped when the tolerance is 90° or more.
            if (!mustSplit && inAngularTolerance < Math.PI / 2)
            {
                // V0 means "not yet computed". A genuinely zero derivative is also recomputed on
                // each call.
                if (inVs.X.EqualsWithTolFast(0d) && inVs.Y.EqualsWithTolFast(0d) && inVs.Z.EqualsWithTolFast(0d))
                {
                    try
                    {
                        inVs = GetDerivative(Degree.I, inTs, DerivativeSideType.Right);
                    }
                    catch
                    {
                        // If the derivative cannot be evaluated, the segment is accepted as is
                        // instead of failing the whole polyline.
                        ioPolyline.Add(inPe);
                        return;
                    }
                }

                Vector sideCross = chord ^ inVs;
                double sqrSideCross = sideCross * sideCross;
                // The squared form of sin(angle between chord and start tangent) > sin(tolerance).
                if (sqrSideCross > sqrChord * inVs.SqrNorm * inMaxSin2Tolerance)
                {
                    mustSplit = true;
                }
                else
                {
                    if (inVe.X.EqualsWithTolFast(0d) && inVe.Y.EqualsWithTolFast(0d) && inVe.Z.EqualsWithTolFast(0d))
                    {
                        try
                        {
                            inVe = GetDerivative(Degree.I, inTe, DerivativeSideType.Left);
                        }
                        catch
                        {
                            ioPolyline.Add(inPe);
                            return;
                        }
                    }

                    sideCross = chord ^ inVe;
                    sqrSideCross = sideCross * sideCross;
                    if (sqrSideCross > sqrChord * inVe.SqrNorm * inMaxSin2Tolerance)
                    {
                        mustSplit = true;
                    }
                    else if (inNs > 1 && inVs.GetAngle(inVe) > inAngularTolerance)
                    {
                        mustSplit = true;
                    }
                }
            }

            if (mustSplit)
            {
                // The midpoint tangent is passed as V0 so each half computes it only if needed.
                // Left recursion must run before right to keep the points in order.
                GrowPolygon(inSqrLinearTolerance, inAngularTolerance, inMaxSin2Tolerance, inPs, inTs, inVs,
                            middlePoint, middleParameter, Vector.V0, ioPolyline, inNs, inEval);
                GrowPolygon(inSqrLinearTolerance, inAngularTolerance, inMaxSin2Tolerance, middlePoint,
                            middleParameter, Vector.V0, inPe, inTe, inVe, ioPolyline, inNs, inEval);
                return;
            }

            ioPolyline.Add(inPe);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetDerivative"]/docMethod/*' />
        /// <inheritdoc cref="ICurve.GetDerivative(Curve.Degree,double)" />
        public abstract Vector GetDerivative(Degree inDegree, double inParameter);

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetDerivative"]/docMethod/*' />
        /// <inheritdoc cref="ICurve.GetDerivative(Curve.Degree,double,Curve.DerivativeSideType)" />
        public virtual Vector GetDerivative(Degree inDegree, double inParameter, DerivativeSideType inSide)
        {
            // The default ignores the side. Curves with tangent discontinuities must override this
            // to honour Left or Right.
            return GetDerivative(inDegree, inParameter);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetDerivatives"]/docMethod/*' />
        /// <inheritdoc cref="ICurve.GetDerivatives(Curve.Degree,double,Curve.DerivativeSideType,GalriVo.Base.Geometry.Vector[],out GalriVo.Base.Geometry.Point)" />
        public virtual void GetDerivatives(Degree inDegree, double inParameter, DerivativeSideType inSide,
                                           Vector[] ioDerivatives, out Point outPoint)
        {
            outPoint = GetPoint(inParameter);
            // The array length chooses how many derivative orders are filled, up to 3. A larger
            // array throws ArgumentOutOfRangeException.
            int size = ioDerivatives.Length;
            for (int i = 0; i < size; i++)
            {
                Degree iDgr;
                switch (i)
                {
                    case 0:
                        iDgr = Degree.I;
                        break;

                    case 1:
                        iDgr = Degree.II;
                        break;

                    case 2:
                        iDgr = Degree.III;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("inDegree");
                }
                ioDerivatives[i] = GetDerivative(iDgr, inParameter, inSide);
            }
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_FindParameterOfProjection"]/docMethod/*' />
        public abstract double FindParameterOfProjection(Point inPoint);

        /// <summary>
        ///     Copy a curve at a specified place.
        /// </summary>
        /// <param name="inFrame">Frame used for positionning the curve.</param>
        /// <returns> Returns the new curve. </returns>
        public abstract Curve CopyAbsolute(Frame inFrame);

        /// <summary>
        ///     Makes it a basic copy of the current curve without considering
        ///     any composite invisible parents.
        /// </summary>
        /// <param name="inRange">Range to use.</param>
        /// <returns>Return the basic copy.</returns>
        /// <remarks>
        ///     Warning: this method is for internal/limited usage only.
        /// </remarks>
        public abstract Curve MakeBasicCopy(Range1D inRange);

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_ParameterToRange"]/docMethod/*' />
        public virtual double ParameterToRange(double inParameter)
        {
            // The identity by default. LineCurve maps a normalized 0..1 value into its range.
            return inParameter;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_IsFullCircle"]/docMethod/*' />
        public virtual bool IsFullCircle(double inRadius, out CircleCurve outCircleCurve)
        {
            outCircleCurve = null;
            return false;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_IsFullRanged"]/docMethod/*' />
        public virtual bool IsFullRanged(out bool outPeriodic)
        {
            Range1D fullRange;
            outPeriodic = GetFullRange(out fullRange);
            // For periodic curves only the span length is compared, in absolute value, so a
            // reversed or shifted full period still counts as full. Non-periodic curves must match
            // the range exactly.
            return outPeriodic ?
                (Math.Abs(range.Span)).EqualsWithTol(Math.Abs(fullRange.Span)) : range.Equals(fullRange);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetTrimCurve"]/docMethod/*' />
        /// <inheritdoc cref="ICurve.GetTrimCurve" />
        public virtual Curve GetTrimCurve(ITrimmingPoint inTrimStart, ITrimmingPoint inTrimEnd,
                                          bool inSameOrientation)
        {
            // Both flags are false, so this yields Range itself and never PeriodRange.
            Range1D originalCurveRange = GetRange(false, false);

            // Retrieving the original start and end parameters.
            double curveParameterStart = originalCurveRange.Min;
            double curveParameterEnd = originalCurveRange.Max;

            // Retrieving the trim ranges.
            double trimParameterStart = inTrimStart != null
                                            ? inTrimStart.GetTrimmingParameter(this)
                                            : curveParameterStart;
            // A null trimming point keeps the curve's own bound on that side.
            double trimParameterEnd = inTrimEnd != null
                                          ? inTrimEnd.GetTrimmingParameter(this)
                                          : curveParameterEnd;

            // The trimming parameters replace the curve ones when a trimming point is provided.
            double realParameterStart = inTrimStart != null
                                            ? trimParameterStart
                                            : curveParameterStart;
            double realParameterEnd = inTrimEnd != null
                                          ? trimParameterEnd
                                          : curveParameterEnd;

            // Compute periodic copy
            bool isClosed = IsFullRangePeriodic();
            // On a closed curve, equal start and end mean a full loop, not an empty arc. One
            // period is added to the moving end.
            if (isClosed)
            {
                // In the periodic case,
                if (realParameterStart.EqualsWithTolFast(realParameterEnd))
                {
                    if (inSameOrientation)
                    {
                        realParameterEnd = realParameterStart + originalCurveRange.Span;
                    }
                    else
                    {
                        // In opposite orientation the start is pushed up by one period, giving a
                        // range with Min > Max. For example, with both ends at 1 and period 2π the
                        // range becomes [1+2π, 1].
                        realParameterStart = realParameterEnd + originalCurveRange.Span;
                    }
                }
                else
                {
                    if (inSameOrientation && realParameterEnd < realParameterStart)
                    {
                        // Unwraps the end so the range runs forward. For example, start 5 and end
                        // 1 with period 2π give end 1+2π.
                        realParameterEnd += originalCurveRange.Span;
                    }
                    if (!inSameOrientation && realParameterStart < realParameterEnd)
                    {
                        realParameterStart += originalCurveRange.Span;
                    }
                }

                // Periodic copies express reversal through a reversed range alone, with no
                // ReverseOrientation call.
                return MakeBasicCopy(new Range1D(realParameterStart, realParameterEnd));
            }

            // Compute non periodic copy
            Curve justTrimmed = MakeBasicCopy(new Range1D(realParameterStart, realParameterEnd));

            // Reversing the curve if copy with opposite orientation is required.
            if (!inSameOrientation)
            {
                // The orientation is reversed first and then the swapped range is written raw.
                // Both steps skip undo, since the copy is new.
                justTrimmed.ReverseOrientationRaw();
                justTrimmed.SetRangeRaw(new Range1D(realParameterEnd, realParameterStart));
            }

            return justTrimmed;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_ReverseOrientation"]/docMethod/*' />
        public abstract void ReverseOrientation(bool inManageUndoRedo);

        /// <summary>
        /// A non-periodic curve can widen either end to its full range on its own. A periodic curve
        /// accepts only both flags or neither: both gives PeriodRange and neither gives Range.
        /// </summary>
        internal Range1D GetRange(bool inUsesLeftFullRange, bool inUsesRightFullRange)
        {
            Range1D fullRange;
            if (GetFullRange(out fullRange))
            {
                if ((inUsesLeftFullRange && inUsesRightFullRange) || (!inUsesLeftFullRange && !inUsesRightFullRange))
                {
                    return inUsesRightFullRange ? PeriodRange : Range;
                }

                // Widening only one side of a periodic curve has no defined meaning.
                throw new InvalidOperationException("Inconsistent full range flags.");
            }

            var localR = Range;
            if (inUsesLeftFullRange)
            {
                localR.Min = fullRange.Min;
            }
            if (inUsesRightFullRange)
            {
                localR.Max = fullRange.Max;
            }

            return localR;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_FitParameter"]/docMethod/*' />
        public double FitParameter(double inT)
        {
            // Periodic curves wrap the parameter into the period window. Other curves use
            // Range1D.Fit on the range.
            return IsFullRangePeriodic() ? PeriodRange.FitPeriodic(inT) : range.Fit(inT);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_AreCoincidentParameters"]/docMethod/*' />
        public virtual bool AreCoincidentParameters(double inT1, double inT2)
        {
            return AreCoincidentParameters(inT1, inT2, GetSqrAccuracy(inT1));
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_AreCoincidentParameters"]/docMethod/*' />
        /// <param name="inSqrAccuracy">The square of the wanted accuracy.</param>
        public virtual bool AreCoincidentParameters(double inT1, double inT2, double inSqrAccuracy)
        {
            double distance;
            Range1D periodRange;
            if (GetFullRange(out periodRange))
            {
                // Uses wrapped distance, so parameters one period apart count as coincident.
                distance = periodRange.PeriodicDistance(inT1, inT2);
            }
            else
            {
                distance = inT1 - inT2;
            }

            // Compared squared, so the accuracy argument must already be squared, as
            // GetSqrAccuracy returns.
            return (distance * distance) < inSqrAccuracy;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetSqrAccuracy"]/docMethod/*' />
        public virtual double GetSqrAccuracy(double inT)
        {
            // Turns a 1e-9 spatial accuracy into parameter space by dividing by the squared speed.
            // For example, |C'|² = 4 gives 2.5e-19. A zero derivative gives infinity.
            return 1e-18 / GetDerivative(Degree.I, inT).SqrNorm;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetAccuracy"]/docMethod/*' />
        public virtual double GetAccuracy(double inT)
        {
            // The same 1e-9 spatial accuracy scaled by 1/|C'|. For example, |C'| = 2 gives 5e-10.
            return 1e-09 / GetDerivative(Degree.I, inT).Norm;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetSingularities"]/docMethod/*' />
        public virtual void GetSingularities(bool inUseFullLeft, bool inUseFullRight, List<double> outTs)
        {
            // Clears the caller's list first. By default only the ends are singular, and the
            // full-range flags are ignored.
            outTs.Clear();
            outTs.Add(Ts);
            outTs.Add(Te);
        }

        /// <inheritdoc cref="ICurve.ReverseOrientationRaw" />
        public virtual void ReverseOrientationRaw()
        {
            ReverseOrientation(false);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_ReverseDirection"]/docMethod/*' />
        public abstract void ReverseDirection(bool inManageUndoRedo);

        /// <inheritdoc cref="ICurve.ReverseDirectionRaw" />
        public virtual void ReverseDirectionRaw()
        {
            ReverseDirection(false);
        }

        /// <summary>
        ///     Gets the informations of the curve.
        /// </summary>
        /// <param name="inStringBuilder">String builder where to append informations.</param>
        /// <returns>
        ///     Returns true if the geometrycal informations method is available for this curve, returns false otherwise.
        /// </returns>
        public virtual bool GetInformations(StringBuilder inStringBuilder)
        {
            return false;
        }

        /// <summary>
        ///     Returns the item’s justification.
        /// </summary>
        /// <returns> Returns the frame. </returns>
        public virtual Frame GetItemDefinedTransformationFrame()
        {
            return Frame.OXYZ;
        }

        /// <inheritdoc cref="ISimilar.IsSimilar(Object)" />
        public override bool IsSimilar(Object inOther)
        {
            var other = inOther as Curve;
            return other != null && (range.Equals(other.range) && base.IsSimilar(other));
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
        public bool Equals(Curve other)
        {
            if (other == null)
            {
                return false;
            }

            return range.Equals(other.range) && base.Equals(other);
        }

        /// <inheritdoc cref="IEqualisable.Equalise(Object)" />
        public override bool Equalise(object inOther)
        {
            var other = inOther as Curve;

            if (other == null)
            {
                return false;
            }

            var values = false;
            if (!range.Equals(other.range))
            {
                // Assigned through the Range property, so the change records undo and raises a
                // notification.
                Range = other.range;
                values = true;
            }
            // The bitwise | makes sure base.Equalise always runs, even when the range already
            // changed.
            return values | base.Equalise(inOther);
        }

        [Preserve]
        // ReSharper disable once UnusedMethodReturnValue.Local
        private static IEnumerable<Type> GetKnownType()
        {
            // Called by DataContractSerializer through the KnownType attribute name. It needs
            // ApplicationContext.Current to be set at serialization time.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetKnownTypes"]/docMethod/*' />
        public override Type[] GetKnownTypes()
        {
            return new[]
                   {
                       typeof (Curve)
                   };
        }

        /// <inheritdoc cref="Element.WriteRaw" />
        protected override long WriteRaw(IWriter inWriter)
        {
            long result = base.WriteRaw(inWriter);
            // The key "Range" must match what ReadRaw and the IReader constructor read.
            result += inWriter.WriteWritableStruct("Range", ref range);
            return result;
        }

        /// <inheritdoc cref="Element.ReadRaw" />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            range = inReader.ReadReadableStruct<Range1D>("Range");
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as Curve);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hash by identity, even though Equals compares values. Equal curves can therefore
            // hash differently in hash-based collections.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_TryGetPoint"]/docMethod/*' />
        public virtual bool TryGetPoint(out Point outPoint)
        {
            outPoint = Point.P0;
            return false;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_TryGetAxis"]/docMethod/*' />
        public virtual bool TryGetAxis(out Axis outAxis)
        {
            outAxis = Axis.OZ;
            return false;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_TryGetBoundedAxis"]/docMethod/*' />
        public virtual bool TryGetBoundedAxis(out BoundedAxis outAxis)
        {
            outAxis = BoundedAxis.OZ;
            return false;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_TryGetDirection"]/docMethod/*' />
        public virtual bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            outDirection = UnitVector.VZ;
            outOrigin = Point.P0;
            return false;
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_TryGetFrame"]/docMethod/*' />
        public virtual bool TryGetFrame(out Frame outFrame)
        {
            outFrame = Frame.OXYZ;
            return false;
        }

        #endregion
    }
}
