/*
 * Represents an XYZ file as a single root object held in Solid, with all reading and writing done
 * by XyzReader and XyzWriter. Every Read overload ends in Read(StreamReader, options, token,
 * progress), which builds an XyzReader from the options and returns what ReadText produces. String
 * input is first encoded to bytes and wrapped in a memory stream. The IFile members expose Solid
 * as both the root and the only item, so each GetItems variant yields at most one object, and none
 * when Solid is null or does not match.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Threading;
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.Xyz;

public class XyzFile:IFile
{
    #region Constants

    /// <summary>
    /// ASCII is the default encoding for reading streams and for converting strings. Because Read
    /// turns on byte order mark detection, a BOM in the stream can still override it when reading.
    /// </summary>
    private static readonly Encoding BinaryEncoding = Encoding.ASCII;
    private const int DefaultBufferSize = 1024;

    #endregion

    #region Constructors

    /// <summary>
    /// A new instance is not corrupt and has no Solid until a reader or caller sets one.
    /// </summary>
    public XyzFile()
    {
        isCorrupt = false;
        Solid = null;
    }

    #endregion


    #region Public methods

    public void WriteText(Stream inStream)
    {
        WriteText(inStream, null);
    }

    public void WriteText(Stream inStream, XyzFileWriterOptions? inOptions)
    {
        // The writer is built from this file and the options, which may be null, and then writes
        // text to the given stream.
        XyzWriter writer = new XyzWriter(this,inOptions);
        writer.WriteText(inStream);
    }

    #endregion

    #region XyzFileLoader


    /// <summary>
    /// Reads a <see cref="XyzFile"/> from the specified stream.
    /// </summary>
    public static XyzFile? Read(Stream inStream)
    {
        // Reads with no options, no cancellation and no progress reporting.
        return Read(inStream, null, CancellationToken.None, null);
    }

    /// <summary>
    /// Reads a <see cref="XyzFile"/> from the specified stream.
    /// </summary>
    public static XyzFile? Read(Stream inStream,
        XyzFileReaderOptions? inOptions,
        CancellationToken inCancellationToken,
        IProgress<ProgressValue>? inProgress)
    {
        // Byte order mark detection and leaveOpen are both true, so disposing this reader at the
        // end of the using block leaves the caller's stream open.
        using (StreamReader reader = new StreamReader(inStream, BinaryEncoding, true, DefaultBufferSize, true))
        {
            return Read(reader, inOptions, inCancellationToken, inProgress);
        }
    }

    /// <summary>
    /// Reads a <see cref="XyzFile"/> from the specified stream.
    /// </summary>
    public static XyzFile? Read(StreamReader inReader)
    {
        return Read(inReader, null, CancellationToken.None, null);
    }

    /// <summary>
    /// Reads a <see cref="XyzFile"/> from the specified stream.
    /// </summary>
    public static XyzFile? Read(StreamReader inReader,
        XyzFileReaderOptions? inOptions,
        CancellationToken inCancellationToken,
        IProgress<ProgressValue>? inProgress)
    {
        // A new XyzReader is created on each call from the given options, which may be null.
        XyzReader reader = new XyzReader(inOptions);
        return reader.ReadText(inReader, inCancellationToken, inProgress);
    }


    /// <summary>
    /// Charge un <see cref="XyzFile"/> à partir d'une chaîne.
    /// </summary>
    public static XyzFile? Read(string? inXyz)
    {
        // Null or empty text returns null without parsing anything.
        if (string.IsNullOrEmpty(inXyz))
        {
            return null;
        }

        // The text is encoded as ASCII, so the encoder's fallback replaces any character outside
        // ASCII before parsing. The memory stream is disposed once Read returns.
        using (MemoryStream memoryStream = new MemoryStream(BinaryEncoding.GetBytes(inXyz)))
        {
            return Read(memoryStream);
        }
    }

  

    public static XyzFile? Load(Stream inStream,
        XyzFileReaderOptions? inOptions,
        CancellationToken inCancellationToken,
        IProgress<ProgressValue>? inProgress)
    {

        // Behaves exactly like the four-argument Read(Stream, ...) overload.
        return  Read(inStream, inOptions,inCancellationToken, inProgress);
    }
    #endregion

    #region IFile Members

    private bool isCorrupt;

    public bool IsCorrupt
    {
        get => isCorrupt;
        set => isCorrupt = value;
    }


    /// <summary>
    /// Always returns false, so callers should not rely on the out value, which is set to XY_Z.
    /// </summary>
    public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
    {
        outCoordinateSystem = CoordinateSystem.XY_Z;
        return false;
    }

    /// <summary>
    /// True even when Solid is null; in that case GetRootItem returns null.
    /// </summary>
    public bool HasRootItem => true;

    public object? GetRootItem()
    {
        return Solid;
    }


    public IEnumerable<object> GetItems()
    {
        if (Solid != null)
            yield return Solid;
    }

    /// <summary>
    /// Only an exact runtime type match is returned, so a subclass of inType is skipped, unlike the
    /// generic overloads, which use is.
    /// </summary>
    public IEnumerable<object> GetItems(Type inType)
    {
        if (Solid != null && Solid.GetType() == inType)
            yield return Solid;
    }

    public IEnumerable<TItem> GetItems<TItem>() where TItem : class
    {
        if (Solid is TItem item)
            yield return item;
    }

    /// <summary>
    /// Each set built here holds at most the single Solid and is created with
    /// ReferenceEqualityComparer.
    /// </summary>
    public void GetItems<TItem1>(out HashSet<TItem1> outItems1)
        where TItem1 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

        if (Solid is TItem1 item1)
            outItems1.Add(item1);
    }

    public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
        where TItem1 : class
        where TItem2 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
        outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

        // The type checks are independent, so a Solid that matches several type arguments is added
        // to every matching set.
        if (Solid is TItem1 item)
            outItems1.Add(item);

        if (Solid is TItem2 item2)
            outItems2.Add(item2);
    }

    public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2,
        out HashSet<TItem3> outItems3)
        where TItem1 : class
        where TItem2 : class
        where TItem3 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
        outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
        outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

        if (Solid is TItem1 item)
            outItems1.Add(item);

        if (Solid is TItem2 item2)
            outItems2.Add(item2);

        if (Solid is TItem3 item3)
            outItems3.Add(item3);
    }

    public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2,
        out HashSet<TItem3> outItems3,
        out HashSet<TItem4> outItems4)
        where TItem1 : class
        where TItem2 : class
        where TItem3 : class
        where TItem4 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
        outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
        outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
        outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

        if (Solid is TItem1 item)
            outItems1.Add(item);

        if (Solid is TItem2 item2)
            outItems2.Add(item2);

        if (Solid is TItem3 item3)
            outItems3.Add(item3);

        if (Solid is TItem4 item4)
            outItems4.Add(item4);
    }

    /// <summary>
    /// The file's only content; it is set by a reader or a caller and may stay null.
    /// </summary>
    public object? Solid { get; set; }

    #endregion
}
