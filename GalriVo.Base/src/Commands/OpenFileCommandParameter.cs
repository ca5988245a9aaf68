/*
 * Parameter types that describe where a file to open comes from: a stream, a path, a storage entry
 * or a byte array, each with a target layer. Every source can give a name, an extension, raw
 * bytes, a stream or a parsed IFile. Failures in GetBytes and OpenFile, where caught, are logged
 * and turned into a null result rather than thrown.
 */
using System;
using System.IO;
using System.Threading;

using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;

namespace GalriVo.Base.Commands
{
	public abstract class OpenFileCommandParameter : CommandParameters
	{
		public OpenFileCommandParameter(Int32 inLayer)
		{
			Layer = inLayer;
		}

		private int layer;
		public Int32 Layer { get { return layer; } set { layer = value; } }

		public abstract String GetFileName();
		public abstract String GetFileExtension();
		public abstract Byte[] GetBytes(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		public abstract Stream GetStream(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		public abstract IFile OpenFile(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

		/// <summary>
		/// Returns null unless a subclass overrides it; the storage variant does.
		/// </summary>
		public virtual IMacroAction CreateMacroAction() { return null; }
	}

	public sealed class OpenFileFromStreamCommandParameter : OpenFileCommandParameter
	{
		/// <summary>
		/// The held stream is never disposed by this class, so it stays open after GetBytes or
		/// OpenFile reads it.
		/// </summary>
		private readonly Stream stream;
		private String extension;
		public String Extension { get { return extension; } set { extension = value; } }

		public OpenFileFromStreamCommandParameter(Stream inStream, String inExtension, int inLayer) : base(inLayer)
		{
			stream = inStream;
			extension = inExtension;
		}

		public override String GetFileName()
		{
			// A raw stream carries no name, so the name is empty and only the extension identifies
			// the format.
			return String.Empty;
		}

		public override String GetFileExtension()
		{
			return extension;
		}

		public override Byte[] GetBytes(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			try
			{
				// The token and progress arguments are not used; a read failure is logged and
				// returns null.
				return stream.ReadFully();
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromStreamCommandParameter) + "." + nameof(GetBytes), ex);
				return null;
			}
		}

		public override Stream GetStream(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Returns the held instance itself, so callers share its position with GetBytes and
			// OpenFile.
			return stream;
		}

		public override IFile OpenFile(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			try
			{
				return ApplicationContext.Current.FileReaderFactory.ReadFile(stream, extension, inCancellationToken, inProgress);
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromStreamCommandParameter) + "." + nameof(OpenFile), ex);
				return null;
			}
		}
	}

	public class OpenFileFromPathCommandParameter : OpenFileCommandParameter
	{
		private string filePath;
		public String FilePath { get { return filePath; } set { filePath = value; } }

		public OpenFileFromPathCommandParameter(String inFilePath, Int32 inLayer) : base(inLayer)
		{
			filePath = inFilePath;
		}

		public override String GetFileName()
		{
			// For example, a path ending in plan.v2.txt gives plan.v2; a null path gives null.
			return Path.GetFileNameWithoutExtension(filePath);
		}

		public override String GetFileExtension()
		{
			// The extension includes the leading dot, for example .txt.
			return Path.GetExtension(filePath);
		}

		public override Byte[] GetBytes(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			Stream stream = null;
			try
			{
				// The finally block disposes the stream even when reading throws; a null stream
				// from the helper returns null.
				stream = ApplicationContext.Current.FileHelper.FileRead(filePath);
				if (stream == null) return null;
				return stream.ReadFully();
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromPathCommandParameter) + "." + nameof(GetBytes), ex);
				return null;
			}
			finally
			{
				if (stream != null) stream.Dispose();
			}
		}

		public override Stream GetStream(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Each call opens a new stream that the caller owns and must dispose.
			return ApplicationContext.Current.FileHelper.FileRead(filePath);
		}

		public override IFile OpenFile(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			try
			{
				return ApplicationContext.Current.FileReaderFactory.ReadFile(filePath, inCancellationToken, inProgress);
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromPathCommandParameter) + "." + nameof(OpenFile), ex);
				return null;
			}
		}
	}

	public class OpenFileFromStorageCommandParameter : OpenFileCommandParameter
	{
		private Storages.IStorageFile storageFile;
		public Storages.IStorageFile StorageFile { get { return storageFile; } set { storageFile = value; } }

		/// <summary>
		/// Opens the file on layer 0.
		/// </summary>
		public OpenFileFromStorageCommandParameter(Storages.IStorageFile inStorageFile) : this(inStorageFile, 0)
		{
		}

		public OpenFileFromStorageCommandParameter(Storages.IStorageFile inStorageFile, Int32 inLayer) : base(inLayer)
		{
			storageFile = inStorageFile;
		}

		public override String GetFileName()
		{
			return storageFile.Name;
		}

		public override String GetFileExtension()
		{
			return storageFile.Ext;
		}

		public override Byte[] GetBytes(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// The field is copied to a local so that a concurrent setter cannot change it partway
			// through; a missing file or storage service returns null without logging.
			var file = storageFile;
			if (file == null)
				return null;

			var service = ApplicationContext.Current.StoragesService;
			if (service == null)
				return null;

			Stream stream = null;
			try
			{
				stream = service.ReadFile(file, inCancellationToken, inProgress);
				if (stream == null) return null;
				return stream.ReadFully();
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromStorageCommandParameter) + "." + nameof(GetBytes), ex);
				return null;
			}
			finally
			{
				if (stream != null) stream.Dispose();
			}
		}

		public override Stream GetStream(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			var file = storageFile;
			if (file == null)
				return null;

			var service = ApplicationContext.Current.StoragesService;
			if (service == null)
				return null;

			// The returned stream belongs to the caller, who must dispose it.
			return service.ReadFile(file, inCancellationToken, inProgress);
		}

		public override IFile OpenFile(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			var file = storageFile;
			if (file == null)
				return null;

			var service = ApplicationContext.Current.StoragesService;
			if (service == null)
				return null;

			try
			{
				// Exceptions from the storage service are logged here; the two null checks above
				// return null without logging.
				return service.OpenFile(file, inCancellationToken, inProgress);
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromStorageCommandParameter) + "." + nameof(OpenFile), ex);
				return null;
			}
		}

		public override IMacroAction CreateMacroAction()
		{
			if (storageFile == null)
				return null;
			// The macro action comes from the storage file itself.
			return storageFile.CreateMacroAction();
		}
	}

	public sealed class OpenFileFromBytesCommandParameter : OpenFileCommandParameter
	{
		private byte[] bytes;
		public Byte[] Bytes { get { return bytes; } set { bytes = value; } }

		private String extension;
		public String Extension { get { return extension; } set { extension = value; } }

		public OpenFileFromBytesCommandParameter(Byte[] inbytes, String inExtension, Int32 inLayer) : base(inLayer)
		{
			bytes = inbytes;
			extension = inExtension;
		}

		public override String GetFileName()
		{
			return String.Empty;
		}

		public override String GetFileExtension()
		{
			return extension;
		}

		public override Byte[] GetBytes(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Returns the held array itself, not a copy, so changes by the caller change this
			// parameter.
			return bytes;
		}

		public override Stream GetStream(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			// Each call wraps the array in a new MemoryStream with its own position; a null array
			// makes the constructor throw.
			return new MemoryStream(bytes);
		}

		public override IFile OpenFile(CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
		{
			Stream stream = null;
			try
			{
				// The stream is disposed as soon as ReadFile returns, so the reader must finish
				// with it first. A null array throws here, and that is logged and returns null.
				stream = new MemoryStream(bytes);
				return ApplicationContext.Current.FileReaderFactory.ReadFile(stream, extension, inCancellationToken, inProgress);
			}
			catch (Exception ex)
			{
				LogHelper.Exception(nameof(OpenFileFromBytesCommandParameter) + "." + nameof(OpenFile), ex);
				return null;
			}
			finally
			{
				if (stream != null) stream.Dispose();
			}
		}
	}
}
