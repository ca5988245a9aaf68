/*
 * Registers the .ply extension with the file-reading framework. It loads a file by fetching the
 * application-wide PlyFileReaderOptions and handing the stream to PlyFile.Load, and it offers no
 * separate header reading.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.Ply
{
	public sealed class PlyFileReader : FileReader
	{
		#region Constants

		private static readonly FileExt[] Extensions = new FileExt[1]
		{
			new FileExt(".ply", FileExtType.File,  "PLY points cloud file"),
		};

		#endregion
		#region Accessors: FileReader

		public override FileExt[] FileExtensions => Extensions;

		#endregion
		#region Methods: FileReader

		protected override string GetSoftwareFeature()
		{
			return "ReadFilesPointsCloud";
		}
		public override string ToString()
		{
			return "Fichier PLY";
		}
		protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Options come from the current application context on each call rather than being
			// stored in the reader.
			var options = ApplicationContext.Current.OptionsManager.Get<PlyFileReaderOptions>();
			return PlyFile.Load(inStream, options, inCancellationToken, inProgress);
		}
		/// <summary>
		/// Returns no header and does not read the stream.
		/// </summary>
		protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			return null;
		}

		#endregion
	}
}
