/*
 * Reads one family of file formats. It lists its extensions, a software feature, the platforms it
 * is excluded on and a Priority. Probing, full reads and header-only reads each have a path form
 * and a stream form, and every call is handed a reader factory.
 */
using GalriVo.Core.Context;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.Core.RW.Readers
{
	public interface IFileReader : INotifyProgressChanged
	{
        FileExt[] FileExtensions { get; }
		string SoftwareFeature { get; }
		PlatformType[] ExcludePlatforms { get; }

		int Priority { get; }

		CanReadFileResult CanReadFile(IFileReaderFactory inFactory, string inFile, CanReadFileContext inContext);
		CanReadFileResult CanReadFile(IFileReaderFactory inFactory, Stream inStream, CanReadFileContext inContext);
		IFile TryReadFile(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		IFile TryReadFile(IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		IFileHeader TryReadFileHeader(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		IFileHeader TryReadFileHeader(IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
	}
}
