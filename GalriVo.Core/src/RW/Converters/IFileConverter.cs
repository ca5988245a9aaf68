/*
 * Converts a file between formats, declaring the input and output extensions it handles and
 * whether each side accepts a stream. Four TryConvertFile overloads cover every pairing of path
 * and stream. Each takes a cancellation token and a progress sink and returns success as a bool.
 */
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.Core.RW.Converters
{
	public interface IFileConverter : INotifyProgressChanged
	{
		string[] InputFileExtensions { get; }
		string[] OutputFileExtensions { get; }

		bool CanManageInputStream { get; }
		bool CanManageOuputStream { get; }

		bool TryConvertFile
				(
				string inInputFile,
				string inOutputFile,
				CancellationToken inCancellationToken,
				IProgress<ProgressValue> inProgress
				);

        /// <summary>
        /// A stream as output carries no file name to show the format, so the chosen extension
        /// comes back through outOutputFileExt.
        /// </summary>
        bool TryConvertFile
                (
                Stream inInputStream,
                Stream inOutputStream,
                CancellationToken inCancellationToken,
                IProgress<ProgressValue> inProgress,
                out string outOutputFileExt
                );

		bool TryConvertFile
				(
				Stream inInputStream,
				string inOutputFile,
				CancellationToken inCancellationToken,
				IProgress<ProgressValue> inProgress
				);

        bool TryConvertFile
                (
                string inInputFile,
                Stream inOutputStream,
                CancellationToken inCancellationToken,
                IProgress<ProgressValue> inProgress,
                out string outOutputFileExt
                );
    }
}
