using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections.Generic;

namespace GalriVo.Base.Assets
{
    /// <summary>
    /// A library is a folder asset; Folders sits alongside the inherited SubFolders.
    /// </summary>
    public interface ILibraryAsset : IFolderAsset
    {
        bool IsSystem { get; }
        /// <summary>
        /// Gets the library asset content type.
        /// </summary>
        LibraryContentType ContentType { get; }
        ICollection<IFolderAsset> Folders { get; }
    }
}
