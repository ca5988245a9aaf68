/*
 * File asset exposing extension, size, last change time and a thumbnail that is itself a file
 * asset.
 */
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;

namespace GalriVo.Base.Assets
{
    public interface IFileAsset : IAsset
    {
        string AssetExt { get; }
        long AssetSize { get; }
        DateTime AssetLastModification { get; }
        IFileAsset AssetThumbnail { get; }
    }
}
