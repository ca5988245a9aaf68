using GalriVo.Core.Helpers;
using GalriVo.Core.Logs;
using GalriVo.Core.Plugins;

namespace GalriVo.Core.Context
{
    /// <summary>
    /// Represent the context of the application.
    /// </summary>
    public interface IApplicationContext
    {
        /// <summary>
        /// Gets the application version.
        /// </summary>
        string ApplicationVersion { get; }

        /// <summary>
        /// Gets the log service.
        /// </summary>
        ILogService LogService { get; }

        /// <summary>
        /// Gets the plugins manager.
        /// </summary>
        /// <value>
        /// The plugins manager.
        /// </value>
        IPluginsManager PluginsManager { get; }

        /// <summary>
        /// Adds an <see cref="IHelper"/>.
        /// </summary>
        /// <param name="inHelper">The helper to add.</param>
        /// <returns><c>True</c> if the helper provided can be added; otherwise <c>false</c>.</returns>
        bool AddHelper(IHelper inHelper);

        /// <summary>
        /// Try to get the the first <see cref="IHelper"/> of type <typeparamref name="THelper"/>.
        /// </summary>
        /// <typeparam name="THelper">Type of the helper.</typeparam>
        /// <param name="outHelper">The helper to get.</param>
        /// <returns><c>True</c> if any helpers of <typeparamref name="THelper"/> exists; otherwise <c>false</c>.</returns>
        bool TryGetHelper<THelper>(out THelper outHelper) where THelper : IHelper;

        /// <summary>
        /// Gets the the first <see cref="IHelper"/> of type <typeparamref name="THelper"/>.
        /// </summary>
        /// <typeparam name="THelper">Type of the helper.</typeparam>
        /// <returns>Return elper to get type <typeparamref name="THelper"/>; otherwise <c>null</c>.</returns>
        THelper GetHelper<THelper>() where THelper : IHelper;

        /// <summary>
        /// Try to get the the first <see cref="IHelper"/> of type <typeparamref name="THelper"/>.
        /// </summary>
        /// <typeparam name="THelper">Type of the helper.</typeparam>
        /// <param name="outHelper">The helper to get.</param>
        /// <returns><c>True</c> if <paramref name="outHelper"/> is the helper of <typeparamref name="THelper"/> was found; otherwise <c>false</c>.</returns>
        /// <remarks>Difference with <see cref="TryGetHelper{THelper}(out THelper)"/> is that <see cref="IHelper"/>
        /// with the same type of <typeparamref name="THelper"/> is also find.</remarks>
        bool TryFindHelper<THelper>(out THelper outHelper) where THelper : IHelper;

        /// <summary>
        /// Gets the the first <see cref="IHelper"/> of type <typeparamref name="THelper"/>.
        /// </summary>
        /// <typeparam name="THelper">Type of the helper.</typeparam>
        /// <returns>Return elper to get type <typeparamref name="THelper"/>; otherwise <c>null</c>.</returns>
        /// <remarks>Difference with <see cref="GetHelper{THelper}()"/> is that <see cref="IHelper"/>
        /// with the same type of <typeparamref name="THelper"/> is also find.</remarks>
        THelper FindHelper<THelper>() where THelper : IHelper;

        /// <summary>
        /// Removes an <see cref="IHelper"/>.
        /// </summary>
        /// <param name="inHelper">The helper to remove.</param>
        /// <returns><c>True</c> if the helper provided can be removed; otherwise <c>false</c>.</returns>
        bool RemoveHelper(IHelper inHelper);
    }
}
