/*
 * Defines a generic macro action that records a scene object's material settings: shape and
 * texture identifiers, color, texture placement, UV mode, blending and surface flags. An instance
 * is filled with defaults, taken from a live IMaterial, copied from another action, or loaded from
 * a reader. Subclasses turn the recorded values back into a material through CreateMaterial.
 * WriteRaw and ReadRaw must keep the same field order. The reader constructor and ReadRaw read the
 * same sequence and fall back to fixed defaults for fields absent from older file versions.
 * Equality compares every field, using a tolerance for floats.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Materials;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Parameters;
using GalriVo.Base.Context;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Generic over the material-bearing scene object it captures; the class constraint and
    /// IMaterial give access to the material properties read in the capturing constructor.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class MaterialMacroAction<TSceneObject> : SceneObjectMacroAction<TSceneObject>, IMaterialMacroAction, IEquatable<MaterialMacroAction<TSceneObject>> where TSceneObject : class, IMaterial
    {
        #region Variables

        /// <summary>
        /// Starts as Guid.Empty in both the default and capturing constructors; only the reader and
        /// copy paths give it another value.
        /// </summary>
        private Guid shapeIdentifier;
        /// <summary>
        /// May be null; copying clones it only when present, and equality compares it with the
        /// static object.Equals, which handles null.
        /// </summary>
        private Color color;
        /// <summary>
        /// Guid.Empty stands for no texture, as set when the captured object's Texture is null.
        /// </summary>
        private Guid textureIdentifier;
        private VectorF2D textureOffset;
        private VectorF2D textureScale;
        /// <summary>
        /// Stored in the same units as the 0, 90, 180 and 270 values mapped from the older
        /// orientation enum.
        /// </summary>
        private float textureAngle;
        private VectorF2D texturePivot;
        private TextureUVMode uvMode;
        private float blendSharpness;
        private float metallic;
        private float smoothness;
        private bool emission;
        private bool reflexions;
        /// <summary>
        /// Never taken from a scene object: it is false after capture and set only through the
        /// property, a copy or a reader.
        /// </summary>
        private bool applyEverywhere;

        #endregion

        #region Abstract functions

        /// <summary>
        /// Each subclass decides how the recorded fields become a material for the given document.
        /// </summary>
        public abstract IMaterial CreateMaterial(IDocument inDocument);

        #endregion

        #region Properties

        public Guid ShapeIdentifier
        {
            get { return shapeIdentifier; }
            // Assignment is skipped when the value is unchanged; no other effect follows either
            // way.
            set
            {
                if (shapeIdentifier == value) return;
                shapeIdentifier = value;
            }
        }

        public Color Color
        {
            get { return color; }

            // Stored as given with no equality check and no copy, so the action shares the
            // caller's Color instance.
            set { color = value; }
        }

        public Guid TextureIdentifier
        {
            get { return textureIdentifier; }
            set
            {
                if (textureIdentifier == value) return;
                textureIdentifier = value;
            }
        }

        public VectorF2D TextureOffset
        {
            get { return textureOffset; }
            set
            {
                if (textureOffset.Equals(value)) return;
                textureOffset = value;
            }
        }

        public VectorF2D TextureScale
        {
            get { return textureScale; }
            set
            {
                if (textureScale.Equals(value)) return;
                textureScale = value;
            }
        }

        public float TextureAngle
        {
            get { return textureAngle; }
            set
            {
                // Uses EqualsWithTol, so a value within tolerance of the current angle is not
                // stored.
                if(textureAngle.EqualsWithTol(value)) return;
                textureAngle = value;
            }
        }

        public VectorF2D TexturePivot
        {
            get
            {
                return texturePivot;
            }
            set
            {
                if (texturePivot.Equals(value)) return;
                texturePivot = value;
            }
        }

        public TextureUVMode UVMode
        {
            get { return uvMode; }
            set
            {
                if(uvMode == value) return;
                uvMode = value;
            }
        }

        public float BlendSharpness
        {
            get
            {
                return blendSharpness;
            }
            set
            {
                if (blendSharpness.EqualsWithTol(value)) return;
                blendSharpness = value;
            }
        }

        public float Metallic
        {
            get { return metallic; }
            set
            {
                if (metallic.EqualsWithTol(value)) return;
                metallic = value;
            }
        }

        public float Smoothness
        {
            get { return smoothness; }
            set
            {
                if (smoothness.EqualsWithTol(value)) return;
                smoothness = value;
            }
        }

        public bool Emission
        {
            get { return emission; }
            set
            {
                if(emission == value) return;
                emission = value;
            }
        }

        public bool Reflexions
        {
            get { return reflexions; }
            set
            {
                if (reflexions == value) return;
                reflexions = value;
            }
        }

        public bool ApplyEverywhere
        {
            get { return applyEverywhere; }
            set
            {
                if (applyEverywhere == value) return;
                applyEverywhere = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// These defaults match the fallbacks used when reading older files: offset (0,0), scale
        /// (1,1), pivot (0,0), UV mode, blend sharpness 4, metallic 0, smoothness 0.5.
        /// </summary>
        protected MaterialMacroAction()
        {
            shapeIdentifier = Guid.Empty;
            color = null;
            textureIdentifier = Guid.Empty;
            textureOffset = new VectorF2D(0, 0);
            textureScale = new VectorF2D(1, 1);
            textureAngle = 0;
            texturePivot = new VectorF2D(0, 0);
            uvMode = TextureUVMode.UV;
            blendSharpness = 4.0f;
            metallic = 0;
            smoothness = 0.5f;
            emission = false;
            reflexions = false;
            applyEverywhere = false;
        }

        protected MaterialMacroAction(TSceneObject inSceneObject) : base(inSceneObject)
        {
            shapeIdentifier = Guid.Empty;
            // Captures the current values of the scene object; Color is kept as the same
            // reference, not cloned.
            color = inSceneObject.Color;
            textureIdentifier = inSceneObject.Texture == null ? Guid.Empty : inSceneObject.Texture.Identifier;
            textureOffset = inSceneObject.TextureOffset;
            textureScale = inSceneObject.TextureScale;
            textureAngle = inSceneObject.TextureAngle;
            texturePivot = inSceneObject.TexturePivot;
            uvMode = inSceneObject.UVMode;
            blendSharpness = inSceneObject.BlendSharpness;
            metallic = inSceneObject.Metallic;
            smoothness = inSceneObject.Smoothness;
            emission = inSceneObject.Emission;
            reflexions = inSceneObject.Reflexions;
            applyEverywhere = false;
        }

        /// <summary>
        /// Mirrors ReadRaw step for step. For example, a 1.0.31 file reads offset and scale, maps
        /// an orientation byte of Rot90 to 90, reads ApplyEverywhere, then sets pivot (0,0), UV
        /// mode, blend 4, metallic 0, smoothness 0.5 and both flags false.
        /// </summary>
        protected MaterialMacroAction(IReader inReader) : base(inReader)
        {
            shapeIdentifier = inReader.ReadGuid(nameof(ShapeIdentifier));
            color = inReader.ReadReadable<Color>(nameof(Color));
            textureIdentifier = inReader.ReadGuid(nameof(TextureIdentifier));
            // Files before 1.0.28 hold no offset or scale, so the neutral values are used and
            // nothing is consumed from the reader.
            if (inReader.FileVersion.IsBefore(1, 0, 28))
            {
                textureOffset = new VectorF2D(0, 0);
                textureScale = new VectorF2D(1, 1);
            }
            else
            {
                textureOffset = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureOffset));
                textureScale = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureScale));
            }

            if (inReader.FileVersion.IsBefore(1, 0, 30))
            {
                textureAngle = 0;
            }
            else if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                var orientation = (TextureOrientation) inReader.ReadEnumAsByte("Orientation");
                // An orientation outside the four cases leaves textureAngle at the field default
                // of 0.
                switch (orientation)
                {
                    case TextureOrientation.Rot0:
                        textureAngle = 0.0f;
                        break;                        
                    case TextureOrientation.Rot90:
                        textureAngle = 90.0f;
                        break;
                    case TextureOrientation.Rot180:
                        textureAngle = 180.0f;
                        break;
                    case TextureOrientation.Rot270:
                        textureAngle = 270.0f;
                        break;
                }
            }

            // Read here, between the legacy orientation and the newer angle, to match where
            // WriteRaw places it.
            applyEverywhere = inReader.ReadBool(nameof(ApplyEverywhere));

            if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                texturePivot = new VectorF2D(0, 0);
            }
            else
            {
                // From 1.0.33 the float angle follows ApplyEverywhere and replaces any value
                // mapped above.
                textureAngle = inReader.ReadFloat(nameof(TextureAngle));
                texturePivot = inReader.ReadReadableStruct<VectorF2D>(nameof(TexturePivot));
            }

            if (inReader.FileVersion.IsBefore(1, 0, 44))
            {
                uvMode = TextureUVMode.UV;
                blendSharpness = 4;
            }
            else
            {
                uvMode = (TextureUVMode) inReader.ReadEnumAsByte(nameof(UVMode));
                blendSharpness = inReader.ReadFloat(nameof(BlendSharpness));
            }

            // Metallic, smoothness and emission appeared together in 1.0.45, so they share one
            // version check.
            if (inReader.FileVersion.IsBefore(1, 0, 45))
            {
                metallic = 0;
                smoothness = 0.5f;
                emission = false;
            }
            else
            {
                metallic = inReader.ReadFloat(nameof(Metallic));
                smoothness = inReader.ReadFloat(nameof(Smoothness));
                emission = inReader.ReadBool(nameof(Emission));
            }

            if (inReader.FileVersion.IsBefore(1, 0, 51))
            {
                reflexions = false;
            }
            else
            {
                reflexions = inReader.ReadBool(nameof(Reflexions));
            }
        }

        protected MaterialMacroAction(MaterialMacroAction<TSceneObject> inMaterialMacroAction)
            : this(inMaterialMacroAction, null)
        {
        }

        protected MaterialMacroAction(MaterialMacroAction<TSceneObject> inMaterialMacroAction, CopyingInfos inInfos)
            : base(inMaterialMacroAction, inInfos)
        {
            shapeIdentifier = inMaterialMacroAction.shapeIdentifier;
            // The color is cloned so the copy does not share a mutable Color with the source; the
            // other fields are assigned directly.
            color = inMaterialMacroAction.color != null ? (Color) inMaterialMacroAction.color.Clone() : null;
            textureIdentifier = inMaterialMacroAction.textureIdentifier;
            textureOffset = inMaterialMacroAction.textureOffset;
            textureScale = inMaterialMacroAction.textureScale;
            textureAngle = inMaterialMacroAction.textureAngle;
            texturePivot = inMaterialMacroAction.texturePivot;
            uvMode = inMaterialMacroAction.uvMode;
            blendSharpness = inMaterialMacroAction.blendSharpness;
            metallic = inMaterialMacroAction.metallic;
            smoothness = inMaterialMacroAction.smoothness;
            emission = inMaterialMacroAction.emission;
            reflexions = inMaterialMacroAction.reflexions;
            applyEverywhere = inMaterialMacroAction.applyEverywhere;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Referenced by the KnownType attribute so the data contract serializer receives every
        /// type registered with the factory.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override bool Equals(object obj)
        {
            // A non-matching type becomes null through the cast and compares as unequal.
            return Equals(obj as MaterialMacroAction<TSceneObject>);
        }

        public override int GetHashCode()
        {
            // The hash depends only on this instance, whatever its field values.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Fields are checked in declaration order and the first difference returns false. Guids,
        /// enum and bools compare exactly, vectors through their own Equals, and floats through
        /// EqualsWithTol.
        /// </summary>
        public bool Equals(MaterialMacroAction<TSceneObject> other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (shapeIdentifier != other.shapeIdentifier)
                return false;
            if (!Equals(color, other.color))
                return false;
            if (textureIdentifier != other.textureIdentifier)
                return false;
            if (!textureOffset.Equals(other.textureOffset))
                return false;
            if (!textureScale.Equals(other.textureScale))
                return false;
            // Angles within tolerance count as equal, for example two angles that differ only by
            // float rounding.
            if(!textureAngle.EqualsWithTol(other.textureAngle))
                return false;
            if(!texturePivot.Equals(other.texturePivot))
                return false;
            if (uvMode != other.uvMode)
                return false;
            if (!blendSharpness.EqualsWithTol(other.blendSharpness))
                return false;
            if (!metallic.EqualsWithTol(other.metallic))
                return false;
            if (!smoothness.EqualsWithTol(other.smoothness))
                return false;
            if (emission != other.emission)
                return false;
            if (reflexions != other.reflexions)
                return false;
            if (applyEverywhere != other.applyEverywhere)
                return false;
            return true;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Returns the byte count written, starting from the base's count and adding each field's.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var size = base.WriteRaw(inWriter);
            size += inWriter.WriteGuid(nameof(ShapeIdentifier), ref shapeIdentifier);
            // Color may be null here; how a null writable is encoded is left to the writer.
            size += inWriter.WriteWritable(nameof(Color), color);
            size += inWriter.WriteGuid(nameof(TextureIdentifier), ref textureIdentifier);
            size += inWriter.WriteWritableStruct(nameof(TextureOffset), ref textureOffset);
            size += inWriter.WriteWritableStruct(nameof(TextureScale), ref textureScale);
            // Written after the scale and before the angle, matching the read order the readers
            // expect for current files.
            size += inWriter.WriteBool(nameof(ApplyEverywhere), applyEverywhere);
            size += inWriter.WriteFloat(nameof(TextureAngle), textureAngle);
            size += inWriter.WriteWritableStruct(nameof(TexturePivot), ref texturePivot);
            // Stored as a single byte, matching ReadEnumAsByte on the read side.
            size += inWriter.WriteEnumAsByte<TextureUVMode>(nameof(UVMode), (byte) uvMode);
            size += inWriter.WriteFloat(nameof(BlendSharpness), blendSharpness);
            size += inWriter.WriteFloat(nameof(Metallic), metallic);
            size += inWriter.WriteFloat(nameof(Smoothness), smoothness);
            size += inWriter.WriteBool(nameof(Emission), emission);
            size += inWriter.WriteBool(nameof(Reflexions), reflexions);
            return size;
        }

        /// <summary>
        /// Loads into an existing instance with the same version branches as the reader
        /// constructor; the base fields must be read first because WriteRaw writes them first.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            shapeIdentifier = inReader.ReadGuid(nameof(ShapeIdentifier));
            color = inReader.ReadReadable<Color>(nameof(Color));
            textureIdentifier = inReader.ReadGuid(nameof(TextureIdentifier));
            if (inReader.FileVersion.IsBefore(1, 0, 28))
            {
                textureOffset = new VectorF2D(0, 0);
                textureScale = new VectorF2D(1, 1);
            }
            else
            {
                textureOffset = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureOffset));
                textureScale = inReader.ReadReadableStruct<VectorF2D>(nameof(TextureScale));
            }
            
            // Versions before 1.0.30 carry no angle, so zero is assigned.
            if (inReader.FileVersion.IsBefore(1, 0, 30))
            {
                textureAngle = 0;
            }
            else if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                var orientation = (TextureOrientation)inReader.ReadEnumAsByte("Orientation");
                switch (orientation)
                {
                    case TextureOrientation.Rot0:
                        textureAngle = 0.0f;
                        break;
                    case TextureOrientation.Rot90:
                        textureAngle = 90.0f;
                        break;
                    case TextureOrientation.Rot180:
                        textureAngle = 180.0f;
                        // If the byte matches none of these cases, textureAngle keeps whatever
                        // value this instance held before the call.
                        break;
                    case TextureOrientation.Rot270:
                        textureAngle = 270.0f;
                        break;
                }
            }

            // Present in every version handled here, so it is read unconditionally.
            applyEverywhere = inReader.ReadBool(nameof(ApplyEverywhere));

            if (inReader.FileVersion.IsBefore(1, 0, 33))
            {
                texturePivot = new VectorF2D(0, 0);
            }
            else
            {
                // Reading the angle again for 1.0.33 and later keeps the stream aligned, since it
                // follows ApplyEverywhere there.
                textureAngle = inReader.ReadFloat(nameof(TextureAngle));
                texturePivot = inReader.ReadReadableStruct<VectorF2D>(nameof(TexturePivot));
            }
            
            // Before 1.0.44 neither UV mode nor blend sharpness was stored, so UV and 4 are
            // assigned without reading.
            if (inReader.FileVersion.IsBefore(1, 0, 44))
            {
                uvMode = TextureUVMode.UV;
                blendSharpness = 4;
            }
            else
            {
                uvMode = (TextureUVMode) inReader.ReadEnumAsByte(nameof(UVMode));
                blendSharpness = inReader.ReadFloat(nameof(BlendSharpness));
            }

            if (inReader.FileVersion.IsBefore(1, 0, 45))
            {
                metallic = 0;
                smoothness = 0.5f;
                emission = false;
            }
            else
            {
                metallic = inReader.ReadFloat(nameof(Metallic));
                smoothness = inReader.ReadFloat(nameof(Smoothness));
                emission = inReader.ReadBool(nameof(Emission));
            }

            // The reflexions flag exists only from 1.0.51, so older files get false and no byte is
            // consumed.
            if (inReader.FileVersion.IsBefore(1, 0, 51))
            {
                reflexions = false;
            }
            else
            {
                reflexions = inReader.ReadBool(nameof(Reflexions));
            }
        }

        #endregion
    }
}
