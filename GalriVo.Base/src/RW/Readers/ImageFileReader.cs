#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

#endregion

namespace GalriVo.Base.RW.Readers
{
	/// <summary>
	/// Class ImageFileReader.
	/// </summary>
	/// <seealso cref="GalriVo.Base.RW.Readers.FileReader" />
	public sealed class ImageFileReader : FileReader
	{
		/// <summary>
		/// The supported extensions
		/// </summary>
		public static readonly FileExt[] extensions = new FileExt[] { new FileExt(".bmp", FileExtType.Image, "BMP file"),
			new FileExt(".png", FileExtType.Image, "PNG file"), new FileExt(".jpg", FileExtType.Image, "JPG file"),
			new FileExt(".jpeg", FileExtType.Image, "JPG file"), new FileExt(".tif", FileExtType.Image, "TIF file"),
			new FileExt(".tiff", FileExtType.Image, "TIF file"), new FileExt(".gif", FileExtType.Image, "GIF file") };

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
			return "Fichier image";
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
				// The whole stream is read into memory, since the image helper needs the full byte
				// array to determine the size.
				byte[] data = StreamExtensions.ReadFully(inStream);

				if (data == null)
				{
					return null;
				}

				// Without a registered image helper the size cannot be read, so no header is
				// returned rather than an empty one.
				var imageHelper = ApplicationContext.Current.FindHelper<Helpers.IImageHelper>();

				if (imageHelper == null)
				{
					return null;
				}

				// The image format is detected from the bytes themselves, not from the file
				// extension.
				var type = data.ImageBinaryTypeFromBytes();

				uint width;
				uint height;

				if (!imageHelper.TryGetTextureSize(data, type, out width, out height))
				{
					return null;
				}

				var header = new FileHeader();
				// The unsigned sizes are cast to int; a size above int.MaxValue would wrap to a
				// negative number.
				header.List.Add(new IntFileHeaderProperty(Properties.Resources.FileHeader_WidthInPixel, (int)width));
				header.List.Add(new IntFileHeaderProperty(Properties.Resources.FileHeader_HeightInPixel, (int)height));

				return header;
			}
			catch (Exception ex)
			{
				LogHelper.Exception("ImageFileReader", ex);
				return null;
			}
		}
	}
}
