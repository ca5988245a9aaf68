/*
 * Restricts an underlying surface to the region enclosed by a list of boundary curves, and exposes
 * the result as a face, a container holding that one face, and a mesh source. Point, parameter,
 * derivative, topology and offset queries go straight to the basis surface. Bounding boxes,
 * bounded planes and bounded axes are measured from the boundary curves, using outer boundaries
 * first and falling back to the others. Each property has an undo-aware setter that raises a
 * change notification and a Raw setter that only assigns the field. The basis surface and
 * boundaries are stored as references: as ref ids for DataContract and as addresses for the
 * reader/writer pair, with the reading constructor and ReadRaw reading the entries that WriteRaw
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Surfaces
{
    /// <summary>
    /// Class defining a curved-bounded non infinite surface
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CurveBoundedSurface : Surface, IFace, IColorable, IPlaneProvider, IPointProvider,
        IAxisProvider, IDirectionProvider, IFrameProvider, IFacesContainer, IMeshGenerator,
        IEquatable<CurveBoundedSurface>
    {
        #region fields

        /// <summary>
        /// Optional display color; null means no color, which is what HasColor tests. Copies get
        /// their own Color instance, while Equals and IsSimilar compare it by value.
        /// </summary>
        private Color color;
        /// <summary>
        /// Target of every geometric delegation. The provider methods check it through GetSurface,
        /// but the Surface overrides further down dereference it directly, so they need it to be
        /// set.
        /// </summary>
        private Surface basisSurface;
        /// <summary>
        /// Closed boundary curves, possibly null. ComputeBox, ComputeOrientedBox and
        /// GetRelativeBoundedAxis handle null; GetRelativeBoundedPlane's extent loop and the IFace
        /// index members need a list.
        /// </summary>
        private List<BoundaryCurve> boundaries;
        /// <summary>
        /// Copied, persisted and compared in Equals, IsSimilar and Equalise alongside the other
        /// fields.
        /// </summary>
        private bool implicitOuter;

        #endregion

        #region properties

        #region IGeometryProvider

        /// <inheritdoc />
        public GeometryProviderTypes GeometryTypes
        {
            // Flags are combined with bitwise OR, so a caller tests each capability with a flag
            // mask.
            get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction | GeometryProviderTypes.Plane; }
        }

        #region PlaneProvider

        /// <inheritdoc />
        public bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            // The plane type is ignored. The answer is true only when a basis surface exists and
            // reports itself as planar.
            var surface = GetSurface();
            if(surface == null)
                return false;

            Plane plane;
            return surface.TryGetPlane(out plane);
        }
        /// <inheritdoc />
        public Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            // Oxy is returned only when there is no basis surface. Otherwise the value is whatever
            // TryGetPlane wrote to its out parameter, even when it failed.
            Plane result = Plane.Oxy;
            var surface = GetSurface();
            if(surface == null)
                return result;

            if(!surface.TryGetPlane(out result))
                return result;

            // BoxNegativeZ asks for the opposite side, so the plane's orientation is flipped after
            // it has been obtained.
            if (inPlaneType == ProvidedPlaneType.BoxNegativeZ)
                result.Reverse();
            return result;
        }
        /// <inheritdoc />
        public BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance,
            double inAngularTolerance)
        {
            // This follows the same fallback pattern as GetRelativePlane, but with the bounded
            // plane of the basis surface.
            BoundedPlane result = BoundedPlane.Oxy;
            var surface = GetSurface();
            if (surface == null)
                return result;

            if (!surface.TryGetBoundedPlane(out result))
                return result;

            // When the basis surface gives no usable finite extent, one is rebuilt from the outer
            // boundaries, measured in the plane's own 2D frame.
            if (result.Extent.IsEmpty || result.Extent.IsInfinite)
            {
                // Starting at opposite infinities lets the first point set both corners. For
                // example, points (1,2) and (3,-1) give min (1,-1) and max (3,2).
                Point2D min = Point2D.PositiveInfinity;
                Point2D max = Point2D.NegativeInfinity;
                // Unlike GetRelativeBoundedAxis, this loop reads the boundaries list without a
                // null check.
                for (int i = 0; i < boundaries.Count; i++)
                {
                    BoundaryCurve boundary = boundaries[i];
                    if (boundary.IsOuter)
                    {
                        // Curves are discretised with the caller's tolerances, so a finer
                        // tolerance yields more vertices and a tighter extent on curved edges.
                        PolylineCurve polyline = boundary.GetPolyline(inLinearTolerance, inAngularTolerance);
                        if (polyline != null)
                        {
                            for (int j = 0; j < polyline.Count; j++)
                            {
                                // Each vertex is first dropped onto the plane, then expressed in
                                // the plane frame's 2D coordinates, so the extent is in
                                // plane-relative units.
                                Point p = result.Plane.FindProjection(polyline[j]);
                                Point2D p2D = result.Plane.Frame.ToRelative2D(p);
                                if(min.X > p2D.X)
                                    min.X = p2D.X;
                                if (max.X < p2D.X)
                                    max.X = p2D.X;
                                if (min.Y > p2D.Y)
                                    min.Y = p2D.Y;
                                if (max.Y < p2D.Y)
                                    max.Y = p2D.Y;
                            }
                        }
                    }
                }
                // If no outer boundary produced a vertex, min stays at positive infinity and max
                // at negative infinity, and they are stored as they are.
                result.Extent = new Range2D(min, max);
            }

            // The flip happens after the extent is computed, so the extent is measured in the
            // unflipped frame.
            if (inPlaneType == ProvidedPlaneType.BoxNegativeZ)
                result.Plane.Reverse();
            return result;
        }

        #endregion

        #region PointProvider

        /// <inheritdoc />
        public bool HasPoint(ProvidedPointType inPointType)
        {
            // The point type is ignored. A missing basis surface answers false before TryGetPoint
            // is tried.
            var surface = GetSurface();
            if (surface == null)
                return false;

            Point point;
            return TryGetPoint(out point);
        }
        /// <inheritdoc />
        public Point GetRelativePoint(ProvidedPointType inPointType)
        {
            // P0 is the default only when there is no basis surface. Otherwise the out value from
            // the basis surface is returned whether or not the call succeeded.
            Point result = Point.P0;
            var surface = GetSurface();
            if (surface == null)
                return result;

            surface.TryGetPoint(out result);
            return result;
        }

        #endregion

        #region AxisProvider

        /// <inheritdoc />
        public bool HasAxis(ProvidedAxisType inAxisType)
        {
            // The axis type is ignored. A missing basis surface answers false before TryGetAxis is
            // tried.
            var surface = GetSurface();
            if (surface == null)
                return false;

            Axis axis;
            return TryGetAxis(out axis);
        }
        /// <inheritdoc />
        public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            // OZ is kept only without a basis surface. Otherwise the basis surface's out value is
            // returned regardless of its success flag.
            Axis result = Axis.OZ;
            var surface = GetSurface();
            if (surface == null)
                return result;

            surface.TryGetAxis(out result);
            return result;
        }
        /// <inheritdoc />
        public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            // The range is widened one vertex at a time and checked with IsValid afterwards to
            // learn whether any vertex was seen.
            Range1D range = Range1D.Empty;
            // The axis comes from GetRelativeAxis, so it is OZ when there is no basis surface.
            Axis axis = GetRelativeAxis(inAxisType);
            // Without boundaries there is nothing to measure, so a unit range centred on the axis
            // origin is used.
            if (boundaries == null)
                return new BoundedAxis(axis, Range1D.UnitCentered);
            for (int i = 0; i < boundaries.Count; i++)
            {
                BoundaryCurve boundary = boundaries[i];
                if (boundary.IsOuter)
                {
                    // The caller's tolerances control how densely each boundary is sampled before
                    // projection.
                    PolylineCurve polyline = boundary.GetPolyline(inLinearTolerance, inAngularTolerance);
                    if (polyline != null)
                    {
                        for (int j = 0; j < polyline.Count; j++)
                        {
                            // Each vertex is projected onto the axis line, then measured as a
                            // signed distance from the axis origin along its direction. For an
                            // origin at z=0 along +Z, vertices at z=2 and z=-1 give the range [-1,
                            // 2].
                            Point p = axis.FindProjection(polyline[j]);
                            double abs = axis.Po.GetOrientedDistance(p, axis.Vx);
                            if (abs < range.Min)
                                range.Min = abs;
                            if (abs > range.Max)
                                range.Max = abs;
                        }
                    }
                }
            }

            // If the outer boundaries produced no valid range (none exist or none gave a
            // polyline), the same measurement is repeated over the remaining boundaries.
            if (!range.IsValid)
            {
                for (int i = 0; i < boundaries.Count; i++)
                {
                    BoundaryCurve boundary = boundaries[i];
                    if (!boundary.IsOuter)
                    {
                        // This is the same projection as in the outer pass, applied to non-outer
                        // curves only.
                        PolylineCurve polyline = boundary.GetPolyline(inLinearTolerance, inAngularTolerance);
                        if (polyline != null)
                        {
                            for (int j = 0; j < polyline.Count; j++)
                            {
                                Point p = axis.FindProjection(polyline[j]);
                                double abs = axis.Po.GetOrientedDistance(p, axis.Vx);
                                if (abs < range.Min)
                                    range.Min = abs;
                                if (abs > range.Max)
                                    range.Max = abs;
                            }
                        }
                    }
                }
            }

            // This is the last fallback when no boundary produced vertices at all.
            if (!range.IsValid)
                range = Range1D.UnitCentered;

            return new BoundedAxis(axis, range);
        }

        #endregion

        #region DirectionProvider

        /// <inheritdoc />
        public bool HasDirection(ProvidedDirectionType inDirectionType)
        {
            // Only the normal-related directions are answered here, and they are available exactly
            // when an axis is.
            switch (inDirectionType)
            {
                case ProvidedDirectionType.Unknown:
                case ProvidedDirectionType.PositiveZ:
                case ProvidedDirectionType.NegativeZ:
                    return HasAxis(ProvidedAxisType.Unknown);
                default:
                    return false; // X and Y does not depend on surface but on external axis orientation.
            }
        }
        /// <inheritdoc />
        public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            // With no basis surface this is OZ, so the Z directions still resolve to the global Z.
            Axis axis = GetRelativeAxis(ProvidedAxisType.Unknown);
            // The origin is set for every direction type, including the default branch.
            outOrigin = axis.Po;
            switch (inDirectionType)
            {
                case ProvidedDirectionType.Unknown:
                case ProvidedDirectionType.PositiveZ:
                    // The positive side is the axis direction itself; NegativeZ below is its exact
                    // negation.
                    return axis.Vx;
                case ProvidedDirectionType.NegativeZ:
                    return -axis.Vx;
                default:
                    return UnitVector.VZ; // X and Y does not depend on surface but on external axis orientation.
            }
        }

        #endregion

        #region FrameProvider

        /// <inheritdoc />
        public bool HasFrame(ProvidedFrameType inFrameType)
        {
            // The frame type is ignored. The answer depends on a basis surface existing and
            // reporting a frame.
            var surface = GetSurface();
            if (surface == null)
                return false;

            Frame frame;
            return surface.TryGetFrame(out frame);
        }
        /// <inheritdoc />
        public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            // OXYZ is kept only without a basis surface. Otherwise the basis surface's out value
            // is returned whatever TryGetFrame returns.
            Frame result = Frame.OXYZ;
            var surface = GetSurface();
            if (surface == null)
                return result;

            surface.TryGetFrame(out result);
            return result;
        }

        #endregion

        #endregion

        #region IColorable

        /// <inheritdoc />
        public bool HasColor() { return color != null; }
        /// <inheritdoc />
        public Color GetColor()
        {
            // The stored instance is returned as it is, so it may be null.
            return color;
        }

        /// <summary>
        /// Gets the surface's color.
        /// <para>Might be null.</para>
        /// </summary>
        [ColorParameterType(Name = nameof(Properties.Resources.Face_Color),
            ResourceType = typeof(GalriVo.Geometry.Properties.Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Color Color { get { return color; } set { SetColor(value, true); } }

        /// <summary>
        /// Sets the surface's color.
        /// </summary>
        /// <param name="inValue">New value.</param>
        /// <param name="inManageUndoRedo">False to make the modification invisible in the undo/redo stack.</param>
        public void SetColor(Color inValue, bool inManageUndoRedo)
        {
            // The base helper receives the old value, the new value and an applier. The applier
            // assigns the field and raises the change notification tagged with ColorPM. Undo
            // recording depends on inManageUndoRedo.
            SetColor(color, inValue, (v) =>
            {
                color = v; OnPropertyChanged(nameof(Color), ColorPM);
            }, nameof(Color), inManageUndoRedo);
        }
        /// <summary>
        /// Assigns without notification or undo entry, unlike the Color property.
        /// </summary>
        public void SetColorRaw(Color inValue)
        {
            color = inValue;
        }

        /// <inheritdoc />
        public bool CanChangeColor { get { return true; } }

        /// <summary>
        /// Modification tag passed with color change notifications.
        /// </summary>
        private const PropertyModifications ColorPM = (PropertyModifications) 128;

        #endregion

        #region BasisSurface

        /// <summary>
        /// Gets the surface on which relies this instance.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Surface BasisSurface { get { return basisSurface; } set { SetBasisSurface(value, true); } }

        /// <summary>
        /// Sets the surface on which relies this instance.
        /// </summary>
        /// <param name="inValue">New value.</param>
        /// <param name="inManageUndoRedo">False to make the modification invisible in the undo/redo stack.</param>
        public void SetBasisSurface(Surface inValue, bool inManageUndoRedo)
        {
            // SetAddress is used instead of SetValue because the value is a referenced object
            // rather than plain data.
            SetAddress(basisSurface, inValue, (v) =>
            {
                basisSurface = v; OnPropertyChanged(nameof(BasisSurface), BasisSurfacePM);
            }, nameof(BasisSurface), inManageUndoRedo);
        }
        /// <summary>
        /// Assigns the reference without notification or undo entry.
        /// </summary>
        public void SetBasisSurfaceRaw(Surface inValue)
        {
            basisSurface = inValue;
        }

        /// <summary>
        /// Gets the id of the surface's base surface (used internally).
        /// </summary>
        /// <remarks>
        /// Use this function when saving the surface as DataContract, but not as Entity.
        /// </remarks>
        [DataMember]
        public int BasisSurfaceId
        {
            // A null basis surface is written as -1, which the setter below passes back to
            // ResolveAddress.
            get { return basisSurface == null ? -1 : basisSurface.RefId; }
            set
            {
                // The id is turned back into an object by ResolveAddress, and the field is
                // assigned only through the callback.
                ResolveAddress<Surface>(value, basisSurface, (r) => { basisSurface = (Surface) r; },
                    nameof(BasisSurface));
            }
        }

        /// <summary>
        /// Modification tag shared by the basis surface, boundaries and implicit outer
        /// notifications.
        /// </summary>
        private const PropertyModifications BasisSurfacePM = (PropertyModifications) 1;

        #endregion

        #region Boundaries

        /// <summary>
        /// Gets the surface's boundaries (closed curves).
        /// <para>Defines the edges of the surface.</para>
        /// <para>Might be null.</para>
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<BoundaryCurve> Boundaries { get { return boundaries; } set { SetBoundaries(value, true); } }
        /// <summary>
        /// Sets the surface's boundaries.
        /// </summary>
        /// <param name="inValue">New value.</param>
        /// <param name="inManageUndoRedo">False to make the modification invisible in the undo/redo stack.</param>
        public void SetBoundaries(List<BoundaryCurve> inValue, bool inManageUndoRedo)
        {
            // SetAddresses handles the whole list as a reference collection. The list instance
            // itself is stored, not a copy.
            SetAddresses(boundaries, inValue, (v) =>
            {
                // The notification uses the basis surface tag, so listeners see both kinds of
                // change under the same flag.
                boundaries = v; OnPropertyChanged(nameof(Boundaries), BasisSurfacePM);
            }, nameof(Boundaries), inManageUndoRedo);
        }
        /// <summary>
        /// Stores the caller's list directly with no notification, so later edits to that list are
        /// seen here.
        /// </summary>
        public void SetBoundariesRaw(List<BoundaryCurve> inValue)
        {
            boundaries = inValue;
        }

        /// <summary>
        /// Gets the surface's boundaries ids.
        /// <para>Might be null.</para>
        /// </summary>
        /// <remarks>
        /// Use this function when saving the surface as DataContract, but not as Entity.
        /// </remarks>
        [DataMember]
        public int[] BoundariesIds
        {
            // A null list serialises as a null array, which the setter below ignores.
            get { return boundaries?.ToRefIds(); }
            set
            {
                // A null array leaves the current list in place instead of clearing it.
                if (value == null)
                    return;
                // A list is built from the array length, and the resolver callback then writes
                // each resolved curve into it by index.
                boundaries = value.Length.NewList<BoundaryCurve>();
                ResolveAddresses(value, boundaries, (i, r) => boundaries[i] = (BoundaryCurve) r,
                    nameof(Boundaries));
            }
        }

        /// <summary>
        /// Sets the specified surface's boundaries.
        /// </summary>
        /// <param name="inIndix">Index of boundary.</param>
        /// <param name="inBoundaryCurve">New value</param>
        /// <param name="inManageUndoRedo">False to make the modification invisible in the undo/redo stack.</param>
        public void SetBoundary(int inIndix, BoundaryCurve inBoundaryCurve, bool inManageUndoRedo)
        {
            // Only one slot is replaced; the list instance stays the same. The list must be
            // non-null and the index in range.
            SetAddress(boundaries[inIndix], inBoundaryCurve, (v) =>
            {
                boundaries[inIndix] = v; OnPropertyChanged(nameof(Boundaries), BasisSurfacePM);
            }, nameof(Boundaries), inManageUndoRedo);
        }
        /// <summary>
        /// Overwrites one slot with no notification or undo entry.
        /// </summary>
        public void SetBoundaryRaw(int inIndix, BoundaryCurve inBoundaryCurve)
        {
            boundaries[inIndix] = inBoundaryCurve;
        }

        #endregion

        #region ImplicitOuter

        /// <summary>
        /// Gets whether  the surface is implicitly surrounded the underlying surface (no real boundaries - used internally)).
        /// </summary>
        [BooleanParameterType(Name = nameof(Properties.Resources.CurveBoundedSurface_ImplicitOuter),
            ResourceType = typeof(GalriVo.Geometry.Properties.Resources))]
        [DataMember]
        public bool ImplicitOuter { get { return implicitOuter; } set { SetImplicitOuter(value, true); } }
        /// <summary>
        /// Sets the surface's implicit outer value, used internally.
        /// </summary>
        /// <param name="inValue">New value.</param>
        /// <param name="inManageUndoRedo">False to make the modification invisible in the undo/redo stack.</param>
        public void SetImplicitOuter(bool inValue, bool inManageUndoRedo)
        {
            // SetValue is used because this is a plain boolean, not a referenced object.
            SetValue(implicitOuter, inValue, (v) =>
            {
                implicitOuter = v;
                OnPropertyChanged(nameof(ImplicitOuter), BasisSurfacePM);
            }, nameof(ImplicitOuter), inManageUndoRedo);
        }
        /// <summary>
        /// Assigns without notification or undo entry.
        /// </summary>
        public void SetImplicitOuterRaw(bool inValue)
        {
            implicitOuter = inValue;
        }

        #endregion

        #endregion

        #region methods

        /// <summary>
        /// Constructor
        /// Creates an undefined <see cref="CurveBoundedSurface"/> object.
        /// </summary>
        public CurveBoundedSurface()
        {
            // Every field starts empty, so geometric delegation needs a basis surface to be set
            // before use.
            color = null;
            basisSurface = null;
            boundaries = null;
            implicitOuter = false;
        }
        /// <summary>
        /// Constructor
        /// Creates a surface relying in a given surface, oriented in a given direction.
        /// <para>The resulting surface will be oriented according to <paramref name="inIsReverse"/>.</para>
        /// </summary>
        /// <param name="inIsReverse">True to reverse the surface's orientation.</param>
        /// <param name="inBasisSurface">Basis surface.</param>
        /// <param name="inBoundaries">Boundaries (may be null).</param>
        /// <param name="inImplicitOuter">Whether  the surface is implicitly surrounded the underlying surface (no real boundaries).</param>
        public CurveBoundedSurface(bool inIsReverse, Surface inBasisSurface, List<BoundaryCurve> inBoundaries,
            bool inImplicitOuter)
            : base(inIsReverse)
        {
            // The orientation flag goes to the base surface; the color always starts unset.
            color = null;
            basisSurface = inBasisSurface;
            // The caller's list instance is kept, not copied.
            boundaries = inBoundaries;
            implicitOuter = inImplicitOuter;
        }

        /// <summary>
        /// Used only through the reader delegate below. It reads the same named entries as ReadRaw
        /// and WriteRaw: Color, BasisSurface, Boundaries, ImplicitOuter.
        /// </summary>
        private CurveBoundedSurface(IReader inReader)
            : base(inReader)
        {
            color = inReader.ReadReadable<Color>(nameof(Color));
            // Files written before version 1.0.13 stored no alpha, so a loaded color is forced to
            // be fully opaque.
            if (color != null && inReader.FileVersion.IsBefore(1, 0, 13))
                color.A = byte.MaxValue; // alpha not recorded.
            // The reference is resolved by the reader, and the field is assigned through the
            // callback.
            inReader.ReadAddress<Surface>(nameof(BasisSurface), this, r => basisSurface = r);
            // The first callback installs the list and the second fills each slot by index as its
            // address resolves.
            inReader.ReadAddresses<BoundaryCurve>(nameof(Boundaries), this, l => boundaries = l, (i, r) => boundaries[i] = r);
            implicitOuter = inReader.ReadBool(nameof(ImplicitOuter));
        }
        /// <summary>
        /// Constructor
        /// Copies as shallow elements a given object in a new one.
        /// </summary>
        /// <param name="inCurveBoundedSurface">Object to copy.</param>
        public CurveBoundedSurface(CurveBoundedSurface inCurveBoundedSurface)
            : this(inCurveBoundedSurface, null)
        {
        }
        /// <summary>
        /// Constructor
        /// Copies as full elements a given object in a new one.
        /// </summary>
        /// <param name="inCurveBoundedSurface">Object to copy.</param>
        /// <param name="inInfos">If null, does a shallow copy.</param>
        public CurveBoundedSurface(CurveBoundedSurface inCurveBoundedSurface, CopyingInfos inInfos)
            : base(inCurveBoundedSurface, inInfos)
        {
            // The color is always cloned, even in a shallow copy, so changing the copy's color
            // object never affects the source.
            color = inCurveBoundedSurface.color == null ? null : new Color(inCurveBoundedSurface.color);
            // A shallow copy, or a null source, shares the same basis surface; a full copy asks
            // inInfos for the copied instance.
            basisSurface = inInfos == null || inCurveBoundedSurface.basisSurface == null
                ? inCurveBoundedSurface.basisSurface
                : inInfos.Copy(inCurveBoundedSurface.basisSurface);
            // A full copy lets inInfos copy the curves. A shallow copy gets a new list holding the
            // same curve objects, so adding or removing entries is independent but the curves are
            // shared.
            boundaries = inInfos != null
                ? inCurveBoundedSurface.boundaries == null
                    ? null
                    : inInfos.Copy(inCurveBoundedSurface.boundaries)
                : inCurveBoundedSurface.boundaries == null
                    ? null
                    : new List<BoundaryCurve>(inCurveBoundedSurface.boundaries);

            implicitOuter = inCurveBoundedSurface.implicitOuter;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // This yields text such as "CurveBoundedSurface <topology> Color : null IsReverted :
            // False". Topology is included only when a basis surface exists.
            string text = GetType().Name;
            var surface = GetSurface();
            if (surface != null)
                text = text + " " + surface.GetTopology().ToString();
            text += " ";
            if (color != null)
                text += color.ToString();
            else
                text += "Color : null";
            text += string.Format(" IsReverted : {0}", GetIsReversed());
            return text;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any object that is not a CurveBoundedSurface becomes null here and compares unequal.
            return Equals(obj as CurveBoundedSurface);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash is based on object identity, ignoring any GetHashCode override.
            return RuntimeHelpers.GetHashCode(this);
        }
        /// <inheritdoc />
        public override IReferenceableIdentifier CreateIdentifier()
        {
            return FaceIdentifier.Create(this);
        }
        /// <inheritdoc />
        public override void Unreference(bool inManageUndoRedo)
        {
            // Both outgoing references are cleared through the undo-aware setters before the base
            // drops its own.
            SetBasisSurface(null, inManageUndoRedo);
            SetBoundaries(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <inheritdoc />
        public override Surface.Topology GetTopology()
        {
            // This and the following overrides forward straight to the basis surface, so results
            // are in its parameter space and it must be set.
            return basisSurface.GetTopology();
        }
        /// <inheritdoc />
        public override bool TryGetOffsetSurface(double inDistance, out Surface outSurface)
        {
            return basisSurface.TryGetOffsetSurface(inDistance, out outSurface);
        }
        /// <inheritdoc />
        public override Point GetPoint(double inU, double inV)
        {
            return basisSurface.GetPoint(inU, inV);
        }
        /// <inheritdoc />
        public override bool GetParameters(Point inPoint, out double outU, out double outV)
        {
            return basisSurface.GetParameters(inPoint, out outU, out outV);
        }
        /// <inheritdoc />
        public override Surface.Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange)
        {
            return basisSurface.GetFullRanges(out outURange, out outVRange);
        }
        /// <inheritdoc />
        public override Vector GetDerivative(Surface.Degree inUDegree, Surface.Degree inVDegree, double inU, double inV)
        {
            return basisSurface.GetDerivative(inUDegree, inVDegree, inU, inV);
        }
        /// <inheritdoc />
        public override Point2D To2DSpace(Point inPoint)
        {
            return basisSurface.To2DSpace(inPoint);
        }
        /// <inheritdoc />
        public override Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
        {
            return basisSurface.From2DSpace(inPoint2D, out outU, out outV);
        }
        /// <inheritdoc />
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // The base items come first, then the basis surface, then each boundary in list order;
            // null references are skipped.
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
            if (basisSurface != null)
                yield return basisSurface;
            if (boundaries != null)
            {
                for (int i = 0; i < boundaries.Count; i++)
                    yield return boundaries[i];
            }
        }

        /// <inheritdoc />
        public override bool IsSimilar(object inOther)
        {
            // This is a structural comparison: the color is compared by value, the basis and
            // boundaries by similarity, and then the base state.
            CurveBoundedSurface other = inOther as CurveBoundedSurface;
            if (other == null)
                return false;
            if (!Equals(color, other.color))
                return false;
            if (!Editable.AreSimilar(basisSurface, other.basisSurface))
                return false;
            if (!Editable.AreSimilar(boundaries, other.boundaries))
                return false;
            if (implicitOuter != other.implicitOuter)
                return false;
            return base.IsSimilar(other);
        }

        /// <inheritdoc />
        public bool Equals(CurveBoundedSurface other)
        {
            // This is stricter than IsSimilar: the basis surface must be the same object, and the
            // boundaries must hold the same curve instances element by element.
            if (other == null)
                return false;
            if (!Equals(color, other.color))
                return false;
            if (!ReferenceEquals(basisSurface, other.basisSurface))
                return false;
            if (!boundaries.ListReferenceEquals(other.boundaries))
                return false;
            if (implicitOuter != other.implicitOuter)
                return false;
            return base.Equals(other);
        }
        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            CurveBoundedSurface other = inOther as CurveBoundedSurface;
            if (other == null)
                return false;
            // Each differing field is copied through its public property, so every change goes
            // through the undo-aware setter and raises its notification.
            var modified = false;
            if (!Equals(color, other.color))
            {
                Color = other.color;
                modified = true;
            }
            if (!ReferenceEquals(basisSurface, other.basisSurface))
            {
                BasisSurface = other.basisSurface;
                modified = true;
            }
            if (!boundaries.ListReferenceEquals(other.boundaries))
            {
                // The other instance's list object is assigned itself, so both surfaces share one
                // list afterwards.
                Boundaries = other.boundaries;
                modified = true;
            }
            if (implicitOuter != other.implicitOuter)
            {
                ImplicitOuter = other.implicitOuter;
                modified = true;
            }

            // The non-short-circuit OR makes base.Equalise run even when something here already
            // changed.
            return modified | base.Equalise(inOther);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // A shallow copy, sharing the basis surface and the boundary curves.
            return new CurveBoundedSurface(this);
        }
        /// <inheritdoc />
        public override object Copy(CopyingInfos inInfos)
        {
            // A full or shallow copy, depending on whether inInfos is null.
            return new CurveBoundedSurface(this, inInfos);
        }
        /// <inheritdoc />
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only the type is checked here before deferring to the base; this class's fields are
            // not touched.
            CurveBoundedSurface other = inOther as CurveBoundedSurface;
            if (other == null)
                return false;

            return base.Replace(other, inInfos);
        }
        /// <inheritdoc />
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Each reference is offered to inInfos with its undo-aware setter. The compound OR
            // keeps the boundaries and base steps running whatever the earlier result.
            var modified = inInfos.Replace(this, basisSurface, inOld, inNew, (v, b) => SetBasisSurface(v, b));
            modified |= inInfos.Replace(this, boundaries, inOld, inNew, (v, b) => SetBoundaries(v, b));
            return modified | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            // A fixed per-type identifier that lets a reader pick this class when instantiating.
            return TypeIdentifier;
        }
        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds an empty instance for callers that fill it afterwards.
            return () => new CurveBoundedSurface();
        }
        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Routes reading to the private reader constructor.
            return (reader) => new CurveBoundedSurface(reader);
        }
        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof(CurveBoundedSurface)};
        }
        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Each write returns a size, summed here with the base's. The entry names must match
            // those read in ReadRaw and the reader constructor.
            var res = base.WriteRaw(inWriter);
            res += inWriter.WriteWritable(nameof(Color), color);
            res += inWriter.WriteAddress(nameof(BasisSurface), basisSurface);
            res += inWriter.WriteAddresses(nameof(Boundaries), boundaries);
            res += inWriter.WriteBool(nameof(ImplicitOuter), implicitOuter);
            return res;
        }
        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            // The base state is read first, matching the order in WriteRaw.
            base.ReadRaw(inReader);
            color = inReader.ReadReadable<Color>(nameof(Color));
            // The same alpha rule as in the reader constructor applies to files before version
            // 1.0.13.
            if (color != null && inReader.FileVersion.IsBefore(1, 0, 13))
                color.A = byte.MaxValue; // alpha not recorded.
            inReader.ReadAddress<Surface>(nameof(BasisSurface), this, r => basisSurface = r);
            inReader.ReadAddresses<BoundaryCurve>(nameof(Boundaries), this, l => boundaries = l, (i, r) => boundaries[i] = r);
            implicitOuter = inReader.ReadBool(nameof(ImplicitOuter));
        }

        #endregion

        #region misc

        /// <summary>
        /// Constant identifier returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7DB87CEB-82D5-404E-BD30-8CC5D55DF023");

        #endregion

        #region static functions

        /// <summary>
        /// Reached only by name through the KnownType attribute on the class, so Preserve keeps it
        /// from being removed as unreferenced.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type the factory knows is offered to the DataContract serializer, not just
            // this class.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IFace

        /// <inheritdoc />
        public int FaceBoundCount { get { return boundaries.Count; } }
        /// <inheritdoc />
        public IFaceBound GetFaceBound(int inIndex)
        {
            // The index must be valid for a non-null list; the curve is returned as its
            // IFaceBound.
            return boundaries[inIndex];
        }
        /// <inheritdoc />
        public int IndexOfFaceBound(IFaceBound inFaceBound)
        {
            // A bound of any other type, or null, gives -1 without searching.
            BoundaryCurve b = inFaceBound as BoundaryCurve;
            if (b == null)
                return -1;
            return boundaries.IndexOf(b);
        }
        /// <inheritdoc />
        public Surface GetSurface()
        {
            return basisSurface;
        }
        /// <inheritdoc />
        public bool GetIsReversed()
        {
            // Always false here, whatever orientation flag was passed to the base constructor.
            return false;
        }
        /// <inheritdoc />
        public override Range3D ComputeBox()
        {
            // An empty box is returned when there are no boundaries.
            var box = Range3D.Empty;
            if (boundaries == null)
                return box;
            // Fixed sampling tolerances: 10 degrees angular and 0.01 linear, measured in the
            // global frame.
            double tol1 = Angle.DegreesToRadians(10);
            // Any exception while sampling curves returns the box accumulated so far, which may be
            // partial or empty.
            try
            {
                for (int i = 0; i < boundaries.Count; i++)
                {
                    BoundaryCurve curve = boundaries[i];
                    if (curve.BoundaryType == BoundaryCurve.BoundaryCurveType.Outer)
                        curve.ComputeBox(Frame.OXYZ, 0.01, tol1, ref box);
                }
                if (!box.IsEmpty)
                    return box;
                // This pass runs only when the outer curves produced nothing, so in practice the
                // inner curves define the box.
                for (int i = 0; i < boundaries.Count; i++)
                {
                    BoundaryCurve curve = boundaries[i];
                    curve.ComputeBox(Frame.OXYZ, 0.01, tol1, ref box);
                }
            }
            catch (Exception)
            {
                return box;
            }
            return box;
        }
        /// <inheritdoc />
        public override Range3D ComputeOrientedBox(Frame inFrame)
        {
            // The same outer-first strategy as ComputeBox, measured in the given frame. There is
            // no exception handling here, so sampling errors propagate.
            var box = Range3D.Empty;
            if (boundaries == null)
                return box;
            double tol1 = Angle.DegreesToRadians(10);
            for (int i = 0; i < boundaries.Count; i++)
            {
                BoundaryCurve curve = boundaries[i];
                if (curve.BoundaryType == BoundaryCurve.BoundaryCurveType.Outer)
                    curve.ComputeBox(inFrame, 0.01, tol1, ref box);
            }
            if (!box.IsEmpty)
                return box;
            for (int i = 0; i < boundaries.Count; i++)
            {
                BoundaryCurve curve = boundaries[i];
                curve.ComputeBox(inFrame, 0.01, tol1, ref box);
            }
            return box;
        }

        #endregion

        #region IFacesContainer

        /// <summary>
        /// Gets the number of faces in the container.
        /// </summary>
        public int FacesCount { get { return 1; } }
        /// <summary>
        /// Gets the face at the specified index.
        /// </summary>
        public IFace GetFace(int inIndex)
        {
            // The index is ignored, since the instance is its own single face.
            return this;
        }
        /// <summary>
        /// Gets the index of the specified face.
        /// </summary>
        public int IndexOfFace(IFace inFace)
        {
            // Matching is by reference, so an equal but distinct surface gives -1.
            if (!ReferenceEquals(inFace, this))
                return -1;
            return 0;
        }
        /// <summary>
        /// Gets the face's stats and index of the specified face.
        /// </summary>
        /// <param name="inFace">Face to find.</param>
        /// <param name="outFaceRenderingStats">Resulting face rendering stats.</param>
        public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
        {
            // The index is filled in (0 for this instance, -1 otherwise), but false is still
            // returned, so callers get no stats.
            outFaceRenderingStats = new FaceRenderingStats();
            var index = IndexOfFace(inFace);
            outFaceRenderingStats.Index = index;
            return false; // No rendering stats as the brep is shown over the face.
        }

        #endregion

        #region IMeshGenerator

        /// <summary>
        /// Creates a mesh maker for the current instance.
        /// </summary>
        public IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            // The instance is handed to the brep mesh maker as a faces container.
            return new FacesContainerBrepMeshMaker(inParameters, inOwner, this);
        }
        /// <inheritdoc />
        public TMesh[] CreateMesh<TMesh, TMeshStorage>(MeshMakerParameter inParameters, IMeshFWriter<TMesh, TMeshStorage> inWriter)
            where TMesh : class, new()
            where TMeshStorage : class, new()
        {
            // No owner, no cancellation and a null third argument are used for this standalone
            // tessellation.
            IMeshMaker meshMaker = CreateMeshMaker(inParameters, null);
            var result = meshMaker.Tesselate(inWriter, CancellationToken.None, null);
            // Meshes are collected from the writer only when tessellation reports success;
            // otherwise null is returned.
            if (result)
                return inWriter.CreateMeshes();
            return null;
        }

        #endregion
    }
}
