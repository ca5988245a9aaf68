/*
 * One Guid member; IStorage and IStorageItem both extend this interface.
 */
using System;

namespace GalriVo.Base.Storages
{
    public interface IStorageConnectorIdProvider
    {
        Guid ConnectorId { get; }
    }
}
