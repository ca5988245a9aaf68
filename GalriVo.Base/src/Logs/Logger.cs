using System;
using System.Threading.Tasks;
using GalriVo.Core.Data;
using GalriVo.Core.Logs;

namespace GalriVo.Base.Logs
{
    /// <summary>
    /// Logger.
    /// </summary>
    public abstract class Logger : ILogger
    {
        /// <summary>
        /// Log service.
        /// </summary>
        protected ILogService LogService;
        /// <summary>
        /// Gets or sets the log item filter.
        /// </summary>
        /// <value>
        /// Log item filter
        /// </value>
        public LogItemFilterDelegate LogItemFilter { get; set; }
        /// <summary>
        /// Ctor.
        /// </summary>
        protected Logger()
        {
            // Until Configure runs, FilterOutput relies only on LogItemFilter.
            LogService = null;
            LogItemFilter = null;
        }
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="inLogItemFilter">Log item filter</param>
        protected Logger(LogItemFilterDelegate inLogItemFilter)
        {
            LogService = null;
            LogItemFilter = inLogItemFilter;
        }
        /// <summary>
        /// Copy ctor.
        /// </summary>
        /// <param name="inLogger">Logger</param>
        protected Logger(Logger inLogger)
        {
            LogService = inLogger.LogService;
            // Shares the same service and filter delegate objects; neither is cloned.
            LogItemFilter = inLogger.LogItemFilter;
        }
        /// <inheritdoc />
        public virtual bool Configure(ILogService inLogService)
        {
            // Stores the service, which can be null. Derived loggers call this first and return
            // false if it fails.
            LogService = inLogService;
            return true;
        }
        /// <summary>
        /// Filter output log.
        /// </summary>
        /// <param name="inAreaId">Area identifier</param>
        /// <param name="inType">Log type</param>
        /// <returns>
        /// True if the log must be filtered for output.
        /// </returns>
        protected virtual bool FilterOutput(Guid inAreaId, LogType inType)
        {
            // Either filter returning true suppresses the item. The service is checked before the
            // item filter.
            if (LogService != null && LogService.FilterOutput(inAreaId, inType)) return true;
            if (LogItemFilter != null && LogItemFilter(inAreaId, inType)) return true;
            return false;
        }
        /// <inheritdoc />
        public virtual bool FilterSaving(Guid inAreaId, LogType inType)
        {
            // The same item filter is applied for saving as for output. Only the service check
            // differs.
            if (LogService != null && LogService.FilterSaving(inAreaId, inType)) return true;
            if (LogItemFilter != null && LogItemFilter(inAreaId, inType)) return true;
            return false;
        }
        /// <inheritdoc />
        public abstract Task<bool> LogAsync(ILogItemData inLogItemData);
    }
}
