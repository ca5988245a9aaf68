/*
 * Holds the result of reading one LAS point cloud as a single object, Solid, and answers the IFile
 * queries from it. Read hands the stream and options to a new LasReader, which returns the filled
 * LasFile. Every item query yields at most that one object: nothing while Solid is null, otherwise
 * Solid when it matches the requested type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using GalriVo.Core.Types;

namespace GalriVo.RW.Las;

/// <summary>
/// One LAS point cloud held in memory: the object the mapper of LasMapperStore builds while
/// reading (Solid).
/// </summary>
public class LasFile : IFile
{
    #region Constructors

    /// <summary>
    /// Starts as not corrupt and with no solid; Solid stays null until it is assigned through its
    /// public setter.
    /// </summary>
    public LasFile()
    {
        isCorrupt = false;
        Solid = null;
    }

    #endregion

    #region LasFileLoader

    /// <summary>
    /// Reads a <see cref="LasFile"/> (uncompressed LAS 1.0 to 1.4) from the specified stream; a
    /// compressed (LAZ), truncated or non-LAS stream throws the engine's error.
    /// </summary>
    public static LasFile Read(Stream inStream,
        LasFileReaderOptions? inOptions,
        CancellationToken inCancellationToken,
        IProgress<ProgressValue>? inProgress)
    {
        // A new reader is made for each call, so no reading state carries over between files;
        // inOptions may be null and is passed on as is.
        LasReader reader = new LasReader(inOptions);
        return reader.Read(inStream, inCancellationToken, inProgress);
    }

    #endregion

    #region IFile Members

    /// <summary>
    /// Apart from the constructor, only the IsCorrupt setter changes this flag.
    /// </summary>
    private bool isCorrupt;

    public bool IsCorrupt
    {
        get => isCorrupt;
        set => isCorrupt = value;
    }


    /// <summary>
    /// No coordinate system is stored, so the out value is only the XY_Z default and the false
    /// result tells the caller not to rely on it.
    /// </summary>
    public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
    {
        outCoordinateSystem = CoordinateSystem.XY_Z;
        return false;
    }

    /// <summary>
    /// True even before Solid is set, in which case GetRootItem returns null.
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
    /// Matches the exact runtime type only, unlike GetItems&lt;TItem&gt;, which uses is. For
    /// example, with Solid of a class derived from B, GetItems(typeof(B)) yields nothing while
    /// GetItems&lt;B&gt;() yields Solid.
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

    public void GetItems<TItem1>(out HashSet<TItem1> outItems1)
        where TItem1 : class
    {
        // The set compares by reference, so it holds zero or one item whatever equality the item
        // type defines.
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

        // The checks are independent, so a Solid matching both types is added to both sets.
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
    /// The file's only item, of any type, and null until assigned.
    /// </summary>
    public object? Solid { get; set; }

    #endregion
}
