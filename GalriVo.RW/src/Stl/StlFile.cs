/*
 * Holds the solids of an STL model and moves them between streams and the text or binary STL
 * layouts. Reading checks the first five bytes for the ASCII keyword solid. Text goes to
 * StlReader.ReadText through a StreamReader and binary goes to StlReader.ReadBinary through a
 * BinaryReader, with an optional binary retry when the text pass yields no solids. Writing picks a
 * layout from StlFileWriterOptions and hands the work to an StlWriter built around this instance.
 * The filled Solids list then backs the type-filtered item queries and the root-item members,
 * which expose a lone solid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;
using GalriVo.Base.Comparers;
using GalriVo.Base.Attributes;
using GalriVo.Base.Actions;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Options;
using BinaryReader = System.IO.BinaryReader;

namespace GalriVo.RW.Stl
{
  #region StlFile

  public class StlFile : IFile
  {
    #region Constants

    // ReSharper disable once InconsistentNaming
    private static readonly System.Text.Encoding BinaryEncoding = System.Text.Encoding.ASCII;

    /// <summary>
    /// Buffer size, in characters, given to the StreamReader that parses text STL.
    /// </summary>
    private const int DefaultBufferSize = 1024;

    #endregion Constants

    #region Fields

    private bool isCorrupt;

    #endregion Fields

    #region IFile Members

    /// <summary>
    /// The constructor clears this flag, and apart from this setter the class never sets it.
    /// </summary>
    public bool IsCorrupt
    {
      get => isCorrupt;
      set => isCorrupt = value;
    }

    /// <summary>
    /// Puts XY_Z in the out value yet returns false, so a caller that tests the return value treats
    /// the system as not supplied by the file.
    /// </summary>
    public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
    {
      // Stl is expressed in XY_Z coordinate system
      outCoordinateSystem = CoordinateSystem.XY_Z;
      return false;
    }

    #endregion IFile Members

    #region IRootedFile Members

    /// <summary>
    /// True only for exactly one solid; zero or several solids give false.
    /// </summary>
    public bool HasRootItem => this.Solids.Count == 1;

    /// <summary>
    /// Expects HasRootItem to have been checked: with an empty Solids list the indexer throws
    /// ArgumentOutOfRangeException, and with several solids only the first is returned.
    /// </summary>
    public object GetRootItem()
    {
      return this.Solids[0];
    }

    #endregion IRootedFile Members

    #region IItemsOwner Members

    #region IEnumerable Members

    /// <summary>
    /// Returns the Solids list itself rather than a copy, so later changes to Solids show through
    /// this enumeration.
    /// </summary>
    public IEnumerable<object> GetItems()
    {
      return Solids;
    }

    /// <summary>
    /// Compares the exact runtime type, so subclasses of inType are skipped and null entries are
    /// ignored, whereas the generic overloads use an is test and include subclasses; as an iterator
    /// it reads Solids only when enumerated.
    /// </summary>
    public IEnumerable<object> GetItems(Type inType)
    {
      for (var i = 0; i < Solids.Count; i++)
      {
        var item = Solids[i];

        if (item != null && item.GetType() == inType)
        {
          yield return item;
        }
      }
    }

    #endregion IEnumerable Members

    #region Generic IEnumerables

    public IEnumerable<TItem> GetItems<TItem>() where TItem : class
    {
      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem item)
        {
          yield return item;
        }
      }
    }

    /// <summary>
    /// The set is created before the loop, so the returned set is never null and is simply empty
    /// when nothing matches.
    /// </summary>
    public void GetItems<TItem1>(out HashSet<TItem1> outItems1) where TItem1 : class
    {
      outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem1 item1)
        {
          outItems1.Add(item1);
        }
      }
    }

    /// <summary>
    /// Makes one pass over Solids per requested type, so an item matching both types lands in both
    /// sets; for example, requesting Solid and object puts every Solid in both.
    /// </summary>
    public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
      where TItem1 : class
      where TItem2 : class
    {
      outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
      outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem1 item1)
        {
          outItems1.Add(item1);
        }
      }

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem2 item2)
        {
          outItems2.Add(item2);
        }
      }
    }

    /// <summary>
    /// Same one-pass-per-type collection as the two-type overload, extended to three sets.
    /// </summary>
    public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1
      , out HashSet<TItem2> outItems2
      , out HashSet<TItem3> outItems3)
      where TItem1 : class
      where TItem2 : class
      where TItem3 : class
    {
      outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
      outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
      outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem1 item1)
        {
          outItems1.Add(item1);
        }
      }

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem2 item2)
        {
          outItems2.Add(item2);
        }
      }

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem3 item3)
        {
          outItems3.Add(item3);
        }
      }
    }

    /// <summary>
    /// Same one-pass-per-type collection, extended to four sets.
    /// </summary>
    public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1
      , out HashSet<TItem2> outItems2
      , out HashSet<TItem3> outItems3
      , out HashSet<TItem4> outItems4)
      where TItem1 : class
      where TItem2 : class
      where TItem3 : class
      where TItem4 : class
    {
      outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
      outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
      outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
      outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem1 item1)
        {
          outItems1.Add(item1);
        }
      }

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem2 item2)
        {
          outItems2.Add(item2);
        }
      }

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem3 item3)
        {
          outItems3.Add(item3);
        }
      }

      for (var i = 0; i < Solids.Count; i++)
      {
        if (Solids[i] is TItem4 item4)
        {
          outItems4.Add(item4);
        }
      }
    }

    #endregion Generic IEnumerables

    #endregion IItemsOwner Members

    #region Properties

    public string Name { get; set; }

    /// <summary>
    /// The solid the mapper is filling during a read; on write, StlMapper's getters read facets
    /// only from this solid, not from Solids.
    /// </summary>
    public object Solid { get; set; }

    /// <summary>
    /// Finished solids; StlMapper.SolidEnd appends the current Solid here when it has facets, and
    /// Read(Stream) uses the count to judge whether the text pass succeeded.
    /// </summary>
    public List<object> Solids { get; set; }

    public GalriVo.Base.Geometry.Frame ReferenceFrame { get; set; }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Starts with no current solid, an empty Solids list with room for ten, and the OXYZ reference
    /// frame.
    /// </summary>
    public StlFile()
    {
      this.isCorrupt = false;
      this.Solid = null;
      this.Solids = new List<object>(10);
      ReferenceFrame = GalriVo.Base.Geometry.Frame.OXYZ;
    }

    #endregion Constructors

    #region Write Methods

    /// <summary>
    /// Reads the writer options from the application's options manager, so
    /// ApplicationContext.Current must be available.
    /// </summary>
    public void Write(Stream inStream
      , IStlMapper inMapper
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress)
    {
      var options = ApplicationContext.Current.OptionsManager.Get<StlFileWriterOptions>();
      Write(inStream, options, inMapper, inCancellationToken, inProgress);
    }

    public void Write(Stream inStream
      , StlFileWriterOptions inOptions
      , IStlMapper inMapper
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress)
    {
      // A null inOptions falls back to the options manager; if that also yields null, the binary
      // layout is chosen and null options reach the writer.
      var options = inOptions ?? ApplicationContext.Current.OptionsManager.Get<StlFileWriterOptions>();
      var fileFormat = options?.FileFormat ?? StlFileFormat.Binary;
      // Any format other than Binary is written as text.
      if (fileFormat == StlFileFormat.Binary)
        WriteBinary(inStream, options, inMapper, inCancellationToken, inProgress);
      else
        WriteText(inStream, options, inMapper, inCancellationToken, inProgress);
    }

    public void WriteText(Stream inStream)
    {
      WriteText(inStream, null);
    }

    public void WriteText(Stream inStream, StlFileWriterOptions inOptions)
    {
      var writer = new StlWriter(this, inOptions);
      writer.WriteText(inStream, System.Threading.CancellationToken.None, null);
    }

    public void WriteText(Stream inStream, StlFileWriterOptions inOptions, IStlMapper inMapper)
    {
      var writer = new StlWriter(this, inOptions, inMapper);
      writer.WriteText(inStream, System.Threading.CancellationToken.None, null);
    }

    /// <summary>
    /// Only this full overload and its binary twin pass on the caller's cancellation token and
    /// progress sink; the shorter overloads pass CancellationToken.None and no progress.
    /// </summary>
    public void WriteText(Stream inStream
      , StlFileWriterOptions inOptions
      , IStlMapper inMapper
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress)
    {
      var writer = new StlWriter(this, inOptions, inMapper);
      writer.WriteText(inStream, inCancellationToken, inProgress);
    }

    /// <summary>
    /// Uses the StlWriter constructor that takes only the file, whereas the one-argument text
    /// overload passes null options explicitly.
    /// </summary>
    public void WriteBinary(Stream inStream)
    {
      var writer = new StlWriter(this);
      writer.WriteBinary(inStream, System.Threading.CancellationToken.None, null);
    }

    public void WriteBinary(Stream inStream, StlFileWriterOptions inOptions)
    {
      var writer = new StlWriter(this, inOptions);
      writer.WriteBinary(inStream, System.Threading.CancellationToken.None, null);
    }

    public void WriteBinary(Stream inStream, StlFileWriterOptions inOptions, IStlMapper inMapper)
    {
      var writer = new StlWriter(this, inOptions, inMapper);
      writer.WriteBinary(inStream, System.Threading.CancellationToken.None, null);
    }

    public void WriteBinary(Stream inStream
      , StlFileWriterOptions inOptions
      , IStlMapper inMapper
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress)
    {
      var writer = new StlWriter(this, inOptions, inMapper);
      writer.WriteBinary(inStream, inCancellationToken, inProgress);
    }

    #endregion Write Methods

    #region Read Methods

    /// <summary>
    /// Needs a seekable stream: it rewinds, reads five bytes and rewinds again, so the caller's
    /// next read starts at byte zero. A stream shorter than five bytes leaves zeros in the buffer
    /// and is reported as binary. A binary file whose header begins with solid is reported as text,
    /// and the retry in Read covers that case when the caller asks for it.
    /// </summary>
    public static bool IsText(Stream inStream)
    {
      var buffer = new byte[5];
      inStream.Seek(0, SeekOrigin.Begin);
      inStream.Read(buffer, 0, buffer.Length);
      inStream.Seek(0, SeekOrigin.Begin);

      var text = BinaryEncoding.GetString(buffer, 0, buffer.Length);
      return "solid".Equals(text, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The negation of IsText, so any stream not starting with solid, including an empty one,
    /// counts as binary.
    /// </summary>
    public static bool IsBinary(Stream inStream)
    {
      return !IsText(inStream);
    }

    /// <summary>
    /// No options, no binary retry, no cancellation and no progress.
    /// </summary>
    public static StlFile Read(Stream inStream)
    {
      return Read(inStream, null, false, System.Threading.CancellationToken.None, null);
    }

    public static StlFile Read(Stream inStream
      , StlFileReaderOptions inOptions
      , bool inTryBinaryIfTextFailed
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress)
    {
      // Example: a binary file whose header starts with solid is first parsed as text; if that
      // yields no solids and inTryBinaryIfTextFailed is true, the stream is rewound and parsed as
      // binary.
      var isText = IsText(inStream);

      StlFile txtFile = null;
      if (isText)
      {
        // The final true leaves inStream open when the reader is disposed, so the binary retry
        // below can still seek and read it; the third argument lets a byte order mark override
        // ASCII.
        using (var reader = new StreamReader(inStream, BinaryEncoding, true, DefaultBufferSize, true))
        {
          txtFile = Read(reader, inOptions, inCancellationToken, inProgress);
        }

        // The text result is kept when it has at least one solid or when no retry was asked for.
        if (txtFile.Solids.Count > 0 || !inTryBinaryIfTextFailed)
        {
          return txtFile;
        }

        // Reset the Stream
        inStream.Seek(0, SeekOrigin.Begin);
      }

      // Throws OperationCanceledException before the binary parse starts if cancellation was
      // requested.
      inCancellationToken.ThrowIfCancellationRequested();
      // Whether either stl is null or all facets are empty
      using (var reader = new BinaryReader(inStream, BinaryEncoding, true))
      {
        // The BinaryReader was opened with leaveOpen true, so inStream stays usable by the caller
        // after this method.
        StlFile stlFile = Read(reader, inCancellationToken, inProgress, inOptions);
        // The binary result is returned when it has a current Solid or the stream was never text;
        // otherwise the earlier, empty text result is returned. With StlMapper, SolidEnd resets
        // Solid to null for a solid without facets.
        return stlFile.Solid != null || !isText ? stlFile : txtFile;
      }
    }

    /// <summary>
    /// Reads the stl file from the content of the reader (text only).
    /// </summary>
    /// <param name="inReader"></param>
    /// <returns></returns>
    public static StlFile Read(StreamReader inReader)
    {
      // Parses the reader as text without looking at the header, so a binary stream passed here is
      // still parsed as text.
      return Read(inReader, null, System.Threading.CancellationToken.None, null);
    }

    /// <summary>
    /// Reads the stl model from the content of the reader (text only).
    /// </summary>
    /// <param name="inReader"></param>
    /// <param name="inOptions"></param>
    /// <param name="inCancellationToken">a token of cancellation</param>
    /// <param name="inProgress">an instance to follow the progress</param>
    /// <returns></returns>
    public static StlFile Read(StreamReader inReader
      , StlFileReaderOptions inOptions
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress)
    {
      var stlReader = new StlReader(inOptions);
      return stlReader.ReadText(inReader, inCancellationToken, inProgress);
    }

    public static StlFile Read(string inStl)
    {
      // A null or empty string gives null rather than an empty StlFile.
      if (string.IsNullOrEmpty(inStl))
      {
        return null;
      }

      // The memory stream is seekable, as IsText requires, and is read through Read(Stream)
      // without the binary retry.
      using (var stream = new MemoryStream(BinaryEncoding.GetBytes(inStl)))
      {
        return Read(stream);
      }
    }

    public static StlFile Read(BinaryReader inReader)
    {
      return Read(inReader, System.Threading.CancellationToken.None, null, null);
    }

    /// <summary>
    /// The argument order differs from the StreamReader overload: the options come last here.
    /// </summary>
    public static StlFile Read(BinaryReader inReader
      , System.Threading.CancellationToken inCancellationToken
      , IProgress<ProgressValue> inProgress
      , StlFileReaderOptions inOptions)
    {
      var stlReader = new StlReader(inOptions);
      return stlReader.ReadBinary(inReader, inCancellationToken, inProgress);
    }

    #endregion Read Methods

    #region Convert as

    /// <summary>
    /// Reads with the defaults of Read(Stream), without the binary retry, then writes text with no
    /// options or mapper; the returned file is the one that was read.
    /// </summary>
    internal static StlFile CopyAsText(Stream inStream, Stream outStream)
    {
      var stlFile = Read(inStream);
      stlFile.WriteText(outStream);

      return stlFile;
    }

    /// <summary>
    /// Same as CopyAsText but writes binary, through the StlWriter constructor that takes only the
    /// file.
    /// </summary>
    internal static StlFile CopyAsBinary(Stream inStream, Stream outStream)
    {
      var stlFile = Read(inStream);
      stlFile.WriteBinary(outStream);

      return stlFile;
    }

    #endregion Convert as

    /// <summary>
    /// Unlike Read(Stream), enables the binary retry, so a stream that looks like text but yields
    /// no solids is parsed again as binary.
    /// </summary>
    public static StlFile Load(Stream inStream, StlFileReaderOptions inOptions, System.Threading.CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
    {
      return StlFile.Read(inStream, inOptions, true, inCancellationToken, inProgress);
    }
  }

  #endregion StlFile
}
