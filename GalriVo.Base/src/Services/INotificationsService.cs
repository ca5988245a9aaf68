/*
 * Declares a notification hub that keeps pending notifications and running service tasks in
 * AsyncObservableCollection instances, each beside its own count property. It adds notifications
 * with Notify, removes them by Guid or by instance, and accepts progress from service tasks
 * through NotifyProgress.
 */
using System;
using GalriVo.Base.Core;
using GalriVo.Base.Data;
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    public interface INotificationsService : IService
    {
        #region Property PendingNotificationsNumber

        int PendingNotificationsNumber { get; }
        #endregion Property PendingNotificationsNumber

        #region Property PendingNotifications

        AsyncObservableCollection<NotificationData> PendingNotifications { get; }
        #endregion Property PendingNotifications

        #region Property RetentionDelay

        TimeSpan RetentionDelay { get; set; }
        #endregion Property RetentionDelay

        #region Property ServiceTasksInProgressNumber

        int ServiceTasksInProgressNumber { get; }
        #endregion Property ServiceTasksInProgressNumber

        #region Property ServiceTasksInProgress

        AsyncObservableCollection<IServiceTask> ServiceTasksInProgress { get; }
        #endregion Property ServiceTasksInProgress

        #region Methods

        /// <summary>
        /// Notify and both DeleteNotification overloads report success as bool; NotifyProgress
        /// returns nothing.
        /// </summary>
        bool Notify(NotificationData inNotificationData);

        bool DeleteNotification(Guid inIdentifier);

        bool DeleteNotification(NotificationData inNotificationData);

        void NotifyProgress(IServiceTask inServiceTask);
        #endregion Methods
    }
}
