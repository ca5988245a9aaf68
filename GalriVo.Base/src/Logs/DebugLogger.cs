/*
 * Writes log items to the debugger output after the shared filter check, using one of three
 * formats picked by the log service's description level, or the normal format when no service is
 * set. Each write is queued with Task.Run and not awaited, so the returned task is already
 * complete with true.
 */
using System;
using System.Threading.Tasks;
using GalriVo.Base.Extensions;
using GalriVo.Core.Data;

namespace GalriVo.Base.Logs
{
    /// <summary>
    /// Debug logger.
    /// </summary>
    public class DebugLogger : Logger
    {
        /// <inheritdoc />
        public override Task<bool> LogAsync(ILogItemData inLogItemData)
        {
            if (FilterOutput(inLogItemData.Area, inLogItemData.Type)) return Task.FromResult(false);
            if (LogService != null)
            {
                switch (LogService.Description)
                {
                    case GalriVo.Core.Logs.LogDescription.Light:
                        Task.Run(() => System.Diagnostics.Debug.WriteLine(inLogItemData.Message));
                        break;
                    case GalriVo.Core.Logs.LogDescription.Normal:
                    default:
                        // Normal and any other level give "type - title: message". For example, a
                        // Warning titled "Load" with message "slow" becomes the localized Warning
                        // name followed by " - Load: slow".
                        Task.Run(() => System.Diagnostics.Debug.WriteLine(String.Concat(inLogItemData.Type.Localize(), " - ", inLogItemData.Title, ": ", inLogItemData.Message)));
                        break;
                    case GalriVo.Core.Logs.LogDescription.Full:
                        Task.Run(() => System.Diagnostics.Debug.WriteLine(String.Concat(LogService.GetFriendlyName(inLogItemData.Area), " - ", inLogItemData.Type.Localize(), " - ", inLogItemData.Title, ": ", inLogItemData.Message)));
                        break;
                }
            }
            else
            {
                Task.Run(() => System.Diagnostics.Debug.WriteLine(String.Concat(inLogItemData.Type.Localize(), " - ", inLogItemData.Title, ": ", inLogItemData.Message)));
            }
            return Task.FromResult(true);
        }
    }
}
