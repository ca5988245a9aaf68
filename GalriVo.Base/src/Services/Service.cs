using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Core.Data;
using GalriVo.Core.Logs;
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// Base Service
    /// </summary>
    public abstract class Service :
        UnRWEditable,
        IService,
        IEquatable<Service>
    {
        /// <summary>
        /// Asynchronous tasks
        /// </summary>
        private readonly List<ServiceTask> tasks;

        /// <summary>
        /// Asynchronous task progress
        /// </summary>
        private int asyncTaskProgress;

        /// <summary>
        /// Command service status
        /// </summary>
        private ServiceStatus status;

        /// <summary>
        /// Releases the service resources
        /// </summary>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// Runs an asynchronous task
        /// </summary>
        protected void InvokeAsync(
            Func<ServiceReturns> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
        {
            // Create service task.
            var task = new ServiceTask(this, inMethodToCall, inTaskName, inNotification);
            // The service subscribes before starting the task, so it cannot miss the IsInProgress
            // change that ends the task; the handler then removes the task.
            task.PropertyChanged += TaskPropertyChanged;

            // Add task.
            this.tasks.Add(task);

            // Raise property changed events.
            OnPropertyChanged(nameof(Tasks), PropertyModifications.Data);

            // Start task.
            task.Start();
        }

        /// <summary>
        /// Runs an asynchronous task
        /// </summary>
        protected void InvokeAsync(
            Func<CancellationToken, ServiceReturns> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
        {
            // Create service task.
            var task = new ServiceTask(this, inMethodToCall, inTaskName, inNotification);
            // Same order as the other overloads: subscribe, add, notify, then start.
            task.PropertyChanged += TaskPropertyChanged;

            // Add task.
            this.tasks.Add(task);

            // Raise property changed events.
            OnPropertyChanged(nameof(Tasks), PropertyModifications.Data);

            // Start task.
            task.Start();
        }

        /// <summary>
        /// Runs an asynchronous task
        /// </summary>
        protected void InvokeAsync(
            Func<CancellationToken, IProgress<int>, ServiceReturns> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
        {
            // Create service task.
            var task = new ServiceTask(this, inMethodToCall, inTaskName, inNotification);
            // Same order as the other overloads: subscribe, add, notify, then start.
            task.PropertyChanged += TaskPropertyChanged;

            // Add task.
            this.tasks.Add(task);

            // Raise property changed events.
            OnPropertyChanged(nameof(Tasks), PropertyModifications.Data);

            // Start task.
            task.Start();
        }

        /// <summary>
        /// Runs an asynchronous task
        /// </summary>
        protected void InvokeAsync(
            Func<CancellationToken, IProgress<int>, Task<ServiceReturns>> inMethodToCall,
            string inTaskName,
            ServiceNotifications inNotification)
        {
            // Create service task.
            var task = new ServiceTask(this, inMethodToCall, inTaskName, inNotification);
            // Same order as the other overloads: subscribe, add, notify, then start.
            task.PropertyChanged += TaskPropertyChanged;

            // Add task.
            this.tasks.Add(task);

            // Raise property changed events.
            OnPropertyChanged(nameof(Tasks), PropertyModifications.Data);

            // Start task.
            task.Start();
        }

        /// <summary>
        /// Task property changed
        /// </summary>
        private void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsInProgress changes matter; Progress events from the task are ignored here.
            if (e.PropertyName != nameof(IServiceTask.IsInProgress))
            {
                // We are not interested.
                return;
            }

            // Raise Service property changed event
            OnPropertyChanged(nameof(this.IsAsyncTaskInProgress), PropertyModifications.Data);

            // Test if the event comes from a service task.
            var task = sender as ServiceTask;
            // IsAsyncTaskInProgress is raised before this check, so listeners hear it even when
            // the sender is not a ServiceTask.
            if (task == null)
            {
                // We are not interested.
                return;
            }

            // Test if the task is terminated.
            if (task.IsInProgress)
            {
                // Not finished.
                return;
            }

            // Unbind property changed event.
            task.PropertyChanged -= TaskPropertyChanged;

            // Remove task if really present.
            if (!this.tasks.Contains(task))
            {
                // We are not interested.
                return;
            }

            // Remove task.
            this.tasks.Remove(task);

            // Raise property changed events.
            OnPropertyChanged(nameof(Tasks), PropertyModifications.Data);
        }

        /// <summary>
        /// Gets available args
        /// </summary>
        public virtual IEnumerable<string> AvailableArgs
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Gets the running tasks
        /// </summary>
        public virtual IEnumerable<IServiceTask> Tasks
        {
            get
            {
                // The live list is returned, not a copy, so enumerating it while tasks are added
                // or removed can fail.
                return tasks;
            }
        }

        /// <summary>
        /// Gets if the task is in progress
        /// </summary>
        public bool IsAsyncTaskInProgress
        {
            get
            {
                // True if at least one tracked task reports that it is in progress; with no tasks
                // it is false.
                return this.tasks.Any(t => t.IsInProgress);
            }
        }

        /// <summary>
        /// Gets the task progress
        /// </summary>
        public int AsyncTaskProgress
        {
            get
            {
                return this.asyncTaskProgress;
            }
            protected set
            {
                // The value is stored as given, with no range check and no equality check, so
                // every set raises both events.
                this.asyncTaskProgress = value;
                OnPropertyChanged(nameof(AsyncTaskProgress), PropertyModifications.Data);
                OnPropertyChanged(nameof(IsAsyncTaskInProgress), PropertyModifications.Data);
            }
        }

        /// <summary>
        /// Gets the service priority
        /// </summary>
        public virtual ServicePriority Priority
        {
            get
            {
                return ServicePriority.Normal;
            }
        }

        /// <summary>
        /// Gets the running status
        /// </summary>
        public ServiceStatus Status
        {
            get
            {
                return this.status;
            }
            protected set
            {
                // Setting the same status raises nothing, so ServiceStatusChanged fires only on a
                // real transition.
                if (value == this.status)
                {
                    // The state did not changed
                    return;
                }

                // Keep track of the new value
                this.status = value;
                // The property change is raised before ServiceStatusChanged, and both see the new
                // value.
                OnPropertyChanged(nameof(Status), PropertyModifications.Data);

                // Notify service status changed
                this.OnServiceStatusChanged(value, null);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected Service()
        {
            // The task list starts empty with a capacity of two.
            this.tasks = new List<ServiceTask>(2);

            this.status = ServiceStatus.Closed;

            this.asyncTaskProgress = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected Service(Service inService, CopyingInfos inInfos)
            : base(inService, inInfos)
        {
            this.tasks = new List<ServiceTask>(2);

            // A copy takes the status of its source but starts with no tasks and zero progress.
            this.status = inService.status;

            this.asyncTaskProgress = 0;
        }


        /// <summary>
        /// Equals
        /// </summary>
        public override bool Equals(object obj)
        {
            // Test null reference
            Service other = obj as Service;
            if (other == null)
            {
                // No, they are not equal
                return false;
            }

            // Use IEquatable
            return this.Equals(other);
        }

        /// <summary>
        /// Hash code
        /// </summary>
        public override int GetHashCode()
        {
            // The hash is by identity, so two services that compare equal may still hash
            // differently.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Runs the service before Run() is called
        /// </summary>
        public bool BeforeRun()
        {
            try
            {
                // A false return is logged but leaves the status unchanged; only an exception sets
                // Error.
                var ret = DoBeforeRun();
                if (!ret)
                {
                    LogHelper.Log($"{GetType().FullName}.{nameof(BeforeRun)}", "Failed", LogType.Error);
                }
                return ret;
            }
            catch (Exception exception)
            {
                LogHelper.Log($"{GetType().FullName}.{nameof(BeforeRun)}", $"Failed with exception : {exception}", LogType.Error);
                // Any exception from the hook turns into Error status and a false return, so it
                // never reaches the caller.
                Status = ServiceStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// Runs the service before Run() is called
        /// </summary>
        protected virtual bool DoBeforeRun()
        {
            return true;
        }

        /// <summary>
        /// Runs the service
        /// </summary>
        public bool Run()
        {
            try
            {
                // A false return is logged but leaves the status unchanged; only an exception sets
                // Error.
                var ret = DoRun();
                if (!ret)
                {
                    LogHelper.Log($"{GetType().FullName}.{nameof(Run)}", "Failed", LogType.Error);
                }
                return ret;
            }
            catch (Exception exception)
            {
                LogHelper.Log($"{GetType().FullName}.{nameof(Run)}", $"Failed with exception : {exception}", LogType.Error);
                // Any exception from the hook turns into Error status and a false return, so it
                // never reaches the caller.
                Status = ServiceStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// Runs the service
        /// </summary>
        protected virtual bool DoRun()
        {
            // Overrides must call the base method, or the status never becomes Running.
            Status = ServiceStatus.Running;
            return true;
        }

        /// <summary>
        /// Called when the user interfaces has been successfully loaded.
        /// </summary>
        public virtual bool UserInferfaceLoaded()
        {
            // Nothing to do here.
            return true;
        }

        /// <summary>
        /// Called when current member changes
        /// </summary>
        public virtual bool OnChangeCurrentMember()
        {
            return true;
        }

        /// <summary>
        /// Shut down the service
        /// </summary>
        public bool Shutdown()
        {
            try
            {
                // A false return is logged but leaves the status unchanged; only an exception sets
                // Error.
                var ret = DoShutdown();
                if (!ret)
                {
                    LogHelper.Log($"{GetType().FullName}.{nameof(Shutdown)}", "Failed", LogType.Error);
                }
                return ret;
            }
            catch (Exception exception)
            {
                LogHelper.Log($"{GetType().FullName}.{nameof(Shutdown)}", $"Failed with exception : {exception}", LogType.Error);
                // Any exception from the hook turns into Error status and a false return, so it
                // never reaches the caller.
                Status = ServiceStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// Shut down the service
        /// </summary>
        protected virtual bool DoShutdown()
        {
            // Overrides must call the base method, or the status never returns to Closed.
            Status = ServiceStatus.Closed;
            return true;
        }

        /// <summary>
        /// Cancel task
        /// </summary>
        public virtual void CancelAsyncTask(string inTaskName)
        {
            // Iterate multiple loading
            for (int i = 0; i < this.tasks.Count; i++)
            {
                // Get task
                var task = this.tasks[i];
                // Every task with this exact, case-sensitive name is cancelled; a name with no
                // match does nothing.
                if (string.Equals(inTaskName, task.Name, StringComparison.Ordinal))
                {
                    // Cancel task
                    task.Cancel();
                }
            }
        }

        /// <summary>
        /// Gets the notification data
        /// </summary>
        public virtual INotificationData GetNotificationData(
            IServiceTask inServiceTask,
            ServiceReturns inServiceReturn)
        {
            // Get task name
            string name = inServiceTask.Name;

            // Success and error choose the message format and the notification level from the same
            // IsOk test.
            return new NotificationData(
                this.Title,
                inServiceReturn.IsOk() ?
                string.Format(Properties.Resources.Service_Task_Success_F1, name) :
                string.Format(Properties.Resources.Service_Task_Error_F1, name),
                inServiceReturn.IsOk() ? NotificationLevel.Information : NotificationLevel.Error);
        }

        /// <summary>
        /// The status of the service has changed
        /// </summary>
        public event ServiceStatusChangedEventHandler ServiceStatusChanged;

        /// <summary>
        /// Notify that the service status has changed
        /// </summary>
        protected virtual void OnServiceStatusChanged(ServiceStatus inStatus, string inMessage)
        {
            // Raise event
            this.ServiceStatusChanged?.Invoke(
                this,
                new ServiceStatusChangedEventArgs(this, inStatus));
        }

        /// <summary>
        /// Equals
        /// </summary>
        public bool Equals(Service other)
        {
            // Compare service status.
            if (status != other.status)
            {
                // Values are different.
                return false;
            }

            // Status is the only field compared here; tasks and progress take no part in equality.
            return base.Equals(other);
        }

        /// <summary>
        /// Cloes the service
        /// </summary>
        public void Close()
        {
            ((IDisposable)this).Dispose();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // The abstract Dispose(bool) does the work; the finalizer is then suppressed.
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copy
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            // Services cannot be copied or replaced through the editable interface; derived types
            // override Copy.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Replace the current instance with the content of inOther
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            throw new InvalidOperationException();
        }
    }
}
