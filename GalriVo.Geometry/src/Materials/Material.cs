/*
 * Holds a scene material's data: a color, a texture reference, texture placement (offset, scale,
 * angle in degrees, pivot), UV mode, blend sharpness, metallic, smoothness and two surface flags.
 * It moves these values between copies, assets, macro actions and a versioned stream. Most
 * properties have three setters: a public setter that goes through the undo-aware SetValue,
 * SetByReference or SetColor helper, a Set... method with an explicit undo flag, and a Raw method
 * that only assigns the field. The reading constructor and ReadRaw must consume fields in the
 * order WriteRaw emits them, and must supply defaults for fields that older file versions lack.
 * Equals, IsSimilar and Equalise walk the same field list, so a new field belongs in all six of
 * these places.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using GalriVo.Base.Actions;
using GalriVo.Base.Assets;
using GalriVo.Base.Assets.Descriptions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Materials;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Textures;

namespace GalriVo.Geometry.Materials
{
    /// <summary>Defines the base class of material objects.</summary>
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType(nameof(GetKnownType))]
    public abstract class Material : SceneObject, IMaterial, IEquatable<Material>
    {
        #region Constructors

        /// <summary>
        /// Starts with white, no texture and identity placement: offset (0,0), scale (1,1), angle 0
        /// and pivot (0,0). UV mode is UV, sharpness 4, metallic 0 and smoothness 0.5, with both
        /// flags off.
        /// </summary>
        protected Material()
        {
            this.color = new Color(Color.White);
            this.texture = null;
            this.textureOffset = new VectorF2D(0f, 0f);
            this.textureScale = new VectorF2D(1f, 1f);
            this.textureAngle = 0f;
            this.texturePivot = new VectorF2D(0f, 0f);
            this.uvMode = TextureUVMode.UV;
            this.blendSharpness = 4f;
            this.metallic = 0f;
            this.smoothness = 0.5f;
            this.emission = false;
            this.reflexions = false;
        }

        /// <summary>
        /// Uses the same defaults as the parameterless constructor, except that the caller's color
        /// replaces white.
        /// </summary>
        protected Material(Color inColor)
        {
            this.color = inColor;
            this.texture = null;
            this.textureOffset = new VectorF2D(0f, 0f);
            this.textureScale = new VectorF2D(1f, 1f);
            this.textureAngle = 0f;
            this.texturePivot = new VectorF2D(0f, 0f);
            this.uvMode = TextureUVMode.UV;
            this.blendSharpness = 4f;
            this.metallic = 0f;
            this.smoothness = 0.5f;
            this.emission = false;
            this.reflexions = false;
        }

        /// <summary>
        /// Takes placement, UV mode, sharpness and the surface values from the asset;
        /// inMaterialAsset is dereferenced at once, so it must not be null.
        /// </summary>
        protected Material(IMaterialAsset inMaterialAsset)
        {
            this.textureOffset = inMaterialAsset.TextureOffset;
            this.textureScale = inMaterialAsset.TextureScale;
            this.textureAngle = inMaterialAsset.TextureAngle;
            this.texturePivot = inMaterialAsset.TexturePivot;
            this.uvMode = inMaterialAsset.UVMode;
            this.blendSharpness = inMaterialAsset.BlendSharpness;
            this.metallic = inMaterialAsset.Metallic;
            this.smoothness = inMaterialAsset.Smoothness;
            this.emission = inMaterialAsset.Emission;
            this.reflexions = inMaterialAsset.Reflexions;
        }

        /// <summary>
        /// Takes the same set of values as the asset constructor, here from an asset description,
        /// which must not be null either.
        /// </summary>
        protected Material(IMaterialAssetDescription inDescription)
        {
            this.textureOffset = inDescription.TextureOffset;
            this.textureScale = inDescription.TextureScale;
            this.textureAngle = inDescription.TextureAngle;
            this.texturePivot = inDescription.TexturePivot;
            this.uvMode = inDescription.UVMode;
            this.blendSharpness = inDescription.BlendSharpness;
            this.metallic = inDescription.Metallic;
            this.smoothness = inDescription.Smoothness;
            this.emission = inDescription.Emission;
            this.reflexions = inDescription.Reflexions;
        }

        /// <summary>
        /// The base reads the shared scene-object data first, then this constructor reads fields in
        /// WriteRaw's order, gating each group on FileVersion. ReadRaw follows the same steps, and
        /// the two must be changed together or files will be misread.
        /// </summary>
        protected Material(IReader inReader)
            : base(inReader)
        {
            // Attributes
            this.color = inReader.ReadReadable<Color>(nameof(Color));
            // The texture is not read as an object: ReadByReference hands the result to the
            // callback, which assigns the field.
            inReader.ReadByReference<ITexture>(nameof(Texture), this, r => this.texture = r, PropertyModifications.Texture);
            // Files before 1.0.28 store no offset or scale, so identity placement is substituted
            // and no bytes are consumed.
            if (inReader.FileVersion.IsBefore(1, 0, 28))
            {
                this.textureOffset = new VectorF2D(0, 0);
                this.textureScale = new VectorF2D(1, 1);
            }
            else
            {
                this.textureOffset = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureOffset));
                this.textureScale = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureScale));
            }

            // The angle went through three stages: nothing stored before 1.0.30, a byte
            // orientation from 1.0.30 up to 1.0.33, and a float from 1.0.33, which is read in the
            // next block. For example, a 1.0.31 file holding Rot180 yields an angle of 180 and a
            // pivot of (0,0).
            if (inReader.FileVersion.IsBefore(1, 0, 30))
                this.textureAngle = 0;
            else if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                // Reading deprecated values
                TextureOrientation deprecatedReadOrientation = (TextureOrientation)inReader.ReadEnumAsByte("Orientation");
                // An orientation outside the four cases matches no branch, so the angle keeps the
                // field's default of 0.
                switch (deprecatedReadOrientation)
                {
                    case TextureOrientation.Rot0:
                        this.textureAngle = 0;
                        break;
                    case TextureOrientation.Rot90:
                        this.textureAngle = 90;
                        break;
                    case TextureOrientation.Rot180:
                        this.textureAngle = 180;
                        break;
                    case TextureOrientation.Rot270:
                        this.textureAngle = 270;
                        break;
                    default:
                        break;
                }
            }
            // Version 1.0.33 is the switch point for both angle and pivot. The float angle read
            // here never overlaps the orientation block above, because that block only runs before
            // 1.0.33.
            if (inReader.FileVersion.IsBefore(1, 0, 33))
                this.texturePivot = new VectorF2D(0, 0);
            else
            {
                this.textureAngle = inReader.ReadFloat(nameof(TextureAngle));
                this.texturePivot = inReader.ReadReadableStruct<VectorF2D>(nameof(TexturePivot));
            }
            // Older files get Planar mapping, not the UV mode that new materials receive in the
            // parameterless constructor, so they keep their former mapping. The sharpness defaults
            // to 4.
            if (inReader.FileVersion.IsBefore(1, 0, 44))
            {
                this.uvMode = TextureUVMode.Planar;
                this.blendSharpness = 4f;
            }
            else
            {
                this.uvMode = (TextureUVMode)inReader.ReadEnumAsByte(nameof(UVMode));
                this.blendSharpness = inReader.ReadFloat(nameof(BlendSharpness));
            }

            // Before 1.0.45 the surface values fall back to the same defaults as the parameterless
            // constructor: metallic 0, smoothness 0.5 and no emission.
            if (inReader.FileVersion.IsBefore(1, 0, 45))
            {
                this.metallic = 0f;
                this.smoothness = 0.5f;
                this.emission = false;
            }
            else
            {
                this.metallic = inReader.ReadFloat(nameof(Metallic));
                this.smoothness = inReader.ReadFloat(nameof(Smoothness));
                this.emission = inReader.ReadBool(nameof(Emission));
            }
            // Reflexions is stored only from 1.0.51; earlier files leave it off.
            if (inReader.FileVersion.IsBefore(1, 0, 51))
            {
                this.reflexions = false;
            }
            else
            {
                this.reflexions = inReader.ReadBool(nameof(Reflexions));
            }
        }

        /// <summary>
        /// A plain copy, which passes null CopyingInfos to the base copy constructor.
        /// </summary>
        public Material(Material inMaterial) : this(inMaterial, null) {}
        public Material(Material inMaterial, CopyingInfos inInfos)
            : base(inMaterial, inInfos)
        {
            // A source with a null color gives the copy white instead of null; otherwise a new
            // Color is built from the source's color.
            this.color = inMaterial.color != null ? new Color(inMaterial.color) : new Color(Color.White);
            // The texture is shared, not duplicated: both materials refer to the same texture
            // object.
            this.texture = inMaterial.texture;
            this.textureOffset = inMaterial.textureOffset;
            this.textureScale = inMaterial.textureScale;
            this.textureAngle = inMaterial.textureAngle;
            this.texturePivot = inMaterial.texturePivot;
            this.uvMode = inMaterial.uvMode;
            this.blendSharpness = inMaterial.blendSharpness;
            this.metallic = inMaterial.metallic;
            this.smoothness = inMaterial.smoothness;
            this.emission = inMaterial.emission;
            this.reflexions = inMaterial.reflexions;
        }

        /// <summary>
        /// Builds the material from a macro action and resolves the texture through the document by
        /// identifier.
        /// </summary>
        protected Material(IDocument inDocument, IMaterialMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            this.color = inMacroAction.Color;
            // When no texture matches the identifier, SetTexture is skipped and the texture stays
            // null.
            if (inDocument.TryGetByIdentifier<ITexture>(inMacroAction.TextureIdentifier, out ITexture lTexture))
                this.SetTexture(lTexture, false); // manage undo redo must be false on construction, otherwise it will be done twice
            this.textureOffset = inMacroAction.TextureOffset;
            this.textureScale = inMacroAction.TextureScale;
            this.textureAngle = inMacroAction.TextureAngle;
            this.texturePivot = inMacroAction.TexturePivot;
            this.uvMode = inMacroAction.UVMode;
            this.blendSharpness = inMacroAction.BlendSharpness;
            this.metallic = inMacroAction.Metallic;
            this.smoothness = inMacroAction.Smoothness;
            this.emission = inMacroAction.Emission;
            this.reflexions = inMacroAction.Reflexions;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null or non-Material argument becomes null through the as cast, and the typed Equals
        /// returns false for it.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Material);
        }

        /// <summary>
        /// Releases the texture through SetTexture(null) before the base runs, so the clearing
        /// follows the same undo flag as the rest of the unreferencing.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            this.SetTexture(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// The base returns null; only subclasses that override this can produce a macro action.
        /// </summary>
        public virtual IMaterialMacroAction GetMacroAction()
        {
            return null;
        }

        /// <summary>
        /// Returns true only when a texture exists and reports its size. With no texture, or a
        /// texture that cannot report a size, the result is width 0, height 0 and false.
        /// </summary>
        public virtual bool TryGetTextureSize(out uint outWidth, out uint outHeight)
        {
            if (this.texture != null &&
                this.texture.TryGetTextureSize(out outWidth, out outHeight))
            {
                return true;
            }
            else
            {
                outWidth = 0;
                outHeight = 0;
                return false;
            }
        }

        /// <summary>
        /// The base adds nothing, so the list comes back unchanged unless a subclass overrides
        /// this.
        /// </summary>
        public virtual void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
        { }

        /// <summary>
        /// The base does nothing; subclasses that hold file links override this.
        /// </summary>
        public virtual void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        { }

        #endregion

        #region IMaterial Members

        #region Localization

        public static string LocalizedClassName => Resources.Material_Material;
        protected override string GetLocalizedName() => LocalizedClassName;
        protected override string GetImageResourceName() => "GalriVo.Geometry.Images.material";
        /// <summary>
        /// Uses the assembly of the runtime type rather than the assembly that declares Material,
        /// so a derived class in another assembly resolves resources from its own.
        /// </summary>
        protected override Assembly GetResourceAssembly() => this.GetType().GetTypeInfo().Assembly;

        #endregion

        #region Attributes

        /// <summary>
        /// Replaced only through the Color setter, a copy constructor or reading; it has no Raw or
        /// explicit-undo setter.
        /// </summary>
        private Color color;
        /// <summary>Gets or sets the color of this material.</summary>
        [ColorParameterType(Name = "Material_Color", ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember]
        public Color Color
        {
            get { return this.color; }
            // SetColor receives the old value, the new value and a callback that stores the value
            // and reports a Color modification. Undo management is always requested here.
            set { this.SetColor(this.color, value, v => { this.color = v; this.OnPropertyChanged(nameof(Color), PropertyModifications.Color); }, nameof(Color), true); }
        }

        /// <summary>
        /// The texture object is referenced, not owned; it is written and read by reference, and
        /// cleared by Unreference.
        /// </summary>
        private ITexture texture;
        /// <summary>Gets or sets the texture of this material.</summary>
        [IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember] // only id is serialized.
        public ITexture Texture
        {
            get { return this.texture; }
            set { this.SetTexture(value, true); }
        }
        /// <summary>Sets the <see cref="Texture"/> property.</summary>
        public void SetTexture(ITexture inValue, bool inManageUndoRedo)
        {
            // The callback stores the texture and raises a Texture modification; inManageUndoRedo
            // decides whether SetByReference manages undo for the change.
            this.SetByReference(this.texture, inValue, v => { this.texture = v; this.OnPropertyChanged(nameof(Texture), PropertyModifications.Texture); }, nameof(Texture), PropertyModifications.Texture, inManageUndoRedo);
        }

        /// <summary>Gets or sets the id of the texture of this material.</summary>
        /// <remarks>
        /// The getter returns <code>-1</code> if no texture is defined.
        /// Setting the value is treated as a reference that will be fixed later.
        /// The reference is resolved when this object is accepted by the SceneObjectManager,
        /// after being added or after a file is read.
        /// See also <seealso cref="IReferenceable"/>.
        /// </remarks>
        [System.Runtime.Serialization.DataMember]
        public int TextureId
        {
            get { return this.texture == null ? -1 : this.texture.RefId; }
            set { this.ResolveReference(value, this.texture, r => this.texture = (ITexture)r, nameof(Texture), PropertyModifications.Texture); }
        }

        /// <summary>
        /// The offset is serialized through WriteRaw and ReadRaw, not through the data contract.
        /// </summary>
        private VectorF2D textureOffset;
        /// <summary>Gets or sets the texture offset of this material.</summary>
        [IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember] // added for undo redo
        public VectorF2D TextureOffset
        {
            get { return textureOffset; }
            set { this.SetTextureOffset(value, true); }
        }
        /// <summary>Sets the <see cref="TextureOffset"/> property.</summary>
        public void SetTextureOffset(VectorF2D inValue, bool inManageUndoRedo)
        {
            // Every Set... method here passes the current field, the new value and a callback that
            // assigns and notifies. Placement properties report PropertyModifications.Texture, so
            // listeners see them as texture changes.
            this.SetValue(this.textureOffset, inValue, v => { this.textureOffset = v; this.OnPropertyChanged(nameof(TextureOffset), PropertyModifications.Texture); }, nameof(TextureOffset), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="TextureOffset"/> property without managing undo redo.</summary>
        public void SetTextureOffsetRaw(VectorF2D inValue)
        {
            // Raw setters only assign the field: no undo entry is made and no OnPropertyChanged is
            // raised, so observers are not told of the change.
            this.textureOffset = inValue;
        }

        private VectorF2D textureScale;
        /// <summary>Gets or sets the scale of the texture of this material.</summary>
        [IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember] // added for undo redo
        public VectorF2D TextureScale
        {
            get { return textureScale; }
            set { this.SetTextureScale(value, true); }
        }
        /// <summary>Sets the <see cref="TextureScale"/> property.</summary>
        public void SetTextureScale(VectorF2D inValue, bool inManageUndoRedo)
        {
            // Like the offset, a scale change is reported as a Texture modification.
            this.SetValue(this.textureScale, inValue, v => { this.textureScale = v; this.OnPropertyChanged(nameof(TextureScale), PropertyModifications.Texture); }, nameof(TextureScale), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="TextureScale"/> property without managing undo redo.</summary>
        public void SetTextureScaleRaw(VectorF2D inValue)
        {
            this.textureScale = inValue;
        }

        /// <summary>
        /// Files from before 1.0.33 can only yield 0, 90, 180 or 270 here, because of the legacy
        /// orientation mapping.
        /// </summary>
        private float textureAngle;
        /// <summary>Gets or sets the angle of the texture of this material, in degrees.</summary>
        [IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember] // added for undo redo
        public float TextureAngle
        {
            get { return textureAngle; }
            set { this.SetTextureAngle(value, true); }
        }
        /// <summary>Sets the <see cref="TextureAngle"/> property.</summary>
        public void SetTextureAngle(float inValue, bool inManageUndoRedo)
        {
            // A rotation change is reported as a Texture modification.
            this.SetValue(this.textureAngle, inValue, v => { this.textureAngle = v; this.OnPropertyChanged(nameof(TextureAngle), PropertyModifications.Texture); }, nameof(TextureAngle), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="TextureAngle"/> property without managing undo redo.</summary>
        public void SetTextureAngleRaw(float inValue)
        {
            this.textureAngle = inValue;
        }

        private VectorF2D texturePivot;
        /// <summary>Gets or sets the texture pivot of this material.</summary>
        [IgnoreEntityFramework]
        [System.Runtime.Serialization.IgnoreDataMember] // added for undo redo
        public VectorF2D TexturePivot
        {
            get { return texturePivot; }
            set { this.SetTexturePivot(value, true); }
        }
        /// <summary>Sets the <see cref="TexturePivot"/> property.</summary>
        public void SetTexturePivot(VectorF2D inValue, bool inManageUndoRedo)
        {
            // A pivot change is reported as a Texture modification.
            this.SetValue(this.texturePivot, inValue, v => { this.texturePivot = v; this.OnPropertyChanged(nameof(TexturePivot), PropertyModifications.Texture); }, nameof(TexturePivot), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="TexturePivot"/> property without managing undo redo.</summary>
        public void SetTexturePivotRaw(VectorF2D inValue)
        {
            this.texturePivot = inValue;
        }

        /// <summary>
        /// Files before 1.0.44 load as Planar; all four constructors without an asset, description,
        /// copy or macro action source start as UV.
        /// </summary>
        private TextureUVMode uvMode;
        /// <summary>Gets the uv mode.</summary>
        [EnumByteParameterType(Name = "Material_UVMode", ResourceType = typeof(Resources), EnumType = typeof(TextureUVMode))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)] // added for undo redo
        [System.ComponentModel.DefaultValue(TextureUVMode.UV)]
        public TextureUVMode UVMode
        {
            get { return uvMode; }
            set { this.SetUVMode(value, true); }
        }
        /// <summary>Sets the <see cref="UVMode"/> property.</summary>
        public void SetUVMode(TextureUVMode inValue, bool inManageUndoRedo)
        {
            // The UV mode reports PropertyModifications.None, unlike the placement properties,
            // which report Texture.
            this.SetValue(this.uvMode, inValue, v => { this.uvMode = v; this.OnPropertyChanged(nameof(UVMode), PropertyModifications.None); }, nameof(UVMode), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="UVMode"/> property without managing undo redo.</summary>
        public void SetUVModeRaw(TextureUVMode inValue)
        {
            this.uvMode = inValue;
        }

        private float blendSharpness;
        /// <summary>Gets the blend sharpness.</summary>
        [FloatFactorParameterType(Name = "Material_BlendSharpness", ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)] // added for undo redo
        [System.ComponentModel.DefaultValue(1.0)]
        public float BlendSharpness
        {
            get { return blendSharpness; }
            set { this.SetBlendSharpness(value, true); }
        }
        /// <summary>Sets the <see cref="BlendSharpness"/> property.</summary>
        public void SetBlendSharpness(float inValue, bool inManageUndoRedo)
        {
            // Like the UV mode, the sharpness reports PropertyModifications.None.
            this.SetValue(this.blendSharpness, inValue, v => { this.blendSharpness = v; this.OnPropertyChanged(nameof(BlendSharpness), PropertyModifications.None); }, nameof(BlendSharpness), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="BlendSharpness"/> property without managing undo redo.</summary>
        public void SetBlendSharpnessRaw(float inValue)
        {
            this.blendSharpness = inValue;
        }

        private float metallic;
        /// <summary>Gets the metallic.</summary>
        [FloatFactorParameterType(Name = "Material_Metallic", ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)] // added for undo redo
        [System.ComponentModel.DefaultValue(0.0)]
        public float Metallic
        {
            get { return this.metallic; }
            set { this.SetMetallic(value, true); }
        }
        /// <summary>Sets the <see cref="Metallic"/> property.</summary>
        public void SetMetallic(float inValue, bool inManageUndoRedo)
        {
            // Metallic, smoothness, emission and reflexions all report PropertyModifications.None.
            this.SetValue(this.metallic, inValue, v => { this.metallic = v; this.OnPropertyChanged(nameof(Metallic), PropertyModifications.None); }, nameof(Metallic), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="Metallic"/> property without managing undo redo.</summary>
        public void SetMetallicRaw(float inValue)
        {
            this.metallic = inValue;
        }

        private float smoothness;
        /// <summary>Gets the smoothness.</summary>
        [FloatFactorParameterType(Name = "Material_Smoothness", ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)] // added for undo redo
        [System.ComponentModel.DefaultValue(0.0)]
        public float Smoothness
        {
            get { return this.smoothness; }
            set { this.SetSmoothness(value, true); }
        }
        /// <summary>Sets the <see cref="Smoothness"/> property.</summary>
        public void SetSmoothness(float inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.smoothness, inValue, v => { this.smoothness = v; this.OnPropertyChanged(nameof(Smoothness), PropertyModifications.None); }, nameof(Smoothness), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="Smoothness"/> property without managing undo redo.</summary>
        public void SetSmoothnessRaw(float inValue)
        {
            this.smoothness = inValue;
        }

        private bool emission;
        /// <summary>Gets the emission.</summary>
        [BooleanParameterType(Name = "Material_Emission", ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)] // added for undo redo
        public bool Emission
        {
            get { return this.emission; }
            set { this.SetEmission(value, true); }
        }
        /// <summary>Sets the <see cref="Emission"/> property.</summary>
        public void SetEmission(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.emission, inValue, v => { this.emission = v; this.OnPropertyChanged(nameof(Emission), PropertyModifications.None); }, nameof(Emission), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="Emission"/> property without managing undo redo.</summary>
        public void SetEmissionRaw(bool inValue)
        {
            this.emission = inValue;
        }

        private bool reflexions;
        /// <summary>Gets the reflexions.</summary>
        [BooleanParameterType(Name = "Material_Reflexions", ResourceType = typeof(Resources))]
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)] // added for undo redo
        public bool Reflexions
        {
            get { return this.reflexions; }
            set { this.SetReflexions(value, true); }
        }
        /// <summary>Sets the <see cref="Reflexions"/> property.</summary>
        public void SetReflexions(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.reflexions, inValue, v => { this.reflexions = v; this.OnPropertyChanged(nameof(Reflexions), PropertyModifications.None); }, nameof(Reflexions), inManageUndoRedo);
        }
        /// <summary>Sets the <see cref="Reflexions"/> property without managing undo redo.</summary>
        public void SetReflexionsRaw(bool inValue)
        {
            this.reflexions = inValue;
        }

        /// <summary>
        /// The base reports false; subclasses override this to mark a default material.
        /// </summary>
        public virtual bool IsDefault { get { return false; } }

        #endregion

        #endregion

        #region SceneObject Members

        /// <summary>
        /// Checks the same fields as Equals, but compares textures with Editable.AreSimilar, so two
        /// materials holding distinct but similar textures can still count as similar. A
        /// non-Material argument gives false.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            Material lOtherMaterial = inOther as Material;
            if (lOtherMaterial == null)
                return false;

            // Object.Equals treats two null colors as equal and one null color as different.
            if (!Object.Equals(this.color, lOtherMaterial.color))
                return false;

            if (!Editable.AreSimilar(this.texture, lOtherMaterial.texture))
                return false;

            if (!textureOffset.Equals(lOtherMaterial.textureOffset))
                return false;

            if (!textureScale.Equals(lOtherMaterial.textureScale)) 
                return false;

            // Float fields are compared with a tolerance, while the vector fields use exact
            // Equals.
            if (!textureAngle.EqualsWithTol(lOtherMaterial.textureAngle))
                return false;

            if (!texturePivot.Equals(lOtherMaterial.texturePivot))
                return false;

            if (this.uvMode != lOtherMaterial.uvMode) 
                return false;

            if (!blendSharpness.EqualsWithTol(lOtherMaterial.blendSharpness)) 
                return false;

            if (!metallic.EqualsWithTol(lOtherMaterial.metallic))
                return false;

            if (!smoothness.EqualsWithTol(lOtherMaterial.smoothness))
                return false;

            if (this.emission != lOtherMaterial.emission)
                return false;

            if (this.reflexions != lOtherMaterial.reflexions)
                return false;

            // The base check runs last, so it is reached only once every material field matches.
            return base.IsSimilar(lOtherMaterial);
        }

        #endregion

        #region IEquatable<Material> Members

        /// <summary>
        /// Same order as IsSimilar, but the texture must be the very same object, and a null
        /// argument returns false at once.
        /// </summary>
        public bool Equals(Material other)
        {
            if (other == null)
                return false;

            if (!Object.Equals(this.color, other.color))
                return false;

            if (Object.ReferenceEquals(this.texture, other.texture) == false)
                return false;

            if (!textureOffset.Equals(other.textureOffset))
                return false;

            if (!textureScale.Equals(other.textureScale))
                return false;

            if (!textureAngle.EqualsWithTol(other.textureAngle))
                return false;

            if (!texturePivot.Equals(other.texturePivot))
                return false;

            if (this.uvMode != other.uvMode)
                return false;

            if (!blendSharpness.EqualsWithTol(other.blendSharpness))
                return false;

            if (!metallic.EqualsWithTol(other.metallic))
                return false;

            if (!smoothness.EqualsWithTol(other.smoothness))
                return false;

            if (this.emission != other.emission)
                return false;

            if (this.reflexions != other.reflexions)
                return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        /// <summary>
        /// Copies every field that differs from the other material through the public property
        /// setters, each of which requests undo management. It returns whether anything changed,
        /// and a non-Material argument returns false with nothing copied.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            Material lOtherMaterial = inOther as Material;
            if (lOtherMaterial == null)
                return false;

            bool lDone = false;
            if (!Object.Equals(this.color, lOtherMaterial.color))
            {
                this.Color = lOtherMaterial.color;
                lDone = true; ;
            }

            // Textures are compared by identity here, so a similar but distinct texture is still
            // replaced.
            if (!Object.ReferenceEquals(this.texture, lOtherMaterial.texture))
            {
                this.Texture = lOtherMaterial.texture;
                lDone = true;
            }

            if (!textureOffset.Equals(lOtherMaterial.textureOffset))
            {
                this.TextureOffset = lOtherMaterial.textureOffset;
                lDone = true;
            }

            if (!textureScale.Equals(lOtherMaterial.textureScale))
            {
                this.TextureScale = lOtherMaterial.textureScale;
                lDone = true;
            }

            // Differences within the float tolerance are not copied, which keeps tiny float noise
            // from creating undo entries.
            if (!textureAngle.EqualsWithTol(lOtherMaterial.textureAngle))
            {
                this.TextureAngle = lOtherMaterial.textureAngle;
                lDone = true;
            }

            if (!texturePivot.Equals(lOtherMaterial.texturePivot))
            {
                this.TexturePivot = lOtherMaterial.texturePivot;
                lDone = true;
            }

            if (this.uvMode != lOtherMaterial.uvMode)
            {
                this.UVMode = lOtherMaterial.uvMode;
                lDone = true;
            }

            if (!blendSharpness.EqualsWithTol(lOtherMaterial.blendSharpness))
            {
                this.BlendSharpness = lOtherMaterial.blendSharpness;
                lDone = true;
            }

            if (!metallic.EqualsWithTol(lOtherMaterial.metallic))
            {
                this.Metallic = lOtherMaterial.metallic;
                lDone = true;
            }

            if (!smoothness.EqualsWithTol(lOtherMaterial.smoothness))
            {
                this.Smoothness = lOtherMaterial.smoothness;
                lDone = true;
            }

            if (this.emission != lOtherMaterial.emission)
            {
                this.Emission = lOtherMaterial.emission;
                lDone = true;
            }

            if (this.reflexions != lOtherMaterial.reflexions)
            {
                this.Reflexions = lOtherMaterial.reflexions;
                lDone = true;
            }

            // The non-short-circuit | makes base.Equalise run even after a change here. For
            // example, if only metallic differed, the result is true and the base still equalises
            // its own fields.
            return lDone | base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject Members

        /// <summary>Gets the known types of this class.</summary>
        /// <returns>The known types of this class.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The class-level KnownType attribute names this static method, and
            // DataContractSerializer calls it to learn the serializable types. It returns every
            // type registered in the current application context's known-object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>Gets the known types of this instance.</summary>
        /// <returns>The known types of this instance.</returns>
        public override Type[] GetKnownTypes()
        {
            // This instance lists only Material itself, unlike the static list used by the
            // serializer.
            return new Type[] { typeof(Material) };
        }

        #endregion

        /// <summary>
        /// Rejects a non-Material argument with false before the base is called.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            Material lOtherMaterial = inOther as Material;
            if (lOtherMaterial == null)
                return false;

            return base.Replace(lOtherMaterial, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives the current texture and the old and new references; its
            // callback forwards the undo flag to SetTexture.
            bool lDone = inInfos.Replace(this, this.texture, inOld, inNew, (v, b) => this.SetTexture(v, b));

            // The | operator makes the base replace its own references even when the texture was
            // already replaced.
            return lDone | base.ReplaceReference(inOld, inNew, inInfos);
        }

        #region ISceneObjectSerializer Members

        /// <summary>
        /// The base data comes first, then every material field in a fixed order, and the returned
        /// sizes are summed into lSize. The legacy Orientation byte is never written, only the
        /// float angle.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long lSize = base.WriteRaw(inWriter);

            // Attributes
            lSize += inWriter.WriteWritable(nameof(Color), this.color);
            lSize += inWriter.WriteByReference(nameof(Texture), this.texture);
            lSize += inWriter.WriteWritableStruct(nameof(TextureOffset), ref this.textureOffset);
            lSize += inWriter.WriteWritableStruct(nameof(TextureScale), ref this.textureScale);
            lSize += inWriter.WriteFloat(nameof(TextureAngle), this.textureAngle);
            lSize += inWriter.WriteWritableStruct(nameof(TexturePivot), ref this.texturePivot);
            // The enum goes out as a single byte, the form ReadEnumAsByte expects back.
            lSize += inWriter.WriteEnumAsByte<TextureUVMode>(nameof(UVMode), (byte)this.uvMode);
            lSize += inWriter.WriteFloat(nameof(BlendSharpness), this.blendSharpness);
            lSize += inWriter.WriteFloat(nameof(Metallic), this.metallic);
            lSize += inWriter.WriteFloat(nameof(Smoothness), this.smoothness);
            lSize += inWriter.WriteBool(nameof(Emission), this.emission);
            lSize += inWriter.WriteBool(nameof(Reflexions), this.reflexions);

            return lSize;
        }

        /// <summary>
        /// Reloads an existing instance with the same base-first order and version gates as the
        /// reading constructor, and the two must change together.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Attributes
            this.color = inReader.ReadReadable<Color>(nameof(Color));
            // As in the reading constructor, the texture arrives through the callback rather than
            // as a return value.
            inReader.ReadByReference<ITexture>(nameof(Texture), this, r => this.texture = r, PropertyModifications.Texture);
            if (inReader.FileVersion.IsBefore(1, 0, 28))
            {
                this.textureOffset = new VectorF2D(0, 0);
                this.textureScale = new VectorF2D(1, 1);
            }
            else
            {
                this.textureOffset = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureOffset));
                this.textureScale = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureScale));
            }

            // The three angle stages match the reading constructor: 0 before 1.0.30, the
            // orientation byte before 1.0.33 and a float afterwards.
            if (inReader.FileVersion.IsBefore(1, 0, 30))
                this.textureAngle = 0f;
            else if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                // Reading deprecated values
                TextureOrientation deprecatedReadOrientation = (TextureOrientation)inReader.ReadEnumAsByte("Orientation");
                // Unlike in the constructor, an orientation outside the four cases leaves the
                // angle this instance held before the read.
                switch (deprecatedReadOrientation)
                {
                    case TextureOrientation.Rot0:
                        this.textureAngle = 0;
                        break;
                    case TextureOrientation.Rot90:
                        this.textureAngle = 90;
                        break;
                    case TextureOrientation.Rot180:
                        this.textureAngle = 180;
                        break;
                    case TextureOrientation.Rot270:
                        this.textureAngle = 270;
                        break;
                    default:
                        break;
                }
            }
            if (inReader.FileVersion.IsBefore(1, 0, 33))
                this.texturePivot = new VectorF2D(0, 0);
            else
            {
                this.textureAngle = inReader.ReadFloat(nameof(TextureAngle));
                this.texturePivot = inReader.ReadReadableStruct<VectorF2D>(nameof(TexturePivot));
            }
            // Before 1.0.44, Planar mapping and a sharpness of 4 replace any values held before
            // the read.
            if (inReader.FileVersion.IsBefore(1, 0, 44))
            {
                this.uvMode = TextureUVMode.Planar;
                this.blendSharpness = 4f;
            }
            else
            {
                this.uvMode = (TextureUVMode)inReader.ReadEnumAsByte(nameof(UVMode));
                this.blendSharpness = inReader.ReadFloat(nameof(BlendSharpness));
            }

            // Old files reset the surface values to metallic 0, smoothness 0.5 and no emission,
            // overwriting current values.
            if (inReader.FileVersion.IsBefore(1, 0, 45))
            {
                this.metallic = 0f;
                this.smoothness = 0.5f;
                this.emission = false;
            }
            else
            {
                this.metallic = inReader.ReadFloat(nameof(Metallic));
                this.smoothness = inReader.ReadFloat(nameof(Smoothness));
                this.emission = inReader.ReadBool(nameof(Emission));
            }
            // Reflexions is read only from 1.0.51 and is cleared for older files.
            if (inReader.FileVersion.IsBefore(1, 0, 51))
            {
                this.reflexions = false;
            }
            else
            {
                this.reflexions = inReader.ReadBool(nameof(Reflexions));
            }
        }

        #endregion
    }
}
