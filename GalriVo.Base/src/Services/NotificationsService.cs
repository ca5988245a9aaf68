using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using GalriVo.Base.Core;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Core.Data;
using GalriVo.Core.RW;
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    ///<summary>
    /// A notification service.
    ///</summary>
    public class NotificationsService : Service, INotificationsService
    {
        /// <summary>
        /// Both collections are exposed directly through the public getters, so callers see and can
        /// bind to the live lists.
        /// </summary>
        private readonly AsyncObservableCollection<NotificationData> pendingNotifications;
        private TimeSpan retentionDelay;
        private readonly AsyncObservableCollection<IServiceTask> serviceTasksInProgress;

        ///<summary>
        /// Specifies the priority in which services will be sorted.
        /// </summary>
        public override ServicePriority Priority
        {
            get
            {
                return ServicePriority.Highest;
            }
        }

        /// <summary>
        /// Gets the number of notifications that are currently pending.
        /// </summary>
        public int PendingNotificationsNumber
        {
            get
            {
                return pendingNotifications.Count;
            }
        }

        /// <summary>
        /// Gets the notifications that are currently pending.
        /// </summary>
        public AsyncObservableCollection<NotificationData> PendingNotifications
        {
            get
            {
                return pendingNotifications;
            }
        }

        /// <summary>
        /// Gets or sets the retention delay after which notifications are trimmed from the <see cref="PendingNotifications"/> when the <see cref="Notify"/> method is called.
        /// </summary>
        public TimeSpan RetentionDelay
        {
            get
            {
                return retentionDelay;
            }
            set
            {
                retentionDelay = value;
                OnPropertyChanged("RetentionDelay", PropertyModifications.Data);
            }
        }

        ///<summary>
        /// Gets the number of service tasks in progress.
        ///</summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "By design")]
        public int ServiceTasksInProgressNumber
        {
            get
            {
                return serviceTasksInProgress.Count;
            }
        }

        ///<summary>
        /// Gets the service tasks in progress.
        ///</summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "By design")]
        public AsyncObservableCollection<IServiceTask> ServiceTasksInProgress
        {
            get
            {
                return serviceTasksInProgress;
            }
        }
        
        
        /// <summary>
        /// Creates a new notifications service.
        /// </summary>
        public NotificationsService()
        {
            pendingNotifications = new AsyncObservableCollection<NotificationData>();
            // Default retention: a pending notification older than 2 minutes is dropped on the
            // next Notify call.
            retentionDelay = TimeSpan.FromMinutes(2);
            serviceTasksInProgress = new AsyncObservableCollection<IServiceTask>();
        }

        /// <summary>
        /// Creates a new notifications service as a copy of another one.
        /// </summary>
        public NotificationsService(NotificationsService inNotificationsService)
            : this(inNotificationsService, null)
        {
        }

        /// <summary>
        /// Creates a new notifications service as a copy of another one.
        /// </summary>
        public NotificationsService(NotificationsService inNotificationsService, CopyingInfos inInfos)
            : base(inNotificationsService, inInfos)
        {
            // The copy gets new collections holding the same notification and task instances;
            // later adds and removes on one do not affect the other.
            pendingNotifications = new AsyncObservableCollection<NotificationData>(inNotificationsService.pendingNotifications);
            retentionDelay = inNotificationsService.retentionDelay;
            serviceTasksInProgress = new AsyncObservableCollection<IServiceTask>(inNotificationsService.serviceTasksInProgress);
        }

        /// <summary>
        /// Creates a textual representation of the current element.
        /// </summary>
        /// <returns>Returns a string that represents the current element.</returns>
        public override string ToString()
        {
            return Resources.NotificationsService_Title;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
        public override bool Equals(object obj)
        {
            return Equals(obj as NotificationsService);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Reference-based hash, while Equals compares the retention delay; two equal services
            // can therefore have different hash codes.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Adds a notification.
        /// </summary>
        /// <param name="inNotificationData">The notification data.</param>
        /// <returns>Returns true if the notification has been added.</returns>
        public bool Notify(NotificationData inNotificationData)
        {
            // Walks backwards so RemoveAt does not shift indices still to be visited.
            for (var i = pendingNotifications.Count - 1; i >= 0; i--)
            {
                var lNotificationData = pendingNotifications[i];
                // Trimming is lazy: expired entries are removed only here, never on a timer. With
                // the 2-minute default, an entry dated 10:00:00 is removed by a Notify at
                // 10:02:01.
                var lNow = DateTime.UtcNow;
                
                // Compared against UtcNow, so notification dates are expected in UTC; a local date
                // would shift expiry by the UTC offset.
                if (lNow - lNotificationData.Date > retentionDelay)
                {
                    pendingNotifications.RemoveAt(i);
                }
                // if there is a pending notification with the same identifier, delete the old one
                else if (inNotificationData.Identifier != Guid.Empty && lNotificationData.Identifier == inNotificationData.Identifier)
                {
                    pendingNotifications.RemoveAt(i);
                }
            }
            // Always added and always returns true, even when the notification is already past its
            // retention delay.
            pendingNotifications.Add(inNotificationData);
            OnPropertyChanged("PendingNotifications", PropertyModifications.Data);
            OnPropertyChanged("PendingNotificationsNumber", PropertyModifications.Data);
            return true;
        }

        /// <summary>
        /// Deletes a notification.
        /// </summary>
        /// <param name="inIdentifier">The notification identifier.</param>
        /// <returns>Returns true if the notification has been deleted.</returns>
        public bool DeleteNotification(Guid inIdentifier)
        {
            var lHasChanged = false;

            for (var i = pendingNotifications.Count - 1; i >= 0; i--)
            {
                var lNotificationData = pendingNotifications[i];
                // An empty identifier never matches, so it cannot be used to delete anonymous
                // notifications.
                if (inIdentifier != Guid.Empty && lNotificationData.Identifier == inIdentifier)
                {
                    pendingNotifications.RemoveAt(i);
                    lHasChanged = true;
                    // Stops at the first match from the end; with duplicate identifiers only the
                    // most recent one is removed.
                    break;
                }
            }
            // Change events are raised only when something was actually removed.
            if (lHasChanged)
            {
                OnPropertyChanged("PendingNotifications", PropertyModifications.Data);
                OnPropertyChanged("PendingNotificationsNumber", PropertyModifications.Data);
            }
            return lHasChanged;
        }

        /// <summary>
        /// Deletes a notification.
        /// </summary>
        /// <param name="inNotificationData">The notification.</param>
        /// <returns>Returns true if the notification has been deleted.</returns>
        public bool DeleteNotification(NotificationData inNotificationData)
        {
            var lHasChanged = false;

            for (var i = pendingNotifications.Count - 1; i >= 0; i--)
            {
                var lNotificationData = pendingNotifications[i];
                // Matches by reference, not by identifier, so an equal but distinct instance is
                // not deleted.
                if (ReferenceEquals(lNotificationData, inNotificationData))
                {
                    pendingNotifications.RemoveAt(i);
                    lHasChanged = true;
                    break;
                }
            }
            if (lHasChanged)
            {
                OnPropertyChanged("PendingNotifications", PropertyModifications.Data);
                OnPropertyChanged("PendingNotificationsNumber", PropertyModifications.Data);
            }
            return lHasChanged;
        }

        ///<summary>
        /// Hook that is invoked when a task that reports progress is started.
        ///</summary>
        ///<param name="inServiceTask">
        /// The task that reports progress.
        ///</param>
        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Behaviour provided for parameters not null")]
        public void NotifyProgress(IServiceTask inServiceTask)
        {
            // A null task or one already tracked is ignored, so the handler is never attached
            // twice to the same task.
            if (inServiceTask == null || serviceTasksInProgress.Contains(inServiceTask))
            {
                return;
            }

            serviceTasksInProgress.Add(inServiceTask);

            // The subscription is removed in ServiceTaskPropertyChanged once the task reports that
            // it is no longer in progress.
            inServiceTask.PropertyChanged += ServiceTaskPropertyChanged;

            OnPropertyChanged("ServiceTasksInProgress", PropertyModifications.Data);
            OnPropertyChanged("ServiceTasksInProgressNumber", PropertyModifications.Data);
        }

        /// <summary>
        /// Indicates whether the current value is equal to another value of the same type.
        /// </summary>
        /// <param name="other">An value to compare with this value.</param>
        /// <returns>
        /// Returns true if the current value is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(NotificationsService other)
        {
            if (other == null)
            {
                return false;
            }
            // Only the retention delay and base state take part in equality; the pending
            // notifications and tasks are ignored.
            if (!retentionDelay.EqualsWithTol(other.retentionDelay))
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Equalizes the current value with another value, if they are not equal.
        /// </summary>
        /// <param name="inOther">The other value to equalize with.</param>
        /// <returns>
        /// Returns false if the value did not need to be modified because the current value and parameter value are already equal.
        /// Otherwise, if the value was modified, the method returns true.
        /// </returns>
        public override bool Equalise(object inOther)
        {
            var lOther = inOther as NotificationsService;
            if (lOther == null)
            {
                return false;
            }
            var lModified = false;

            if (!retentionDelay.EqualsWithTol(lOther.retentionDelay))
            {
                // Goes through the property setter so that a change notification is raised.
                RetentionDelay = lOther.retentionDelay;
                lModified = true;
            }

            // Uses |= so a base change is reported even when the delay was already equal.
            lModified |= base.Equalise(lOther);

            return lModified;
        }

        private void ServiceTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsInProgress")
            {
                return;
            }

            var lSentTask = sender as IServiceTask;
            if (lSentTask == null)
            {
                return;
            }

            // Intermediate changes while still in progress keep the task tracked.
            if (lSentTask.IsInProgress)
            {
                return;
            }

            // Unsubscribes before the membership check so a finished task is released even if it
            // was already removed from the list.
            lSentTask.PropertyChanged -= ServiceTaskPropertyChanged;

            if (!serviceTasksInProgress.Contains(lSentTask))
            {
                return;
            }

            // Removes the task from the list of services in progress
            serviceTasksInProgress.Remove(lSentTask);

            // Notifies the list change.
            OnPropertyChanged("ServiceTasksInProgress", PropertyModifications.Data);
            OnPropertyChanged("ServiceTasksInProgressNumber", PropertyModifications.Data);
        }

        #region Copyable Members

        ///<summary>
        ///Creates a copy of the current value.
        ///</summary>
        ///<returns>
        ///Returns the copy of the current value.
        ///</returns>
        public override object Clone()
        {
            return new NotificationsService(this);
        }

        ///<summary>
        ///Creates a copy of the current value.
        ///</summary>
        /// <param name="inInfos">The infos that configure the copy.</param>
        ///<returns>
        ///Returns the copy of the current value.
        ///</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // The copying infos are not passed on; this behaves the same as Clone.
            return new NotificationsService(this);
        }

        #endregion

        #region Disposable Members

        /// <summary>
        /// Invoked when this object is being cleaned up.
        /// </summary>
        /// <param name="disposing">True if being called by <see cref="IDisposable.Dispose()"/>, false if being called by the finalizer.</param>
        protected override void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
