namespace GalriVo.Base.Assets.Descriptions
{
    /// <summary>
    /// Description of a texture asset.
    /// </summary>
    public interface ITextureAssetDescription : IAssetDescription
    {
    }
}
