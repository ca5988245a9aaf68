using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.Shapes
{
    /// <summary>
    /// Represents a manifold solid BREP.
    /// </summary>
    [DebuggerDisplay("ManifoldSolidBrep '{UserName}'")]
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    public class ManifoldSolidBrep : SceneObject,
        IClosedShape, IExactShape, IWithFacesShape, IShape, IBRepGeometry,
        IAssemblyItem, IPositionableSceneObject,
        IPlaneProvider, IPointProvider, IAxisProvider, IFrameProvider,
        IMeshGenerator, IColorable, IGeometricalInformationsProvider, IReadableMeshFProvider,
        IColorProvider, IFacesContainer, INearestPlaneProvider,
        IEquatable<ManifoldSolidBrep>
    {
        #region Constants

        private const PropertyModifications OuterPM = PropertyModifications.Value | PropertyModifications.Visual | PropertyModifications.References;
        private const PropertyModifications IsFacetedPM = PropertyModifications.Value;

        private static readonly Guid TypeIdentifier = new Guid("1C5FB1CB-AC0B-412B-B7B5-FC85245BF347");

        #endregion

        #region Fields

        private ClosedShape outer;
        private bool isFaceted;

        #endregion

        #region IMeshGenerator

        /// <inheritdoc/>
        public bool HasColor()
        {
            if (this.outer == null)
                return false;
            return outer.HasColor();
        }

        /// <inheritdoc/>
        public Color GetColor()
        {
            return outer.GetColor();
        }

        /// <inheritdoc/>
        public bool HaveReadableMeshes
        {
            get
            {
                if (this.outer == null)
                    return false;
                return outer.HaveReadableMeshes;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<Tuple<IReadableMeshF, Frame>> ReadableMeshes
        {
            get
            {
                if (this.outer == null)
                    yield break;

                // Every mesh of the shell is returned with the frame the shell gave it, so each
                // mesh keeps its own placement.
                foreach (Tuple<IReadableMeshF, Frame> row in outer.ReadableMeshes)
                {
                    // Each pair is kept whole, mesh and frame.
                    yield return row;
                }
            }
        }

        #endregion

        #region Localizable

        /// <summary>
        /// Gets the localized name of the class. This name is coded inside the assembly in the resources.
        /// </summary>
        public static string LocalizedClassName
        {
            get { return Resources.Shape_Shape; }
        }

        #endregion

        #region Named<NamedType, ScriptType>

        /// <inheritdoc/>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #endregion

        #region Displayable

        /// <inheritdoc/>
        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.shape";
        }

        /// <inheritdoc/>
        protected override Assembly GetResourceAssembly()
        {
            return GetType().GetTypeInfo().Assembly;
        }

        /// <summary>
        /// Gets the outer.
        /// </summary>
        /// <value>
        /// The outer.
        /// </value>
        [GalriVo.Base.Attributes.IgnoreEntityFramework()]
        [System.Runtime.Serialization.IgnoreDataMember()]
        public ClosedShape Outer
        {
            get { return this.outer; }
            set
            {
                this.SetOuter(value, true);
            }
        }

        /// <summary>
        /// Sets the outer.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetOuter(ClosedShape inValue, bool inManageUndoRedo)
        {
            // The property change is raised inside the setter delegate so it also fires when undo
            // or redo re-applies the value.
            this.SetByReference(
                outer, inValue,
                (v) => { outer = v; OnPropertyChanged("Outer", OuterPM); },
                "Outer",
                OuterPM, inManageUndoRedo);
            // Parenting happens after the reference is set so the new shell points back to this
            // solid; the check avoids re-parenting a shell that is already ours.
            if ((outer != null) && (outer.Parent != this))
                outer.SetParent(this, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the outer raw.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetOuterRaw(ClosedShape inValue)
        {
            // Back references are moved from the old shell to the new one before the field
            // changes, because the old value is needed to remove them.
            this.ModifyBackReferencesRaw(outer, inValue, "Outer", OuterPM);
            outer = inValue;
            if ((outer != null) && (outer.Parent != this))
                outer.SetParentRaw(this);
        }

        [System.Runtime.Serialization.DataMember(Name = "OId")]
        public int OuterId
        {
            // The shell must be set when this is read for serialization; a null shell throws here.
            get { return outer.RefId; }
            // On deserialization only the id is known; the shell is bound through ResolveReference
            // rather than assigned directly.
            set { ResolveReference<ClosedShape>(value, outer, (r) => outer = (ClosedShape)r, "Outer", OuterPM); }
        }

        [BooleanParameterType(
            Name = "ManifoldSolidBrep_IsFaceted",
            ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool IsFaceted
        {
            get { return isFaceted; }
            set
            {
                SetIsFaceted(value, true);
            }
        }

        public void SetIsFaceted(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(
                isFaceted, inValue,
                (v) => { isFaceted = v; OnPropertyChanged("IsFaceted", IsFacetedPM); },
                "IsFaceted",
                inManageUndoRedo);
        }

        public void SetIsFacetedRaw(bool inValue)
        {
            isFaceted = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifoldSolidBrep"/> class.
        /// </summary>
        public ManifoldSolidBrep()
        {
            this.outer = null;
            this.isFaceted = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifoldSolidBrep"/> class.
        /// </summary>
        /// <param name="inOuter">The in outer.</param>
        /// <param name="inIsFaceted">if set to <c>true</c> [in is faceted].</param>
        public ManifoldSolidBrep(
            ClosedShape inOuter,
            bool inIsFaceted)
        {
            // This constructor neither parents the shell nor registers back references; SetParent
            // or SetOuter must follow for the shell to point back here.
            this.outer = inOuter;
            this.isFaceted = inIsFaceted;
        }

        /// <summary>
        /// Initializes the class from the reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected ManifoldSolidBrep(IReader inReader)
            : base(inReader)
        {
            // The shell is bound by reference through the reader callback, so it may be set after
            // this constructor returns.
            inReader.ReadByReference<ClosedShape>("Outer", this, (r) => this.outer = r, OuterPM);
            this.isFaceted = inReader.ReadBool("IsFaceted");
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inManifoldSolidBrep">The manifold solid brep.</param>
        public ManifoldSolidBrep(ManifoldSolidBrep inManifoldSolidBrep)
            : this(inManifoldSolidBrep, null)
        { }

        /// <summary>
        /// Copier constructor.
        /// </summary>
        /// <param name="inManifoldSolidBrep">The manifold solid brep.</param>
        /// <param name="inInfos">The infos.</param>
        public ManifoldSolidBrep(ManifoldSolidBrep inManifoldSolidBrep, CopyingInfos inInfos)
            : base(inManifoldSolidBrep, inInfos)
        {
            if (inInfos != null)
            {
                // With copying infos the shell goes through the shared copy context, so a shell
                // already copied is reused; without them a new, separate shell is built.
                this.outer = inManifoldSolidBrep.outer != null ? inInfos.Copy(inManifoldSolidBrep.outer) : null;
            }
            else
            {
                this.outer = inManifoldSolidBrep.outer != null ? new ClosedShape(inManifoldSolidBrep.outer) : null;
            }
            this.isFaceted = inManifoldSolidBrep.isFaceted;
        }

        #endregion

        #region IEquatable<ManifoldSolidBrep>

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ManifoldSolidBrep);
        }

        #endregion

        #region Editable

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public override void SetParent(ISceneObject inValue, bool inManageUndoRedo)
        {
            base.SetParent(inValue, inManageUndoRedo);
            // The shell's parent stays this solid whatever parent this solid gets; the call only
            // keeps undo and redo recording consistent.
            if (outer != null)
                outer.SetParent(this, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the parent raw.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public override void SetParentRaw(ISceneObject inValue)
        {
            base.SetParentRaw(inValue);
            if (outer != null)
                outer.SetParentRaw(this);
        }

        /// <summary>
        /// Removes all back references to the current instance.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Detaching the shell first removes its back reference to this solid before the base
            // class clears the rest.
            this.SetOuter(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Occurs when a deep property changed.
        /// </summary>
        /// <param name="inDeepPropertyChange">The in deep property change.</param>
        public override void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications)
        {
            base.OnReferenceableChanged(inDeepPropertyChange, inModifications);

            if (outer != null)
            {
                // Color lives on the shell, so a shell color change is re-raised as this object's
                // own Color change for views bound to it.
                if (inDeepPropertyChange.IsPropertyChanged(outer, "Color"))
                    OnPropertyChanged("Color", PropertyModifications.Visual);
            }
        }

        #endregion

        #region ISceneObject

        /// <summary>
        /// Generates the default selection.
        /// </summary>
        public override ISelection3D GenerateDefaultSelection()
        {
            return new ShapeSelection3D(
                this,
                new ShapeReference(this));
        }

        #endregion

        #region IReferenceable

        /// <summary>
        /// Gets the items referenced by this instance.
        /// Those references would be updated if those items are changed by the end user.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable i in base.GetReferencedItems())
                yield return i;
            if (outer != null)
                yield return outer;
        }

        /// <summary>
        /// Gets the by reference collection.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference i in base.GetByReferenceItems())
                yield return i;
            if (outer != null)
#pragma warning disable 612
                yield return new ByReference(outer, "Outer", OuterPM);
#pragma warning restore 612
        }

        #endregion

        #region ISceneObject

        /// <inheritdoc/>
        public override bool IsPropertyChanged(DeepPropertyChange inDeepPropertyChange, string inPropertyName)
        {
            // These properties are held by the shell, so their changes are looked up on the shell
            // instead of on this object.
            if ((string.Equals(inPropertyName, "Frame")) ||
                (string.Equals(inPropertyName, "FaceList")) ||
                (string.Equals(inPropertyName, "Material")) ||
                (string.Equals(inPropertyName, "Color")) ||
                (string.Equals(inPropertyName, "IsMesh")))
            {
                // A null shell is passed on to the change check as it is.
                return inDeepPropertyChange.IsPropertyChanged(outer, inPropertyName);
            }

            return inDeepPropertyChange.IsPropertyChanged(this, inPropertyName);
        }

        #endregion

        #region IMeshable

        /// <summary>
        /// Indicates if the model use a tesselation (mesh) instead of a mathematical description.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is mesh; otherwise, <c>false</c>.
        /// </value>
        public bool IsMesh
        {
            // Most members from here on forward straight to the shell and throw when it is null;
            // only the members that test the shell first tolerate a missing one.
            get { return outer.IsMesh; }
        }

        /// <summary>
        /// Indicates if this instance contains only an enveloppe.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is surface; otherwise, <c>false</c>.
        /// </value>
        public bool IsSurface
        {
            get { return outer.IsSurface; }
            set { outer.IsSurface = value; }
        }

        /// <summary>
        /// Sets the is surface.
        /// </summary>
        /// <param name="inValue">if set to <c>true</c> [in value].</param>
        public void SetIsSurface(bool inValue, bool inManageUndoRedo)
        {
            outer.SetIsSurface(inValue, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the is surface raw.
        /// </summary>
        /// <param name="inValue">if set to <c>true</c> [in value].</param>
        public void SetIsSurfaceRaw(bool inValue)
        {
            outer.SetIsSurfaceRaw(inValue);
        }

        #endregion

        #region IShape

        /// <summary>
        /// Indicates whether the current instance is an occurrence of another shape.
        /// </summary>
        public bool IsOccurrence
        {
            get { return outer.IsOccurrence; }
        }

        /// <inheritdoc/>
        public bool TryGetOccurrenceSource(out IShape outSource)
        {
            return outer.TryGetOccurrenceSource(out outSource);
        }

        /// <summary>
        /// Gets the material of the model.
        /// </summary>
        public IMaterial Material
        {
            get { return outer.Material; }
            set { outer.Material = value; }
        }

        /// <summary>
        /// Sets the material.
        /// </summary>
        /// <param name="inMaterial">The material.</param>
        public void SetMaterial(IMaterial inMaterial, bool inManageUndoRedo)
        {
            outer.SetMaterial(inMaterial, inManageUndoRedo);
        }

        /// <summary>
        /// Sets the material raw.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetMaterialRaw(IMaterial inValue)
        {
            outer.SetMaterialRaw(inValue);
        }

        /// <summary>
        /// Gets a new copy of the default material.
        /// </summary>
        public IMaterial GetDefaultMaterial()
        {
            return outer.GetDefaultMaterial();
        }

        /// <summary>
        /// Indicates if the material is changable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can change material; otherwise, <c>false</c>.
        /// </value>
        public bool CanChangeMaterial
        {
            get { return outer.CanChangeMaterial; }
        }

        /// <summary>
        /// Gets the transparency.
        /// </summary>
        /// <value>
        /// The transparency.
        /// </value>
        public byte HasTransparency
        {
            get { return outer.HasTransparency; }
        }

        /// <summary>
        /// Gets the renderings.
        /// </summary>
        /// <value>
        /// The renderings.
        /// </value>
        public Rendering[] Renderings
        {
            get { return outer.Renderings; }
        }

        /// <inheritdoc/>
        public bool ClearRendering()
        {
            return outer.ClearRendering();
        }

        /// <inheritdoc/>
        public bool GetRendering<TMesh>(IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters) where TMesh : class, new()
        {
            return outer.GetRendering<TMesh>(inWriter, inParameters);
        }

        /// <inheritdoc/>
        public bool GetOrCreateRendering<TMesh>(IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters) where TMesh : class, new()
        {
            return outer.GetOrCreateRendering<TMesh>(this, inWriter, inParameters);
        }

        /// <summary>
        /// Sets texture coordinates of shape from color
        /// </summary>
        public void SetTextureCoordinatesFromColor()
        {
            outer.SetTextureCoordinatesFromColor();
        }

        /// <inheritdoc/>
        public IShape CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
        {
            ShapeOccurrence shapeOccurrence = new ShapeOccurrence();
            shapeOccurrence.SetDocumentRaw(Document);
            shapeOccurrence.SetIsGhostRaw(false);
            // With no user name given, an id of -1 keeps this object's name, otherwise the
            // position is appended: id 2 of 5 gives "Name (2/5)".
            shapeOccurrence.SetUserNameRaw
            (
                string.IsNullOrEmpty(inUserName) ?
                (inId == -1) ? UserName : (UserName + string.Format(" ({0}/{1})", inId, inNb)) :
                inUserName
            );
            shapeOccurrence.SetColorRaw(Color);
            shapeOccurrence.SetMaterialRaw(Material);
            // The occurrence takes color and material as values now but keeps this solid as its
            // source.
            shapeOccurrence.SetSourceRaw(this);
            // Without a frame the occurrence keeps its default frame.
            if (inFrame != null)
            {
                shapeOccurrence.SetFrameRaw(inFrame);
            }
            return shapeOccurrence;
        }

        /// <inheritdoc/>
        public virtual bool TryGetShapeStats(out ShapeRenderingStats outShapeRenderingStats)
        {
            // The out value is set to Empty before the null check so callers always get a defined
            // value.
            outShapeRenderingStats = ShapeRenderingStats.Empty;
            if (outer == null)
                return false;
            return outer.TryGetShapeStats(out outShapeRenderingStats);
        }

        /// <inheritdoc/>
        public Frame GetItemDefinedTransformationFrame()
        {
            return outer.GetItemDefinedTransformationFrame();
        }

        #endregion

        #region IAssemblyItem

        /// <summary>
        /// Indicates if the instance is an asssembly and return it.
        /// </summary>
        /// <param name="outAssembly">The assembly.</param>
        /// <returns><c>True</c> if the instance is an assembly; <c>false</c> otherwise.</returns>
        public bool IsAssembly(out IAssembly outAssembly)
        {
            outAssembly = null;
            return false;
        }

        /// <summary>
        /// Indicates if the instance is a shape and return it.
        /// </summary>
        /// <param name="outShape">The shape.</param>
        /// <returns><c>True</c> if the instance is a shape; <c>false</c> otherwise.</returns>
        public bool IsShape(out IShape outShape)
        {
            outShape = this;
            return true;
        }

        #endregion

        #region IGeometricalInformationsProvider

        /// <inheritdoc/>
        public virtual bool TryGetNearestEdgeProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IEdgeProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestEdgeProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
        }

        /// <inheritdoc/>
        public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Hit inHit, double inDistance, out IPointProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestPointProvider(inOwner, inHit, inDistance, out outReference);
        }

        /// <inheritdoc/>
        public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IPointProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestPointProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
        }

        /// <inheritdoc/>
        public virtual bool TryGetNearestDirectionProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IDirectionProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestDirectionProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
        }

        /// <inheritdoc/>
        public virtual bool TryGetNearestPlaneProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IPlaneProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestPlaneProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
        }

        /// <inheritdoc/>
        public virtual bool TryGetNearestAxisProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IAxisProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestAxisProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
        }

        /// <inheritdoc/>
        public virtual bool TryGetNearestFrameProvider(IWithFacesShape inOwner, Point inPoint, double inDistance, int inFaceId, out IFrameProviderReference outReference)
        {
            outReference = null;
            if (outer == null)
                return false;
            return outer.TryGetNearestFrameProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
        }

        /// <inheritdoc/>
        public virtual Face TryGetNearestPlanarFace(Point inPoint, Vector inNormal, double inAngleMax)
        {
            if (outer == null)
                return null;
            return outer.TryGetNearestPlanarFace(inPoint, inNormal, inAngleMax);
        }

        /// <inheritdoc/>
        public virtual IPlaneProviderReference TryGetNearestPlane(Point inPoint, Vector inNormal, double inAngleMax)
        {
            if (outer == null)
                return null;
            return outer.TryGetNearestPlane(inPoint, inNormal, inAngleMax);
        }

        #endregion

        #region IWithFacesShape

        /// <inheritdoc/>
        public int FacesCount
        {
            get { return outer.FacesCount; }
        }

        /// <inheritdoc/>
        public IFace GetFace(int inIndex)
        {
            return outer.GetFace(inIndex);
        }

        /// <inheritdoc/>
        public int IndexOfFace(IFace inFace)
        {
            return outer.IndexOfFace(inFace);
        }

        /// <inheritdoc/>
        public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
        {
            outFaceRenderingStats = new FaceRenderingStats();
            // The face index is stored even when no rendering covers the face, so callers get it
            // back on a false result too; IndexOfFace reaches the shell, so the shell must be set.
            int index = IndexOfFace(inFace);
            outFaceRenderingStats.Index = index;

            // Without renderings there is nothing to measure; the counts and area stay at their
            // defaults.
            if (Renderings == null)
                return false;

            for (int i = 0; i < Renderings.Length; ++i)
            {
                Rendering rendering = Renderings[i];

                int[] triangleIndices;
                // Only the first rendering whose browser knows the face index is measured; later
                // renderings are not consulted, and the method returns as soon as one matches.
                if (rendering.Brower.TryGetFaceTrianglesIndicesByFaceIndex(index, out triangleIndices))
                {
                    outFaceRenderingStats.TrianglesCount = triangleIndices.Length;

                    RenderingMesh renderingMesh = rendering.Mesh;

                    // Points shared by neighbouring triangles are counted once, so two triangles
                    // forming a quad give VertexesCount 4, not 6.
                    HashSet<int> usedPoints = new HashSet<int>();
                    double tmpArea = 0.0;

                    for (int j = 0; j < triangleIndices.Length; ++j)
                    {
                        int triangleIndex = triangleIndices[j];

                        // Triangles are stored as three consecutive entries in TriangleIndices, so
                        // triangle n uses entries 3n, 3n+1 and 3n+2; for n = 4 these are entries
                        // 12, 13 and 14.
                        int start = triangleIndex * 3;
                        int pointIndex = renderingMesh.TriangleIndices[start];
                        usedPoints.Add(pointIndex);
                        PointF p1 = rendering.Mesh.GetVertexCoordinates(pointIndex);

                        pointIndex = renderingMesh.TriangleIndices[start + 1];
                        usedPoints.Add(pointIndex);
                        PointF p2 = rendering.Mesh.GetVertexCoordinates(pointIndex);

                        pointIndex = renderingMesh.TriangleIndices[start + 2];
                        usedPoints.Add(pointIndex);
                        PointF p3 = rendering.Mesh.GetVertexCoordinates(pointIndex);

                        // Two points corresponds to a vector
                        float u1 = p2.X - p1.X;
                        float u2 = p2.Y - p1.Y;
                        float u3 = p2.Z - p1.Z;
                        float v1 = p3.X - p1.X;
                        float v2 = p3.Y - p1.Y;
                        float v3 = p3.Z - p1.Z;

                        // Vector product.
                        float wx = u2 * v3 - u3 * v2;
                        float wy = u3 * v1 - u1 * v3;
                        float wz = u1 * v2 - u2 * v1;

                        // Norm
                        tmpArea += Math.Sqrt(wx * wx + wy * wy + wz * wz);
                    }

                    outFaceRenderingStats.Area = tmpArea * 0.5;
                    outFaceRenderingStats.VertexesCount = usedPoints.Count;

                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Shape

        /// <summary>
        /// Create a mesh maker.
        /// </summary>
        /// <param name="inParameters">The parameters.</param>
        /// <param name="inOwner">The owner of the mesh. May be the current instance or a new one for an occurrence.</param>
        /// <returns>The mesh maker.</returns>
        public IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            if (outer == null)
                return null;
            // Faceted solids are tessellated straight from their planar faces by a dedicated
            // maker; otherwise the shell chooses its own.
            if (isFaceted)
            {
                return new FacetedBrepMeshMaker(inParameters, inOwner, outer);
            }
            else
            {
                return outer.CreateMeshMaker(inParameters, inOwner);
            }
        }

        /// <summary>
        /// Create mesh from Manifold Solid Brep
        /// </summary>
        /// <param name="inParameters">The parameters.</param>
        /// <param name="inWriter">The writer.</param>
        /// <returns>The meshes, or <c>null</c> when the tesselation failed.</returns>
        public TMesh[] CreateMesh<TMesh, TMeshStorage>(
            MeshMakerParameter inParameters,
            IMeshFWriter<TMesh, TMeshStorage> inWriter) where TMesh : class, new() where TMeshStorage : class, new()
        {
            // CreateMeshMaker returns null when there is no shell, so Tesselate would throw here.
            IMeshMaker maker = CreateMeshMaker(inParameters, this);
            if (maker.Tesselate(inWriter, System.Threading.CancellationToken.None, null))
            {
                // A null result means tessellation failed, not that there were no meshes.
                return inWriter.CreateMeshes();
            }
            else
            {
                return null;
            }
        }

        /// <inheritdoc/>
        [GalriVo.Base.Attributes.IgnoreEntityFramework()]
        [System.Runtime.Serialization.IgnoreDataMember()]
        public FrameRef Frame
        {
            get { return outer.Frame; }
            set { outer.Frame = value; }
        }

        /// <inheritdoc/>
        [GalriVo.Base.Attributes.IgnoreEntityFramework()]
        [System.Runtime.Serialization.IgnoreDataMember()]
        public Frame? DisplayFrame
        {
            get { return outer.DisplayFrame; }
            set
            {
                outer.DisplayFrame = value;
                // The position change is raised on the handle only when one exists.
                Handle?.OnPropertyChanged("DisplayFrame", PropertyModifications.Position);
            }
        }

        /// <inheritdoc/>
        public void SetDisplayFrameFromDisplay(Frame? inDisplayFrame)
        {
            outer.SetDisplayFrameFromDisplay(inDisplayFrame);
        }

        /// <summary>
        /// Gets the frame to be displayed in 3D positioning around this object.
        /// </summary>
        public override Frame PositioningFrame
        {
            get
            {
                // Without a shell frame the base positioning frame is used.
                if (Frame != null)
                    return Frame.Fr;
                return base.PositioningFrame;
            }
        }

        /// <inheritdoc/>
        public override Frame DisplayPositioningFrame
        {
            get
            {
                // A display frame set while editing takes priority over the stored frame.
                if (DisplayFrame.HasValue)
                    return DisplayFrame.Value;
                if (Frame != null)
                    return Frame.Fr;
                return base.DisplayPositioningFrame;
            }
        }

        /// <inheritdoc/>
        public void SetFrame(FrameRef inValue, bool inManageUndoRedo)
        {
            outer.SetFrame(inValue, inManageUndoRedo);
        }

        /// <inheritdoc/>
        public void SetFrameRaw(FrameRef inValue)
        {
            outer.SetFrameRaw(inValue);
        }

        /// <inheritdoc/>
        public Color Color
        {
            get { return outer.Color; }
            set { outer.Color = value; }
        }

        /// <inheritdoc/>
        public void SetColor(Color inValue, bool inManageUndoRedo)
        {
            outer.SetColor(inValue, inManageUndoRedo);
        }

        /// <inheritdoc/>
        public void SetColorRaw(Color inValue)
        {
            outer.SetColorRaw(inValue);
        }

        /// <inheritdoc/>
        public bool CanChangeColor
        {
            get { return outer.CanChangeColor; }
        }

        /// <summary>
        /// Gets the faces.
        /// </summary>
        /// <value>
        /// The faces.
        /// </value>
        [GalriVo.Base.Attributes.IgnoreEntityFramework()]
        [System.Runtime.Serialization.IgnoreDataMember()]
        public List<Face> FaceList
        {
            get
            {
                return outer.FaceList;
            }
            set
            {
                outer.FaceList = value;
            }
        }

        public bool IsShellReversed()
        {
            return outer.IsShellReversed();
        }

        /// <inheritdoc/>
        public Range3D GetRelativeBox()
        {
            return outer.GetRelativeBox();
        }

        /// <inheritdoc/>
        public Range3D GetRelativeBox(Frame inDestinationFrame)
        {
            return outer.GetRelativeBox(inDestinationFrame);
        }

        /// <inheritdoc/>
        public OrientedBox3D GetOrientedBox()
        {
            return outer.GetOrientedBox();
        }

        /// <inheritdoc/>
        public Range3D GetAbsoluteBox()
        {
            return outer.GetAbsoluteBox();
        }

        /// <inheritdoc/>
        public virtual Range3D ComputeBox()
        {
            return outer.ComputeBox();
        }

        /// <inheritdoc/>
        public virtual Range3D ComputeOrientedBox(Frame inFrame)
        {
            return outer.ComputeOrientedBox(inFrame);
        }

        /// <inheritdoc/>
        public IStreamableSceneObject Streamable
        {
            get { return outer.Streamable; }
        }

        /// <inheritdoc/>
        public virtual bool GetInformations(StringBuilder inStringBuilder)
        {
            if (outer == null)
                return false;
            return outer.GetInformations(inStringBuilder);
        }

        #endregion

        #region ISimilar

        /// <summary>
        /// Determines whether the specified object has same properties than the current instance.
        /// </summary>
        /// <param name="inOther">The object to compare with the current instance.</param>
        /// <returns><c>true</c> if the specified object is similar; otherwise, <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            ManifoldSolidBrep other = inOther as ManifoldSolidBrep;
            if (other == null)
                return false;

            // Similarity compares the shell by content, whereas Equals compares it by identity.
            if (!AreSimilar(outer, other.outer))
                return false;
            if (isFaceted != other.isFaceted)
                return false;

            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines whether the specified <see cref="ManifoldSolidBrep" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="ManifoldSolidBrep" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="ManifoldSolidBrep" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(ManifoldSolidBrep other)
        {
            if (other == null)
                return false;

            // Equality requires the very same shell instance; two solids with identical but
            // separate shells are not equal.
            if (!ReferenceEquals(outer, other.outer))
                return false;
            if (isFaceted != other.isFaceted)
                return false;

            return base.Equals(other);
        }

        #endregion

        #region ICopyable

        /// <summary>
        /// Sets the properties values to those of the specified instance.
        /// </summary>
        /// <param name="inOther">The object to compare with the current instance.</param>
        /// <returns><c>true</c> if the current instance has been modified.</returns>
        public override bool Equalise(object inOther)
        {
            ManifoldSolidBrep other = inOther as ManifoldSolidBrep;
            if (other == null)
                return false;

            bool hasChanged = false;
            if (!ReferenceEquals(outer, other.outer))
            {
                // The public setters are used on purpose, so equalising is recorded for undo and
                // redo and re-parents the shell.
                Outer = other.outer;
                hasChanged = true;
            }

            if (isFaceted != other.isFaceted)
            {
                IsFaceted = other.isFaceted;
                hasChanged = true;
            }

            // A non-short-circuit OR is used so the base class always equalises its own
            // properties.
            return hasChanged | base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Gets the known type.
        /// </summary>
        [GalriVo.Base.Attributes.Preserve()]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type known to the factory is declared as a known type, so shells and faces of
            // any registered kind can be deserialized.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the unique identifier of the type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            // This identifier marks the type in stored data; changing it stops existing data from
            // mapping back to this class.
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known object delegate.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new ManifoldSolidBrep();
            };
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new ManifoldSolidBrep(reader);
            };
        }

        /// <summary>
        /// Gets all known object types.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof(ManifoldSolidBrep)
            };
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Clones this instance. The back references are copied too.
        /// </summary>
        public override object Clone()
        {
            return new ManifoldSolidBrep(this);
        }

        #endregion

        #region IReplaceable

        /// <summary>
        /// Copy the current instance. The each back reference pointing to the source is copied too.
        /// </summary>
        /// <param name="inInfos">The copying informations containing advanced options.</param>
        /// <returns>The copy.</returns>
        public override object Copy(GalriVo.Base.Editables.CopyingInfos inInfos)
        {
            return new ManifoldSolidBrep(this, inInfos);
        }

        /// <summary>
        /// Replaces the properties by those of the specified instance.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <param name="inInfos">The infos.</param>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            ManifoldSolidBrep other = inOther as ManifoldSolidBrep;
            if (other == null)
                return false;

            // Only the base properties are replaced; the shell reference is handled in
            // ReplaceReference.
            return base.Replace(other, inInfos);
        }

        /// <summary>
        /// Replaces the given reference by the specified one.
        /// </summary>
        /// <param name="inOld">The old.</param>
        /// <param name="inNew">The new.</param>
        /// <param name="inInfos">The in infos.</param>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // The replacement goes through SetOuter so re-parenting and undo handling apply to the
            // new shell.
            bool hasChanged = inInfos.Replace(this, outer, inOld, inNew, (v, b) => SetOuter(v, b));

            // A non-short-circuit OR is used so the base references are always replaced too.
            return hasChanged | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #endregion

        #region IMovable

        /// <summary>
        /// Gets to absolute transform.
        /// </summary>
        public GalriVo.Base.Geometry.Frame GetToAbsoluteTransform()
        {
            return outer.GetToAbsoluteTransform();
        }

        #endregion

        #region IGeometryProvider

        /// <inheritdoc/>
        public override GeometryProviderTypes GeometryTypes
        {
            get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Plane | GeometryProviderTypes.Point | GeometryProviderTypes.Layer; }
        }

        #endregion

        #region IPlaneProvider

        /// <inheritdoc/>
        public bool IsSpatialMappingResult
        {
            get { return outer.IsSpatialMappingResult; }
        }

        /// <inheritdoc/>
        public bool HasPlane(ProvidedPlaneType inPlaneType)
        {
            return outer.HasPlane(inPlaneType);
        }

        /// <inheritdoc/>
        public Plane GetAbsolutePlane(ProvidedPlaneType inPlaneType)
        {
            return outer.GetAbsolutePlane(inPlaneType);
        }

        /// <inheritdoc/>
        public Plane GetRelativePlane(ProvidedPlaneType inPlaneType)
        {
            return outer.GetRelativePlane(inPlaneType);
        }

        /// <inheritdoc/>
        public BoundedPlane GetAbsoluteBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            return outer.GetAbsoluteBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);
        }

        /// <inheritdoc/>
        public BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance)
        {
            return outer.GetRelativeBoundedPlane(inPlaneType, inLinearTolerance, inAngularTolerance);
        }

        #endregion

        #region IAxisProvider

        /// <inheritdoc/>
        public bool HasAxis(ProvidedAxisType inAxisType)
        {
            return outer.HasAxis(inAxisType);
        }

        /// <inheritdoc/>
        public Axis GetAbsoluteAxis(ProvidedAxisType inAxisType)
        {
            return outer.GetAbsoluteAxis(inAxisType);
        }

        /// <inheritdoc/>
        public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
        {
            return outer.GetRelativeAxis(inAxisType);
        }

        /// <inheritdoc/>
        public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            return outer.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);
        }

        /// <inheritdoc/>
        public BoundedAxis GetAbsoluteAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
        {
            // The bounded axis is taken relative to the shell and moved by the shell's display
            // positioning frame, not by this solid's.
            BoundedAxis boundedAxis = outer.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);
            Frame absoluteFrame = outer.AbsoluteDisplayPositioningFrame;
            return boundedAxis.ToAbsolute(absoluteFrame);
        }

        #endregion

        #region IPointProvider

        /// <inheritdoc/>
        public bool HasPoint(ProvidedPointType inPointType)
        {
            return outer.HasPoint(inPointType);
        }

        /// <inheritdoc/>
        public Point GetAbsolutePoint(ProvidedPointType inPointType)
        {
            return outer.GetAbsolutePoint(inPointType);
        }

        /// <inheritdoc/>
        public Point GetRelativePoint(ProvidedPointType inPointType)
        {
            return outer.GetRelativePoint(inPointType);
        }

        #endregion

        #region IFrameProvider

        /// <inheritdoc/>
        public bool HasFrame(ProvidedFrameType inFrameType)
        {
            return outer.HasFrame(inFrameType);
        }

        /// <inheritdoc/>
        public Frame GetRelativeFrame(ProvidedFrameType inFrameType)
        {
            return outer.GetRelativeFrame(inFrameType);
        }

        #endregion

        #region IPositionableSceneObject

        /// <inheritdoc/>
        public void StartEditPositioning()
        {
        }

        /// <inheritdoc/>
        public void EndEditPositioning()
        {
        }

        /// <inheritdoc/>
        public void AddPositioningConstraint(IConstraint inConstraint)
        {
        }

        /// <inheritdoc/>
        public void RemovePositioningConstraint(IConstraint inConstraint)
        {
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Writes the inner informations of the instance into the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long result = base.WriteRaw(inWriter);
            // Write order must match ReadRaw and the reader constructor: base, then Outer, then
            // IsFaceted.
            result += inWriter.WriteByReference("Outer", outer);
            result += inWriter.WriteBool("IsFaceted", isFaceted);
            return result;
        }

        /// <summary>
        /// Reads the inner informations of the instance into the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The field order here must stay the same as in WriteRaw.
            inReader.ReadByReference<ClosedShape>("Outer", this, (r) => this.outer = r, OuterPM);
            this.isFaceted = inReader.ReadBool("IsFaceted");
        }

        #endregion
    }
}
