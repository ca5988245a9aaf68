using System;
using System.IO;
using System.Threading;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.Context;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

namespace GalriVo.RW.SketchUp
{
	/// <summary>
	/// SketchUp file reader.
	/// </summary>
	public sealed class SketchUpFileReader : FileReader
	{
		/// <summary>
		/// Files are matched by the ".skp" extension under the format key "sketchup".
		/// </summary>
		private static readonly FileExt[]
			Extensions = { new FileExt( ".skp", FileExtType.FileRead, "sketchup" ) };

		private static readonly PlatformType[]
			SketchUpExcludePlatforms = { PlatformType.Android, PlatformType.Mobile, PlatformType.Web, PlatformType.Windows, PlatformType.Linux, PlatformType.Mac };
		/// <summary>
		/// File extensions
		/// </summary>
		public override FileExt[] FileExtensions => Extensions;
		/// <summary>
		/// Exclude platforms       
		/// </summary>
		public override PlatformType[] ExcludePlatforms =>SketchUpExcludePlatforms;

		/// <summary>
		/// Get title.
		/// </summary>
		/// <returns>
		/// String value.
		/// </returns>
		public override string ToString()
		{
			// This text is what the host shows as the reader's title.
			return "Fichier SKP";
		}

		/// <summary>
		/// Gets the name of the software feature.
		/// </summary>
		/// <returns>
		/// String.
		/// </returns>
		protected override string GetSoftwareFeature()
		{
			// Reading is allowed only when this licensed feature name is granted.
			return "ReadFilesSketchUp";
		}
		/// <summary>
		/// Read a file on disk.
		/// </summary>
		/// <param name="inFactory">
		/// Factory.
		/// </param>
		/// <param name="inFile">
		/// The file.
		/// </param>
		/// <param name="inCancellationToken">
		/// Cancellation token.
		/// </param>
		/// <param name="inProgress">
		/// Progress.
		/// </param>
		/// <returns>
		/// An <see cref="IFile"/> instance.
		/// </returns>
		public override IFile TryReadFile( IFileReaderFactory inFactory,
										   string inFile,
										   CancellationToken inCancellationToken,
										   IProgress<ProgressValue> inProgress )
		{
			// A new reader is created for every call, so no parsing state is shared between reads.
			var reader = new SketchUpReader();
			// The cancellation token and the progress sink are passed straight through; this
			// method adds no checks of its own.
			return reader.Read( inFile, inCancellationToken, inProgress );
		}

		/// <summary>
		/// Method to implement to read a file stream.
		/// </summary>
		/// <param name="inStream">
		/// The file stream.
		/// </param>
		/// <param name="inCancellationToken">
		/// Cancellation token.
		/// </param>
		/// <param name="inProgress">
		/// Progress notification.
		/// </param>
		/// <returns>
		/// The file.
		/// </returns>
		protected override IFile Load( Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			// Stream entry point. The stream is passed to the reader, which does not dispose it
			// here.
			var reader = new SketchUpReader();
			return reader.Read( inStream, inCancellationToken, inProgress );
		}

		/// <summary>
		/// Read file header on disk.
		/// </summary>
		/// <param name="inFactory">
		/// Factory.
		/// </param>
		/// <param name="inFile">
		/// The file.
		/// </param>
		/// <param name="inCancellationToken">
		/// Cancellation token.
		/// </param>
		/// <param name="inProgress">
		/// Progress.
		/// </param>
		/// <returns>
		/// An <see cref="IFileHeader"/> instance.
		/// </returns>
		public override IFileHeader TryReadFileHeader( IFileReaderFactory inFactory,
													   string inFile,
													   CancellationToken inCancellationToken,
													   IProgress<ProgressValue> inProgress )
		{
			// Header-only path: a fresh reader is created and reads only the header, not the full
			// contents.
			var reader = new SketchUpReader();
			return reader.ReadHeader( inFile, inCancellationToken, inProgress );
		}

		/// <summary>
		/// Method to implement to load header only.
		/// </summary>
		/// <param name="inStream">
		/// 	The file stream.
		/// </param>
		/// <param name="inCancellationToken">
		/// Cancellation token.
		/// </param>
		/// <param name="inProgress">
		/// Progress notification.
		/// </param>
		/// <returns>
		/// The header.
		/// </returns>
		protected override IFileHeader LoadHeader( Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress )
		{
			// Stream variant of the header read, with the same one-reader-per-call rule.
			var reader = new SketchUpReader();
			return reader.ReadHeader( inStream, inCancellationToken, inProgress );
		}
	}
}
