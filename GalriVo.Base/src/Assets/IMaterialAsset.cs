/*
 * Read-only material asset: texture offset, scale and pivot as 2D vectors, an angle and UV mode,
 * and surface settings such as metallic, smoothness and emission.
 */
using GalriVo.Base.Geometry;
using GalriVo.Base.Materials;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Assets
{
    public interface IMaterialAsset : IAsset
    {
        VectorF2D TextureOffset { get; }
        VectorF2D TextureScale { get; }
        float TextureAngle { get; }
        VectorF2D TexturePivot { get; }
        TextureUVMode UVMode { get; }
        float BlendSharpness { get; }
        float Metallic { get; }
        float Smoothness { get; }
        bool Emission { get; }
        bool Reflexions { get; }
    }
}
