/*
 * Scene material with a color, a texture and its placement (offset, scale, angle, pivot, UV mode),
 * plus blend sharpness, metallic, smoothness, emission and reflection values. Properties are
 * read-only here; changes go through Set methods taking an inManageUndoRedo flag, and every one
 * except SetTexture also has a Raw variant without that flag. GetMacroAction captures the material
 * as an IMaterialMacroAction, whose CreateMaterial yields an IMaterial for a document.
 */
using System;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Providers;
using GalriVo.Base;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Parameters;
using GalriVo.Base.Macros;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Parameters;
using GalriVo.Base.Attributes;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Documents;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Positioning;
using GalriVo.Base.Materials;

namespace GalriVo.Geometry.Materials
{
    public interface IMaterial : ISceneObject, IExternalPathProvider
    {
        /// <summary>
        /// No setter for Color exists in this interface, though the macro action exposes a settable
        /// Color.
        /// </summary>
        Color Color { get; }
        ITexture Texture { get; }
        /// <summary>
        /// The only setter here without a Raw counterpart.
        /// </summary>
        void SetTexture(ITexture inValue, Boolean inManageUndoRedo);
        VectorF2D TextureOffset { get; }
        void SetTextureOffset(VectorF2D inValue, Boolean inManageUndoRedo);
        void SetTextureOffsetRaw(VectorF2D inValue);
        VectorF2D TextureScale { get; }
        void SetTextureScale(VectorF2D inValue, Boolean inManageUndoRedo);
        void SetTextureScaleRaw(VectorF2D inValue);
        Single TextureAngle { get; }
        void SetTextureAngle(Single inValue, Boolean inManageUndoRedo);
        void SetTextureAngleRaw(Single inValue);
        VectorF2D TexturePivot { get; }
        void SetTexturePivot(VectorF2D inValue, Boolean inManageUndoRedo);
        void SetTexturePivotRaw(VectorF2D inValue);
        TextureUVMode UVMode { get; }
        void SetUVMode(TextureUVMode inValue, Boolean inManageUndoRedo);
        void SetUVModeRaw(TextureUVMode inValue);
        Single BlendSharpness { get; }
        void SetBlendSharpness(Single inValue, Boolean inManageUndoRedo);
        void SetBlendSharpnessRaw(Single inValue);
        Single Metallic { get; }
        void SetMetallic(Single inValue, Boolean inManageUndoRedo);
        void SetMetallicRaw(Single inValue);
        Single Smoothness { get; }
        void SetSmoothness(Single inValue, Boolean inManageUndoRedo);
        void SetSmoothnessRaw(Single inValue);
        Boolean Emission { get; }
        void SetEmission(Boolean inValue, Boolean inManageUndoRedo);
        void SetEmissionRaw(Boolean inValue);
        Boolean Reflexions { get; }
        void SetReflexions(Boolean inValue, Boolean inManageUndoRedo);
        void SetReflexionsRaw(Boolean inValue);
        Boolean IsDefault { get; }
        IMaterialMacroAction GetMacroAction();
        /// <summary>
        /// Try-style call: the Boolean tells whether a width and height were obtained through the
        /// out values.
        /// </summary>
        Boolean TryGetTextureSize(out UInt32 outWidth, out UInt32 outHeight);
    }
}
