using System;
using System.IO;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.Stl
{
	public sealed class StlFileReader : FileReader
	{
		#region Constants

		private static readonly FileExt[] Extensions = new FileExt[1]
		{
			new FileExt(".stl", FileExtType.File, "STL file"),
		};

		#endregion
		#region Accessors: FileReader

		public override FileExt[] FileExtensions => Extensions;

		#endregion
		#region Methods: FileReader

		public override string ToString()
		{
			return "Fichier STL";
		}

		/// <summary>
		/// Options come from the application-wide options manager at load time; text files that
		/// give no facet are read again as binary.
		/// </summary>
		protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			var options = ApplicationContext.Current.OptionsManager.Get<StlFileReaderOptions>();
			return StlFile.Load(inStream, options, inCancellationToken, inProgress);
		}

		/// <summary>
		/// STL has no header worth reading; callers always receive null.
		/// </summary>
		protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			return null;
		}

		#endregion
	}
}
