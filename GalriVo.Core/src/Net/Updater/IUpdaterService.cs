using GalriVo.Core.Services;
using System.Threading.Tasks;

namespace GalriVo.Core.Net.Updater
{
    /// <summary>
    /// Defines a service to manages all operation about updates.
    /// </summary>
    /// <seealso cref="GalriVo.Core.Services.IService" />
    public interface IUpdaterService : IService
    {
        /// <summary>
        /// Gets the capabilities.
        /// </summary>
        /// <value>
        /// The capabilities.
        /// </value>
        UpdaterServiceCapabilities Capabilities { get; }

        /// <summary>
        /// Gets the current product version.
        /// </summary>
        /// <value>
        /// The current product version.
        /// </value>
        string CurrentProductVersion { get; }

        /// <summary>
        /// Gets the new product version.
        /// </summary>
        /// <value>
        /// The new product version.
        /// </value>
        string NewProductVersion { get; }

        /// <summary>
        /// Gets a value indicating whether [have update].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [have update]; otherwise, <c>false</c>.
        /// </value>
        bool HaveUpdate { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IUpdaterService"/> is searching for updates.
        /// </summary>
        /// <value>
        ///   <c>true</c> if searching for updates; otherwise, <c>false</c>.
        /// </value>
        bool SearchUpdateInProgress { get; }

        /// <summary>
        /// Gets a value indicating whether [update in progress].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [update in progress]; otherwise, <c>false</c>.
        /// </value>
        bool UpdateInProgress { get; }

        /// <summary>
        /// Searches the update synchronize.
        /// </summary>
        /// <returns></returns>
        bool SearchUpdate();

        /// <summary>
        /// Searches the update asynchronous.
        /// </summary>
        void SearchAsyncUpdate();

        /// <summary>
        /// Searches the update asynchronous.
        /// </summary>
        /// <returns></returns>
        Task<ServiceReturns> SearchUpdateAsync();

        /// <summary>
        /// Updates the specified in restart application.
        /// </summary>
        /// <param name="inRestartApp">if set to <c>true</c> [in restart application].</param>
        /// <returns></returns>
        ServiceReturns Update(bool inRestartApp);

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <returns></returns>
        Task<ServiceReturns> UpdateAsync();

        /// <summary>
        /// Occurs when [progress].
        /// </summary>
        event UpdateProgressChangedEventHandler Progress;
    }
}
