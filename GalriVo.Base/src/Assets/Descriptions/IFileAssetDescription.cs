/*
 * Adds a file's extension, size and last change time, plus a thumbnail that is itself a file
 * description.
 */
using System;

namespace GalriVo.Base.Assets.Descriptions
{
    public interface IFileAssetDescription : IAssetDescription
    {
        string Ext { get; }
        long Size { get; }
        DateTime LastModification { get; }
        IFileAssetDescription Thumbnail { get; }
    }
}
