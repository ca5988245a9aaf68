using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using Unity.IL2CPP.CompilerServices;

namespace GalriVo.Geometry.Surfaces
{
    /// <summary>
    /// Class of surfaces.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class Surface : Referenceable, IGeometryItem, IRepresentationItem, IGeometricalInformationsProvider, I2DSpaceTransformerProvider, I2DSpaceTransformer, IUVSpaceTransformer, IEquatable<Surface>, IFaceOrSurface
    {
        private bool   isReversed;
        
        #region Enumerations

        #region Topology
        /// <summary>
        /// Enumeration of surface topologies supported.
        /// </summary>
        [DataContract]
        public enum Topology
        {
            /// <summary>
            /// Unknown surface topology.
            /// </summary>
            [EnumMember]
            Unknown,
            /// <summary>
            /// Plane surface topology.
            /// </summary>
            [EnumMember]
            Plane,
            /// <summary>
            /// Cylinder surface topology.
            /// </summary>
            [EnumMember]
            Cylinder,
            /// <summary>
            /// Cone surface topology.
            /// </summary>
            [EnumMember]
            Cone,
            /// <summary>
            /// Torus surface topology.
            /// </summary>
            [EnumMember]
            Torus,
            /// <summary>
            /// Sphere surface topology.
            /// </summary>
            [EnumMember]
            Sphere,
            /// <summary>
            /// Extruded surface topology.
            /// </summary>
            [EnumMember]
            Extruded,
            /// <summary>
            /// Revolved surface topology.
            /// </summary>
            [EnumMember]
            Revolved,
            /// <summary>
            /// <see cref="BSplineSurface"/> topology.
            /// </summary>
            [EnumMember]
            BSpline
        }
        #endregion

        #region Degree

        /// <summary>
        /// Enumeration of degrees supported.
        /// </summary>
        [DataContract]
        public enum Degree
        {
            /// <summary>
            /// O degree.
            /// </summary>
            [EnumMember]
            O = 0,
            /// <summary>
            /// I degree.
            /// </summary>
            [EnumMember]
            I = 1,
            /// <summary>
            /// II degree.
            /// </summary>
            [EnumMember]
            II = 2,
            /// <summary>
            /// III degree.
            /// </summary>
            [EnumMember]
            III = 3,

            /// <summary>
            /// Same as O: no derivative.
            /// </summary>
            None = O,

            /// <summary>
            /// Same as O: no derivative.
            /// </summary>
            Null = O
        }

        #endregion

        #region Periodicities
        /// <summary>
        /// Enumeration of periodicities supported.
        /// </summary>
        [DataContract]
        [Flags]
        public enum Periodicities
        {
            /// <summary>
            /// No periodicity.
            /// </summary>
            [EnumMember]
            None       = 0,
            /// <summary>
            /// U periodicity.
            /// </summary>
            [EnumMember]
            UPeriodic  = 1 << 0,
            /// <summary>
            /// V periodicity.
            /// </summary>
            [EnumMember]
            VPeriodic  = 1 << 1
        }

        #endregion
        #endregion

        #region Interface IEquatable

        #region Operator override

        /// <summary>
        /// Override of the Equals function. Verifies if the object is a surface and if it is the same as the current surface.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// True if the specified object is equal to the current object, otherwise false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return  Equals(obj as Surface);
        }

        /// <summary>
        /// Override of the GetHashCode function. Returns a hash code for this surface.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        #endregion
        #endregion

        #region Methods
        #region private methods

        /// <summary>
        /// Adds the missing points on periodic (scaled in U or V) surfaces.
        /// </summary>
        /// <param name="pointsToAdd">The points to add.</param>
        /// <param name="maxU">The maximum U.</param>
        /// <param name="minU">The minimum U.</param>
        /// <param name="periodU">The U period.</param>
        /// <param name="maxV">The maximum V.</param>
        /// <param name="minV">The minimum V.</param>
        /// <param name="periodV">The V period.</param>
        /// <param name="vertexes">The vertexes.</param>
        /// <param name="ioVertexIdShift">The vertex identifier shift.</param>
        private static void AddPoint(ref int           ioVertexIdShift, List<Tuple<int, int, int, bool>>    pointsToAdd, MeshMakerPointList vertexes,
                                     double            maxU,                         double                minU,        double      periodU, 
                                     double            maxV,                         double                minV,        double      periodV)
        {
            // The tuples are (index in the polyline, index of the source vertex, kind, is U).
            // Sorting by Item1 lets the reverse loop below insert from the highest index down, so
            // each insertion never shifts the positions of the ones still to come.
            if (pointsToAdd.Count > 1)
            {
                pointsToAdd.Sort((t1, t2) => t1.Item1.CompareTo(t2.Item1));
            }

            // Source vertices are captured before any insertion, because inserting shifts the list
            // and Item2 would then point at the wrong vertex.
            List<MeshMakerPoint> fews = new List<MeshMakerPoint>(pointsToAdd.Count);

            for (int i = 0; i < pointsToAdd.Count; i++)
            {
                fews.Add(vertexes[pointsToAdd[i].Item2]);
            }

            // Walking backwards keeps every pending Item1 valid: an insert at a high index leaves
            // lower indices untouched. Equal Item1 values insert at the same slot, so the later
            // tuple ends up before the earlier one.
            for (int i = pointsToAdd.Count - 1; i >= 0; i--)
            {
                var aTuple = pointsToAdd[i];
                
                // The new point goes right after the vertex at Item1, so it lies on the segment
                // that crosses the seam.
                int aIdx = aTuple.Item1 + 1;
                MeshMakerPoint aFew = fews[i];
                bool aIsU = aTuple.Item4;

                double aMax, aMin, aPeriod;
                if (aIsU)
                {
                    aMax = maxU;
                    aMin = minU;
                    aPeriod = periodU;
                }
                else
                {
                    aMax = maxV;
                    aMin = minV;
                    aPeriod = periodV;
                }

                double aNewCoordinate = 0;
                // Kind 0 snaps to the range maximum, kind 1 to the range minimum, kind 2 shifts
                // the source coordinate by one period. With a U range of 0 to 2π and a source U of
                // 0.1, kind 2 gives 0.1 + 2π.
                switch (aTuple.Item3)
                {
                    case 0:
                        aNewCoordinate = aMax;
                        break;
                    case 1:
                        aNewCoordinate = aMin;
                        break;
                    case 2:
                        aNewCoordinate = aIsU ? aFew.Po2D.X : aFew.Po2D.Y;
                        aNewCoordinate += aPeriod;
                        break;
                }

                // The added point reuses the 3D position of its source vertex and changes only the
                // periodic coordinate, so it is the same spatial point seen from the other side of
                // the seam. It takes the current id, and the id counter is advanced for each added
                // point.
                MeshMakerPoint aNew = new MeshMakerPoint(ioVertexIdShift, aIsU? new Point2D(aNewCoordinate, aFew.Po2D.Y) : new Point2D(aFew.Po2D.X, aNewCoordinate), aFew.Po3D);
                // An index equal to the count means the seam crossing follows the last vertex, so
                // the point is appended.
                if (aIdx < vertexes.Count)
                    vertexes.Insert(aIdx, aNew);
                else
                    vertexes.Add(aNew);
                ioVertexIdShift++;
            }
        }

        /// <summary>
        /// Periodicities the add point.
        /// </summary>
        /// <param name="inUs">The system under u.</param>
        /// <param name="inMin">The in minimum.</param>
        /// <param name="inMax">The in maximum.</param>
        /// <param name="inToAdd">To add.</param>
        /// <param name="inPeriod">The in period.</param>
        /// <param name="inIsU">if set to <c>true</c> [in is u].</param>
        internal static void PeriodicityAddPoint(double[] inUs, double inMin, double inMax, List<Tuple<int, int, int, bool>> inToAdd, double inPeriod, bool inIsU)
        {
            // First pass: every parameter lying on the range minimum is checked against its
            // neighbours to decide whether it belongs to the maximum side of the seam. If it does,
            // it is rewritten to the maximum, and a seam vertex is queued where the previous
            // distinct value sits on the other side.
            for (int i = 0; i < inUs.Length; i++)
            {
                var aU = inUs[i];
                if (!aU.EqualsWithTol(inMin)) continue;
                bool aIsMax = false;
                bool aAllTied = false;
                int aSplit = 0;
                // Walks forward over the values tied with the current one, counting them in
                // aSplit. The first differing value decides the side: it is nearer the maximum
                // than the minimum, so the run belongs at the maximum. When i is the last index,
                // the start is i + 1, which equals the length, so the loop does not run.
                for (int j = i + 1 < inUs.Length? i + 1 : 0; j < inUs.Length; j++)
                {
                    aSplit++;
                    var aOther = inUs[j];
                    if (aU.EqualsWithTol(aOther))
                        continue;
                    aIsMax = Math.Abs(aOther - aU) > Math.Abs(aOther - inMax);
                    aAllTied = true;
                    break;
                }

                // Every later value is tied (or there is none), so the side is decided by the
                // previous value instead, wrapping to the last element when i is 0. The extra
                // aSplit counts the current element itself.
                if (!aAllTied)
                {
                    var aPrevious = i == 0 ? inUs.Length - 1 : i - 1;
                    aIsMax = Math.Abs(inUs[aPrevious] - inMin) > Math.Abs(inUs[aPrevious] - inMax);
                    aSplit ++;
                }

                if (aIsMax)
                {
                    // Rewrites the whole tied run, wrapping past the end of the array, from the
                    // minimum to the maximum. For a U range of 0 to 2π, a run of 0 values followed
                    // by 6.1 becomes a run of 2π values.
                    for (int j = 0; j < aSplit; j++)
                    {
                        var aIdx = i + j;
                        if (aIdx >= inUs.Length)
                            aIdx -= inUs.Length;
                        inUs[aIdx] = inMax;
                    }

                    double aPrevTol;
                    var aPrevious = GetPrevious(inUs, i, out aPrevTol);
                    // Once the run sits at the maximum, a previous value that is nearer the
                    // minimum means the polyline jumps across the seam there. Kind 1 then inserts
                    // a point at the minimum after that previous vertex.
                    if (!aPrevTol.EqualsWithTol(inMin) && Math.Abs(aPrevTol - inMin) < Math.Abs(aPrevTol - inMax))
                        inToAdd.Add(Tuple.Create(aPrevious, i,1 ,inIsU));
                }
                else
                {
                    // compute in increasing order
                    double aPrevTol;
                    var aPrevious = GetPrevious(inUs, i, out aPrevTol);
                    // The run stays at the minimum. A previous value nearer the maximum means the
                    // polyline jumps across the seam, so kind 0 inserts a point at the maximum.
                    if (Math.Abs(aPrevTol - inMax) < Math.Abs(aPrevTol - inMin))
                        inToAdd.Add(Tuple.Create(aPrevious, i, 0, inIsU));
                }
            }

            // Second pass: a jump of more than half a period between consecutive parameters, with
            // the closing segment included, is taken as a crossing of the seam away from the range
            // bounds. Segments touching the minimum or maximum were already handled above and are
            // skipped.
            var aPeriod = inPeriod / 2;
            for (int i = 0; i < inUs.Length; i++)
            {
                var aU = inUs[i];
                var aNextIdx = i == inUs.Length - 1? 0 : i + 1;
                var aNextU = inUs[aNextIdx];
                if(aU.EqualsWithTol(inMax) || aNextU.EqualsWithTol(inMax) 
                    || aU.EqualsWithTol(inMin) || aNextU.EqualsWithTol(inMin)) continue;
                if (aU < aNextU)
                {
                    // A rising jump, for example from 0.2 to 6.1 in a range of 2π, adds a copy of
                    // vertex i shifted by one period after it.
                    if (aNextU - aU > aPeriod)
                        inToAdd.Add(Tuple.Create(i, i, 2, inIsU));
                }
                else
                {
                    // A falling jump adds a copy of the next vertex, shifted by one period, after
                    // vertex i.
                    if(aU - aNextU > aPeriod)
                        inToAdd.Add(Tuple.Create(i, aNextIdx, 2, inIsU));
                }
            }
        }

        /// <summary>
        /// Gets the topology of the surface.
        /// </summary>
        /// <returns>The surface topology.</returns>
        public abstract Topology GetTopology();

        /// <summary>
        /// Tries to get the surface, offseted from a given distance.
        /// </summary>
        /// <param name="inDistance">The offset distance.</param>
        /// <param name="outSurface">The offseted surface.</param>
        /// <returns>true if the surface can be offseted, false otherwise.</returns>
        public abstract bool TryGetOffsetSurface(double inDistance, out Surface outSurface);

        /// <summary>
        /// Computes the <see cref="Point"/> from parameters.
        /// </summary>
        /// <param name="inU">The parameter U.</param>
        /// <param name="inV">The parameter V.</param>
        /// <returns>The point.</returns>
        public abstract Point GetPoint(double inU, double inV);

        /// <summary>
        /// Gets the parameters from a <see cref="Point"/>.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <param name="outU">The parameter U.</param>
        /// <param name="outV">The parameter V.</param>
        /// <returns>true if parameters could be computed, false otherwise.</returns>
        public abstract bool GetParameters(Point inPoint, out double outU, out double outV);

        /// <summary>
        /// Gets the full parameter ranges and the periodicities of the surface.
        /// </summary>
        /// <param name="outURange">The u range.</param>
        /// <param name="outVRange">The v range.</param>
        /// <returns>The periodicities of the surface.</returns>
        public abstract Periodicities GetFullRanges(out Range1D outURange, out Range1D outVRange);

        /// <summary>
        /// Gets the derivative at the specified U and V coordinates.
        /// </summary>
        /// <param name="inUDegree">The degree of the u derivative.</param>
        /// <param name="inVDegree">The degree of the v derivative.</param>
        /// <param name="inU">The u.</param>
        /// <param name="inV">The v.</param>
        public abstract Vector GetDerivative(Degree inUDegree, Degree inVDegree, double inU, double inV);

        #endregion
        #endregion

        #region Interface IGeometryItem
        #region Fields/Properties
        
        /// <summary>
        /// Gets or sets a value indicating whether this surface is reversed.
        /// </summary>
        /// <value><c>true</c> if this surface is reversed; otherwise, <c>false</c>.</value>
        [BooleanParameterType(Name = nameof(Resources.Surface_IsReversed), ResourceType = typeof (Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get { return isReversed; }
            set { SetIsReversed(value, true); }
        }

        /// <summary>
        /// Sets the IsReversed with or without undo-redo.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c>, will save an undo operation.</param>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            // SetValue receives the old value, the new value and the setter, and an undo entry is
            // recorded only when inManageUndoRedo is true. The setter raises the change
            // notification as well as storing the flag.
            this.SetValue(isReversed, inValue, v =>
            {
                isReversed = v;
                OnPropertyChanged(nameof(IsReversed), PropertyModifications.Value);
            }, nameof(IsReversed), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the IsReversed directly without undo-redo.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetIsReversedRaw(bool inValue)
        {
            // Stores the flag without undo recording or a property-changed notification, so
            // listeners do not see this change.
            isReversed = inValue;
        }

        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of the <see cref="Surface"/> class.
        /// </summary>
        protected Surface()
        {
            isReversed = false;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Surface"/> class.
        /// </summary>
        /// <param name="inIsReversed">Is the surface reversed</param>
        protected Surface(bool inIsReversed)
        {
            isReversed = inIsReversed;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="Surface"/> class.
        /// </summary>
        /// <param name="inReader"> The reader.</param>
        protected Surface(IReader inReader)
            :base(inReader)
        {
            // The key must match the one used in WriteRaw, and the same key is read in ReadRaw.
            isReversed = inReader.ReadBool("IsReversed");
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inSurface">The surface to copy from.</param>
        protected Surface(Surface inSurface)
            : this(inSurface, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inSurface">The surface to copy from.</param>
        /// <param name="inInfos">The copy infos.</param>
        protected Surface(Surface inSurface, CopyingInfos inInfos)
            : base(inSurface, inInfos)
        {
            isReversed = inSurface.isReversed;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the polyline checker.
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <returns>The polyline checker.</returns>
        public virtual IPolylineChecker GetPolylineChecker(double inLinearTolerance, double inAngularTolerance)
        {
            return null;
        }

        /// <summary>
        /// Gets the surface triangulator.
        /// </summary>
        /// <returns>The surface triangulator.</returns>
        public virtual Meshes.Makers.ISurfaceTriangulator GetSurfaceTriangulator()
        {
            return null;
        }

        /// <summary>
        /// Gets the normal of the current surface.
        /// </summary>
        /// <param name="inU">The parameter U.</param>
        /// <param name="inV">The parameter V.</param>
        /// <returns>The normalized normal of the surface at given (U,V) parameters.</returns>
        public virtual Vector GetNormal(double inU, double inV)
        {
            // The cross product of the U and V first derivatives gives the geometric normal, which
            // is flipped when the surface is reversed. TryMakeUnit is used because a degenerate
            // point, such as a pole where one derivative is zero, may yield a zero vector.
            var aNormal = GetDerivative(Degree.I, Degree.O, inU, inV) ^ GetDerivative(Degree.O, Degree.I, inU, inV);

            if (isReversed)
            {
                aNormal *= -1d;
            }

            aNormal.TryMakeUnit();

            return aNormal;
        }

        /// <summary>
        /// Gets the normal of the current surface.
        /// </summary>
        /// <param name="inPoint">The point on the surface.</param>
        /// <returns>The normalized normal of the surface at given surface point.</returns>
        public virtual Vector GetNormal(Point inPoint)
        {
            double aU, aV;
            // The result of GetParameters is ignored, so when projection fails the normal is taken
            // at whatever parameters it left behind.
            GetParameters(inPoint, out aU, out aV);

            return GetNormal(aU, aV);
        }

        /// <summary>
        /// Indicates if surface is a result of a Spatial Mapping operation
        /// </summary>
        public virtual bool IsSpatialMappingResult
        {
            get { return false; }
        }

        /// <summary>
        /// Tries to get the underlying plane.
        /// If impossible, the <see cref="Plane.Oxy"/> plane is returned.
        /// </summary>
        /// <param name="outPlane">The resulting plane.</param>
        /// <returns>True if plane could be computed, false otherwise.</returns>
        public virtual bool TryGetPlane(out Plane outPlane)
        {
            outPlane = Plane.Oxy;

            // The fallback plane still follows the orientation flag, so callers get a consistently
            // oriented default.
            if (isReversed)
            {
                outPlane.Reverse();
            }

            return false;
        }

        /// <summary>
        /// Tries to get the underlying bounded plane.
        /// If impossible, the <see cref="BoundedPlane.Empty"/> plane is returned.
        /// </summary>
        /// <param name="outPlane">The resulting bounded plane.</param>
        /// <returns>True if bounded plane could be computed, false otherwise.</returns>
        public virtual bool TryGetBoundedPlane(out BoundedPlane outPlane)
        {
            outPlane = new BoundedPlane(Plane.Oxy, Range2D.Empty);

            return false;
        }

        /// <summary>
        /// Tries to get the underlying point.
        /// If impossible, the <see cref="Point.P0"/> point is returned.
        /// </summary>
        /// <param name="outPoint">The resulting point.</param>
        /// <returns>True if point could be computed, false otherwise.</returns>
        public virtual bool TryGetPoint(out Point outPoint)
        {
            outPoint = Point.P0;
            return false;
        }

        /// <summary>
        /// Tries to get the underlying axis.
        /// If impossible, the <see cref="Axis.OZ"/> is returned.
        /// </summary>
        /// <param name="outAxis">The resulting axis.</param>
        /// <returns>True if axis could be computed, false otherwise.</returns>
        public virtual bool TryGetAxis(out Axis outAxis)
        {
            outAxis = Axis.OZ;
            return false;
        }

        /// <summary>
        /// Tries to get the underlying unit vector.
        /// If impossible, the <see cref="UnitVector.VZ"/> vector is returned.
        /// </summary>
        /// <param name="outDirection">The resulting direction vector, with null length.</param>
        /// <param name="outOrigin">The resulting origin. If not reallocated, <see cref="Point.P0"/> is returned.</param>
        /// <returns>True if direction  could be computed, false otherwise.</returns>
        public virtual bool TryGetDirection(out UnitVector outDirection, out Point outOrigin)
        {
            outDirection = UnitVector.VZ;
            outOrigin = Point.P0;
            return false;
        }

        /// <summary>
        /// Tries to get the underlying frame.
        /// If impossible, the <see cref="Frame.OXYZ"/> frame is returned.
        /// </summary>
        /// <param name="outFrame">The resulting frame.</param>
        /// <returns>True if frame could be computed, false otherwise.</returns>
        public virtual bool TryGetFrame(out Frame outFrame)
        {
            outFrame = Frame.OXYZ;
            return false;
        }

        /// <summary>
        /// Gets the size of the UV range.
        /// </summary>
        /// <param name="inUVRange">The UV range.</param>
        /// <param name="outWidth">The width.</param>
        /// <param name="outHeight">The height.</param>
        public virtual void GetSize(Range2D inUVRange, out double outWidth, out double outHeight)
        {
            outWidth = inUVRange.Span.X;
            outHeight = inUVRange.Span.Y;
        }

        /// <summary>
        /// Gets the 3D box of the surface.
        /// </summary>
        /// <returns>The computed box.</returns>
        public virtual Range3D ComputeBox()
        {
            return Range3D.Empty;
        }

        /// <summary>
        /// Gets the 3D box of the surface relatively to the given representation frame.
        /// </summary>
        /// <returns>The computed box.</returns>
        /// <param name="inFrame">The box frame.</param>
        public virtual Range3D ComputeOrientedBox(Frame inFrame)
        {
            return Range3D.Empty;
        }

        /// <summary>
        /// Gets the 3D box of the surface for the given surface frame
        /// </summary>
        /// <param name="inFace">The face.</param>
        /// <returns>The 3D box of the surface for the given surface frame</returns>
        public virtual Range3D ComputeFaceBox(IFace inFace)
        {
            Range3D box = Range3D.Empty;
            // A face without bounds falls back to the box of the whole surface.
            if (inFace.FaceBoundCount == 0)
                return ComputeBox();
            
            // Bounds are sampled with a linear tolerance of 0.01 and an angular tolerance of 10
            // degrees.
            double angularTolerance = Angle.DegreesToRadians(10); 

            try
            {
                for (int i = 0; i < inFace.FaceBoundCount; i++)
                {
                    IFaceBound aBound = inFace.GetFaceBound(i);
                    if (aBound.IsOuter)
                    {
                        aBound.ComputeBox(Frame.OXYZ, 0.01, angularTolerance, ref box);
                    }
                }

                // Inner bounds are used only when the outer bounds gave no extent. That second
                // pass runs over every bound, outer ones included.
                if (!box.IsEmpty)
                    return box;

                //Try to use inner bounds
                for (int i = 0; i < inFace.FaceBoundCount; i++)
                {
                    IFaceBound aBound = inFace.GetFaceBound(i);
                    aBound.ComputeBox(Frame.OXYZ, 0.01, angularTolerance, ref box);
                }

                return box;
            }
            catch (Exception)
            {
                // Any exception from bound sampling returns the box accumulated so far, which may
                // be partial or empty.
                return box;
            }
        }

        /// <summary>
        /// Gets the 3D box of the surface for the given surface frame
        /// </summary>
        /// <returns>The 3D box of the surface for the given surface frame</returns>
        /// <param name="inFace">The face.</param>
        /// <param name="inFrame">The box frame.</param>
        public virtual Range3D ComputeFaceOrientedBox(IFace inFace, Frame inFrame)
        {
            // This works like ComputeFaceBox but in the given frame, and it has no exception
            // guard, so failures from the bounds propagate to the caller.
            if (inFace.FaceBoundCount == 0)
                return ComputeOrientedBox(inFrame);

            double ang = Angle.DegreesToRadians(10);
            Range3D box = Range3D.Empty;
            for (int i = 0; i < inFace.FaceBoundCount; i++)
            {
                IFaceBound aBound = inFace.GetFaceBound(i);
                if (aBound.IsOuter)
                {
                    aBound.ComputeBox(inFrame, 0.01, ang, ref box);
                }
            }
            if (!box.IsEmpty)
                return box;

            //Try to use inner bounds
            for (int i = 0; i < inFace.FaceBoundCount; i++)
            {
                IFaceBound aBound = inFace.GetFaceBound(i);
                aBound.ComputeBox(inFrame, 0.01, ang, ref box);
            }

            return box;
        }

        /// <summary>
        /// Gets the parameters of a given list of <see cref="Point"/>.
        /// </summary>
        /// <param name="inPointList">The <see cref="Point"/> list.</param>
        /// <param name="outU">The U parameters.</param>
        /// <param name="outV">The V parameters.</param>
        public virtual void GetParameters(IList<Point> inPointList, out double[] outU, out double[] outV)
        {
            outU = new double[inPointList.Count];
            outV = new double[inPointList.Count];

            for (var i = 0; i < inPointList.Count; i++)
            {
                GetParameters(inPointList[i], out outU[i], out outV[i]);
            }
        }

        /// <summary>
        /// Computes the uv-space <see cref="Point2D"/> point of a surface <see cref="Point"/>.
        /// </summary>
        /// <param name="inPoint">The surface point.</param>
        /// <returns>The corresponding 2D point.</returns>
        public virtual Point2D To2DSpace(Point inPoint)
        {
            double aU, aV;
            GetParameters(inPoint, out aU, out aV);

            return new Point2D(aU, aV);
        }

        /// <summary>
        /// Computes the surface <see cref="Point"/> from a uv-space <see cref="Point2D"/>.
        /// </summary>
        /// <param name="inPoint2D">The surface 2D point.</param>
        /// <param name="outU">The U parameter.</param>
        /// <param name="outV">The V parameter.</param>
        /// <returns>The corresponding point.</returns>
        public virtual Point From2DSpace(Point2D inPoint2D, out double outU, out double outV)
        {
            outU = inPoint2D.X;
            outV = inPoint2D.Y;
            return GetPoint(outU, outV);
        }

        /// <summary>
        /// Computes the uv-space <see cref="MeshMakerPointList"/> of 3D <see cref="PolylineCurve"/> lists.
        /// </summary>
        /// <param name="inPolylines">The 3D polyline list.</param>
        /// <param name="ioUniqueId">The unique id.</param>
        /// <returns>The corresponding 2D polyline list.</returns>
        public virtual List<MeshMakerPointList> To2DSpace(List<PolylineCurve> inPolylines, ref int ioUniqueId)
        {
            List<MeshMakerPointList> aResult = new List<MeshMakerPointList>(inPolylines.Count);

            for (var i = 0; i < inPolylines.Count; i++)
            {
                PolylineCurve aPolyline = inPolylines[i];
                MeshMakerPointList aPointlist = new MeshMakerPointList(aPolyline.Count);
                for (var j = 0; j < aPolyline.Count; j++)
                {
                    Point aPoint = aPolyline[j];
                    MeshMakerPoint aMeshPoint = new MeshMakerPoint(ioUniqueId++) { Po3D = aPoint};
                    aMeshPoint.Po2D = To2DSpace(aPoint);
                    aMeshPoint.U = aMeshPoint.Po2D.X;
                    aMeshPoint.V = aMeshPoint.Po2D.Y;
                    aPointlist.Add(aMeshPoint);
                }
                aResult.Add(aPointlist);
            }

            return aResult;
        }

        /// <summary>
        /// Computes the uv-space <see cref="Point2D"/> point of a surface <see cref="Point"/>.
        /// </summary>
        /// <param name="inPoint">The surface point.</param>
        /// <returns>The corresponding 2D point.</returns>
        public virtual Point2D ToUVSpace(Point inPoint)
        {
            double aU, aV;
            GetParameters(inPoint, out aU, out aV);

            return new Point2D(aU, aV);
        }

        /// <summary>
        /// Computes the uv-space <see cref="Point2D"/> point of a surface <see cref="Point"/>.
        /// This version respects the <see cref="PolylineCurve.IsPeriodic"/> property of inPolyline.
        /// thus will generate an extra vertexes if that is true. Member count of the resulting polylines will depend of
        /// the member count of input polylines and not surface surface peridoicity.
        /// </summary>
        /// <param name="inPolyline">The polyline to transform.</param>
        /// <param name="ioVertexIdShift">The number of extra vertexes added to do periodic transformation.</param>
        /// <returns>The corresponding uv-space polyline.</returns>
        [Il2CppSetOption(Option.NullChecks, false)]
        public virtual MeshMakerPointList ToUVSpace(PolylineCurve inPolyline, ref int ioVertexIdShift)
        {
            Range1D aURange, aVRange;
            // The full range width is used as the period. With U in 0 to 2π, aPeriodU is 2π.
            var aPeriodicities = GetFullRanges(out aURange, out aVRange);

            double aMinU = aURange.Min;
            double aMaxU = aURange.Max;
            double aPeriodU = aMaxU - aMinU;

            double aMinV = aVRange.Min;
            double aMaxV = aVRange.Max;
            double aPeriodV = aMaxV - aMinV;

            double[] uVX, uVY;

            // The U and V arrays are modified in place by PeriodicityAddPoint, so points on a seam
            // may end up snapped to the range maximum before the 2D points are built.
            GetParameters(inPolyline, out uVX, out uVY);
            List<Tuple<int, int, int, bool>> aToAdd = new List<Tuple<int, int, int, bool>>(10);

            if (aPeriodicities.IsUPeriodic())
                PeriodicityAddPoint(uVX, aMinU, aMaxU, aToAdd, aPeriodU, true);
            if (aPeriodicities.IsVPeriodic())
                PeriodicityAddPoint(uVY, aMinV, aMaxV, aToAdd, aPeriodV, false);

            // Both the U and V passes add to one list, which AddPoint then sorts by index. The
            // list is built with capacity for the added points.
            var aResult = new MeshMakerPointList(inPolyline.Count + aToAdd.Count);

            for (var j = 0; j < inPolyline.Count; j++)
            {
                // Original vertices take consecutive ids first, and added seam points get ids
                // after them.
                aResult.Add(new MeshMakerPoint(ioVertexIdShift, new Point2D(uVX[j], uVY[j]), inPolyline[j]));
                ioVertexIdShift++;
            }

            if (aToAdd.Count > 0)
                AddPoint(ref ioVertexIdShift, aToAdd, aResult, aMaxU, aMinU, aPeriodU, aMaxV, aMinV, aPeriodV);


            // Only the periodic flag of the input polyline is copied, as the summary notes;
            // surface periodicity is not applied here.
            aResult.IsPeriodic = inPolyline.IsPeriodic;

            return aResult;
        }

        /// <summary>
        /// Computes the uv-space <see cref="Point2D"/> point of a surface <see cref="Point"/>.
        /// This version respects the <see cref="PolylineCurve.IsPeriodic"/> property of inPolyline.
        /// thus will generate an extra vertexes if that is true. Member count of the resulting polylines will depend of
        /// the member count of input polylines and not surface surface peridoicity.
        /// </summary>
        /// <param name="inPolyline">The polyline to transform.</param>
        /// <param name="ioVertexIdShift">The number of extra vertexes added to do periodic transformation.</param>
        /// <returns>The corresponding uv-space polyline.</returns>
        public virtual MeshMakerPointList To2DSpace(PolylineCurve inPolyline, ref int ioVertexIdShift)
        {
            return ToUVSpace(inPolyline, ref ioVertexIdShift);
        }
        /// <summary>
        /// Adjusts tolerances, which is useful to adjust them with respect of the representation frame for example.
        /// </summary>
        /// <param name="ioLinearTolerance">Linear tolerance. Initial value as input, adjusted value as output.</param>
        /// <param name="ioAngularTolerance">Angular tolerance. Initial value as input, adjusted value as output.</param>
        public virtual void AdjustTolerances(ref double ioLinearTolerance, ref double ioAngularTolerance)
        {
        }
        
        /// <summary>
        /// Gets the previous value in a given array.
        /// </summary>
        /// <param name="inArray">The array.</param>
        /// <param name="inCurrent">The current index.</param>
        /// <param name="outPreviousValue">The previous value.</param>
        /// <returns>The previous index.</returns>
        private static int GetPrevious(double[] inArray, int inCurrent, out double outPreviousValue)
        {
            // The search walks backwards from inCurrent, wrapping to the end, to find the nearest
            // value differing from the current one. It returns -1 when every value is tied, in
            // which case outPreviousValue holds the last tied value read.
            int aPreviousIdx = inCurrent - 1;
            double aNextValue = inArray[inCurrent];
            outPreviousValue = aNextValue;

            while (true)
            {
                if (aPreviousIdx < 0) aPreviousIdx = inArray.Length - 1;
                else if (aPreviousIdx > inArray.Length) aPreviousIdx = 0;

                if (aPreviousIdx == inCurrent)
                    return -1;
                outPreviousValue = inArray[aPreviousIdx];
                if (!outPreviousValue.EqualsWithTol(aNextValue))
                    return aPreviousIdx;

                aPreviousIdx--;
            }
        }

        /// <summary>
        /// Appends item-defined surface information to a given string builder.
        /// </summary>
        /// <param name="inStringBuilder">String builder to append data.</param>
        /// <returns>False if operation failed.</returns>
        public virtual bool GetInformations(StringBuilder inStringBuilder)
        {
            return false;
        }

        /// <summary>
        /// Gets the item defined transformation frame.
        /// </summary>
        /// <returns>The item-defined transformation frame.</returns>
        public virtual Frame GetItemDefinedTransformationFrame ()
        {
            return Frame.OXYZ;
        }


        /// <summary>
        /// Tests if the current element is similar to the given element.
        /// </summary>
        /// <param name="inOther">The other element to tests.</param>
        /// <returns>True if both elements are similar.</returns>
        public override bool IsSimilar(object inOther)
        {
            Surface aOther = inOther as Surface;
            // Similarity first requires both to be surfaces with the same orientation, then defers
            // to the base comparison.
            if (aOther == null)
                return false; //type
            if (isReversed != aOther.isReversed)
                return false; //value
            return base.IsSimilar(aOther);
        }
        
        #endregion

        #region Interface IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="Surface" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Surface" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="Surface" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Surface other)
        {
            // Equality combines the orientation flag with the base comparison, while GetHashCode
            // uses reference identity.
            if (other == null) return false;

            if (isReversed != other.isReversed)
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Equalizes the current element with the given element.
        /// </summary>
        /// <param name="inOther">The other element to equalize.</param>
        /// <returns>True if both elements are now equalised.</returns>
        public override bool Equalise(object inOther)
        {
            Surface aOther = inOther as Surface;
            if (aOther == null)
                return false;
            bool aRes = false;

            if (!isReversed.Equals(aOther.isReversed))
            {
                // This goes through the public setter, so equalising records an undo step and
                // raises a property change.
                IsReversed = aOther.isReversed;
                aRes = true;
            }

            // The non-short-circuit | makes the base Equalise always run.
            return aRes | base.Equalise(inOther);
        }

        #endregion

        #region GetKnownType
        /// <summary>
        /// The attribute keeps the method from being stripped, since DataContract reaches it only
        /// by the name in KnownType.
        /// </summary>
        [PreserveAttribute]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region overrides

        /// <summary>
        /// Gets the known types for this item.
        /// </summary>
        /// <returns>
        /// The known types for this item.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(Surface), typeof(Topology), typeof(Degree), typeof(Periodicities)};
        }

        #region 2D Space--> moved to base type as new base implementation
        /// <summary>
        /// Gets transformer for surface or null if impossible.
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The uv angular tolerance.</param>
        /// <returns>I2DSpaceTransformer if geometry is 2d space transformable or null if not.</returns>
        public virtual I2DSpaceTransformer GetTransformer(double inLinearTolerance, double inAngularTolerance)
        {
            // The base surface acts as its own transformer whatever the tolerances.
            return this;
        }
        #endregion
        #endregion

        #region Read Write

        /// <summary>
        /// Writes the specified object in raw mode.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long aBytesWriten = base.WriteRaw(inWriter);

            // The key must stay the same as the one read back in ReadRaw and in the reader
            // constructor.
            aBytesWriten += inWriter.WriteBool("IsReversed", isReversed);
            
            return aBytesWriten;
        }

        /// <summary>
        /// Reads and fill the specified object in raw mode.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            isReversed = inReader.ReadBool("IsReversed");
        }
        #endregion
    }
}
