#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using GalriVo.Base.Comparers;
using GalriVo.Base.Types;
using GalriVo.Core.RW.Converters;
using GalriVo.Core.Types;

#endregion

namespace GalriVo.Base.RW.Converters
{
	/// <summary>
	/// FileConverterFactory.
	/// </summary>
	public class FileConverterFactory : InstancesFactory<IFileConverter>, IFileConverterFactory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileConverterFactory"/> class.
		/// </summary>
		public FileConverterFactory()
			: base()
		{
		}

		/// <summary>
		/// Gets all file converters.
		/// </summary>
		/// <returns>List&lt;IFileConverter&gt;.</returns>
		public virtual List<IFileConverter> GetAllFileConverters()
		{
			return ItemList;
		}

		/// <summary>
		/// Gets the file converter.
		/// </summary>
		/// <param name="inType">Type of the in.</param>
		/// <returns>IFileConverter.</returns>
		public virtual IFileConverter GetFileConverter(Type inType)
		{
			return Get(inType);
		}

		/// <summary>
		/// Gets the file converter.
		/// </summary>
		/// <typeparam name="TFileConverter">The type of the file converter.</typeparam>
		/// <returns>TFileConverter.</returns>
		public virtual TFileConverter GetFileConverter<TFileConverter>()
			where TFileConverter : IFileConverter
		{
			return Get<TFileConverter>();
		}

		/// <summary>
		/// Searches the file converter by input file extension.
		/// </summary>
		/// <param name="inExtension">The in extension.</param>
		/// <returns>IFileConverter.</returns>
		public virtual IFileConverter SearchFileConverterByInputFileExtension(string inExtension)
		{
			// The first converter in list order whose input extensions match wins, so the order of
			// ItemList decides between converters that share an extension.
			List<IFileConverter> converters = ItemList;

			for (int i = 0; i < converters.Count; i++)
			{
				IFileConverter converter = converters[i];
				// Extensions are compared with the file-extension comparer, which may ignore case
				// or the leading dot depending on its rules.
				if (converter.InputFileExtensions.Contains(inExtension, FileExtensionEqualityComparer.FileExtension))
				{
					return converter;
				}
			}

			return null;
		}

		/// <summary>
		/// Tries the convert file.
		/// </summary>
		/// <param name="inInputFile">The in input file.</param>
		/// <param name="inOutputFile">The in output file.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns><c>true</c> if the file was converted, <c>false</c> otherwise</returns>
		public bool TryConvertFile(string inInputFile, string inOutputFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Path.GetExtension returns the extension with its leading dot, or an empty string
			// when there is none, in which case no converter is likely to match and false is
			// returned.
			string fileExt = Path.GetExtension(inInputFile);
			IFileConverter converter = SearchFileConverterByInputFileExtension(fileExt);

			if (converter == null)
			{
				return false;
			}

			return converter.TryConvertFile(inInputFile, inOutputFile, inCancellationToken, inProgress);
		}

		/// <summary>
		/// Tries the convert file.
		/// </summary>
		/// <param name="inInputStream">The in input stream.</param>
		/// <param name="inInputExtension">The in input extension.</param>
		/// <param name="inOutputStream">The in output stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <param name="outOutputFileExt">The out output file ext.</param>
		/// <returns><c>true</c> if the file was converted, <c>false</c> otherwise</returns>
		public bool TryConvertFile(Stream inInputStream, string inInputExtension, Stream inOutputStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, out string outOutputFileExt)
		{
			// Set before the lookup so the out value is null when no converter is found.
			outOutputFileExt = null;
			IFileConverter converter = SearchFileConverterByInputFileExtension(inInputExtension);

			if (converter == null)
			{
				return false;
			}

			return converter.TryConvertFile(inInputStream, inOutputStream, inCancellationToken, inProgress, out outOutputFileExt);
		}

		/// <summary>
		/// Tries the convert file.
		/// </summary>
		/// <param name="inInputStream">The in input stream.</param>
		/// <param name="inInputExtension">The in input extension.</param>
		/// <param name="inOutputFile">The in output file.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <returns><c>true</c> if the file was converted, <c>false</c> otherwise</returns>
		public bool TryConvertFile(Stream inInputStream, string inInputExtension, string inOutputFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			IFileConverter converter = SearchFileConverterByInputFileExtension(inInputExtension);

			if (converter == null)
			{
				return false;
			}

			return converter.TryConvertFile(inInputStream, inOutputFile, inCancellationToken, inProgress);
		}

		/// <summary>
		/// Tries the convert file.
		/// </summary>
		/// <param name="inInputFile">The in input file.</param>
		/// <param name="inOutputStream">The in output stream.</param>
		/// <param name="inCancellationToken">The in cancellation token.</param>
		/// <param name="inProgress">The in progress.</param>
		/// <param name="outOutputFileExt">The out output file ext.</param>
		/// <returns><c>true</c> if the file was converted, <c>false</c> otherwise</returns>
		public bool TryConvertFile(string inInputFile, Stream inOutputStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress, out string outOutputFileExt)
		{
			// Set first so a missing converter leaves the out extension null.
			outOutputFileExt = null;
			string fileExt = Path.GetExtension(inInputFile);
			IFileConverter converter = SearchFileConverterByInputFileExtension(fileExt);

			if (converter == null)
			{
				return false;
			}

			return converter.TryConvertFile(inInputFile, inOutputStream, inCancellationToken, inProgress, out outOutputFileExt);
		}
	}
}
