using GalriVo.Core.Data;
using GalriVo.Core.Services;
using System;
using System.ComponentModel;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// The log service.
    /// </summary>
    public interface ILogService : IService
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        LogDescription Description { get; set; }

        /// <summary>
        /// Gets or sets the verbosity.
        /// </summary>
        /// <value>
        /// The verbosity.
        /// </value>
        LogVerbosity Verbosity { get; set; }

        /// <summary>
        /// Occurs when log added.
        /// </summary>
        event LogAddedEventHandler LogAdded;

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inMessage">The message.</param>
        void Log(Guid inAreaId, string inMessage);

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inMessage">The message.</param>
        /// <param name="inType">The type.</param>
        void Log(Guid inAreaId, string inMessage, LogType inType);

        /// <summary>
        /// Logs the specified title.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inTitle">The title.</param>
        /// <param name="inMessage">The message.</param>
        void Log(Guid inAreaId, string inTitle, string inMessage);

        /// <summary>
        /// Logs the specified title.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inTitle">The title.</param>
        /// <param name="inMessage">The message.</param>
        /// <param name="inType">The type.</param>
        void Log(Guid inAreaId, string inTitle, string inMessage, LogType inType);

        /// <summary>
        /// Logs the specified date time.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inDateTime">The date time.</param>
        /// <param name="inTitle">The title.</param>
        /// <param name="inMessage">The message.</param>
        /// <param name="inType">The type.</param>
        void Log(Guid inAreaId, DateTime inDateTime, string inTitle, string inMessage, LogType inType);

        /// <summary>
        /// Logs the specified title.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inTitle">The title.</param>
        /// <param name="inMessage">The message.</param>
        /// <param name="inType">The type.</param>
        /// <param name="inContext">The context.</param>
        void Log(Guid inAreaId, string inTitle, string inMessage, LogType inType, object inContext);

        /// <summary>
        /// Filters the output.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inType">The type.</param>
        /// <returns></returns>
        bool FilterOutput(Guid inAreaId, LogType inType);

        /// <summary>
        /// Filters the saving.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inType">The type.</param>
        /// <returns></returns>
        bool FilterSaving(Guid inAreaId, LogType inType);

        /// <summary>
        /// Logs the specified in log item data.
        /// </summary>
        /// <param name="inLogItemData">The in log item data.</param>
        void Log(ILogItemData inLogItemData);

        /// <summary>
        /// Gets the name of the friendly.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <returns></returns>
        string GetFriendlyName(Guid inAreaId);

        /// <summary>
        /// Sets the name of the friendly.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inFriendlyName">Name of the friendly.</param>
        void SetFriendlyName(Guid inAreaId, string inFriendlyName);

        /// <summary>
        /// Gets the options.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <returns></returns>
        LogOptions GetOptions(Guid inAreaId);

        /// <summary>
        /// Sets the options.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inOptions">The options.</param>
        void SetOptions(Guid inAreaId, LogOptions inOptions);

        /// <summary>
        /// Adds the options.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inOptions">The options.</param>
        void AddOptions(Guid inAreaId, LogOptions inOptions);

        /// <summary>
        /// Removes the options.
        /// </summary>
        /// <param name="inAreaId">The area identifier.</param>
        /// <param name="inOptions">The options.</param>
        void RemoveOptions(Guid inAreaId, LogOptions inOptions);

        /// <summary>
        /// Adds the logger.
        /// </summary>
        /// <param name="inLogger">The in logger.</param>
        /// <returns><c>True</c> if the logger could be added; otherwise <c>false</c>.</returns>
        bool AddLogger(ILogger inLogger);
    }
}
