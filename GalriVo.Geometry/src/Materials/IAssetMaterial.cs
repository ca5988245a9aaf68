using System;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// A material that refers to a material asset of a library.
    /// </summary>
    public interface IAssetMaterial : IMaterial
    {
        /// <summary>
        /// Gets the identifier of the asset.
        /// </summary>
        Guid AssetIdentifier { get; }

        /// <summary>
        /// Gets the name of the asset.
        /// </summary>
        string AssetName { get; }

        /// <summary>
        /// Gets the description of the asset.
        /// </summary>
        string AssetDescription { get; }
    }
}
