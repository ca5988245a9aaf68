/*
 * Finds and runs file readers. Through IInstancesFactory it holds IFileReader instances and
 * fetches them by Type, by generic type or by extension. CanReadFile, ReadFile and ReadFileHeader
 * each come in path and stream forms, with and without a cancellation token and progress sink. The
 * readers' own methods take a factory of this type as an argument.
 */
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GalriVo.Core.RW.Readers
{
	public interface IFileReaderFactory : IInstancesFactory<IFileReader>
	{
		List<IFileReader> GetAllFileReaders();

        IFileReader GetFileReader(Type inType);
		TFileReader GetFileReader<TFileReader>() where TFileReader : IFileReader;

		IFileReader SearchFileReaderByFileExtension(string inExtension);

		CanReadFileResult CanReadFile(string inFile, CanReadFileContext inContext);
		CanReadFileResult CanReadFile(string inFile, CanReadFileContext inContext, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);


		/// <summary>
		/// A stream has no name, so every stream overload takes the extension separately in
		/// inExtension.
		/// </summary>
		CanReadFileResult CanReadFile(Stream inStream, string inExtension, CanReadFileContext inContext);
        CanReadFileResult CanReadFile(Stream inStream, string inExtension, CanReadFileContext inContext, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		IFile ReadFile(string inFile);
		IFile ReadFile(string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		IFile ReadFile(Stream inStream, string inExtension);
		IFile ReadFile(Stream inStream, string inExtension, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		IFileHeader ReadFileHeader(string inFile);
		IFileHeader ReadFileHeader(string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		IFileHeader ReadFileHeader(Stream inStream, string inExtension);
		IFileHeader ReadFileHeader(Stream inStream, string inExtension, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
	}
}
