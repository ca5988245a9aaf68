/*
 * Base contract for an asset: its type, identifier, name and description, plus writing and
 * reading.
 */
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;

namespace GalriVo.Base.Assets
{
    public interface IAsset : IKnownObject, IWritable, IReadable
    {
        AssetType AssetType { get; }
        Guid AssetIdentifier { get; }
        string AssetName { get; }
        string AssetDescription { get; }
    }
}
