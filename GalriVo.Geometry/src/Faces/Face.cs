/*
 * Represents a bounded face: an optional color plus a list of face bounds, exposed as a one-face
 * container, a mesh source and a provider of planes, axes, directions, points and frames. Each
 * geometric query goes through the virtual GetSurface, which returns null in this class, so a
 * plain Face answers with defaults unless a derived type supplies a surface and a reversal flag.
 * Boxes and bounded extents fall back on the outer bounds, then on all bounds, when no surface
 * answers. Color and bounds change either through setters that record undo/redo and raise property
 * changes, or through Raw setters that only assign. Serialization writes the base data, then the
 * color, then the bound addresses, and reading follows the same order.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using GalriVo.Geometry.Properties;
// ReSharper disable ParameterTypeCanBeEnumerable.Local

#pragma warning disable CS0659 // 'Face' substitue Equals(object o) mais pas Object.GetHashCode

namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// The KnownType attribute names GetKnownType, so data-contract serialization accepts every
    /// type that the current application's known-object factory returns, not only Face.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class Face
        : Base.Editables.Referenceable
        , IFace
        , IColorable
        , IBRepGeometry
        , IPlaneRefProvider
        , IAxisRefProvider
        , IDirectionRefProvider
        , IFrameRefProvider
        , IPointRefProvider
        , IColorRefProvider
        , IFacesContainer
        , IMeshGenerator
        , IRepresentationItem
        , IGeometricalInformationsProvider
        , IFaceOrSurface
        , IEquatable<Face>
    {
        /// <summary>
        /// The type identifier.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("94F0C55F-D0B0-49A4-9A11-A81FA1A510DF");

        ///----------------------------- 
        #region Attributes
        private Base.Geometry.Color color;
        /// <summary>
        /// Bounds of the face, which may be null (default constructor) and may hold null entries or
        /// entries whose Bound is null; RemoveBoundsWithNullPointer purges those.
        /// </summary>
        List<FaceBound> boundList;

        #endregion
        ///----------------------------- 
        #region Fields

        const PropertyModifications ColorPM = PropertyModifications.MetaData1;

        /// <summary>
        /// These flags go with every property-change notification so listeners can tell a color
        /// change (MetaData1) from a bound list change (MetaData2).
        /// </summary>
        const PropertyModifications BoundListPM = PropertyModifications.MetaData2;

        #endregion
        ///----------------------------- 
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Face"/> class.
        /// </summary>
        public Face()
        {
            // Both fields start null; the instantiate delegate uses this constructor and fills the
            // object afterwards, for instance through ReadRaw or BoundListIds.
            color = null;

            boundList = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face"/> class.
        /// </summary>
        /// <param name="inColor"></param>
        /// <param name="inBoundList"></param>
        public Face(Base.Geometry.Color inColor, List<FaceBound> inBoundList)
        {
            // The list is stored as given, not copied, so later changes the caller makes to that
            // list show up in this face.
            color = inColor;
            boundList = inBoundList;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face"/> class.
        /// </summary>
        /// <param name="inReader"></param>
        protected Face(IReader inReader)
            : base(inReader)
        {
            // Files written before version 1.0.13 get their alpha forced to 255 after reading;
            // newer files keep the stored alpha.
            color = inReader.ReadReadable<Base.Geometry.Color>(nameof(Color));
            if(color != null && inReader.FileVersion.IsBefore(1, 0, 13))
                color.A = 255;
            // The lambdas let the reader install the list and then store each resolved bound by
            // index, so entries can be set after the list itself is assigned.
            inReader.ReadAddresses<FaceBound>(nameof(BoundList), this, l => boundList = l, (i, r) => boundList[i] = r);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face"/> class.
        /// </summary>
        /// <param name="inFace"></param>
        public Face(Face inFace)
            : this(inFace, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Face"/> class.
        /// </summary>
        /// <param name="inFace"></param>
        /// <param name="inInfos"></param>
        public Face(Face inFace, CopyingInfos inInfos)
            : base(inFace, inInfos)
        {
            // The color is duplicated through its copy constructor, while the bound list is a new
            // list holding the same FaceBound instances: adding or removing bounds on the copy
            // leaves the original alone, but the bounds themselves are shared.
            color = inFace.color != null ? new Base.Geometry.Color(inFace.color) : null;
            boundList = inFace.boundList != null ? new List<FaceBound>(inFace.boundList) : null;
        } 

        #endregion
        ///----------------------------- 
        #region Methods

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Example for a plain Face without color: "Face", then "Face ", then "Face Color :
            // null", then " IsReverted : False" appended, since GetSurface gives null and
            // GetIsReversed gives false.
            var d = GetType().Name;
            var g = GetSurface();
            if(g != null)
                d = d + " " + g.GetTopology();
            d = d + " ";
            if(color != null)
                d = d + color;
            else
                d = d + @"Color : null";
            d = d + string.Format(" IsReverted : {0}", GetIsReversed());
            return d;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A null or non-Face argument becomes null through the as-cast, and the typed Equals
            // returns false for it.
            return Equals(obj as Face);
        }

        /// <summary>
        /// Creates an identifier that can be serialized and saved outside of the context.
        /// </summary>
        /// <returns></returns>
        public override IReferenceableIdentifier CreateIdentifier()
        {
            return FaceIdentifier.Create(this);
        }

        /// <summary>
        /// Removes any references to other objects from this object, by replacing these references by an invalid object.
        /// </summary>
        /// <param name="inManageUndoRedo"></param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The bounds are cleared through the undoable setter before the base clears its own
            // references.
            SetBoundList(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Purges null entries and entries whose Bound is null in place, without undo records or
        /// property-change notification. It walks backwards so RemoveAt never shifts an unvisited
        /// entry: for [A, null, B with null Bound] it removes index 2, then index 1, leaving [A].
        /// </summary>
        public void RemoveBoundsWithNullPointer()
        {
            if(boundList == null)
                return;
            for(var i = boundList.Count - 1; i >= 0; i--) {
                var l = boundList[i];
                if(l == null || l.Bound == null)
                    boundList.RemoveAt(i);
            }
        }

        /// <summary>
        /// Retourne la surface si elle existe.
        /// </summary>
        /// <returns></returns>
        public virtual Surface GetSurface()
        {
            // Every surface-based query in this class reads from here, so with this null result
            // they all fall back on their defaults or on the bounds.
            return null;
        }

        /// <summary>
        /// Retourne si la face est inversée.
        /// </summary>
        /// <returns></returns>
        public virtual bool GetIsReversed()
        {
            return false;
        }

        /// <summary>
        /// With a surface, the surface computes the box. Otherwise the boxes of outer bounds in
        /// OXYZ (linear tolerance 1E-2, angular 10 degrees) are merged into e. Any exception,
        /// including one from a null list or null entry, returns whatever was merged before it was
        /// raised.
        /// </summary>
        public Range3D ComputeBox()
        {
            var w = GetSurface();
            if(w != null)
                return w.ComputeFaceBox(this);
            var e = Range3D.Empty;
            // 10 degrees converted to radians, about 0.1745.
            var angularTolerance = Angle.DegreesToRadians(10d);
            try {
                for(var i = 0; i < boundList.Count; i++) {
                    var l = boundList[i];
                    if(l.BoundType == FaceBound.FaceBoundType.Outer)
                        l.Bound.ComputeBox(Frame.OXYZ, 1E-2, angularTolerance, ref e);
                }
                if(!e.IsEmpty)
                    return e;
                // Reached only when the outer bounds produced nothing, so this pass merges every
                // bound, inner ones included, into the still-empty box.
                for(var i = 0; i < boundList.Count; i++) {
                    var l = boundList[i];
                    l.Bound.ComputeBox(Frame.OXYZ, 1E-2, angularTolerance, ref e);
                }
                return e;
            }
            catch(Exception) {
                return e;
            }
        }

        /// <summary>
        /// Same fallback chain as ComputeBox, but in inFrame and without the try/catch, so an
        /// exception from a null list or a failing bound reaches the caller.
        /// </summary>
        public Range3D ComputeOrientedBox(Frame inFrame)
        {
            var w = GetSurface();
            if(w != null)
                return w.ComputeFaceOrientedBox(this, inFrame);
            var e = Range3D.Empty;
            var angularTolerance = Angle.DegreesToRadians(10d);
            for(var i = 0; i < boundList.Count; i++) {
                var l = boundList[i];
                if(l.BoundType == FaceBound.FaceBoundType.Outer)
                    l.Bound.ComputeBox(inFrame, 1E-2, angularTolerance, ref e);
            }
            if(!e.IsEmpty)
                return e;
            for(var i = 0; i < boundList.Count; i++) {
                var l = boundList[i];
                l.Bound.ComputeBox(inFrame, 1E-2, angularTolerance, ref e);
            }
            return e;
        }

        /// <summary>
        /// Enumerates all objects that are referenced in some way by this item. Only child items are returned - to process child items recursively,
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first, then each bound in list order, null entries included.
            foreach(var r in base.GetReferencedItems())
                yield return r;
            if(boundList != null)
                for(var i = 0; i < boundList.Count; i++) {
                    yield return boundList[i];
                }
        }

        /// <summary>
        /// Gets the informations.
        /// </summary>
        /// <param name="inStringBuilder">The built string.</param>
        /// <returns>False if informations cannot be built</returns>
        public virtual bool GetInformations(StringBuilder inStringBuilder)
        {
            // Reports nothing and returns false without a surface. Otherwise it appends the
            // surface's own text, then the X, Y and Z spans of the box, then the color as RGBA
            // components and hex when a color is set.
            var v = GetSurface();
            if(v == null)
                return false;
            v.GetInformations(inStringBuilder);
            // With a surface present, ComputeBox takes the surface path, so the spans come from
            // the surface's face box.
            var b = ComputeBox();
            inStringBuilder.Append(Resources.Face_XSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(b.XSpan));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Resources.Face_YSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(b.YSpan));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Resources.Face_ZSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(b.ZSpan));
            inStringBuilder.Append(Environment.NewLine);
            if(color != null) {
                inStringBuilder.Append(Resources.Face_Color);
                inStringBuilder.Append(@" RGBA = (");
                inStringBuilder.Append(color.R);
                inStringBuilder.Append(@", ");
                inStringBuilder.Append(color.G);
                inStringBuilder.Append(@", ");
                inStringBuilder.Append(color.B);
                inStringBuilder.Append(@", ");
                inStringBuilder.Append(color.A);
                inStringBuilder.Append(@") HEX = #");
                inStringBuilder.Append(color.ToHexString());
                inStringBuilder.Append(Environment.NewLine);
            }
            return true;
        }

        /// <summary>
        /// Without a surface the identity frame OXYZ is returned.
        /// </summary>
        public virtual Frame GetItemDefinedTransformationFrame()
        {
            var w = GetSurface();
            if(w == null)
                return Frame.OXYZ;
            return w.GetItemDefinedTransformationFrame();
        }

        /// <summary>
        /// Gives 0 for a null list, unlike GetFaceBound below, which indexes the list directly and
        /// throws on a null list or an out-of-range index.
        /// </summary>
        public int FaceBoundCount
        {
            get
            {
                if(boundList != null)
                    return boundList.Count;
                return 0;
            }
        }

        public IFaceBound GetFaceBound(int inIndex)
        {
            return boundList[inIndex];
        }

        /// <summary>
        /// Returns -1 for a null list and for an IFaceBound that is not a FaceBound; otherwise
        /// List.IndexOf gives the first position found by Equals, or -1.
        /// </summary>
        public int IndexOfFaceBound(IFaceBound inFaceBound)
        {
            if(boundList == null) {
                return -1;
            }
            var t = inFaceBound as FaceBound;
            if(t == null) {
                return -1;
            }
            return boundList.IndexOf(t);
        }

        /// <summary>
        /// As a faces container, a Face holds exactly one face: itself.
        /// </summary>
        public int FacesCount
        {
            get { return 1; }
        }

        /// <summary>
        /// The index is not checked; every call returns this face.
        /// </summary>
        public IFace GetFace(int inIndex)
        {
            return this;
        }

        /// <summary>
        /// Matches by reference only, so an equal but distinct Face gives -1.
        /// </summary>
        public int IndexOfFace(IFace inFace)
        {
            if(!ReferenceEquals(inFace, this))
                return -1;
            return 0;
        }

        /// <summary>
        /// The stats carry the index (0 for this face, -1 otherwise), but the false result tells
        /// callers that no rendering stats are available.
        /// </summary>
        public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
        {
            outFaceRenderingStats = new FaceRenderingStats();
            var i = IndexOfFace(inFace);
            outFaceRenderingStats.Index = i;
            return false;
        }

        /// <summary>
        /// This face is handed in as the faces container, so the brep mesh maker works on the
        /// single face it yields.
        /// </summary>
        public virtual IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            return new FacesContainerBrepMeshMaker(inParameters, inOwner, this);
        }

        /// <summary>
        /// Creates the meshes.
        /// </summary>
        /// <typeparam name="TMesh">The type of the mesh.</typeparam>
        /// <typeparam name="TMeshStorage">The type of the mesh storage.</typeparam>
        /// <param name="inParameters">The parameters.</param>
        /// <param name="inWriter">The writer.</param>
        /// <returns></returns>
        public virtual TMesh[] CreateMesh<TMesh, TMeshStorage>(MeshMakerParameter inParameters, IMeshFWriter<TMesh, TMeshStorage> inWriter) 
            where TMesh : class, new() 
            where TMeshStorage : class, new()
        {
            // No owner and no cancellation are supplied; the writer's meshes are returned only
            // when tesselation reports success, otherwise null.
            var mm = CreateMeshMaker(inParameters, null);
            var tesselated = mm.Tesselate(inWriter, CancellationToken.None, null);
            return tesselated ? inWriter.CreateMeshes() : null;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is similar to the other object.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns></returns>
        public override bool IsSimilar(object inOther)
        {
            // Color is compared by value (static Equals handles nulls), bounds by AreSimilar
            // rather than by reference, and the base check runs last.
            var other = inOther as Face;
            if(other == null)
                return false;
            if(!Equals(color, other.color))
                return false;
            if(!AreSimilar(boundList, other.boundList))
                return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Face" />, is similar to the other object.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public bool Equals(Face other)
        {
            // Stricter than IsSimilar: the two bound lists must hold the same FaceBound instances
            // (ListReferenceEquals) before the base comparison runs.
            if(other == null)
                return false;
            if(!Equals(color, other.color))
                return false;
            if(!boundList.ListReferenceEquals(other.boundList))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Copy all relative of <paramref name="inOther"/> other to this.
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool Equalise(object inOther)
        {
            // Differences are copied through the public setters, so each change is undoable and
            // notified. The other face's color object and bound list are assigned by reference, so
            // both faces then share them.
            var other = inOther as Face;
            if(other == null)
                return false;
            var modified = false;
            if(!Equals(color, other.color)) {
                Color = other.color;
                modified = true;
            }
            if(!boundList.ListReferenceEquals(other.boundList)) {
                BoundList = other.boundList;
                modified = true;
            }
            // The non-short-circuit | makes base.Equalise run even when this class already changed
            // something.
            return modified | base.Equalise(inOther);
        }

        /// <summary>
        /// Reached only through the KnownType attribute; it reads ApplicationContext.Current, so
        /// that context has to be set when serialization asks for known types.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            var a = ApplicationContext.Current;

            var f = a.KnownObjectFactory;

            return f.GetAll();
        }

        #endregion
        ///----------------------------- 
        #region IKnownObject

        /// <summary>
        /// Gets the type identifier of this object, for the serialization.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            // The constant GUID at the top of the class is what serialization uses to recognize
            // Face.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate used to create a new instance of this type.
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates an empty face for the caller to fill after creation.
            return () => new Face();
        }

        /// <summary>
        /// Gets the delegate used to create a new instance of this type.
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Creates the face straight from the reader through the protected reader constructor.
            return reader => new Face(reader);
        }

        /// <summary>
        /// Gets all know types that can be instantiate.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            // Only Face itself is listed here; GetKnownType is what returns the factory's full
            // set.
            return new[] { typeof(Face) };
        }

        #endregion
        ///----------------------------- 
        #region IEditable

        /// <summary>
        /// Create and return a duplicate of this object.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // Same as Copy with null copying infos.
            return new Face(this);
        }

        /// <summary>
        /// Create a copy of this item.
        /// </summary>
        /// <param name="inInfos">The _infos.</param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new Face(this, inInfos);
        }

        /// <summary>
        /// Replaces this item by a other one same type as this.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <param name="inInfos">The _infos.</param>
        /// <returns></returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only another Face can replace this one; the actual replacement is left to the base.
            var l = inOther as Face;
            if(l == null)
                return false;
            return base.Replace(l, inInfos);
        }

        /// <summary>
        /// Replace a reference by a new one.
        /// </summary>
        /// <param name="inOld">The in old.</param>
        /// <param name="inNew">The in new.</param>
        /// <param name="inInfos">The _infos.</param>
        /// <returns></returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The replacing infos look for inOld in the bound list and, when it is found, apply
            // the new list through SetBoundList; the | makes the base replacement run as well.
            var replaced = inInfos.Replace(this, boundList, inOld, inNew, (v, m) => SetBoundList(v, m));
            return replaced | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion
        ///----------------------------- 
        #region Serializer

        /// <summary>
        /// Write requested parameter for the specified parameter writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        /// <returns>
        /// The number of writted caracters,
        /// -1 if writer failed.
        /// </returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The write order (base, color, bound addresses) matches ReadRaw and the reader
            // constructor, and the returned size is the sum of the three writes.
            var s = base.WriteRaw(inWriter);
            s += inWriter.WriteWritable(nameof(Color), color);
            s += inWriter.WriteAddresses(nameof(BoundList), boundList);
            return s;
        }

        /// <summary>
        /// Reads a specified parameter.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // Repeats the reader constructor on an existing instance, including the alpha
            // adjustment for files before 1.0.13.
            base.ReadRaw(inReader);
            color = inReader.ReadReadable<Base.Geometry.Color>(nameof(Color));
            if(color != null && inReader.FileVersion.IsBefore(1, 0, 13))
                color.A = 255;
            inReader.ReadAddresses<FaceBound>(nameof(BoundList), this, l => boundList = l, (i, r) => boundList[i] = r);
        }

        #endregion
        ///--------------------------
        #region Identity

        /// <summary>
        /// Implémentation de IPlaneRefProvider.
        /// </summary>
        public GeometryProviderTypes GeometryTypes
        {
            // These flags are fixed for the type; whether a given face can really supply a plane,
            // axis and so on is decided by the Has methods, which ask the surface.
            get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction | GeometryProviderTypes.Plane | GeometryProviderTypes.Frame | GeometryProviderTypes.Color; }
        }

        /// <summary>
        /// False whenever no surface exists.
        /// </summary>
        public virtual bool IsSpatialMappingResult
        {
            get
            {
                var s = GetSurface();
                if(s == null)
                    return false;
                return s.IsSpatialMappingResult;
            }
        }

        #endregion
        ///---------------------------------
        #region IPlaneRefProvider

        /// <summary>
        /// Implémentation de IPlaneRefProvider.
        /// </summary>
        /// <param name="inPlaneType"></param>
        /// <returns></returns>
        public virtual bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            // The plane type is not used; availability depends only on the surface producing a
            // plane.
            var s = GetSurface();
            if(s == null)
                return false;
            return s.TryGetPlane(out _);
        }

        /// <summary>
        /// Implémentation de IPlaneRefProvider.
        /// </summary>
        /// <param name="inPlaneType"></param>
        /// <returns></returns>
        public virtual Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            // Oxy is returned only when there is no surface. If TryGetPlane fails, p holds
            // whatever it wrote to the out parameter. BoxNegativeZ always reverses, while Default
            // reverses only for a reversed face, and other types are returned as found.
            var p = Plane.Oxy;
            var s = GetSurface();
            if(s == null)
                return p;
            if(!s.TryGetPlane(out p))
                return p;
            if(inPlaneType == ProvidedPlaneType.BoxNegativeZ)
                p.Reverse();
            if(inPlaneType == ProvidedPlaneType.Default && GetIsReversed())
                p.Reverse();
            return p;
        }

        /// <summary>
        /// Like GetRelativePlane, but when the surface's extent is empty or infinite, the extent is
        /// rebuilt from the outer bound polylines. Each point is projected onto the plane and
        /// converted into 2D coordinates of the plane frame: points landing at (0,0), (2,1) and
        /// (1,3) give an extent from (0,0) to (2,3).
        /// </summary>
        public virtual BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            var bp = BoundedPlane.Oxy;
            var s = GetSurface();
            if(s == null)
                return bp;
            if(!s.TryGetBoundedPlane(out bp))
                return bp;
            if(inPlaneType == ProvidedPlaneType.BoxNegativeZ)
                bp.Reverse();
            if(inPlaneType == ProvidedPlaneType.Default && GetIsReversed())
                bp.Reverse();
            if(bp.Extent.IsEmpty || bp.Extent.IsInfinite) {
                // The projection uses bp after any reversal, so the rebuilt extent is in the
                // possibly reversed plane frame. If no outer bound yields points, the extent is
                // built from +infinity minimum and -infinity maximum.
                if(boundList != null) {
                    var pmin = Point2D.PositiveInfinity;
                    var pmax = Point2D.NegativeInfinity;
                    for(var i = 0; i < boundList.Count; i++) {
                        var fb = boundList[i];
                        if(fb.BoundType == FaceBound.FaceBoundType.Outer) {
                            var b = fb.Bound.GetPolyline(inLinearTolerance, inAngularTolerance);
                            if(b != null) {
                                for(var ij = 0; ij < b.Count; ij++) {
                                    var p = b[ij];
                                    var pj = bp.Plane.FindProjection(p);
                                    var p2 = bp.Plane.Frame.ToRelative2D(pj);
                                    if(pmin.X > p2.X)
                                        pmin.X = p2.X;
                                    if(pmax.X < p2.X)
                                        pmax.X = p2.X;
                                    if(pmin.Y > p2.Y)
                                        pmin.Y = p2.Y;
                                    if(pmax.Y < p2.Y)
                                        pmax.Y = p2.Y;
                                }
                            }
                        }
                    }
                    bp.Extent = new Range2D(pmin, pmax);
                }
            }
            return bp;
        }

        #endregion
        ///---------------------------------
        #region IAxisRefProvider

        public bool HasAxis(ProvidedAxisType inAxisType)
        {
            var s = GetSurface();
            if(s == null)
                return false;
            return s.TryGetAxis(out _);
        }

        /// <summary>
        /// Same pattern as GetRelativePlane with OZ as the default and no BoxNegativeZ case; only
        /// Default on a reversed face flips the axis.
        /// </summary>
        public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            var a = Axis.OZ;
            var s = GetSurface();
            if(s == null)
                return a;
            if(!s.TryGetAxis(out a))
                return a;
            if(inAxisType == ProvidedAxisType.Default && GetIsReversed())
                a.Reverse();
            return a;
        }

        /// <summary>
        /// Measures the face along the axis: each outer bound point is projected on the axis, and
        /// its distance from the axis origin, oriented by Vx, widens Min and Max of a range
        /// starting empty. Distances -1, 4 and 2 give [-1, 4]. The bound list is read without a
        /// null check.
        /// </summary>
        public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            var d = Range1D.Empty;

            var a = GetRelativeAxis(inAxisType);

            for(var i = 0; i < boundList.Count; i++) {
                var fb = boundList[i];
                if(fb.BoundType == FaceBound.FaceBoundType.Outer) {
                    var b = fb.Bound.GetPolyline(inLinearTolerance, inAngularTolerance);
                    if(b != null) {
                        for(var j = 0; j < b.Count; j++) {
                            var p = b[j];
                            var pj = a.FindProjection(p);
                            var d1 = a.Po.GetOrientedDistance(pj, a.Vx);
                            if(d1 < d.Min)
                                d.Min = d1;
                            if(d1 > d.Max)
                                d.Max = d1;
                        }
                    }
                }
            }
            // When no outer bound gave a point, the inner bounds are measured the same way.
            if(!d.IsValid) {
                for(var i = 0; i < boundList.Count; i++) {
                    var fb = boundList[i];
                    if(fb.BoundType != FaceBound.FaceBoundType.Outer) {
                        var b = fb.Bound.GetPolyline(inLinearTolerance, inAngularTolerance);
                        if(b != null) {
                            for(var j = 0; j < b.Count; j++) {
                                var p = b[j];
                                var pj = a.FindProjection(p);
                                var d1 = a.Po.GetOrientedDistance(pj, a.Vx);
                                if(d1 < d.Min)
                                    d.Min = d1;
                                if(d1 > d.Max)
                                    d.Max = d1;
                            }
                        }
                    }
                }
            }
            // With no usable point at all, the range falls back to Range1D.UnitCentered.
            if(!d.IsValid)
                d = Range1D.UnitCentered;

            return new BoundedAxis(a, d);
        }

        #endregion
        ///---------------------------------
        #region IDirectionsProvider

        /// <summary>
        /// Implémentation de IDirectionRefProvider.
        /// </summary>
        /// <param name="inDirectionType"></param>
        /// <returns></returns>
        public bool HasDirection(ProvidedDirectionType inDirectionType)
        {
            var s = GetSurface();
            if(s == null)
                return false;
            return s.TryGetDirection(out _, out _);
        }

        /// <summary>
        /// Implémentation de IDirectionRefProvider.
        /// </summary>
        /// <param name="inDirectionType"></param>
        /// <param name="outOrigin"></param>
        /// <returns></returns>
        public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
        {
            // VZ and P0 are returned only without a surface; a failed TryGetDirection leaves in d
            // and outOrigin whatever it wrote. The origin is never changed by the reversal.
            var d = UnitVector.VZ;
            outOrigin = Point.P0;

            var s = GetSurface();
            if(s == null)
                return d;
            if(!s.TryGetDirection(out d, out outOrigin))
                return d;
            if(inDirectionType == ProvidedDirectionType.Default && GetIsReversed())
                d.Reverse();
            return d;
        }

        #endregion
        ///---------------------------------
        #region IPointsProvider

        /// <summary>
        /// Implémentation de IPointRefProvider.
        /// </summary>
        /// <param name="inPointType"></param>
        /// <returns></returns>
        public bool HasPoint(ProvidedPointType inPointType)
        {
            var s = GetSurface();
            if(s == null)
                return false;
            return s.TryGetPoint(out _);
        }

        /// <summary>
        /// Implémentation de IPointRefProvider.
        /// </summary>
        /// <param name="inPointType"></param>
        /// <returns></returns>
        public Point GetRelativePoint(ProvidedPointType inPointType)
        {
            // Neither the point type nor the reversal flag matter here, and the result of
            // TryGetPoint is ignored, so p is whatever it wrote.
            var p = Point.P0;
            var s = GetSurface();
            if(s == null)
                return p;
            s.TryGetPoint(out p);
            return p;
        }

        #endregion
        ///---------------------------------
        #region IFrameRefProvider

        /// <summary>
        /// Implémentation de IFrameRefProvider.
        /// </summary>
        /// <param name="inFrameType"></param>
        /// <returns></returns>
        public bool HasFrame(ProvidedFrameType inFrameType)
        {
            var s = GetSurface();
            if(s == null)
                return false;
            return s.TryGetFrame(out _);
        }

        /// <summary>
        /// Implémentation de IFrameRefProvider.
        /// </summary>
        /// <param name="inFrameType"></param>
        /// <returns></returns>
        public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            // For a reversed face with the Default type, the frame is flipped with ReverseYZ
            // instead of the Reverse used for planes, axes and directions.
            var f = Frame.OXYZ;
            var s = GetSurface();
            if(s == null)
                return f;
            if(!s.TryGetFrame(out f))
                return f;
            if(inFrameType == ProvidedFrameType.Default && GetIsReversed())
                f.ReverseYZ();
            return f;
        }

        #endregion
        ///---------------------------------
        #region IColor

        /// <summary>
        /// Assigner
        /// </summary>
        [ColorParameterType(Name = "Face_Color", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Base.Geometry.Color Color
        {
            // The getter hands out the stored color object itself; the setter goes through
            // SetColor with undo/redo.
            get { return color; }
            set { SetColor(value, true); }
        }

        /// <summary>
        /// Determines if a color is available.
        /// </summary>
        /// <returns>if color is available for item.</returns>
        public bool HasColor()
        {
            return color != null;
        }

        /// <summary>
        /// Gets color.
        /// </summary>
        /// <returns>The saved/user color.</returns>
        public Base.Geometry.Color GetColor()
        {
            return color;
        }

        /// <summary>
        /// Assigner
        /// </summary>
        /// <param name="inValue"></param>
        /// <param name="inManageUndoRedo"></param>
        public void SetColor(Base.Geometry.Color inValue, bool inManageUndoRedo)
        {
            // The base helper receives the old value, the new one and a lambda that assigns it and
            // raises the change with ColorPM; inManageUndoRedo decides whether an undo step is
            // recorded.
            SetColor(color, inValue, v => { color = v; OnPropertyChanged(nameof(Color), ColorPM); }, nameof(Color), inManageUndoRedo);
        }

        /// <summary>
        /// Assigner
        /// </summary>
        /// <param name="inValue"></param>
        public void SetColorRaw(Base.Geometry.Color inValue)
        {
            // Assigns only: no undo record and no property-change notification.
            color = inValue;
        }

        /// <summary>
        /// Returns true if color can changed.
        /// </summary>
        public bool CanChangeColor
        {
            get { return true; }
        }

        #endregion
        ///---------------------------------
        #region IFacesContainer

        /// <summary>
        /// Boundaries.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<FaceBound> BoundList
        {
            // Kept out of the data contract and of Entity Framework; BoundListIds carries the
            // bounds for data-contract serialization instead.
            get { return boundList; }
            set { SetBoundList(value, true); }
        }

        /// <summary>
        /// Assigner
        /// </summary>
        /// <param name="inValue"></param>
        /// <param name="inManageUndoRedo"></param>
        public void SetBoundList(List<FaceBound> inValue, bool inManageUndoRedo)
        {
            // Address-aware assignment of the whole list, with the same undo and notification
            // scheme as SetColor but tagged BoundListPM.
            this.SetAddresses(boundList, inValue, v => { boundList = v; OnPropertyChanged(nameof(BoundList), BoundListPM); }, nameof(BoundList), inManageUndoRedo);
        }

        /// <summary>
        /// Assigner
        /// </summary>
        /// <param name="inValue"></param>
        public void SetBoundListRaw(List<FaceBound> inValue)
        {
            // Assigns only: no undo record, no notification.
            boundList = inValue;
        }

        /// <summary>
        /// Bounds.
        /// </summary>
        [DataMember]
        public int[] BoundListIds
        {
            get
            {
                // A null list serializes as null ids; otherwise each bound becomes its reference
                // id.
                var t = boundList;
                return t?.ToRefIds();
            }
            set
            {
                // A null id array leaves the current list untouched. Otherwise a list sized from
                // the array is created and each resolved reference is cast to FaceBound and stored
                // at its index.
                if(value == null)
                    return;
                boundList = value.Length.NewList<FaceBound>();
                ResolveAddresses(value, boundList, (i, r) => boundList[i] = (FaceBound)r, nameof(BoundList));
            }
        }

        /// <summary>
        /// Modifier une boundary spécifique.
        /// </summary>
        public void SetBound(int inIndix, FaceBound inFaceBound, bool inManageUndoRedo)
        {
            // boundList[inIndix] is read before anything changes, so a null list or an
            // out-of-range index throws before any undo step is recorded.
            this.SetAddress(boundList[inIndix], inFaceBound, v => { boundList[inIndix] = v; OnPropertyChanged(nameof(BoundList), BoundListPM); }, nameof(BoundList), inManageUndoRedo);
        }

        /// <summary>
        /// Modifier une boundary spécifique, en court-circuitant le système undo/redo.
        /// </summary>
        public void SetBoundRaw(int inIndix, FaceBound inFaceBound)
        {
            // Replaces a single bound directly, without undo or notification; the index must
            // already exist in the list.
            boundList[inIndix] = inFaceBound;
        }

        #endregion
    }
}
