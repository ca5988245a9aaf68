using GalriVo.Base.Helpers;
using GalriVo.Base.Types;
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Assets
{
    /// <summary>
    /// Interface that provide Assets Service.
    /// </summary>
    public interface IAssetsService : IService, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets an enumerable collection of libraries.
        /// </summary>
        IEnumerable<ILibraryAsset> Libraries { get; }
        /// <summary>
        /// Gets an enumerable collection of assets.
        /// </summary>
        IEnumerable<IAsset> Assets { get; }
        /// <summary>
        /// Gets an enumerable collection of assets of the given type.
        /// </summary>
        IEnumerable<TAsset> GetAssets<TAsset>()
            where TAsset : class, IAsset;
        /// <summary>
        /// Gets one asset from its identifier
        /// </summary>
        /// <typeparam name="TAsset">Asset type</typeparam>
        /// <param name="inIdentifier">An asset identifier</param>
        /// <returns>Asset instance or null if it wasn't loaded</returns>
        TAsset GetAsset<TAsset>(System.Guid inIdentifier) where TAsset : class, IAsset;
        /// <summary>
        /// Loads an asset object from disk to memory asynchronously
        /// </summary>
        /// <param name="inAsset">Assset to load</param>
        /// <typeparam name="TObject">The expected type of asset object</typeparam>
        /// <returns>The loaded asset</returns>
        Task<TObject> LoadAsset<TObject>(IAsset inAsset) where TObject : class;
        /// <summary>
        /// Loads a file asset
        /// </summary>
        /// <param name="inFileAsset">File asset to load</param>
        /// <param name="inProgress">Reports operation progress</param>
        /// <param name="inCancellationToken">Cancel operation</param>
        /// <returns>Asset file stream</returns>
        Task<Stream> LoadFileAsset(IFileAsset inFileAsset, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        /// <summary>
        /// Raised when assets are loaded
        /// </summary>
        event AssetsLoadedEventHandler AssetsLoaded;
    }
}
