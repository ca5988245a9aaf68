/*
 * Folder asset linking to its parent folder and holding subfolders and assets, with lookup by
 * asset type.
 */
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;

namespace GalriVo.Base.Assets
{
    public interface IFolderAsset : IAsset
    {
        IFolderAsset ParentFolder { get; }
        ICollection<IFolderAsset> SubFolders { get; }
        ICollection<IAsset> Assets { get; }
        IEnumerable<TAsset> GetAssets<TAsset>() where TAsset : class, IAsset;
        int GetAssetsNumber();
        /// <summary>
        /// Skip and take counts page through the assets whose total GetAssetsNumber gives.
        /// </summary>
        IEnumerable<IAsset> GetAssets(int inSkipRecords, int inTakeRecords);
    }
}
