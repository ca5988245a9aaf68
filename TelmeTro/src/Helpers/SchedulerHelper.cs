/*
 * Watches a configured directory for .exe changes while automatic update is enabled, and checks
 * once a minute whether any change was seen. The constructor reads AutomaticUpdate and
 * TelmeTroAdminDirectory from the options and subscribes to their PropertyChanged. Each real
 * change to either value reruns Init, which starts the timer and a new FileSystemWatcher or stops
 * both. Watcher events set needsUpdate, and the timer logs while that flag is set; nothing in this
 * class clears it, so once set every later tick logs again.
 */
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using GalriVo.Base.Context;
using GalriVo.Core.Helpers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using TelmeTroKernel.Options;
using System;
using System.ComponentModel;
using System.IO;
using System.Timers;

namespace TelmeTro.Helpers
{
    public sealed class SchedulerHelper : IHelper
    {
        #region Fields

        private ILogger<Program> logger;
        private readonly System.Timers.Timer timer;
        /// <summary>
        /// Written by watcher events and read by timer ticks; System.Timers.Timer raises Elapsed on
        /// a thread-pool thread.
        /// </summary>
        private bool needsUpdate;
        private FileSystemWatcher watcher;
        private bool trackUpdate;
        private string directory;
        #endregion

        #region Properties

        public bool TrackUpdate
        {
            get => this.trackUpdate;
            set
            {
                // Returning early on an unchanged value avoids tearing down and recreating the
                // watcher needlessly.
                if (this.trackUpdate == value)
                {
                    return;
                }
                this.trackUpdate = value;
                this.Init();
            }
        }

        public string Directory
        {
            get => this.directory;
            set
            {
                // The comparison is ordinal and case-sensitive, so a path differing only in letter
                // case still triggers Init.
                if (string.Equals(this.directory, value))
                {
                    return;
                }
                this.directory = value;
                this.Init();
            }
        }
        #endregion

        #region Constructor

        public SchedulerHelper(ILogger<Program> inLogger)
        {
            // Subscribing here keeps the fields in step with later option changes; the handler
            // re-reads the options instead of using the sender.
            TelmeTroOptions serverOptions = ApplicationContext.Current.OptionsManager.Get<TelmeTroOptions>();
            serverOptions.PropertyChanged += Options_PropertyChanged;

            this.logger = inLogger;

            // The timer must exist before Init runs, because Start and Stop both use it.
            this.timer = new System.Timers.Timer();
            this.timer.Elapsed += this.Timer_Elapsed;
            this.timer.Interval = 1000 * 60; // 1 min

            this.needsUpdate = false;

            // The fields are set directly rather than through the properties, so Init runs only
            // once below instead of after each assignment.
            this.trackUpdate = serverOptions.AutomaticUpdate;
            this.directory = serverOptions.TelmeTroAdminDirectory;
            this.Init();
        }

        private void Options_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(TelmeTroOptions.AutomaticUpdate), StringComparison.Ordinal))
            {
                this.TrackUpdate = ApplicationContext.Current.OptionsManager.Get<TelmeTroOptions>().AutomaticUpdate;
            }
            else if (string.Equals(e.PropertyName, nameof(TelmeTroOptions.TelmeTroAdminDirectory), StringComparison.Ordinal))
            {
                this.Directory = ApplicationContext.Current.OptionsManager.Get<TelmeTroOptions>().TelmeTroAdminDirectory;
            }
        }
        #endregion

        #region Methods private

        /// <summary>
        /// Metodo en cual generara el timer segun las opciones
        /// </summary>
        private void Init()
        {
            // The existence check matters because the FileSystemWatcher constructor throws for a
            // directory that does not exist.
            if (this.trackUpdate && !string.IsNullOrEmpty(this.directory) && ApplicationContext.Current.DirectoryHelper.DirectoryExists(this.directory))
            {
                this.Start();
            }
            else
            {
                this.Stop();
            }
        }

        private void Start()
        {
            this.timer.Start();
            // The watcher is always rebuilt, so a new Directory value takes effect even while the
            // timer is already running.
            this.UpdateWatcher();
        }

        private void Stop()
        {
            this.DisposeWatcher();
            this.timer.Stop();
        }

        /// <summary>
        /// Este timer es para ejecutar la tarea una vez se cumpla el tiempo establecido segun la variable de interval.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this.needsUpdate)
            {
                this.logger.LogInformation("Starts apply update.");
            }
        }

        private void DisposeWatcher()
        {
            // Returning when there is no watcher lets Stop and UpdateWatcher call this repeatedly.
            if (this.watcher == null)
            {
                return;
            }

            this.watcher.EnableRaisingEvents = false;
            this.watcher.Dispose();
            this.watcher = null;
        }
        private void UpdateWatcher()
        {
            this.DisposeWatcher();

            this.watcher = new FileSystemWatcher(this.directory);
            // FileName and Size report creations, deletions, renames and size changes of files
            // matching "*.exe" in the top directory only.
            watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size;
            watcher.Changed += this.OnChanged;
            watcher.Created += this.OnChanged;
            watcher.Deleted += this.OnChanged;
            // Renamed passes RenamedEventArgs, a subtype of FileSystemEventArgs, so one handler
            // serves all four events.
            watcher.Renamed += this.OnChanged;
            watcher.Error += this.OnError;
            watcher.Filter = "*.exe";
            watcher.EnableRaisingEvents = true;
        }
        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            this.needsUpdate = true;
            this.logger.LogInformation("A update has been founded.");
            var message = string.Format("{0} : {1}", e.ChangeType, e.FullPath);
            Console.WriteLine(message);
        }

        /// <summary>
        /// Only the watcher is dropped; the timer keeps running, and a new watcher is made only
        /// when Init next takes the Start path.
        /// </summary>
        private void OnError(object sender, ErrorEventArgs e) => this.DisposeWatcher();
        #endregion
    }
}
