/*
 * Plays queued macros in first-in, first-out order on one background task. Enqueue and the
 * LoadAndEnqueue overloads only add macros to the queue; Play starts the task. The task drains the
 * queue, waits for each macro to report IsLoaded, then awaits its execution. When the task ends,
 * its continuation clears playTask so a later Play can start a new one. Play itself never changes
 * IsPlaying.
 */
using GalriVo.Core.Types;
using GalriVo.Base.Extensions;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using GalriVo.Base.Services;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Macros
{
    public class MacroPlayerService : Service, IMacroPlayerService, IEquatable<MacroPlayerService>
    {
        private Task playTask;
        private bool isPlaying;
        private ConcurrentQueue<IMacro> macros;
        /// <summary>
        /// Static, so Play calls on every instance serialise on this one lock.
        /// </summary>
        private static readonly object ThreadLock = new object();

        public bool IsPlaying
        {
            get
            {
                return isPlaying;
            }
            set
            {
                if (isPlaying == value)
                    return;
                isPlaying = value;
                OnPropertyChanged(nameof(IsPlaying), PropertyModifications.Data);
            }
        }

        public MacroPlayerService()
        {
            this.playTask = null;
            this.isPlaying = false;
            this.macros = new ConcurrentQueue<IMacro>();
        }

        public MacroPlayerService(MacroPlayerService inMacroPlayer) : this(inMacroPlayer, null)
        { }

        /// <summary>
        /// Copies only the playing flag. The copy starts with no task and an empty queue, so queued
        /// macros are not carried over.
        /// </summary>
        public MacroPlayerService(MacroPlayerService inMacroPlayer, CopyingInfos inInfos)
            : base(inMacroPlayer, inInfos)
        {
            this.playTask = null;
            this.isPlaying = inMacroPlayer.isPlaying;
            this.macros = new ConcurrentQueue<IMacro>();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as MacroPlayerService);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void Play()
        {
            lock (MacroPlayerService.ThreadLock)
            {
                // A second Play while a task is running returns at once; the running loop also
                // picks up macros enqueued in the meantime.
                if (this.playTask != null)
                    return;
                this.playTask = Task.Run(async () =>
                    {
                        // A macro enqueued after the loop finds the queue empty waits until Play
                        // is called again.
                        while (!this.macros.IsEmpty)
                        {
                            IMacro macro;
                            if (!macros.TryDequeue(out macro))
                                continue;
                            // Polls every 100 ms with no time limit, so a macro that never loads
                            // holds up the rest of the queue.
                            while (!macro.IsLoaded)
                                await Task.Delay(100);
                            await macro.ExecuteAsync().ConfigureAwait(false);
                            macro = null;
                        }
                    }).ContinueWith((t) =>
                        {
                            // The continuation runs whether the loop finished or faulted. A macro
                            // that throws still frees playTask, and the remaining macros stay
                            // queued for the next Play.
                            this.playTask = null;
                        });
                this.playTask.ConfigureAwait(false);
            }
        }

        public void Enqueue(IMacro inMacro)
        {
            this.macros.Enqueue(inMacro);
        }

        /// <summary>
        /// Loading runs on the caller's thread. A null result is dropped without notice.
        /// </summary>
        public void LoadAndEnqueue(byte[] inBuffer, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var macro = Macro.Load(inBuffer, inCancellationToken, inProgress);
            if (macro == null)
                return;
            this.Enqueue(macro);
        }

        public void LoadAndEnqueue(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var macro = Macro.Load(inStream, inCancellationToken, inProgress);
            if (macro == null)
                return;
            this.Enqueue(macro);
        }

        public void LoadAndEnqueue(ILoadMacroTask inLoadMacroTask, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var macro = inLoadMacroTask.Generate(inCancellationToken, inProgress);
            if (macro == null)
                return;
            this.Enqueue(macro);
        }

        #region IEquatable<MacroPlayerService>

        /// <summary>
        /// Equal only when the playing flags match, the queues match under QueueEquals, and the
        /// base comparison agrees.
        /// </summary>
        public bool Equals(MacroPlayerService other)
        {
            if (other == null)
                return false;
            if (this.isPlaying != other.isPlaying)
                return false;
            if (!this.macros.QueueEquals(other.macros))
                return false;
            return base.Equals(other);
        }

        #endregion

        #region Copying

        public override object Clone()
        {
            return new MacroPlayerService(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new MacroPlayerService(this, inInfos);
        }

        #endregion

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        { }
        #endregion
    }
}
