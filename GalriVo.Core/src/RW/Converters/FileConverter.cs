/*
 * Abstract base for converters: subclasses report the extensions they accept and produce and
 * whether they handle streams, and they implement one TryConvertFile overload for each pairing of
 * path or stream input with path or stream output. The two overloads that write to a stream also
 * return the output extension through an out parameter. Subclasses report progress by calling
 * OnProgressChanged, which forwards the value to ProgressChanged subscribers.
 */
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.Core.RW.Converters
{
    /// <summary>
    /// Represent a file converter.
    /// </summary>
    public abstract class FileConverter : IFileConverter, INotifyProgressChanged
    {
        /// <inheritdoc/>
        public abstract string[] InputFileExtensions { get; }

        /// <inheritdoc/>
        public abstract string[] OutputFileExtensions { get; }

        /// <inheritdoc/>
        public abstract bool CanManageInputStream { get; }

        /// <inheritdoc/>
        public abstract bool CanManageOuputStream { get; }

        /// <inheritdoc/>
        public event ProgressChangedEventHandler ProgressChanged;

        /// <inheritdoc/>
        public abstract bool TryConvertFile(string inInputFile, string inOutputFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <inheritdoc/>
        public abstract bool TryConvertFile(Stream inInputStream, Stream inOutputStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, out string outOutputFileExt);

        /// <inheritdoc/>
        public abstract bool TryConvertFile(Stream inInputStream, string inOutputFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <inheritdoc/>
        public abstract bool TryConvertFile(string inInputFile, Stream inOutputStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, out string outOutputFileExt);

        /// <summary>
        /// Raises the <see cref="E:ProgressChanged" /> event.
        /// </summary>
        /// <param name="inProgress">The progress.</param>
        protected virtual void OnProgressChanged(ProgressValue inProgress)
        {
            // The ?. reads the delegate once, so with no subscribers nothing happens. UserState is
            // always null here, and the sender is the converter.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(inProgress, null));
        }
    }
}
