namespace GalriVo.Geometry.Shapes
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Threading;
    using GalriVo.Base.Actions;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.Formats;
    using GalriVo.Base.Geometry;
    using GalriVo.Base.Geometry.Meshes;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Handles;
    using GalriVo.Geometry.Materials;
    using GalriVo.Geometry.Meshes;
    using GalriVo.Geometry.Meshes.Makers;
    using GalriVo.Geometry.Meshes.Writers;
    using GalriVo.Geometry.Providers;
    using GalriVo.Geometry.Scenes;
    using GalriVo.Geometry.UI;

    #endregion

    /// <summary>
    /// Shape are base element of object to create.
    /// </summary>
    [KnownType(nameof(GetKnownType))]
    [DebuggerDisplay("Shape '{UserName}'")]
    [DataContract]
    public abstract class Shape : PositionableSceneObject, IShape
    {
        #region Constants

        /// <summary>
        /// Represente l'état de modification de la propriété <see cref="IsSurface"/>.
        /// </summary>
        private const PropertyModifications IsSurfacePM = PropertyModifications.Property01;
        /// <summary>
        /// Represente l'état de modification de la propriété <see cref="Material"/>.
        /// </summary>
        private const PropertyModifications MaterialPM = PropertyModifications.Property09;
        /// <summary>
        /// Represente l'état de modification de la propriété <see cref="Color"/>.
        /// </summary>
        private const PropertyModifications ColorPM = PropertyModifications.Property08;

        private static readonly object ThreadLock = new object();

        private static IMaterial defaultMaterial = null;

        #endregion

        #region Fields

        private bool isSurface;
        private IMaterial material;
        private Color color;

        #endregion

        #region IMeshGenerator properties

        /// <summary>
        /// Gets a value indicating whether this shape can generate mesh or not.
        /// <para>Always returns <c>true</c> except for point or curves.</para>
        /// </summary>
        public abstract bool IsMesh { get; }

        /// <summary>
        /// Gets a streamable of this shape.
        /// </summary>
        /// <returns>The streamable.</returns>
        public abstract IStreamableSceneObject Streamable { get; }

        /// <summary>
        /// Creates the default mesh generator allowing creating meshes for this shape.
        /// </summary>
        /// <param name="inParameters">The mesher <see cref="MeshMakerParameter"/> to use.</param>
        /// <param name="inOwner">The optional shape that is the current owner.</param>
        /// <returns>A new mesh generator.</returns>
        public abstract IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner);

        #endregion

        #region ISceneObject properties

        /// <summary>
        /// Gets the geometric types providing each components of geometry of this object.
        /// </summary>
        /// <value>The type of the geometry.</value>
        public override GeometryProviderTypes GeometryTypes => base.GeometryTypes | GeometryProviderTypes.Color;

        #endregion

        #region IColorRefProvider members

        /// <summary>
        /// Determines whether this instance has color or not.
        /// </summary>
        /// <returns><c>true</c> if this instance has color; otherwise, <c>false</c>.</returns>
        public bool HasColor()
        {
            // A null colour means the material colour applies.
            return this.color != null;
        }

        /// <summary>
        /// Gets the color if this instance has one.
        /// </summary>
        /// <returns>The color or <c>null</c> if there is no color.</returns>
        public Color GetColor()
        {
            return this.color;
        }

        #endregion

        #region IReadableMeshFProvider properties

        /// <summary>
        /// Gets a value indicating whether this shape has a meshes readable or not.
        /// </summary>
        /// <value><c>true</c> if this instance has readable meshes; otherwise, <c>false</c>.</value>
        public virtual bool HaveReadableMeshes => this.Renderings != null && this.Renderings.Length > 0;

        /// <summary>
        /// Gets an enumeration of mesh with the absolute frame.
        /// </summary>
        /// <value>The readable meshes.</value>
        public virtual IEnumerable<Tuple<IReadableMeshF, Frame>> ReadableMeshes
        {
            get
            {
                // Null and empty caches both yield nothing.
                if (this.Renderings == null || this.Renderings.Length == 0)
                    yield break;

                // The absolute frame is read once and shared by every mesh of this shape.
                Frame absoluteFrame = this.AbsoluteDisplayPositioningFrame;
                for (int i = 0; i < this.Renderings.Length; i++)
                {
                    Rendering rendering = this.Renderings[i];
                    // Null entries are skipped, so the number of yielded meshes can be smaller
                    // than the array length.
                    if (rendering == null)
                        continue;

                    yield return new Tuple<IReadableMeshF, Frame>(rendering.Mesh, absoluteFrame);
                }
            }
        }

        #endregion

        #region LocalizedItem properties

        /// <summary>
        /// Gets the localized name of this class.
        /// </summary>
        public static string LocalizedClassName => Properties.Resources.Shape_Shape;

        /// <summary>
        /// Gets the localized name.
        /// </summary>
        protected override string GetLocalizedName() => LocalizedClassName;

        /// <summary>
        /// Gets the image res uri.
        /// </summary>
        /// <returns>The image resource URI.</returns>
        protected override string GetImageResourceName() => "GalriVo.Geometry.Images.shape";

        /// <summary>
        /// Gets the assembly.
        /// </summary>
        /// <returns>The resource assembly.</returns>
        protected override Assembly GetResourceAssembly() => typeof(Shape).GetTypeInfo().Assembly;

        #endregion

        #region IsSurface

        /// <summary>
        /// Gets or sets a value indicating whether this shape has 2 surface or not.
        /// <para>Allow inverting normals and the meshing process.</para>
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsSurface
        {
            get { return this.isSurface; }
            set { this.SetIsSurface(value, true); }
        }

        /// <summary>
        /// Sets the value of the property <see cref="IsSurface"/>.
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        /// <param name="inManageUndoRedo">Indicates if some undo/redo action has to be made.</param>
        public void SetIsSurface(bool inValue, bool inManageUndoRedo)
        {
            // With undo on, the change is recorded and a change event is raised; SetIsSurfaceRaw
            // changes the field without either.
            this.SetValue(
                this.isSurface,
                inValue,
                (v) =>
                    {
                        this.isSurface = v;
                        this.OnPropertyChanged(
                            nameof(this.IsSurface),
                            IsSurfacePM);
                    },
                nameof(this.IsSurface),
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets the raw value of the property <see cref="IsSurface"/> without any checks or actions.
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        public void SetIsSurfaceRaw(bool inValue)
        {
            this.isSurface = inValue;
        }

        #endregion

        #region IsOccurrence

        /// <summary>
        /// Gets a value indicating whether this is occurrence.
        /// </summary>
        /// <value><c>true</c> if this is occurrence; otherwise, <c>false</c>.</value>
        public virtual bool IsOccurrence => false;

        /// <summary>
        /// Tries the occurrence source.
        /// </summary>
        /// <param name="outSource">The out shape source.</param>
        /// <returns><c>true</c> if this instance has an occurrence source; otherwise, <c>false</c>.</returns>
        public virtual bool TryGetOccurrenceSource(out IShape outSource)
        {
            outSource = null;
            return false;
        }

        #endregion

        #region Material

        /// <summary>
        /// Gets or sets the material of this shape.
        /// </summary>
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public IMaterial Material
        {
            get { return this.GetMaterial(); }
            set { this.SetMaterial(value, true); }
        }

        /// <summary>
        /// Gets the material of this shape.
        /// </summary>
        /// <returns>The material</returns>
        protected virtual IMaterial GetMaterial() => this.material;

        /// <summary>
        /// Sets a new material on this shape.
        /// </summary>
        /// <param name="inMaterial">The material.</param>
        /// <param name="inManageUndoRedo">Indicates if some undo/redo action has to be made.</param>
        public virtual void SetMaterial(IMaterial inMaterial, bool inManageUndoRedo)
        {
            // Set by reference so back references on the old and new materials are updated along
            // with the undo action.
            this.SetByReference(
                this.material, 
                inMaterial, 
                (v) =>
                    {
                        this.material = v;
                        this.OnPropertyChanged(nameof(this.Material), MaterialPM);
                    }, 
                nameof(this.Material),
                MaterialPM,
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets raw value on the material.
        /// </summary>
        /// <param name="inValue">The material.</param>
        public virtual void SetMaterialRaw(IMaterial inValue)
        {
            // Back references are moved from the old material to the new one before the field
            // changes, so the previous material no longer lists this shape.
            this.ModifyBackReferencesRaw(this.material, inValue, nameof(this.Material), MaterialPM);
            this.material = inValue;
        }

        /// <summary>
        /// Gets or sets the built-in material id of this shape.
        /// </summary>
        [DataMember(Name = "MatId")]
        public int MaterialId
        {
            get
            {
                // A null material is written as id -1.
                if (this.material == null)
                    return -1;
                return this.material.RefId;
            }
            set
            {
                // The id names a material that is resolved by reference, and the setter runs when
                // the object is deserialised; -1 from the getter means there is no material.
                this.ResolveReference(
                    value,
                    this.material,
                    (r) => { this.material = (IMaterial)r; },
                    nameof(this.Material),
                    MaterialPM);
            }
        }
        #endregion

        #region Color

        /// <summary>
        /// Gets or sets the explicit color of this object.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [ColorParameterType(Name = "Shape_Color", ResourceType = typeof(Properties.Resources))]
        public Color Color
        {
            get { return this.GetShapeColor(); }
            set { this.SetColor(value, true); }
        }

        /// <summary>
        /// Gets the explicit color of this object.
        /// <para>Overrides the default material color.</para>
        /// </summary>
        /// <returns>The explicit color.</returns>
        protected virtual Color GetShapeColor() => this.color;

        /// <summary>
        /// Sets the value of the color.
        /// </summary>
        /// <param name="inValue">The color.</param>
        /// <param name="inManageUndoRedo">Indicates if some undo/redo action has to be made.</param>
        public virtual void SetColor(Color inValue, bool inManageUndoRedo)
        {
            this.SetColor(
                this.color,
                inValue,
                (v) =>
                    {
                        this.color = v;
                        this.OnPropertyChanged(nameof(this.Color), ColorPM);
                    },
                nameof(this.Color),
                inManageUndoRedo);
        }

        /// <summary>
        /// Sets the raw value of the color without any action.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public virtual void SetColorRaw(Color inValue)
        {
            this.color = inValue;
        }

        /// <summary>
        /// Gets a value indicating whether the value of <see cref="Color"/> can be modified.
        /// </summary>
        /// <value><c>true</c> if this instance can change the color parameter; otherwise, <c>false</c>.</value>
        public virtual bool CanChangeColor => true;

        #endregion

        #region Additional properties on Shape

        /// <summary>
        /// Gets an array of surface meshes processed when tesselating this shape.
        /// </summary>
        public Rendering[] Renderings { get; internal set; }

        #endregion

        #region Settings

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        protected Shape()
        {
            this.isSurface = false;
            // The default material is applied with the raw setter so that back references are kept
            // but no undo action or change event is raised while the object is being built.
            this.SetMaterialRaw(this.GetDefaultMaterial());
            this.color = null;
            this.Renderings = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        /// <param name="inColor">The color to set in parameter.</param>
        protected Shape(Color inColor)
        {
            this.isSurface = false;
            this.SetMaterialRaw(this.GetDefaultMaterial());
            this.color = inColor;
            this.Renderings = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        /// <param name="inColor">The color to set in parameter.</param>
        /// <param name="inFrame">The frame to set in parameter.</param>
        protected Shape(Color inColor, FrameRef inFrame)
            : base(inFrame)
        {
            this.isSurface = false;
            this.SetMaterialRaw(this.GetDefaultMaterial());
            this.color = inColor;
            this.Renderings = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/>.</param>
        protected Shape(IReader inReader)
            : base(inReader)
        {
            // Files older than version 1.0.11 have no surface flag, so nothing is read for it and
            // the shape is treated as single sided. The read order must match WriteRaw: surface
            // flag, material reference, colour, renderings.
            if (inReader.FileVersion.IsBefore(1, 0, 11))
                this.isSurface = false;
            else
                this.isSurface = inReader.ReadBool(nameof(this.IsSurface));
            inReader.ReadByReference<IMaterial>(nameof(this.Material), this, (r) => { this.material = r; }, PropertyModifications.Property09);
            this.color = inReader.ReadReadable<Color>(nameof(this.Color));
            // Files written before version 1.0.13 store colours whose alpha must be read as fully
            // opaque, so alpha is forced to 255 here; newer files keep the stored alpha.
            if (this.color != null && inReader.FileVersion.IsBefore(1, 0, 13))
                this.color.A = 255;

            this.Renderings = inReader.ReadReadableArray<Rendering>(nameof(this.Renderings));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shape"/> class.
        /// </summary>
        /// <param name="inShape">The shape to copy.</param>
        /// <param name="inInfos">The editable copying informations used to copy the shape.</param>
        protected Shape(Shape inShape, CopyingInfos inInfos)
            : base(inShape, inInfos)
        {
            this.isSurface = inShape.isSurface;
            // The material is shared, not copied, and is registered with its back references
            // through the raw setter.
            this.SetMaterialRaw(inShape.material);
            // The colour is copied into a new instance so the copy and the source can change alpha
            // or channels independently.
            this.color = inShape.color != null ? new Color(inShape.color) : null;
            // Renderings are not copied; the copy tessellates again on demand.
            this.Renderings = null;
        }
        #endregion

        #region Settings

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>
        /// <c>true</c> if the current object is equal to the <paramref name="obj" />
        /// parameter; otherwise, <c>false</c>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Shape);
        }

        /// <summary>
        /// Unreferences this editable.
        /// </summary>
        /// <param name="inManageUndoRedo">Indicates if some undo/redo action has to be made.</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The material is detached first so this shape's back reference is removed before the
            // base unreferencing runs; with undo on, this step can be undone.
            this.SetMaterial(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Gets a value indicating whether the selection of this scene object is enabled or not.
        /// </summary>
        public override bool IsSelectable => true;

        #endregion

        #region Methods

        /// <summary>
        /// Registers this scene object into the specified scene.
        /// </summary>
        /// <param name="inScene">The scene for which we need to register this scene object.</param>
        /// <param name="inContext">The registering context.</param>
        /// <returns><c>true</c> if the object has been registered successfully; otherwise, <c>false</c>.</returns>
        public override bool Register(IScene inScene, HandleContext inContext)
        {
            // When the document filters by length, shapes whose largest box dimension is below the
            // threshold are not registered, and false is returned without calling the base.
            ISceneDocument sceneDocument = inScene.Document as ISceneDocument;
            if (sceneDocument != null && sceneDocument.FilterByLength)
            {
                // The relative box is used, so the filter tests the shape's own size rather than
                // its placed extent.
                Range3D relativeBox = this.GetRelativeBox();
                double maxDim = relativeBox.GetDimMax();
                if (maxDim < sceneDocument.FilterByLengthValue)
                    return false;
            }

            return base.Register(inScene, inContext);
        }

        /// <summary>
        /// Gets all referenced editables.
        /// </summary>
        /// <returns>The enumeration of referenced editables.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable editable in base.GetReferencedItems())
                yield return editable;

            if (this.material != null)
                yield return this.material;
        }

        /// <summary>
        /// Gets all referenced items by reference.
        /// </summary>
        /// <returns>The enumeration of references.</returns>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
                yield return item;

            if (this.material != null)
                yield return new ByReference(this.material, nameof(this.Material), PropertyModifications.Property09);
        }

        /// <summary>
        /// Generate the default selection object.
        /// </summary>
        /// <returns>The object that represents this object in selection.</returns>
        public override ISelection3D GenerateDefaultSelection() =>
            new ShapeSelection3D(this, new ShapeReference(this));
        #endregion

        #region IMaterialRefProvider Members

        private static IMaterial DefaultMaterial
        {
            get
            {
                // The lock makes sure concurrent first calls create only one shared default
                // material.
                lock (ThreadLock)
                {
                    // Created lazily and shared by every shape that keeps the default material.
                    if (defaultMaterial == null)
                        defaultMaterial = new DefaultShapeMaterial();
                    return defaultMaterial;
                }
            }
        }

        /// <summary>
        /// Retourne le materiau par défaut.
        /// </summary>
        public virtual IMaterial GetDefaultMaterial()
        {
            return DefaultMaterial;
        }


        /// <summary>
        /// Gets a value indicating whether the value of <see cref="Material"/> can be modified.
        /// </summary>
        /// <value><c>true</c> if this instance can change the material parameter; otherwise, <c>false</c>.</value>
        public virtual bool CanChangeMaterial => true;

        #endregion

        #region IShape Members

        /// <summary>
        /// Gets the alpha value of the shape color (255 when there is no color).
        /// </summary>
        public virtual byte HasTransparency
        {
            get
            {
                // No explicit colour counts as fully opaque (255).
                if (this.color == null)
                    return 255;
                return this.color.A;
            }
        }

        /// <summary>
        /// Tries to get the shape stats.
        /// </summary>
        /// <param name="outShapeRenderingStats">The shape stats</param>
        /// <returns>
        /// <c>true</c> if the meshes has been tesselate; otherwise, <c>false</c>.</returns>
        public virtual bool TryGetShapeStats(out ShapeRenderingStats outShapeRenderingStats)
        {
            // Empty stats are returned both when nothing has been tessellated (null) and when
            // tessellation failed (empty array).
            outShapeRenderingStats = ShapeRenderingStats.Empty;
            if (this.Renderings == null)
                return false;
            if (this.Renderings.Length == 0)
                return false;

            outShapeRenderingStats = new ShapeRenderingStats();
            for (int i = 0; i < this.Renderings.Length; i++)
            {
                // Every entry is read without a null check, unlike ReadableMeshes, which skips
                // null renderings; a null entry here would throw.
                RenderingMesh mesh = this.Renderings[i].Mesh;
                // Each triangle uses three indices, so 36 indices count as 12 triangles.
                outShapeRenderingStats.TrianglesCount += mesh.TriangleIndices.Length / 3;
                outShapeRenderingStats.VertexesCount += mesh.VertexesCount;
                outShapeRenderingStats.Area += mesh.ComputeMeshArea();
                outShapeRenderingStats.Volume += mesh.ComputeMeshVolume();
            }

            return true;
        }

        /// <summary>
        /// Creates an occurrence of this shape, placed by the given frame. Shapes without faces have
        /// no occurrence type of their own: the occurrence is a copy that shares this shape's data.
        /// </summary>
        /// <param name="inFrame">The frame of the occurrence, or <c>null</c> to keep this shape's frame.</param>
        /// <param name="inUserName">The user name, or <c>null</c> to derive it from this shape's name.</param>
        /// <param name="inId">The index of the occurrence, or -1.</param>
        /// <param name="inNb">The number of occurrences.</param>
        /// <returns>The occurrence.</returns>
        public virtual IShape CreateOccurrenceItem(FrameRef inFrame, string inUserName, int inId, int inNb)
        {
            Shape occurrence = (Shape)this.Clone();
            // Same naming rule as the occurrences of shapes with faces: "Name (2/5)" for index 2 of 5.
            occurrence.SetUserNameRaw(string.IsNullOrEmpty(inUserName) ? ((inId != -1) ? UserName + string.Format(" ({0}/{1})", inId, inNb) : UserName) : inUserName);
            if (inFrame != null)
                occurrence.SetFrameRaw(inFrame);
            return occurrence;
        }

        /// <summary>
        /// Gets the item defined transformation frame.
        /// </summary>
        /// <returns>The frame if this item as one or <c>null</c>.</returns>
        public virtual Frame GetItemDefinedTransformationFrame()
        {
            // A shape without a frame reports the identity frame instead of null.
            if (this.Frame == null)
                return GalriVo.Base.Geometry.Frame.OXYZ;

            return this.Frame.Fr;
        }
        #endregion

        #region IAssemblies

        /// <summary>
        /// Determines whether this instance is assembly.
        /// </summary>
        /// <param name="outAssembly">The out assembly.</param>
        /// <returns><c>true</c> if this instance is assembly; otherwise, <c>false</c>.</returns>
        public bool IsAssembly(out Assemblies.IAssembly outAssembly)
        {
            outAssembly = null;
            return false;
        }

        /// <summary>
        /// Determines whether this instance is shape.
        /// </summary>
        /// <param name="outShape">The out shape.</param>
        /// <returns><c>true</c> if this instance is a shape; otherwise, <c>false</c>.</returns>
        public bool IsShape(out IShape outShape)
        {
            outShape = this;
            return true;
        }
        #endregion
        #region IMeshGenerator

        /// <summary>
        /// Creates a mesh for this shape.
        /// </summary>
        /// <typeparam name="TMesh">The mesh type.</typeparam>
        /// <typeparam name="TMeshStorage">The mesh storage type.</typeparam>
        /// <param name="inParameters">The mesher <see cref="MeshMakerParameter"/> to use.</param>
        /// <param name="inWriter">The mesh writer used.</param>
        /// <returns>The generated meshes or <c>null</c>.</returns>
        public virtual TMesh[] CreateMesh<TMesh, TMeshStorage>(MeshMakerParameter inParameters, IMeshFWriter<TMesh, TMeshStorage> inWriter)
            where TMesh : class, new()
            where TMeshStorage : class, new()
        {
            IMeshMaker meshMaker = this.CreateMeshMaker(inParameters, this);
            // A surface shape is meshed on both sides; this method never reads or stores the
            // Renderings cache.
            meshMaker.TwoSides = this.isSurface;
            // Returns null on failure rather than an empty array.
            if (!meshMaker.Tesselate(inWriter, CancellationToken.None, null))
                return null;
            
            return inWriter.CreateMeshes();
        }

        /// <summary>
        /// Clears the local renderings.
        /// </summary>
        public virtual bool ClearRendering()
        {
            this.Renderings = null;
            return true;
        }

        /// <summary>
        /// Gets the rendering of this shape.
        /// </summary>
        /// <typeparam name="TMesh">The mesh type managed by the mesh writer.</typeparam>
        /// <param name="inWriter">The mesh writer to use.</param>
        /// <param name="inParameters">The mesher <see cref="MeshMakerParameter"/> to use.</param>
        /// <returns> <c>true</c> if this shape has generated a mesh; otherwise, <c>false</c>.</returns>
        public virtual bool GetRendering<TMesh>(IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters)
            where TMesh : class, new()
        {
            // Unlike GetOrCreateRendering, this never tessellates; it returns false until a cache
            // exists.
            if (this.Renderings == null)
                return false;

            return inWriter.Set(this.Renderings);
        }

        /// <summary>
        /// Gets the rendering of this shape. If the rendering doesn't already exist, it create it.
        /// </summary>
        /// <typeparam name="TMesh">The mesh type managed by the mesh writer.</typeparam>
        /// <param name="inWriter">The mesh writer to use.</param>
        /// <param name="inParameters">The mesher <see cref="MeshMakerParameter"/> to use.</param>
        /// <returns> <c>true</c> if this shape has generated a mesh; otherwise, <c>false</c>.</returns>
        public virtual bool GetOrCreateRendering<TMesh>(IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters)
            where TMesh : class, new() => 
            this.GetOrCreateRendering(this, inWriter, inParameters);

        /// <summary>
        /// Gets the rendering of this shape. If the rendering doesn't already exist, it create it.
        /// </summary>
        /// <typeparam name="TMesh">The mesh type managed by the mesh writer.</typeparam>
        /// <param name="inOwner">The current owner of this item.</param>
        /// <param name="inWriter">The mesh writer to use.</param>
        /// <param name="inParameters">The mesher <see cref="MeshMakerParameter"/> to use.</param>
        /// <returns> <c>true</c> if this shape has generated a mesh; otherwise, <c>false</c>.</returns>
        public bool GetOrCreateRendering<TMesh>(IShape inOwner, IMeshFWriter<TMesh, Rendering> inWriter, MeshMakerParameter inParameters)
            where TMesh : class, new()
        {
            // Cached renderings are reused as they are, whatever the parameters passed in; call
            // ClearRendering first when the mesh parameters change.
            if (this.Renderings != null)
                return inWriter.Set(this.Renderings);

            // The mesh maker comes from the owner, which may be another shape, while the two-sided
            // flag and the cache stay on this instance.
            IMeshMaker meshMaker = inOwner.CreateMeshMaker(inParameters, inOwner);
            meshMaker.TwoSides = this.isSurface;
            bool result = meshMaker.Tesselate(inWriter, CancellationToken.None, null);
            // A failed tessellation caches an empty array instead of null, so later calls return
            // through the cached branch without tessellating again; Renderings must be cleared
            // with ClearRendering to retry.
            this.Renderings = result ? inWriter.Get() : new Rendering[0];
            return result;
        }
        #endregion

        #region IColorable

        /// <summary>
        /// Sets texture coordinates from color.
        /// </summary>
        public virtual void SetTextureCoordinatesFromColor()
        {
        }
        #endregion

        #region IGeometricalInformations
        /// <summary>
        /// Gets informations about this item.
        /// </summary>
        /// <param name="inStringBuilder">The string builder to use.</param>
        /// <returns><c>true</c> if there are informations; otherwise, <c>false</c>.</returns>
        public virtual bool GetInformations(StringBuilder inStringBuilder)
        {
            // Spans come from the computed box, so a shape with no renderings still reports its
            // size.
            Range3D boundings = this.ComputeBox();
            inStringBuilder.Append(Properties.Resources.Shape_XSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(boundings.XSpan));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Properties.Resources.Shape_YSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(boundings.YSpan));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Properties.Resources.Shape_ZSpan);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatLengths.FormatLength(boundings.ZSpan));
            inStringBuilder.Append(Environment.NewLine);
            if (this.color != null)
            {
                inStringBuilder.Append(Properties.Resources.Shape_Color);
                inStringBuilder.Append(" RGBA = (");
                inStringBuilder.Append(this.color.R);
                inStringBuilder.Append(", ");
                inStringBuilder.Append(this.color.G);
                inStringBuilder.Append(", ");
                inStringBuilder.Append(this.color.B);
                inStringBuilder.Append(", ");
                inStringBuilder.Append(this.color.A);
                inStringBuilder.Append(") HEX = #");
                inStringBuilder.Append(this.color.ToHexString());
                inStringBuilder.Append(Environment.NewLine);
            }

            // Size and colour lines are always written and the method returns true; mesh
            // statistics are added only when renderings exist.
            if (!this.TryGetShapeStats(out ShapeRenderingStats stats))
                return true;

            inStringBuilder.Append(Properties.Resources.Shape_Faces);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatInts.FormatInteger(stats.FacesCount));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Properties.Resources.Shape_Triangles);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatInts.FormatInteger(stats.TrianglesCount));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Properties.Resources.Shape_Vertexes);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatInts.FormatInteger(stats.VertexesCount));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Properties.Resources.Shape_Area);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatAreas.FormatArea(stats.Area, 2));
            inStringBuilder.Append(Environment.NewLine);
            inStringBuilder.Append(Properties.Resources.Shape_Volume);
            inStringBuilder.Append(" = ");
            inStringBuilder.Append(FormatVolumes.FormatVolume(stats.Volume, 2));
            inStringBuilder.Append(Environment.NewLine);
            return true;
        }
        #endregion
        #region Clones & Equalisable

        /// <summary>
        /// Determines if an object is similar to this current object.
        /// </summary>
        /// <param name="inOther">The other object to test with this current one.</param>
        /// <returns><c>true</c> if the 2 objects are similar; otherwise, <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            Shape otherShape = inOther as Shape;
            if (otherShape == null)
                return false;
            if (this.isSurface != otherShape.isSurface)
                return false;
            // Similarity accepts a different but similar material instance, unlike Equals.
            if (!Editable.AreSimilar(this.material, otherShape.material))
                return false;
            if (!Equals(this.color, otherShape.color))
                return false;

            return base.IsSimilar(otherShape);
        }
        #endregion

        #region IEquatable<Shape> Members

        /// <summary>
        /// Determines whether the specified <see cref="Shape"/> is equal to the current <see cref="Shape"/>.
        /// </summary>
        /// <param name="other">The <see cref="Shape"/> to compare with the current Object.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="Shape"/> is equal to the current Object; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Shape other)
        {
            if (other == null)
                return false;

            if (this.isSurface != other.isSurface)
                return false;
            // Materials are compared by reference here, whereas IsSimilar compares them by
            // similarity.
            if (this.material != other.material)
                return false;
            if (!Equals(this.color, other.color))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Makes the current object equalise to another one.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        public override bool Equalise(object inOther)
        {
            Shape otherShape = inOther as Shape;
            if (otherShape == null)
                return false;

            bool result = false;

            if (this.isSurface != otherShape.isSurface)
            {
                // The public setters are used so each difference is recorded for undo and raises a
                // change event.
                this.IsSurface = otherShape.isSurface;
                result = true;
            }
            if (this.material != otherShape.material)
            {
                this.Material = otherShape.material;
                result = true;
            }
            if (!Equals(this.color, otherShape.color))
            {
                this.Color = otherShape.color;
                result = true;
            }

            // A non short-circuit OR is used so the base class is always equalised, even when a
            // local field already changed.
            return result | base.Equalise(inOther);
        }

        /// <summary>
        /// Replaces some items of the current object by some of another object.
        /// </summary>
        /// <param name="inOther">The other object containing items to use for replacements.</param>
        /// <param name="inInfos">The replacing informations object.</param>
        /// <returns><c>true</c> if some items has been replaced; otherwise, <c>false</c>.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Shape otherShape = inOther as Shape;
            if (otherShape == null)
                return false;
            return base.Replace(otherShape, inInfos);
        }

        /// <summary>
        /// Replace the back references.
        /// </summary>
        /// <param name="inOld">The old referenceable.</param>
        /// <param name="inNew">The new referenceable.</param>
        /// <param name="inInfos">The replacing informations object.</param>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Only the material is a replaceable reference on this level; the setter is passed so
            // the replacement can choose whether to record undo.
            bool result = inInfos.Replace(
                this,
                this.material,
                inOld,
                inNew,
                (v, b) => { this.SetMaterial(v, b); });
            // The non short-circuit OR makes sure the base references are always replaced too.
            return result | base.ReplaceReference(inOld, inNew, inInfos);
        }
        #endregion

        #region IReadable/IWritable - Write/Read

        /// <summary>
        /// Gets the known types.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Used by the KnownType attribute; every type in the known object factory is offered
            // to the data contract serializer, so the context must exist before serialisation.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets complete types exchanged by data contracts. 
        /// This method is called during serialization, deserialization, and schema export.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Shape) };
        }

        /// <summary>
        /// Writes the object to the specified <see cref="IWriter"/>.
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter"/>.</param>
        /// <returns>The number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The field order written here (surface flag, material, colour, renderings) is the
            // order both readers expect, after the base class fields.
            long result = base.WriteRaw(inWriter);
            result += inWriter.WriteBool(nameof(this.IsSurface), this.isSurface);
            result += inWriter.WriteByReference(nameof(this.Material), this.material);
            result += inWriter.WriteWritable(nameof(this.Color), this.color);
            // With the NoRenderings option the array is written as null, so a reader gets null
            // Renderings and the meshes are rebuilt on the next GetOrCreateRendering call.
            result += inWriter.WriteWritables(nameof(this.Renderings), inWriter.Options.Contains(WriterOptions.NoRenderings) ? null : this.Renderings);

            return result;
        }

        /// <summary>
        /// Read the object from the specified <see cref="IReader"/>.
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/>.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must stay in step with the reading constructor and with WriteRaw; reading fields in
            // a different order from the one written would misread every later field.
            if (inReader.FileVersion.IsBefore(1, 0, 11))
                this.isSurface = false;
            else
                this.isSurface = inReader.ReadBool(nameof(this.IsSurface));
            inReader.ReadByReference<IMaterial>(nameof(this.Material), this, (r) => { this.material = r; }, PropertyModifications.Property09);
            this.color = inReader.ReadReadable<Color>(nameof(this.Color));
            // Same alpha rule as the reading constructor: colours from files before version 1.0.13
            // become opaque (A = 255).
            if (this.color != null && inReader.FileVersion.IsBefore(1, 0, 13))
                this.color.A = 255;

            this.Renderings = inReader.ReadReadableArray<Rendering>(nameof(this.Renderings));
        }
        #endregion
    }
}
