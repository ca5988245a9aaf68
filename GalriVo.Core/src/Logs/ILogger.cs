using GalriVo.Core.Data;
using System.Threading.Tasks;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Represent a logger.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Configures the specified in log service.
        /// </summary>
        /// <param name="inLogService">The in log service.</param>
        bool Configure(ILogService inLogService);

        /// <summary>
        /// Logs the asynchronous.
        /// </summary>
        /// <param name="inLogItemData">The in log item data.</param>
        Task<bool> LogAsync(ILogItemData inLogItemData);
    }
}
