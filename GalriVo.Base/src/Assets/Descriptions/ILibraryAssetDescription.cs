/*
 * Library description adding a system flag, a content type, and lists of its folder and asset
 * descriptions.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Assets.Descriptions
{
    public interface ILibraryAssetDescription : IAssetDescription
    {
        bool IsSystem { get; }
        LibraryContentType ContentType { get; }
        List<FolderAssetDescription> Folders { get; }
        List<AssetDescription> Assets { get; }
    }
}
