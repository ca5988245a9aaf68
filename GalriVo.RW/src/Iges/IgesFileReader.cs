/*
 * Opens .iges and .igs files by looking up the current IgesFileReaderOptions in the application
 * context and passing them, with the stream, cancellation token and progress reporter, to
 * IgesFile.Load. Header loading returns no header.
 */
using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.RW.Iges;
using System.Collections.Immutable;
using System;
using System.IO;
using System.Threading;

namespace GalriVo.RW.Iges
{
	public sealed class IgesFileReader : FileReader
	{
		private static readonly FileExt[] Extensions = {
			new FileExt(".iges", FileExtType.Open, "IGES file"),
			new FileExt(".igs", FileExtType.Open, "IGES file")
		};

		public override FileExt[] FileExtensions => Extensions;

		public override Int32 Priority => -1;

		public override String ToString()
		{
			return "Fichier IGES";
		}

		protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Options are looked up on each Load call rather than cached, so the settings in force
			// when a file is opened apply to that file.
			IgesFileReaderOptions currentOptions = ApplicationContext.Current.OptionsManager.Get<IgesFileReaderOptions>();
			return IgesFile.Load(inStream, currentOptions, inCancellationToken, inProgress);
		}

		protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// No header is produced, so callers of this reader get null and must handle it.
			return null;
		}
	}
}
