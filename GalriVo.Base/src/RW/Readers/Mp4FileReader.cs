#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using GalriVo.Base.Context;
using GalriVo.Base.Videos;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

#endregion

namespace GalriVo.Base.RW.Readers
{
	/// <summary>
	/// Class Mp4FileReader.
	/// </summary>
	/// <seealso cref="GalriVo.Base.RW.Readers.FileReader" />
	public sealed class Mp4FileReader : FileReader
	{
		/// <summary>
		/// The extensions
		/// </summary>
		public static readonly FileExt[] extensions = new FileExt[] { new FileExt(".mp4", FileExtType.Video, "Video file") };

		/// <summary>
		/// <para>Gets the list of supported file extensions.</para>
		/// </summary>
		/// <value>The file extensions.</value>
		public override FileExt[] FileExtensions => extensions;

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString()
		{
			return "Fichier MP4";
		}

		/// <summary>
		/// Loads the specified stream.
		/// </summary>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>IFile.</returns>
		protected override IFile Load(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			return null;
		}

		/// <summary>
		/// Loads the header.
		/// </summary>
		/// <param name="inStream">The in stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns>IFileHeader.</returns>
		protected override IFileHeader LoadHeader(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			try
			{
				var videoSize = Mp4SizeHelper.GetVideoSize(inStream, true);
				// Rewinds between the two scans because the size reader consumes the stream; this
				// requires a seekable stream, otherwise the catch returns null.
				inStream.Seek(0, SeekOrigin.Begin);
				int orientation = Mp4RotationHelper.GetRotationDegrees(inStream, true);

				var header = new FileHeader();
				header.List.Add(new IntFileHeaderProperty(Properties.Resources.FileHeader_WidthInPixel, videoSize.Item1));
				header.List.Add(new IntFileHeaderProperty(Properties.Resources.FileHeader_HeightInPixel, videoSize.Item2));
				header.List.Add(new IntFileHeaderProperty(Properties.Resources.FileHeader_OrientationInDegree, orientation));

				return header;
			}
			catch (Exception ex)
			{
				LogHelper.Exception("Mp4FileReader", ex);
				return null;
			}
		}
	}
}
