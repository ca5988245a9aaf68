/*
 * Models a straight line whose geometry comes from the axis that a subclass returns from GetAxis,
 * while the inherited Range gives the bounds. GetPoint maps a parameter t to Po + t·Vx, and every
 * other member builds on that mapping, on the fixed derivatives, or on the Ps, Pm and Pe points
 * that Curve evaluates at Range.Min, Range.Center and Range.Max. The line is never periodic, and
 * its full range is infinite. Tessellation and bounding boxes use only the two end points, and
 * trimming returns a new two-point BasicLineCurve.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Representations;

#endregion

namespace GalriVo.Geometry.Curves
{
    // Define the “LineCurve” object
    /// <summary>
    /// Abstract class representing a line curve.
    /// </summary>
    /// <remarks>Should be specialised to manage line curve representation, i.e. origin & direction or 2 points.</remarks>
    [DataContract, KnownType("GetKnownType")]
    public abstract class LineCurve: Curve, IEquatable<LineCurve>
    {
        #region Constructeurs 

        /// <summary>
        /// Initializes a unit line curve.
        /// </summary>
        protected LineCurve()
            :
                base(Range1D.Unit)
        {
        }

        /// <summary>
        /// Initializes a line curve with a specific range.
        /// </summary>
        /// <param name="inRange">Range to use.</param>
        protected LineCurve(Range1D inRange)
            : base(inRange)
        {
        }


        /// <summary>
        /// Initialize a new instance of the <see cref="LineCurve"/> class
        /// by reading from  <see cref="IReader"/>.
        /// </summary>
        /// <param name="inReader">Reader to use.</param>
        protected LineCurve(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Initializes a line curve with a specific range.
        /// </summary>
        /// <param name="inLineCurve">Original line curve.</param>
        /// <param name="inRange">Range to use.</param>
        protected LineCurve(LineCurve inLineCurve, Range1D inRange) 
            : base(inLineCurve, inRange)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inLineCurve">Line curve to be copied.</param>
        protected LineCurve(LineCurve inLineCurve)
            : this(inLineCurve, null)
        {
        }

        /// <summary>
        /// Copy constructor particularized by a copying infos.
        /// </summary>
        /// <param name="inLineCurve">Line curve to be copied.</param>
        /// <param name="inInfos">Copying information.</param>
        protected LineCurve(LineCurve inLineCurve, CopyingInfos inInfos)
            : base(inLineCurve, inInfos)
        {
        }

        #endregion

        #region Méthodes et fonctions

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A null or any object that is not a LineCurve becomes null through the as-cast, so
            // the typed Equals returns false.
            return Equals(obj as LineCurve);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash comes from object identity through RuntimeHelpers, as in Curve, and not
            // from the range or the axis.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc cref="Curve.TryGetPoint"/>
        public override bool TryGetPoint(out Point outPoint)
        {
            // Pm is GetPoint(range.Center), the middle of the segment. It throws
            // InvalidOperationException when the center is positive infinity.
            outPoint = Pm;
            return true;
        }

        /// <inheritdoc cref="Curve.TryGetAxis"/>
        public override bool TryGetAxis(out Axis outAxis)
        {
            // The direction goes from Ps to Pe, so it follows the order of the range. If Range.Min
            // > Range.Max, it points against Vx. Ps and Pe throw on infinite bounds.
            outAxis = new Axis(Pm, new UnitVector(Ps, Pe));
            return true;
        }

        /// <inheritdoc cref="Curve.TryGetBoundedAxis"/>
        public override bool TryGetBoundedAxis(out BoundedAxis outAxis)
        {
            // The axis is centered on Pm, and its limits are the signed distances to both ends.
            // For example, with a unit Vx and Range [0,4], Pm is at t=2 and the bounded range is
            // [-2,2].
            outAxis = new BoundedAxis(new Axis(Pm, new UnitVector(Ps, Pe)),
                                      new Range1D(-Pm.GetDistance(Ps), Pm.GetDistance(Pe)));
            return true;
        }

        /// <inheritdoc cref="Curve.TryGetDirection"/>
        public override bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            // The origin given is the midpoint, not the start point Ps.
            outOrigin = Pm;
            outDirection = new UnitVector(Ps, Pe);
            return true;
        }

        /// <inheritdoc cref="Curve.GetTopology"/>
        public override Topology GetTopology()
        {
            return Topology.Line;
        }

        /// <summary>
        /// Gets the cuve length.
        /// </summary>
        /// <returns>Length of the curve.</returns>
        public double GetLength()
        {
            // The span is in parameter units. It matches the geometric length only when Vx has
            // unit norm, because GetPoint scales t by Vx.
            var length = Range.Span;

            // A reversed range gives a negative span, so it is negated. For example, Min=5 and
            // Max=2 gives a length of 3.
            return length < 0 ? -length : length;
        }

        /// <inheritdoc cref="Curve.GetOriginalCurve"/>
        public override Curve GetOriginalCurve()
        {
            return this;
        }

        /// <inheritdoc cref="Curve.GetPoint(double)"/>
        public override Point GetPoint(double inParameter)
        {
            // GetAxis is called on every evaluation, so a change to the axis in the subclass shows
            // up right away.
            var axis = GetAxis();
            return axis.Po + (inParameter*axis.Vx);
        }

        /// <inheritdoc cref="Curve.GetFullRange"/>
        public override bool GetFullRange(out Range1D outRange)
        {
            // Returning false marks the line as non-periodic. Curve.GetRange then uses this
            // infinite range only when a full left or right bound is asked for.
            outRange = Range1D.Infinite;
            return false;
        }

        /// <inheritdoc cref="Curve.IsFullRangePeriodic"/>
        public override bool IsFullRangePeriodic()
        {
            return false;
        }

        /// <inheritdoc cref="Curve.GetTrimCurve"/>
        public override Curve GetTrimCurve(ITrimmingPoint inTrimStart, ITrimmingPoint inTrimEnd,
                                           bool inSameOrientation)
        {
            // Get the range of the current curve and validate
            // if a trimming is needed.
            Range1D curveRange = GetRange(false, false);
            // For a non-periodic curve, GetRange(false, false) returns Range unchanged, so these
            // are the current bounds.
            double curveParameterStart = curveRange.Min;
            double curveParameterEnd = curveRange.Max;

            // Compute the trimming range.
            double trimParameterStart = inTrimStart != null
                                            ? inTrimStart.GetTrimmingParameter(this)
                                            : curveParameterStart;
            double trimParameterEnd = inTrimEnd != null
                                          ? inTrimEnd.GetTrimmingParameter(this) : curveParameterEnd;

            // A trimming point counts as a change only when its parameter differs from the
            // matching bound by more than the EqualsWithTol tolerance.
            bool isDiffTrimmingParameters = !trimParameterStart.EqualsWithTol(curveParameterStart) ||
                                            !trimParameterEnd.EqualsWithTol(curveParameterEnd);

            // No trimming is needed.
            if (!isDiffTrimmingParameters)
            {
                // When nothing changes, the result is a basic copy over the same range.
                return MakeBasicCopy(Range);
            }

            // Trimming need to be considered.
            double curveLength = Range.Max;

            // The end points are rebuilt on the axis. A supplied trimming parameter replaces only
            // its own end, and a missing one keeps the current bound.
            Axis axis = GetAxis();
            var ps = axis.Po + axis.Vx*Range.Min;
            var pe = axis.Po + axis.Vx*curveLength;

            if (inTrimStart != null)
            {
                ps = axis.Po + axis.Vx*trimParameterStart;
            }
            if (inTrimEnd != null)
            {
                pe = axis.Po + axis.Vx*trimParameterEnd;
            }

            // The trimmed result is a new line defined by two points and not by a range on this
            // axis.
            return new BasicLineCurve(ps, pe);
        }

        /// <inheritdoc cref="Curve.GetDerivative(GalriVo.Geometry.Curves.Curve.Degree,double)"/>
        public override Vector GetDerivative(Degree inDegree, double inParameter)
        {
            // A line has a constant first derivative, Vx, and zero higher derivatives, so the
            // parameter is ignored.
            switch(inDegree)
            {
                case Degree.I:
                    return GetAxis().Vx;
                case Degree.II:
                    return Vector.V0;
                case Degree.III:
                    return Vector.V0;
                default:
                    throw new ArgumentOutOfRangeException("inDegree", inDegree, null);
            }
        }

        /// <inheritdoc cref="Curve.GetDerivatives(GalriVo.Geometry.Curves.Curve.Degree,double,GalriVo.Geometry.Curves.Curve.DerivativeSideType,GalriVo.Base.Geometry.Vector[],out GalriVo.Base.Geometry.Point)"/>
        public override void GetDerivatives(Degree inDegree, double inParameter, DerivativeSideType inSide,
                                            Vector[] ioDerivatives, out Point outPoint)
        {
            // The point is computed straight from the axis instead of through GetPoint, which
            // avoids a second GetAxis call.
            Axis axis = GetAxis();
            outPoint = axis.Po + inParameter * axis.Vx;
            int size = ioDerivatives.Length;
            for (int i = 0; i < size; i++)
            {
                if (i == 0)
                {
                    ioDerivatives[i] = axis.Vx;
                }
                else if (i == 1)
                {
                    ioDerivatives[i] = Vector.V0;
                }
                else if (i == 2)
                {
                    ioDerivatives[i] = Vector.V0;
                }
                else
                {
                    // Any entries past index 2 are left as they were, and the loop stops. The
                    // Curve base version throws ArgumentOutOfRangeException in that case.
                    break;
                }
            }
        }

        /// <inheritdoc cref="Curve.GetPolyline(double,double,Func{GalriVo.Geometry.Curves.Curve,GalriVo.Base.Geometry.Point,GalriVo.Base.Geometry.Point,bool})"/>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance,
                                                  Func<Curve, Point, Point, bool> inEval)
        {
            // A straight segment needs only its two end points, so the tolerances and the eval
            // function play no part.
            return new PolylineCurve(GetPoint(Range.Min), GetPoint(Range.Max));
        }

        /// <inheritdoc cref="Curve.ComputeBox(GalriVo.Base.Geometry.Frame,double,double,ref GalriVo.Base.Geometry.Range3D)"/>
        public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance,
                                        ref Range3D inBox)
        {
            // The segment lies between its end points, so extending the box by both of them,
            // expressed in the frame, covers the whole line.
            inBox.Extend(inFrame.ToRelative(GetPoint(Range.Min)));
            inBox.Extend(inFrame.ToRelative(GetPoint(Range.Max)));
        }

        /// <inheritdoc cref="Curve.FindParameterOfProjection"/>
        public override double FindParameterOfProjection(Point inPoint)
        {
            Axis axis = GetAxis();
            // This is the dot product of (P − Po) with Vx. It equals the parameter of the
            // orthogonal projection when Vx is unit length. For example, Po at the origin,
            // Vx=(1,0,0) and P=(3,4,0) give 3. The result is not clamped to Range.
            return (inPoint.X - axis.Po.X)*axis.Vx.X + (inPoint.Y - axis.Po.Y)*axis.Vx.Y +
                   (inPoint.Z - axis.Po.Z)*axis.Vx.Z;
        }

        /// <inheritdoc cref="Curve.ParameterToRange"/>
        public override double ParameterToRange(double inParameter)
        {
            // A normalized value is mapped linearly into the range. For example, Range [2,6] and
            // 0.25 give 2 + 4·0.25 = 3.
            return Range.Min + ((Range.Max - Range.Min) * inParameter);
        }

        /// <summary>
        /// Gets the axis defining the line.
        /// </summary>
        /// <returns>Axis defining the line.</returns>
        protected abstract Axis GetAxis();

        /// <inheritdoc cref="Curve.GetInformations" />
        public override bool GetInformations(StringBuilder inStringBuilder)
        {
            // Writes a title line and then origin, direction and length lines, each as a localized
            // label, " = ", the value and a newline.
            inStringBuilder.Append(Resources.LineCurve_Title);
            inStringBuilder.Append(Environment.NewLine);

            Axis axis = GetAxis();

            inStringBuilder.Append(Resources.LineCurve_Origin);
            inStringBuilder.Append(" = ");
            axis.Po.ToString(inStringBuilder);
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.LineCurve_Direction);
            inStringBuilder.Append(" = ");
            axis.Vx.ToString(inStringBuilder);
            inStringBuilder.Append(Environment.NewLine);

            inStringBuilder.Append(Resources.LineCurve_Length);
            inStringBuilder.Append(" = ");
            // The length uses FormatLengths, so it shows in the configured length format and not
            // as a raw double.
            inStringBuilder.Append(FormatLengths.FormatLength(GetLength()));
            inStringBuilder.Append(Environment.NewLine);

            // Always returns true, which signals that line information is available.
            return true;
        }

        /// <inheritdoc cref="ISimilar.IsSimilar(Object)" />
        public override bool IsSimilar(Object inOther)
        {
            var other = inOther as LineCurve;
            // Only another LineCurve can be similar. After that, Curve compares the ranges and the
            // base state.
            return other != null && base.IsSimilar(other);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
        public bool Equals(LineCurve other)
        {
            // Only another LineCurve can be equal, and then Curve decides on the range and the
            // base equality.
            return other != null && base.Equals(other);
        }

        /// <inheritdoc cref="IEqualisable.Equalise(Object)" />
        public override bool Equalise(object inOther)
        {
            var other = inOther as LineCurve;

            if (other == null)
            {
                return false;
            }

            // The base call copies the range through the Range setter, which goes through SetValue
            // with undo/redo. It returns true if anything changed.
            return base.Equalise(inOther);
        }

        [Preserve]
        // ReSharper disable once UnusedMethodReturnValue.Local
        private static IEnumerable<Type> GetKnownType()
        {
            // Used by the DataContract KnownType attribute. It returns every type registered in
            // the application's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <include file='IncludeDocumentation.xml' path='//Members[@Name="INT_GetKnownTypes"]/docMethod/*' />
        public override Type[] GetKnownTypes()
        {
            // Only LineCurve is reported here. Curve reports its own type in the same way.
            return new[]
                       {
                           typeof (LineCurve)
                       };
        }

        #endregion
    }
}
