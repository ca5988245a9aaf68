#region Using Directives

using System;
using System.IO;
using System.Threading;

using GalriVo.Base.Context;
using GalriVo.Core.Context;
using ApplicationContext = GalriVo.Base.Context.ApplicationContext;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

#endregion

namespace GalriVo.Base.RW.Readers
{
	/// <summary>
	/// <para>Defines a file reader.</para>
	/// </summary>
	/// <seealso cref="GalriVo.Core.RW.Readers.IFileReader" />
	/// <seealso cref="GalriVo.Core.Types.INotifyProgressChanged" />
	public abstract class FileReader : IFileReader, INotifyProgressChanged
	{
		/// <summary>
		/// <para>Gets the list of supported file extensions.</para>
		/// </summary>
		/// <value>The file extensions.</value>
		public abstract FileExt[] FileExtensions { get; }

		/// <summary>
		/// Loads the specified stream.
		/// </summary>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>IFile.</returns>
		protected abstract IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		/// <summary>
		/// Loads the header.
		/// </summary>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		protected abstract IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		/// <summary>
		/// Gets the software feature.
		/// </summary>
		/// <value>The software feature.</value>
		public string SoftwareFeature => GetSoftwareFeature();

		/// <summary>
		/// Gets the exclude platforms.
		/// </summary>
		/// <value>The exclude platforms.</value>
		public virtual PlatformType[] ExcludePlatforms => null;

		/// <summary>
		/// Gets the priority.
		/// </summary>
		/// <value>The priority.</value>
		public virtual int Priority => 0;

		/// <summary>
		/// Returns if the reader can read the specified file.
		/// </summary>
		/// <param name="inFactory">The <see cref="IFileReaderFactory" />.</param>
		/// <param name="inFile">The in file.</param>
		/// <param name="inContext">The <see cref="CanReadFileContext" />.</param>
		/// <returns><see cref="CanReadFileResult" />.</returns>
		public virtual CanReadFileResult CanReadFile(IFileReaderFactory inFactory, string inFile, CanReadFileContext inContext)
		{
			return CanReadFileResult.CanRead;
		}

		/// <summary>
		/// Returns if the reader can read the specified file.
		/// </summary>
		/// <param name="inFactory">The <see cref="IFileReaderFactory" />.</param>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inContext">The <see cref="CanReadFileContext" />.</param>
		/// <returns><see cref="CanReadFileResult" />.</returns>
		public virtual CanReadFileResult CanReadFile(IFileReaderFactory inFactory, Stream inStream, CanReadFileContext inContext)
		{
			return CanReadFileResult.CanRead;
		}

		/// <summary>
		/// Reads the specified file.
		/// </summary>
		/// <param name="inFactory">The in factory.</param>
		/// <param name="inFile">The in file.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>IFile.</returns>
		public virtual IFile TryReadFile(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// A missing file yields null instead of an exception.
			if (!ApplicationContext.Current.FileHelper.FileExists(inFile))
			{
				return null;
			}

			// The stream opened here is disposed once Load returns, so Load must not keep it for
			// later use.
			using (Stream fs = ApplicationContext.Current.FileHelper.FileRead(inFile))
			{
				return Load(fs, inCancellationToken, inProgress);
			}
		}

		/// <summary>
		/// <para>Reads the specified file.</para>
		/// </summary>
		/// <param name="inFactory">The <see cref="IFileReaderFactory" />.</param>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>IFile.</returns>
		public IFile TryReadFile(IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// The caller keeps ownership of the stream; it is neither rewound nor disposed here.
			return Load(inStream, inCancellationToken, inProgress);
		}

		/// <summary>
		/// Reads the header of the specified file.
		/// </summary>
		/// <param name="inFactory">The in factory.</param>
		/// <param name="inFile">The in file.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns><see cref="IFileHeader" />.</returns>
		public virtual IFileHeader TryReadFileHeader(IFileReaderFactory inFactory, string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			if (!ApplicationContext.Current.FileHelper.FileExists(inFile))
			{
				return null;
			}

			// The file stream is closed after LoadHeader returns, so header readers must finish
			// all reads within the call.
			using (Stream fs = ApplicationContext.Current.FileHelper.FileRead(inFile))
			{
				return LoadHeader(fs, inCancellationToken, inProgress);
			}
		}

		/// <summary>
		/// Reads the header of the specified file.
		/// </summary>
		/// <param name="inFactory">The in factory.</param>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>IFileHeader.</returns>
		public IFileHeader TryReadFileHeader(IFileReaderFactory inFactory, Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// The stream is passed as is, so its current position must be where the header starts.
			return LoadHeader(inStream, inCancellationToken, inProgress);
		}

		/// <summary>
		/// Gets the software feature.
		/// </summary>
		/// <returns>System.String.</returns>
		protected virtual string GetSoftwareFeature()
		{
			return "System";
		}

		/// <summary>
		/// Occurs when a value has changed to indicate progress.
		/// </summary>
		public event ProgressChangedEventHandler ProgressChanged;

		/// <summary>
		/// Called when the progress changed.
		/// </summary>
		/// <param name="inProgress">The in progress.</param>
		protected virtual void OnProgressChanged(ProgressValue inProgress)
		{
			// The null-conditional call keeps this a no-op when no handler is subscribed.
			ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(inProgress, null));
		}

		/// <summary>
		/// The file extensions of a reader of the given extensions (given without their dot): ".ext" each, of
		/// files read.
		/// </summary>
		/// <param name="inExtensions">The extensions, without dot.</param>
		/// <returns>One <see cref="FileExt"/> per extension.</returns>
		protected static FileExt[] FilesMask(params string[] inExtensions)
		{
			FileExt[] result = new FileExt[inExtensions.Length];
			for (int i = 0; i < inExtensions.Length; i++)
				result[i] = new FileExt("." + inExtensions[i], FileExtType.FileRead);
			return result;
		}
	}
}
