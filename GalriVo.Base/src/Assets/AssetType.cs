/*
 * Byte-sized enum naming the kinds of asset, with Unknown as zero.
 */
namespace GalriVo.Base.Assets
{
    public enum AssetType : byte
    {
        Unknown,
        File,
        Folder,
        Material,
        Texture,
        Library
    }
}
