using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Core.Services;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// Service Task
    /// </summary>
    public class ServiceTask : IServiceTask
    {
        /// <summary>
        /// Cancellation token
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Task is in progress
        /// </summary>
        private bool internalIsAsyncTaskInProgress;

        /// <summary>
        /// Task reporter
        /// </summary>
        private IProgress<int> internalAsyncTaskProgress;

        /// <summary>
        /// Method to call
        /// </summary>
        private readonly Func<ServiceReturns> methodToCall1;

        /// <summary>
        /// Method to call
        /// </summary>
        private readonly Func<CancellationToken, ServiceReturns> methodToCall2;

        /// <summary>
        /// Method to call
        /// </summary>
        private readonly Func<CancellationToken, IProgress<int>, ServiceReturns> methodToCall3;

        /// <summary>
        /// Method to call
        /// </summary>
        private readonly Func<CancellationToken, IProgress<int>, Task<ServiceReturns>> methodToCall4;

        /// <summary>
        /// Progress
        /// </summary>
        private int progress;

        /// <summary>
        /// Invoke
        /// </summary>
        private void InternalInvoke(Func<CancellationToken, IProgress<int>, Task<ServiceReturns>> inMethodToCall)
        {
            // Test if task is in progress
            if (internalIsAsyncTaskInProgress && cancellationTokenSource != null)
            {
                // A second start while the task is running and has a token source is ignored.
                return;
            }

            // Prepare
            this.internalIsAsyncTaskInProgress = true;
            // The notification flags are captured here so the continuation uses this value.
            ServiceNotifications notification = this.Notification;

            // Test if we need to notify
            if (notification.Contains(ServiceNotifications.NotifyProgress))
            {
                // Notify progress
                ApplicationContext.Current.NotificationsService.NotifyProgress(this);
            }

            // Cancel task
            if (cancellationTokenSource != null)
            {
                // Cancel task
                cancellationTokenSource.Cancel();
                // A leftover token source is cancelled and dropped before a new one is created.
                cancellationTokenSource = null;
                internalAsyncTaskProgress = null;
            }

            // Create token source
            var localTokenSource = new CancellationTokenSource();
            // The local token source lets the continuation dispose its own source even after a
            // restart has replaced the field.
            this.cancellationTokenSource = localTokenSource;

            // Create progress
            var localProgress = new Progress<int>(LocalProgressOnProgressChanged);
            // Progress<int> posts its reports to the context captured at creation, so progress
            // events may arrive later than the Report calls.
            this.internalAsyncTaskProgress = localProgress;

            // Prepare
            this.internalAsyncTaskProgress.Report(0);

            // Run async task
            var task = inMethodToCall(cancellationTokenSource.Token, internalAsyncTaskProgress)
                .ContinueWith((t) =>
                {
                    // Progress is reported as 100 and the in-progress flag is cleared in finally,
                    // so the task ends even when notification throws.
                    try
                    {
                        // Test if the task is cancelled
                        if (t.IsCanceled)
                        {
                            // Do not notify
                            return;
                        }

                        // Test if we need to notify
                        if (notification == ServiceNotifications.None)
                        {
                            // Do not notify
                            return;
                        }

                        // Test if we must notify
                        if (!notification.Contains(ServiceNotifications.NotifyCompleted))
                        {
                            //Do not notify
                            return;
                        }

                        // Got command result
                        var serviceReturn = t.Exception != null ? ServiceReturns.TaskFaulted : t.Result;

                        // Set service returns with 
                        if (t.IsCanceled)
                        {
                            // This check follows an earlier return for cancelled tasks, so it
                            // never sets the flag.
                            serviceReturn |= ServiceReturns.TaskCancelled;
                        }

                        // Set service returns with 
                        if (localTokenSource.IsCancellationRequested)
                        {
                            // A cancel requested while the method still completed marks the result
                            // as denied.
                            serviceReturn |= ServiceReturns.TaskDenied;
                        }

                        // Set service returns with 
                        if (t.IsFaulted)
                        {
                            // For a faulted task, the result above already carries this flag.
                            serviceReturn |= ServiceReturns.TaskFaulted;
                        }

                        // Notify service task complete
                        ApplicationContext.Current.NotificationsService.Notify(
                            this.Service.GetNotificationData(this, serviceReturn)
                                .Convert());
                    }
                    finally
                    {
                        // Notify the task is terminated
                        this.internalIsAsyncTaskInProgress = false;

                        // Notify end progress
                        internalAsyncTaskProgress.Report(100);

                        // Clear buffer
                        if (cancellationTokenSource == localTokenSource)
                        {
                            // The shared field is cleared only if no newer run has replaced it.
                            cancellationTokenSource = null;
                        }

                        // Dispose
                        localTokenSource.Dispose();
                    }
                });
        }

        /// <summary>
        /// Local progress changed
        /// </summary>
        private void LocalProgressOnProgressChanged(int inProgress)
        {
            // Sets the progress and raises change events for Progress and IsInProgress.
            Progress = inProgress;
        }

        /// <summary>
        /// Gets the service
        /// </summary>
        public IService Service
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets the task name
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// Notification
        /// </summary>
        public ServiceNotifications Notification
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets if the task is running; otherwise false
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                return this.internalIsAsyncTaskInProgress;
            }
        }

        /// <summary>
        /// Gets the task progress
        /// </summary>
        public int Progress
        {
            get
            {
                return this.progress;
            }
            protected set
            {
                // There is no equality check, so every report raises events even when the value is
                // unchanged.
                this.progress = value;
                OnPropertyChanged(nameof(Progress));
                OnPropertyChanged(nameof(IsInProgress));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceTask(
            IService inService,
            Func<ServiceReturns> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
            : this(inService, inTaskName, inNotification)
        {
            // Exactly one of the four delegates is non-null, and Start runs the first non-null
            // one.
            this.methodToCall1 = inMethodToCall;
            this.methodToCall2 = null;
            this.methodToCall3 = null;
            this.methodToCall4 = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceTask(
            IService inService,
            Func<CancellationToken, ServiceReturns> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
            : this(inService, inTaskName, inNotification)
        {
            this.methodToCall1 = null;
            this.methodToCall2 = inMethodToCall;
            this.methodToCall3 = null;
            this.methodToCall4 = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceTask(
            IService inService,
            Func<CancellationToken, IProgress<int>, ServiceReturns> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
            : this(inService, inTaskName, inNotification)
        {
            this.methodToCall1 = null;
            this.methodToCall2 = null;
            this.methodToCall3 = inMethodToCall;
            this.methodToCall4 = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceTask(
            IService inService,
            Func<CancellationToken, IProgress<int>, Task<ServiceReturns>> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
            : this(inService, inTaskName, inNotification)
        {
            this.methodToCall1 = null;
            this.methodToCall2 = null;
            this.methodToCall3 = null;
            this.methodToCall4 = inMethodToCall;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private ServiceTask(
            IService inService,
            string inName,
            ServiceNotifications inNotification)
        {
            // The shared constructor leaves the task idle: no token source, zero progress.
            this.Service = inService;
            Name = inName;
            Notification = inNotification;
            cancellationTokenSource = null;
            internalIsAsyncTaskInProgress = false;
            internalAsyncTaskProgress = null;
            progress = 0;
        }

        /// <summary>
        /// Runs the task
        /// </summary>
        public void Start()
        {
            // Test if we must call this method
            if (this.methodToCall1 != null)
            {
                // Run async task
                InternalInvoke((c, p) => Task.Run(() => this.methodToCall1(), c));

                // We must not continue
                return;
            }

            // Test if we must call this method
            if (this.methodToCall2 != null)
            {
                // Run async task
                InternalInvoke((c, p) => Task.Run(() => this.methodToCall2(c), c));

                // We must not continue
                return;
            }

            // Test if we must call this method
            if (this.methodToCall3 != null)
            {
                // Run async task
                InternalInvoke((c, p) => Task.Run(() => this.methodToCall3(c, p), c));

                // We must not continue
                return;
            }

            // Test if we must call this method
            if (this.methodToCall4 != null)
            {
                // Run async task
                InternalInvoke(this.methodToCall4);

                // We must not continue
                return;
            }
        }

        /// <summary>
        /// Cancel task progress
        /// </summary>
        public void Cancel()
        {
            // Cancelling only signals the token; the delegate must check it, and a synchronous
            // delegate may run to completion anyway.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property changed event handler
        /// </summary>
        protected virtual void OnPropertyChanged(string inPropertyName)
        {
            // Raise event
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }
    }
}
