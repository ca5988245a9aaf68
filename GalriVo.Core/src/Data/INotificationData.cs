using System;

namespace GalriVo.Core.Data
{
    /// <summary>
    /// Represent data to show to the end user.
    /// </summary>
    public interface INotificationData
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>
        /// The date.
        /// </value>
        DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        NotificationLevel Level { get; set; }

        /// <summary>
        /// Gets or sets the retention.
        /// </summary>
        /// <value>
        /// The retention.
        /// </value>
        NotificationRetention Retention { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        Guid Identifier { get; set; }
    }
}
