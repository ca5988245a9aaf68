using GalriVo.Core.Logs;
using System;

namespace GalriVo.Core.Data
{
    /// <summary>
    /// Represent data associated with a line of log.
    /// </summary>
    public interface ILogItemData
    {
        /// <summary>
        /// Gets or sets the type of the log.
        /// </summary>
        /// <value>
        /// The type of the log.
        /// </value>
        LogType Type { get; set; }

        /// <summary>
        /// Gets or sets the area identifier.
        /// </summary>
        /// <value>
        /// The area identifier.
        /// </value>
        Guid Area { get; set; }

        /// <summary>
        /// Gets or sets the date time of the log.
        /// </summary>
        /// <value>
        /// The date time.
        /// </value>
        DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        string Message { get; set; }

        /// <summary>
        /// Gets or sets the context to give aditional information.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        object Context { get; set; }
    }
}
