/*
 * Describes an asset by identifier, name and description, and can be cloned, written and read.
 */
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;

namespace GalriVo.Base.Assets.Descriptions
{
    public interface IAssetDescription : IKnownObject, Types.ICloneable, IWritable, IReadable
    {
        Guid Identifier { get; }
        string Name { get; }
        string Description { get; }
    }
}
