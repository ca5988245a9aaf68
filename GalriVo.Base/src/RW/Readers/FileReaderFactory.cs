using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Core.Logs;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Base.Comparers;
using GalriVo.Core.Context;
using ApplicationContext = GalriVo.Base.Context.ApplicationContext;

namespace GalriVo.Base.RW.Readers
{
  /// <summary>
  /// FileReaderFactory is a factory which instanciate and uses all known <see cref="IFileReader"/>, this allows specifics custom file readers.
  /// </summary>
  public class FileReaderFactory : InstancesFactory<IFileReader>, IFileReaderFactory
  {    
    #region InstancesFactory<IFileReader> Members

    /// <summary>
    /// Create instances of this factory and sort it by priority.
    /// Here, we have a trace with all instances.
    /// </summary>
    /// <returns>A <see cref="List&lt;T&gt;"/> of instances created.</returns>
    protected override List<IFileReader> CreateInstances()
    {
      // Readers are sorted once, when the instances are created, so every later lookup walks them
      // in priority order and the first matching reader wins a shared extension.
      var readers  = base.CreateInstances();
      readers.Sort(FileReaderPriorityComparer.Instance);

      // Builds one trace entry that lists every reader on its own line, in the order the lookups
      // will use.
      var message = new StringBuilder();
      for (int i = 0; i < readers.Count; i++)
      {
        // The newline goes before every entry but the first, so the message has no leading or
        // trailing blank line.
        if (i > 0)
          message.Append("\n");

        var reader = readers[i];
        message.Append(reader.GetType().FullName);

        message.Append(" ");

        // A reader with no extensions still gets logged, only without the bracketed list; the
        // lookup skips such readers too.
        if ((reader.FileExtensions != null))
        {
          message.Append("[");
          // Extensions are joined with ", " inside brackets, for example "[.a, .b]".
          for (int j = 0; j < reader.FileExtensions.Length; j++)
          {
            if (j > 0)
              message.Append(", ");
            message.Append(reader.FileExtensions[j].Ext);
          }
          message.Append("] ");
        }

        message.Append("SoftwareFeature");
        message.Append("=");
        message.Append(reader.SoftwareFeature);

        message.Append(" ");

        message.Append("Priority");
        message.Append("=");
        message.Append(reader.Priority);
      }

      // Logged at trace level, so the list only shows up when tracing is enabled.
      LogHelper.Log(typeof(FileReaderFactory).Name, message.ToString(), LogType.Trace);

      return readers;
    }

    #endregion

    #region IFileReaderFactory Members

    /// <summary>
    /// Get all known implementations of <see cref="IFileReader"/>.
    /// </summary>        
    /// <returns>A <see cref="List&lt;T&gt;"/> of <see cref="IFileReader"/>.</returns> 
    public virtual List<IFileReader> GetAllFileReaders()
    {
      // Returns the factory's own list, already sorted by priority, so callers see the lookup
      // order.
      return this.ItemList;
    }

    /// <summary>
    /// Get the <see cref="IFileReader"/> of type <paramref name="inType"/>.
    /// </summary>
    /// <param name="inType">Type of the file reader to get (it must inherit from <see cref="IFileReader"/>)</param>
    /// <returns>Instance of <see cref="IFileReader"/> which have the file reader type.</returns>
    public virtual IFileReader GetFileReader(System.Type inType)
    {
      return this.Get(inType);
    }

    /// <summary>
    /// Get the <see cref="IFileReader"/> of type <typeparamref name="TFileReader"/>.
    /// </summary>
    /// <typeparam name="TFileReader">Type of the file reader to get (it must inherit from <see cref="IFileReader"/>)</typeparam>
    /// <returns>Instance of <see cref="IFileReader"/> which have the file reader type.</returns>
    public virtual TFileReader GetFileReader<TFileReader>()
      where TFileReader : IFileReader
    {
      return this.Get<TFileReader>();
    }

    /// <summary>
    /// Search the <see cref="IFileReader"/> that implement the given file extension <paramref name="inExtension"/>.
    /// </summary>
    /// <param name="inExtension">Extension to use for searching.</param>
    /// <returns>Instance of <see cref="IFileReader"/> which implements the file extension.</returns>
    public virtual IFileReader SearchFileReaderByFileExtension(string inExtension)
    {
      // Readers are tried in priority order, and the first that is not excluded, declares the
      // extension and passes the license check is returned.
      var fileReaders = this.ItemList;
      for (int i = 0; i < fileReaders.Count; i++)
      {
        var fileReader = fileReaders[i];

        var excludePlatforms = fileReader.ExcludePlatforms;

        // A null exclusion list means the reader runs on every platform.
        if (excludePlatforms != null)
        {
          bool ignore = false;

          for (int j = 0; j < excludePlatforms.Length; j++)
          {
            // The current platform is read on each pass, so a reader excluded here is skipped
            // entirely, even when it is the only one declaring the extension.
            if (excludePlatforms[j] == ApplicationContext.Current.Platform)
            {
              ignore = true;
              break;
            }
          }

          if (ignore)
            continue;
        }

        // A reader without extensions can never be found by extension, only by type.
        if (fileReader.FileExtensions == null)
          continue;

        foreach (var fileExt in fileReader.FileExtensions)
        {
          // The match ignores case, so ".ABC" and ".abc" pick the same reader. The extension has
          // to include its dot the way the reader declares it, since Path.GetExtension returns it
          // with the dot.
          if (fileExt.Ext.Equals(inExtension, System.StringComparison.OrdinalIgnoreCase))
          {               
            // The license is checked only once the extension matches. If the check fails, the loop
            // breaks out of this reader's extensions and moves on to the next reader, so a
            // lower-priority licensed reader for the same extension can still be picked.
            if (ApplicationContext.Current.LicenseService.Check(ApplicationContext.Current.ProductName, ApplicationContext.Current.DeviceClientInfosHelper.Id, fileReader.SoftwareFeature))
              return fileReader;
            else
              break;
          }
        }
      }

      // Null means no usable reader, either because none declares the extension or because every
      // match is excluded or unlicensed.
      return null;
    }

    /// <summary>
    /// Test if we can read a file designated by it's name <paramref name="inFile"/> with this factory of file readers.
    /// </summary>
    /// <param name="inFile">The path of the file to test.</param>
    /// <param name="inContext">Context containing settings to use.</param>
    /// <returns>True if we can read the file, false otherwise.</returns>
    public virtual CanReadFileResult CanReadFile(string inFile, CanReadFileContext inContext)
    {
      // Runs without cancellation or progress reporting.
      return this.CanReadFile(inFile, inContext, CancellationToken.None, null);
    }

    /// <summary>
    /// Test if we can read a file designated by it's name <paramref name="inFile"/> with this factory of file readers.
    /// </summary>
    /// <param name="inFile">The path of the file to test.</param>
    /// <param name="inContext">Context containing settings to use.</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>True if we can read the file, false otherwise.</returns>
    public virtual CanReadFileResult CanReadFile(string inFile, CanReadFileContext inContext, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // A path with no extension gives an empty string, which only matches a reader that declares
      // an empty extension.
      var ext = System.IO.Path.GetExtension(inFile);

      var reader = this.SearchFileReaderByFileExtension(ext);
      // For a path with no usable reader this returns CanRead, while the stream overload returns
      // CanNotRead in the same case.
      if (reader == null)
        return CanReadFileResult.CanRead;

      // The factory is passed along so the reader can look up other readers through it.
      return reader.CanReadFile(this, inFile, inContext);
    }

    /// <summary>
    /// Test if we can read a stream <paramref name="inStream"/> with this factory of file readers.
    /// </summary>
    /// <param name="inStream">Stream to read.</param>
    /// <param name="inExtension">Extension of the stream (ex: ".xxxx").</param>
    /// <param name="inContext">Context containing settings to use.</param>
    /// <returns>True if we can read the file, false otherwise.</returns>
    public virtual CanReadFileResult CanReadFile(System.IO.Stream inStream, string inExtension, CanReadFileContext inContext)
    {
      return this.CanReadFile(inStream, inExtension, inContext, CancellationToken.None, null);
    }

    /// <summary>
    /// Test if we can read a stream <paramref name="inStream"/> with this factory of file readers.
    /// </summary>
    /// <param name="inStream">Stream to read.</param>
    /// <param name="inExtension">Extension of the stream (ex: ".xxxx").</param>
    /// <param name="inContext">Context containing settings to use.</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>True if we can read the file, false otherwise.</returns>
    public virtual CanReadFileResult CanReadFile(System.IO.Stream inStream, string inExtension, CanReadFileContext inContext, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // The caller supplies the extension, since a stream has no name to take it from.
      var reader = this.SearchFileReaderByFileExtension(inExtension);
      if (reader == null)
        return CanReadFileResult.CanNotRead;

      return reader.CanReadFile(this, inStream, inContext);
    }

    /// <summary>
    /// Read the file designated by it's name <paramref name="inFile"/> with this factory of file readers.
    /// </summary>
    /// <param name="inFile">Path of the file to read.</param>
    /// <returns>Readed file.</returns>
    public virtual IFile ReadFile(string inFile)
    {
      // Runs without cancellation or progress reporting.
      return this.ReadFile(inFile, CancellationToken.None, null);
    }

    /// <summary>
    /// Read the file designated by it's name <paramref name="inFile"/> with this factory of file readers.
    /// </summary>
    /// <param name="inFile">Path of the file to read.</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>Readed file.</returns>
    public virtual IFile ReadFile(string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      var ext = System.IO.Path.GetExtension(inFile);

      var reader = this.SearchFileReaderByFileExtension(ext);
      // Null covers both the case of no usable reader and a failed read inside TryReadFile, so
      // callers cannot tell the two apart.
      if (reader == null)
        return null;

      // The token and progress are only passed on to the reader; this method never checks them
      // itself.
      return reader.TryReadFile(this, inFile, inCancellationToken, inProgress);
    }

    /// <summary>
    /// Read the stream <paramref name="inStream"/> with this factory of file readers.
    /// </summary>
    /// <param name="inStream">Stream to read.</param>
    /// <param name="inExtension">Extension of the stream (ex: ".xxxx").</param>
    /// <returns>Readed file.</returns>
    public virtual IFile ReadFile(System.IO.Stream inStream, string inExtension)
    {
      return this.ReadFile(inStream, inExtension, CancellationToken.None, null);
    }

    /// <summary>
    /// Read the stream <paramref name="inStream"/> with this factory of file readers.
    /// </summary>
    /// <param name="inStream">Stream to read.</param>
    /// <param name="inExtension">Extension of the stream (ex: ".xxxx").</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>Readed file.</returns>
    public virtual IFile ReadFile(System.IO.Stream inStream, string inExtension, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      // Picks the reader with the same rules as the path overload.
      var reader = this.SearchFileReaderByFileExtension(inExtension);
      if (reader == null)
        return null;

      return reader.TryReadFile(this, inStream, inCancellationToken, inProgress);
    }

    /// <summary>
    /// Read the header of the file designated by it's name <paramref name="inFile"/> with this factory of file readers.
    /// </summary>
    /// <param name="inFile">Name of the file to read.</param>
    /// <returns>Readed header of the file.</returns>
    public virtual GalriVo.Core.RW.IFileHeader ReadFileHeader(string inFile)
    {
      return this.ReadFileHeader(inFile, CancellationToken.None, null);
    }

    /// <summary>
    /// Read the header of the file designated by it's name <paramref name="inFile"/> with this factory of file readers.
    /// </summary>
    /// <param name="inFile">Name of the file to read.</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>Readed file header.</returns>
    public virtual GalriVo.Core.RW.IFileHeader ReadFileHeader(string inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      var ext = System.IO.Path.GetExtension(inFile);

      var reader = this.SearchFileReaderByFileExtension(ext);
      // Null when no usable reader exists for the extension.
      if (reader == null)
        return null;

      // Only the header is read, through the same reader the full read would use.
      return reader.TryReadFileHeader(this, inFile, inCancellationToken, inProgress);
    }

    /// <summary>
    /// Read the header of the stream <paramref name="inStream"/> with this factory of file readers.
    /// </summary>
    /// <param name="inStream">Stream to read.</param>
    /// <param name="inExtension">Extension of the stream (ex: ".xxxx").</param>
    /// <returns>Readed file header.</returns>
    public virtual GalriVo.Core.RW.IFileHeader ReadFileHeader(System.IO.Stream inStream, string inExtension)
    {
      return this.ReadFileHeader(inStream, inExtension, CancellationToken.None, null);
    }

    /// <summary>
    /// Read the header of the stream <paramref name="inStream"/> with this factory of file readers.
    /// </summary>
    /// <param name="inStream">Stream to read.</param>
    /// <param name="inExtension">Extension of the stream (ex: ".xxxx").</param>
    /// <param name="inCancellationToken">Cancellation token which can be used to abort the processing.</param>
    /// <param name="inProgress">Object used to inform on the progress of processing.</param>
    /// <returns>Readed file header.</returns>
    public virtual GalriVo.Core.RW.IFileHeader ReadFileHeader(System.IO.Stream inStream, string inExtension, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      var reader = this.SearchFileReaderByFileExtension(inExtension);
      if (reader == null)
        return null;

      // Stream variant of the header read; the caller keeps ownership of the stream.
      return reader.TryReadFileHeader(this, inStream, inCancellationToken, inProgress);
    }

    #endregion
  }
}
