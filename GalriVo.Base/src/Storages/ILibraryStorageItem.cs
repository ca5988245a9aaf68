/*
 * Storage item that also exposes an IAsset through a read-only property.
 */
using GalriVo.Base.Assets;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Storages
{
    public interface ILibraryStorageItem: IStorageItem, ITitleProvider, IDescriptionProvider
    {
        IAsset Asset { get; }
    }
}
