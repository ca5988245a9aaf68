using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet.Logging;

namespace GalriVo.Geometry.Algos.TriangleNet
{
    /// <summary>
    /// A global log.
    /// </summary>
    /// <remarks>
    /// This singleton implementation is not thread safe.
    /// </remarks>
    sealed class Log : ILog<LogItem>
    {
        LogLevel level;
        /// <summary>
        /// Add, Info, Warning and Error all append here. Entries stay until Clear is called, so the
        /// list grows without limit.
        /// </summary>
        List<LogItem> log = new List<LogItem>();

        private static readonly Log instance;

        /// <summary>
        /// Gets or sets verbose mode.
        /// </summary>
        public static bool Verbose { get; set; }

        /// <summary>
        /// Initializes static members of the <see cref="Log"/> class.
        /// </summary>
        static Log()
        {
            // The static constructor runs once, before Instance is first read, so every caller
            // shares this one log.
            instance = new Log();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Log" /> class.
        /// </summary>
        private Log()
        {
        }

        #region Logging methods

        /// <summary>
        /// Add a log item.
        /// </summary>
        /// <param name="item">The log item.</param>
        public void Add(LogItem item)
        {
            log.Add(item);
        }

        /// <summary>
        /// Removes all items from the log.
        /// </summary>
        public void Clear()
        {
            log.Clear();
        }

        /// <summary>
        /// Log informational message.
        /// </summary>
        public void Info(string message)
        {
            // Info messages carry no location.
            log.Add(new LogItem(LogLevel.Info, message));
        }

        /// <summary>
        /// Log warning.
        /// </summary>
        public void Warning(string message, string location)
        {
            log.Add(new LogItem(LogLevel.Warning, message, location));
        }

        /// <summary>
        /// Log error.
        /// </summary>
        public void Error(string message, string location)
        {
            log.Add(new LogItem(LogLevel.Error, message, location));
        }

        #endregion

        public static ILog<LogItem> Instance
        {
            get { return instance; }
        }

        public IList<LogItem> Data
        {
            // Returns the live list rather than a copy, so changes made through it change the log
            // itself.
            get { return log; }
        }

        public LogLevel Level
        {
            get { return level; }
        }
    }
}
