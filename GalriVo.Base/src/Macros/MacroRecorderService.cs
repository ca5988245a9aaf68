/*
 * Collects recorded macros in a first-in, first-out queue, but only while IsRecording is true.
 * Each accepted macro raises MacroRecorded, and consumers drain the queue with TryDequeue.
 * HaveMacro tells whether anything is waiting.
 */
using GalriVo.Base.Extensions;
using System;
using System.Collections.Concurrent;
using GalriVo.Base.Services;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Macros
{
    public class MacroRecorderService : Service, IMacroRecorderService, IEquatable<MacroRecorderService>
    {
        private bool isRecording;
        private ConcurrentQueue<IMacro> macros;

        public bool IsRecording
        {
            get
            {
                return isRecording;
            }
            set
            {
                if (isRecording == value)
                    return;
                isRecording = value;
                OnPropertyChanged(nameof(IsRecording), PropertyModifications.Data);
            }
        }

        public MacroRecorderService()
        {
            this.isRecording = false;
            this.macros = new ConcurrentQueue<IMacro>();
        }

        public MacroRecorderService(MacroRecorderService inMacroRecorder) : this(inMacroRecorder, null)
        { }

        public MacroRecorderService(MacroRecorderService inMacroRecorder, CopyingInfos inInfos)
            : base(inMacroRecorder, inInfos)
        {
            // Copies the recording flag but starts with an empty queue, so recorded macros are not
            // carried over to copies.
            this.isRecording = inMacroRecorder.isRecording;
            this.macros = new ConcurrentQueue<IMacro>();
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as MacroRecorderService);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool HaveMacro()
        {
            return this.macros.Count > 0;
        }

        public void Enqueue(IMacro inMacro)
        {
            // While not recording, the macro is dropped and no event is raised.
            if (!this.isRecording)
                return;
            this.macros.Enqueue(inMacro);
            OnMacroRecorded();
        }

        public bool TryDequeue(out IMacro outMacro)
        {
            // Returns false with a null macro when the queue is empty.
            return this.macros.TryDequeue(out outMacro);
        }

        #region Events

        public event MacroRecordedEventHandler MacroRecorded;

        private void OnMacroRecorded()
        {
            // Raised synchronously on the thread that enqueued the macro, with the recorder as
            // sender.
            this.MacroRecorded?.Invoke(this);
        }

        #endregion

        #region IEquatable<MacroRecorderService>

        /// <summary>
        /// Equal only when the recording flags match, the queues match under QueueEquals, and the
        /// base comparison agrees.
        /// </summary>
        public bool Equals(MacroRecorderService other)
        {
            if (other == null)
                return false;
            if (this.isRecording != other.isRecording)
                return false;
            if (!this.macros.QueueEquals(other.macros))
                return false;
            return base.Equals(other);
        }

        #endregion

        #region Copying

        public override object Clone()
        {
            return new MacroRecorderService(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new MacroRecorderService(this, inInfos);
        }

        #endregion

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        { }
        #endregion
    }
}
