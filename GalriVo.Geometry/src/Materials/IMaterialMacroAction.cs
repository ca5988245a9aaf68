/*
 * Macro action carrying IMaterial's color, texture placement and surface values as plain data,
 * with the texture given by its Guid instead of an ITexture, plus a shape Guid and an
 * ApplyEverywhere flag; CreateMaterial turns these values into an IMaterial for the given
 * document.
 */
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Materials;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Textures;
using System;

namespace GalriVo.Geometry.Materials
{
    public interface IMaterialMacroAction : ISceneObjectMacroAction
    {
        Guid ShapeIdentifier { get; set; }
        Color Color { get; set; }
        Guid TextureIdentifier { get; set; }
        VectorF2D TextureOffset { get; set; }
        VectorF2D TextureScale { get; set; }
        Single TextureAngle { get; set; }
        VectorF2D TexturePivot { get; set; }
        TextureUVMode UVMode { get; set; }
        Single BlendSharpness { get; set; }
        Single Metallic { get; set; }
        Single Smoothness { get; set; }
        Boolean Emission { get; set; }
        Boolean Reflexions { get; set; }
        Boolean ApplyEverywhere { get; set; }
        IMaterial CreateMaterial(IDocument inDocument);
    }
}
