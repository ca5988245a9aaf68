using System;
using GalriVo.Core.Logs;
using GalriVo.Core.Services;
using GalriVo.Core.Types;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a macro player service.
    /// </summary>
    /// <seealso cref="GalriVo.Core.Services.IService" />
    /// <inheritdoc cref="IService" />
    public interface IMacroPlayerService : IService
    {
        /// <summary>
        /// Gets if macros are being played.
        /// </summary>
        bool IsPlaying { get; set; }

        /// <summary>
        /// Play the macros that are queued.
        /// </summary>
        void Play();

        /// <summary>
        /// Enqueue the specified macro.
        /// </summary>
        /// <param name="inMacro">The macro.</param>
        void Enqueue(IMacro inMacro);

        /// <summary>
        /// Load macro from buffer.
        /// </summary>
        /// <param name="inBuffer">The buffer.</param>
        void LoadAndEnqueue(byte[] inBuffer, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// Load macro from stream.
        /// </summary>
        /// <param name="inStream">The stream.</param>
        void LoadAndEnqueue(System.IO.Stream inStream, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// Loads the macro and enqueues it.
        /// </summary>
        /// <param name="inLoadMacroTask">The load macro task.</param>
        /// <param name="inCancellationToken">The cancellation token.</param>
        /// <param name="inProgress">The inProgress.</param>
        void LoadAndEnqueue(ILoadMacroTask inLoadMacroTask, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
    }
}
