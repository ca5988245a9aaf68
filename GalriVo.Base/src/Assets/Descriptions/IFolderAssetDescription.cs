/*
 * Folder description holding lists of its subfolder descriptions and its asset descriptions.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Assets.Descriptions
{
    public interface IFolderAssetDescription : IAssetDescription
    {
        List<FolderAssetDescription> SubFolders { get; }
        List<AssetDescription> Assets { get; }
    }
}
