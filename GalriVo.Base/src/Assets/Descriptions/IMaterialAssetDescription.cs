/*
 * Material description carrying texture placement (offset, scale, angle, pivot, UV mode) and
 * surface settings such as metallic and smoothness, all settable, whereas IMaterialAsset exposes
 * the same values read-only.
 */
using GalriVo.Base.Geometry;
using GalriVo.Base.Materials;

namespace GalriVo.Base.Assets.Descriptions
{
    public interface IMaterialAssetDescription : IAssetDescription
    {
        VectorF2D TextureOffset { get; set; }
        VectorF2D TextureScale { get; set; }
        float TextureAngle { get; set; }
        VectorF2D TexturePivot { get; set; }
        TextureUVMode UVMode { get; set; }
        float BlendSharpness { get; set; }
        float Metallic { get; set; }
        float Smoothness { get; set; }
        bool Emission { get; set; }
        bool Reflexions { get; set; }
    }
}
