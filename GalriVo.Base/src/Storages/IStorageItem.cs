/*
 * Common base of storage files and folders: item type, plain and localized path and name, a path
 * description, the connector Guid, title and description.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Repositories;
using GalriVo.Core.Attributes;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.Base.Storages
{
    public interface IStorageItem : IStorageConnectorIdProvider, ITitleProvider, IDescriptionProvider
    {
        StorageItemType ItemType { get; }

        string Path { get; }
        string LocalizedPath { get; }

        string PathDescription { get; }

        string Name { get; }

        string LocalizedName { get; }

    }
}
