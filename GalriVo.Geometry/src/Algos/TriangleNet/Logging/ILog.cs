using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.TriangleNet.Logging
{
  internal interface ILog<T> where T : ILogItem
  {
    /// <summary>
    /// Add log item if log level permits.
    /// </summary>
    /// <param name="item">The log entry.</param>
    void Add(T item);

    /// <summary>
    /// Clear the log.
    /// </summary>
    void Clear();

    /// <summary>
    /// Log an informational entry.
    /// </summary>
    /// <param name="message">The log message.</param>
    void Info(string message);

    /// <summary>
    /// Log an error entry.
    /// </summary>
    /// <param name="message">The log message.</param>
    /// <param name="info">Additional information.</param>
    void Error(string message, string info);

    /// <summary>
    /// Log an warning entry.
    /// </summary>
    /// <param name="message">The log message.</param>
    /// <param name="info">Additional information.</param>
    void Warning(string message, string info);

    /// <summary>
    /// Acess to the log entries.
    /// </summary>
    IList<T> Data { get; }

    /// <summary>
    /// The threshold that Add checks before keeping an item.
    /// </summary>
    LogLevel Level { get; }
  }
}
