using GalriVo.Core.Services;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Contract for a service that records macros into a queue; callers poll HaveMacro or
    /// TryDequeue to take recorded macros out one at a time.
    /// </summary>
    public interface IMacroRecorderService : IService
    {
        /// <summary>
        /// Is recording ?
        /// </summary>
        bool IsRecording { get; set; }

        /// <summary>
        /// Does the recorder have a macro ?
        /// </summary>
        /// <returns></returns>
        bool HaveMacro();

        /// <summary>
        /// Enqueue a new macro
        /// </summary>
        /// <param name="inMacro"></param>
        void Enqueue(IMacro inMacro);

        /// <summary>
        /// Dequeue a macro, if any
        /// </summary>
        /// <param name="outMacro"></param>
        /// <returns></returns>
        bool TryDequeue(out IMacro outMacro);

        /// <summary>
        /// Raised when a macro has been recorded; the handler receives the recorder itself so it
        /// can dequeue.
        /// </summary>
        event MacroRecordedEventHandler MacroRecorded;
    }

    /// <summary>
    /// Handler for MacroRecorded; the sender is the recorder service that raised the event.
    /// </summary>
    public delegate void MacroRecordedEventHandler(IMacroRecorderService inSender);
}
