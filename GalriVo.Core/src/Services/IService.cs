/*
 * Defines a service with bool-returning lifecycle calls, a priority, and a status with a change
 * event. Its named tasks can be started and cancelled and report progress. GetNotificationData
 * turns a task and its outcome into notification data. Several enum names are aliases that share
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GalriVo.Core.Services
{
    [DataContract]
    public enum ServicePriority
    {
        [EnumMember] VeryHigh = 0,
        [EnumMember] High = 1,
        [EnumMember] Normal = 2,
        [EnumMember] Low = 3,
        [EnumMember] VeryLow = 4,
        /// <summary>Same as <see cref="VeryHigh"/>.</summary>
        Highest = VeryHigh
    }

    /// <summary>
    /// The values are bits, so outcomes combine: Error | Exception is 12. TaskDenied is the same 16
    /// as AsyncTaskCancellationRequested.
    /// </summary>
    [Flags]
    public enum ServiceReturns
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Error = 4,
        Exception = 8,

        AsyncTaskCancellationRequested = 16,
        AsyncTaskCanceled = 32,
        AsyncTaskFaulted = 64,

        TaskDenied = AsyncTaskCancellationRequested,
        TaskCancelled = AsyncTaskCanceled,
        TaskFaulted = AsyncTaskFaulted
    }

    [Flags]
    public enum ServiceNotifications
    {
        None = 0,
        Progress = 1,
        Notification = 2,
        /// <summary>Same as <see cref="Progress"/>.</summary>
        NotifyProgress = Progress,
        /// <summary>Same as <see cref="Notification"/>: a notification when the task completes.</summary>
        NotifyCompleted = Notification
    }

    public delegate void ServiceStatusChangedEventHandler(object inSender, ServiceStatusChangedEventArgs inEventArgs);

    public interface IService : IDisposable, INotifyPropertyChanged
    {
        IEnumerable<string> AvailableArgs { get; }
        IEnumerable<IServiceTask> Tasks { get; }
        bool IsAsyncTaskInProgress { get; }
        int AsyncTaskProgress { get; }

        ServicePriority Priority { get; }
        ServiceStatus Status { get; }

        bool BeforeRun();
        bool Run();
        bool UserInferfaceLoaded();
        bool OnChangeCurrentMember();
        bool Shutdown();
        void CancelAsyncTask(string inTaskName);

        Core.Data.INotificationData GetNotificationData(IServiceTask inServiceTask, ServiceReturns inServiceReturn);

        event ServiceStatusChangedEventHandler ServiceStatusChanged;
    }

    public interface IServiceTask : INotifyPropertyChanged
    {
        IService Service { get; }
        string Name { get; }
        ServiceNotifications Notification { get; }
        bool IsInProgress { get; }
        int Progress { get; }

        void Start();
        void Cancel();
    }
}
